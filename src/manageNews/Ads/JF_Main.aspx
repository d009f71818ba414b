<%@ Page language="c#" Codebehind="JF_Main.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Main" %>
<html>
<head><title>广告统计</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td></td><td>显示次数</td><td>点击次数</td><td>点击率</td></tr>
	<tr><td>全部</td><td><asp:Label id="AllShow" runat="server"></asp:Label></td><td><asp:Label id="AllClick" runat="server"></asp:Label></td><td><asp:Label id="AllAverage" runat="server"></asp:Label></td></tr>
	<tr><td>本月</td><td><asp:Label id="MonthShow" runat="server"></asp:Label></td><td><asp:Label id="MonthClick" runat="server"></asp:Label></td><td><asp:Label id="MonthAverage" runat="server"></asp:Label></td></tr>
	<tr><td>今日</td><td><asp:Label id="TodayShow" runat="server"></asp:Label></td><td><asp:Label id="TodayClick" runat="server"></asp:Label></td><td><asp:Label id="TodayAverage" runat="server"></asp:Label></td></tr>
</table>
</body>
</html>
