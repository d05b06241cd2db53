<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Manager.TypeList" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分类管理</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <a href="/BBS/Manager/TypeDetail.aspx">新增分类</a>
    <%= strb %>
</body>
</html>
