<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Top_Menu.ascx.cs" Inherits="PrideRix.Net.manageNews.News.Top_Menu" %>
<table width="100%" border="0" cellpadding="3"><tr><td>
	<b>星河网站管理系统</b> |
	<a href="../News/JF_News.aspx" target="_top">新闻管理</a> |
	<a href="../Category/JF_Category.aspx" target="_top">栏目管理</a>
</td></tr></table>
