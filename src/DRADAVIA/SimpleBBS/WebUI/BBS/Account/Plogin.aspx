<%@ Page Language="C#" Inherits="Hospital.Patient.Plogin" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>登录</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <form id="form1" runat="server" data-post="/Patient/ashx/login.ashx">
        <input type="hidden" name="flag" value="Login" />
        <input type="hidden" name="Url" value="<%= Server.HtmlEncode(Request.QueryString["Url"]) %>" />
        <label>用户名</label><input type="text" name="userName" /><br />
        <label>密码</label><input type="password" name="password" /><br />
        <label>验证码</label><input type="text" name="validate" size="6" />
        <img src="/ValidateCode.aspx" alt="验证码" onclick="this.src='/ValidateCode.aspx?'+Math.random()" /><br />
        <input type="submit" value="登录" /> <span class="result"></span>
    </form>
</body>
</html>
