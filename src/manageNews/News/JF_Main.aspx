<%@ Page language="c#" Codebehind="JF_Main.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_Main" %>
<html>
<head><title>管理首页</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>栏目总数：<asp:Label id="CatCount" runat="server"></asp:Label></td><td>新闻总数：<asp:Label id="NewsCount" runat="server"></asp:Label></td></tr>
	<tr><td>登录次数：<asp:Label id="LogCount" runat="server"></asp:Label></td><td>错误登录次数：<asp:Label id="ErrLogCount" runat="server"></asp:Label></td></tr>
	<tr><td colspan="2">最近登录：
		<asp:Repeater id="list_log" runat="server"><ItemTemplate><br><%# DataBinder.Eval(Container.DataItem,"UserName") %> <%# DataBinder.Eval(Container.DataItem,"DateAndTime") %></ItemTemplate></asp:Repeater>
	</td></tr>
	<tr><td><asp:Label id="SystemInfo" runat="server"></asp:Label></td><td><asp:Label id="Contact" runat="server"></asp:Label></td></tr>
</table>
</form>
</body>
</html>
