<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.WebUI.ArticleTypeList" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>论坛首页</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <a href="/BBS/WebUI/ArticleAdd.aspx">发表新帖</a>
    <table><tr><td><%= strb %></td></tr></table>
</body>
</html>
