<%@ Page Language="C#" Inherits="Hospital.Patient.pregister" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>注册</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <form data-post="/Patient/ashx/register.ashx">
        <label>用户名</label><input type="text" name="username" id="username" /> <span id="NameInfo"></span><br />
        <label>密码</label><input type="password" name="password" /><br />
        <label>电话</label><input type="text" name="phone" /><br />
        <label>公司名称</label><input type="text" name="CompanyName" /><br />
        <label>公司说明</label><input type="text" name="CompanyE" /><br />
        <label>联系人</label><input type="text" name="RealName" /><br />
        <label>称谓</label><select name="Sex"><option value="1">先生</option><option value="0">女士</option></select><br />
        <input type="submit" value="注册" /> <span class="result"></span>
    </form>
</body>
</html>
