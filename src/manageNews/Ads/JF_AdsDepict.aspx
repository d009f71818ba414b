<%@ Page language="c#" Codebehind="JF_AdsDepict.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_AdsDepict" %>
<html>
<head><title>广告统计</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<b><asp:Label id="AdsName" runat="server"></asp:Label></b>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td></td><td>显示次数</td><td>点击次数</td><td>点击率</td></tr>
	<tr><td>全部</td><td><asp:Label id="AllShowCount" runat="server"></asp:Label></td><td><asp:Label id="AllClickCount" runat="server"></asp:Label></td><td><asp:Label id="AllAverageClick" runat="server"></asp:Label></td></tr>
	<tr><td>本月</td><td><asp:Label id="MonthShowCount" runat="server"></asp:Label></td><td><asp:Label id="MonthClickCount" runat="server"></asp:Label></td><td><asp:Label id="MonthAverageClick" runat="server"></asp:Label></td></tr>
	<tr><td>今日</td><td><asp:Label id="TodayShowCount" runat="server"></asp:Label></td><td><asp:Label id="TodayClickCount" runat="server"></asp:Label></td><td><asp:Label id="TodayAverageClick" runat="server"></asp:Label></td></tr>
</table>
<a href="JF_Ads_Month_Depict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">月报表</a>
<a href="JF_Ads_Day_Depict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">日报表</a>
<a href="JF_Ads_Hour_Depict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">时段报表</a>
<a href="JF_Ads_IP_Depict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">IP报表</a>
</body>
</html>
