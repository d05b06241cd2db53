<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Upload.FileTypeAdd" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>新增下载分类</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <form data-post="/ashx/Manager.ashx" id="FileTypeForm">
        <input type="hidden" name="Flag" value="AddFileType" />
        <%= strb %><span id="Type2Box"></span><br />
        <label>分类名称</label><input type="text" name="FileTypeName" value="<%= Server.HtmlEncode(TypeName) %>" /><br />
        <label>说明</label><input type="text" name="FileTypeContent" value="<%= Server.HtmlEncode(TypeContent) %>" /><br />
        <label>排序号</label><input type="text" name="SortNum" value="<%= Server.HtmlEncode(SortNum) %>" /><br />
        <input type="submit" value="保存" />
    </form>
</body>
</html>
