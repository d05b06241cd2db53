<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.Test" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Test</title></head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" Width="400" />
        <asp:Button ID="Button1" runat="server" Text="获取源码" OnClick="Button1_Click" />
    </form>
</body>
</html>
