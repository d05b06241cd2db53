<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.WebUI.ArticleDetail" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= Server.HtmlEncode(Title) %></title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <p><a href="/BBS/WebUI/ArticleList.aspx?Id=<%= Server.UrlEncode(TypeId) %>&Name=<%= Server.UrlEncode(TypeName) %>"><%= Server.HtmlEncode(TypeName) %></a></p>
    <h2><%= Server.HtmlEncode(Title) %></h2>
    <div class="Article_Content"><%= Content %></div>
    <%= strb %>
    <form data-post="/ashx/Comment.ashx">
        <input type="hidden" name="Flag" value="CommentAdd" />
        <input type="hidden" name="ArticleId" value="<%= Server.HtmlEncode(Id) %>" />
        <input type="hidden" name="ParentId" value="<%= Server.HtmlEncode(Id) %>" />
        <textarea name="CContent" rows="5" cols="80"></textarea><br />
        <input type="submit" value="回复" />
    </form>
</body>
</html>
