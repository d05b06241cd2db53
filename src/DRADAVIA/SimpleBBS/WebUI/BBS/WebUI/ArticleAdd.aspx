<%@ Page Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.BBS.WebUI.ArticleAdd" %>
<%@ Register Src="~/Control/Header.ascx" TagName="Header" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>发表新帖</title><script src="/js/bbs.js"></script></head>
<body>
    <uc:Header ID="MyHeader" runat="server" />
    <form data-post="/ashx/Article.ashx" id="ArticleForm">
        <input type="hidden" name="Flag" value="Add" />
        <label>分类</label><%= strb %><br />
        <label>标题</label><input type="text" name="Title" size="60" /><br />
        <label>内容</label><textarea name="CContent" rows="10" cols="80"></textarea><br />
        <input type="submit" value="发表" />
    </form>
</body>
</html>
