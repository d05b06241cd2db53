<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Upload.AddUpload" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>新增下载</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <form data-post="/ashx/Manager.ashx" id="UploadForm">
        <input type="hidden" name="Flag" value="<%= string.IsNullOrEmpty(FileId) ? "AddUpload" : "EditUpload" %>" />
        <input type="hidden" name="FileId" value="<%= Server.HtmlEncode(FileId) %>" />
        <%= strb2 %><span id="Type2Box"></span><span id="Type3Box"></span><br />
        <label>文件名</label><input type="text" name="FileName" value="<%= Server.HtmlEncode(FileName) %>" /><br />
        <label>地址</label><input type="text" name="FileUrl" value="<%= Server.HtmlEncode(FileUrl) %>" /><br />
        <label>版本</label><input type="text" name="FileVersion" value="<%= Server.HtmlEncode(FileVersion) %>" /><br />
        <label>大小</label><input type="text" name="FileSize" value="<%= Server.HtmlEncode(FileSize) %>" /><br />
        <label>类型</label><input type="text" name="FileType" value="<%= Server.HtmlEncode(FileType) %>" /><br />
        <label>排序号</label><input type="text" name="SortNum" value="<%= Server.HtmlEncode(SortNum) %>" /><br />
        <input type="submit" value="保存" />
    </form>
</body>
</html>
