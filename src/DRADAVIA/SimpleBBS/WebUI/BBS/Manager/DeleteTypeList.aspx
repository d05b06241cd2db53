<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Manager.DeleteTypeList" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文章管理</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <table><tr><td><%= strb %></td></tr></table>
</body>
</html>
