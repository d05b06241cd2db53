<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.Manager.TypeDetail" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分类编辑</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <p>现有分类：<%= strb %></p>
    <form data-post="/ashx/Manager.ashx" id="TypeForm">
        <input type="hidden" name="Flag" value="<%= string.IsNullOrEmpty(TypeId) ? "AddType" : "EditType" %>" />
        <input type="hidden" name="TypeId" value="<%= Server.HtmlEncode(TypeId) %>" />
        <label>分类名称</label><input type="text" name="TypeName" value="<%= Server.HtmlEncode(TypeName) %>" /><br />
        <label>排序号</label><input type="text" name="SortNum" value="<%= Server.HtmlEncode(SortNum) %>" /><br />
        <input type="submit" value="保存" />
    </form>
</body>
</html>
