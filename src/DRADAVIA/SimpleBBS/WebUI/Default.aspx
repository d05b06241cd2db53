<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>SimpleBBS</title></head>
<body>
    <form id="form1" runat="server">
        <a href="/BBS/WebUI/ArticleTypeList.aspx">论坛首页</a>
        <iframe id="iframe1" runat="server" src="/BBS/WebUI/ArticleTypeList.aspx" width="100%" height="400"></iframe>
    </form>
</body>
</html>
