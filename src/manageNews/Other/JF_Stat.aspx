<%@ Page language="c#" Codebehind="JF_Stat.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Other.JF_Stat" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<html>
<head><title>新闻统计</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>统计方式</td><td><asp:DropDownList id="Otype" runat="server">
		<asp:ListItem Value="InputUser">录入用户</asp:ListItem>
		<asp:ListItem Value="Author">作者</asp:ListItem>
		<asp:ListItem Value="Editer">编辑</asp:ListItem>
		<asp:ListItem Value="Source">来源</asp:ListItem>
		<asp:ListItem Value="CategoryID">栏目</asp:ListItem>
	</asp:DropDownList></td></tr>
	<tr><td>栏目</td><td><asp:DropDownList id="Category" runat="server"></asp:DropDownList></td></tr>
	<tr><td>日期</td><td><asp:TextBox id="stime" runat="server"></asp:TextBox> 至 <asp:TextBox id="etime" runat="server"></asp:TextBox> <asp:CheckBox id="AllDate" runat="server" Text="所有日期"></asp:CheckBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="s_submit" runat="server" Text="统 计"></asp:Button></td></tr>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>项目</td><td>新闻数</td></tr>
	<asp:Repeater id="list_stat" runat="server"><ItemTemplate><tr><td><%# DataBinder.Eval(Container.DataItem,"otype") %></td><td><%# DataBinder.Eval(Container.DataItem,"total") %></td></tr></ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
