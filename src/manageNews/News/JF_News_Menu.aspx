<%@ Page language="c#" Codebehind="JF_News_Menu.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_News_Menu" %>
<html>
<head><title>栏目</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript" src="../images/Tree/dtree.js"></script></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="JF_Main.aspx" target="main">管理首页</a><br>
<a href="JF_TodayNews.aspx" target="main">今日新闻</a><br>
<a href="JF_TodayNotAuditNews.aspx" target="main">今日未审核新闻</a><br>
<a href="JF_Recycle.aspx" target="main">回收站</a><br>
<a href="JF_Index.aspx" target="main">首页模板</a><br>
<a href="JF_UpdatePage.aspx?Action=Index&CategoryID=0" target="main">更新首页</a><br>
<a href="JF_Review.aspx" target="main">评论管理</a><br>
<a href="JF_SCategory.aspx" target="main">专题分类</a><br>
<a href="JF_GetNews.aspx" target="main">新闻采集</a><br>
<script type="text/javascript">
folderTree = new dTree('folderTree');
folderTree.add(0, -1, '新闻栏目', '', '', 'main');
folderTree.add(10, -1, '专题', '', '', 'main');
<%=treetxt%>
document.write(folderTree);
</script>
</form>
</body>
</html>
