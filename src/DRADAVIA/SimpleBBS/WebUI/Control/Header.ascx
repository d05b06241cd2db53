<%@ Control Language="C#" Inherits="DRADAVIA.SimpleBBS.WebUI.Control.Header" %>
<div class="header">
    <a href="/BBS/WebUI/ArticleTypeList.aspx">论坛首页</a> |
    <a href="/BBS/Upload/FileTypeList.aspx">下载中心</a> |
    <% if (string.IsNullOrEmpty(Session["UserName"] as string)) { %>
    <a href="/BBS/Account/Plogin.aspx?Url=<%= Server.UrlEncode(Request.RawUrl) %>">登录</a> |
    <a href="/BBS/Account/pregister.aspx">注册</a>
    <% } else { %>
    <%= Server.HtmlEncode(Session["UserName"].ToString()) %> |
    <% if (Session["UserName"].ToString() == "admin") { %>
    <a href="/BBS/Manager/TypeList.aspx">分类管理</a> | <a href="/BBS/Manager/DeleteTypeList.aspx">文章管理</a> |
    <a href="/BBS/Manager/CheckUser.aspx">用户审核</a> | <a href="/BBS/Upload/FileTypeAdd.aspx">新增下载分类</a> |
    <a href="/BBS/Upload/AddUpload.aspx">新增下载</a> |
    <% } %>
    <a href="javascript:;" class="OutLogin">退出</a>
    <% } %>
</div>
<hr />
