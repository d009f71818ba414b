<%@ Control Language="c#" AutoEventWireup="false" Codebehind="Top_Menu.ascx.cs" Inherits="PrideRix.Net.manageNews.Setup.Top_Menu" %>
<table width="100%" border="0" cellpadding="3"><tr><td>
	<a href="JF_Setup.aspx">网站设置</a> |
	<a href="JF_TaskManage.aspx">定时任务</a> |
	<a href="JF_RefurNews.aspx">刷新页面</a> |
	<a href="JF_FileManage.aspx">上传文件管理</a> |
	<a href="JF_Editor.aspx">编辑管理</a> |
	<a href="JF_FromManage.aspx">来源管理</a> |
	<a href="JF_UrlManage.aspx">关键字连接</a> |
	<a href="JF_LogManage.aspx">登录日志</a>
</td></tr></table>
