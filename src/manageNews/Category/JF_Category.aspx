<%@ Page language="c#" Codebehind="JF_Category.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.JF_Category" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<%@ Import Namespace="PrideRix.Net" %>
<html>
<head><title>栏目管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script>function Del(){return confirm('删除栏目将同时删除栏目下的新闻，确定删除吗?');}</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="4"><a href="JF_EditCategory.aspx">添加栏目</a></td></tr>
	<tr><td>栏目名称</td><td>添加时间</td><td>自动更新</td><td>操作</td></tr>
	<asp:Repeater id="list_category" runat="server"><ItemTemplate>
	<tr><td><%# inc.list_category_space(DataBinder.Eval(Container.DataItem,"CompriseCategoryCount").ToString()) %><%# inc.list_category_first(DataBinder.Eval(Container.DataItem,"CategoryName").ToString(),DataBinder.Eval(Container.DataItem,"CompriseCategoryCount").ToString()) %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"CategoryDate") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"AutoUpdate") %></td>
		<td><a href="JF_EditCategory.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>">修改</a> <%# inc.del_category(DataBinder.Eval(Container.DataItem,"SubCategoryCount").ToString(),DataBinder.Eval(Container.DataItem,"CategoryID").ToString(),DataBinder.Eval(Container.DataItem,"CategoryParent").ToString()) %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
