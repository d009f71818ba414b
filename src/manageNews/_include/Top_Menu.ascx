<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Top_Menu.ascx.cs" Inherits="PrideRix.Net.manageNews.News.Top_Menu" %>
<table width="100%" border="0" cellpadding="3"><tr><td>
	<b>星河网站管理系统</b> |
	<a href="../News/JF_News.aspx" target="_top">新闻管理</a> |
	<a href="../Category/JF_Category.aspx" target="_top">栏目管理</a> |
	<a href="../Ads/JF_Ads.aspx" target="_top">广告管理</a> |
	<a href="../Setup/JF_Setup.aspx" target="_top">系统设置</a> |
	<a href="../Other/JF_ModifyTemplet.aspx" target="_top">模板替换</a> |
	<a href="../Other/JF_PrivateJS.aspx" target="_top">自定义JS</a> |
	<a href="../Other/JF_Stat.aspx" target="_top">新闻统计</a> |
	<a href="../Other/JF_Vote.aspx" target="_top">调查管理</a> |
	<a href="../User/JF_User.aspx" target="_top">用户管理</a> |
	<a href="../User/JF_EditMyinfo.aspx" target="_top">修改资料</a>
</td></tr></table>
