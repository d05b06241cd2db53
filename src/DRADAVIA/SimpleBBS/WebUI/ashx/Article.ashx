<%@ WebHandler Language="C#" Class="DRADAVIA.SimpleBBS.WebUI.ashx.Article" %>
