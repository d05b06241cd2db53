<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Manager.CheckUser" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户审核</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <%= strb %>
</body>
</html>
