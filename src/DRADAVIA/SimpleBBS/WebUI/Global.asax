<%@ Application Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.Global" %>
