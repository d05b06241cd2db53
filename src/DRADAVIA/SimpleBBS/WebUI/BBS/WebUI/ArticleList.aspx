<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.WebUI.ArticleList" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文章列表</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <h3><%= Server.HtmlEncode(Request.QueryString["Name"]) %></h3>
    <a href="/BBS/WebUI/ArticleAdd.aspx?TypeId=<%= Server.UrlEncode(Request.QueryString["Id"]) %>">发表新帖</a>
    <table><tr><td><%= strb %></td></tr></table>
</body>
</html>
