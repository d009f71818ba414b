<%@ Page language="c#" Codebehind="JF_RefurNews.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_RefurNews" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Import Namespace="PrideRix.Net" %>
<html>
<head><title>刷新页面</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>栏目</td><td>
	<asp:Repeater id="list_category" runat="server"><ItemTemplate>
		<%# inc.list_category_space(DataBinder.Eval(Container.DataItem,"CompriseCategoryCount").ToString()) %><input type="checkbox" name="categoryid" value="<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>"><%# DataBinder.Eval(Container.DataItem,"CategoryName") %><br>
	</ItemTemplate></asp:Repeater></td></tr>
	<tr><td>刷新内容</td><td>
		<input type="checkbox" name="retype" value="1" checked>新闻
		<input type="checkbox" name="retype" value="2">栏目首页
		<input type="checkbox" name="retype" value="3">栏目分页
		<input type="checkbox" name="retype" value="4">网站首页</td></tr>
	<tr><td>新闻时间</td><td>从 <input type="text" name="stime"> 到 <input type="text" name="etime"> (为空刷新全部)</td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="s_refurnews" runat="server" Text="开始刷新"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
