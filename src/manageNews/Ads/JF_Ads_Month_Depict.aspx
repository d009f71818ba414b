<%@ Page language="c#" Codebehind="JF_Ads_Month_Depict.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Ads_Month_Depict" %>
<html>
<head><title>月报表</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<b><asp:Label id="AdsName" runat="server"></asp:Label></b> 月报表
<a href="JF_AdsDepict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">返回</a><br>
<asp:RadioButton id="All" runat="server" GroupName="range" Text="全部" Checked="true"></asp:RadioButton>
<asp:RadioButton id="Spec" runat="server" GroupName="range" Text="指定"></asp:RadioButton> <asp:TextBox id="stime" runat="server" Columns="10"></asp:TextBox> 至 <asp:TextBox id="etime" runat="server" Columns="10"></asp:TextBox>
<asp:RadioButton id="CurrentYear" runat="server" GroupName="range" Text="本年"></asp:RadioButton>
<asp:Button id="submit" runat="server" Text="查 看"></asp:Button>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b>显示次数</b></td></tr>
	<tr><td width="60">月份</td><td>显示次数</td></tr>
	<asp:Repeater id="list_month_show" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"month") %></td><td><div style="background:#36c;height:8px;width:<%# DataBinder.Eval(Container.DataItem,"width") %>%"></div><%# DataBinder.Eval(Container.DataItem,"total") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b>点击次数</b></td></tr>
	<tr><td width="60">月份</td><td>点击次数</td></tr>
	<asp:Repeater id="list_month_click" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"month") %></td><td><div style="background:#36c;height:8px;width:<%# DataBinder.Eval(Container.DataItem,"width") %>%"></div><%# DataBinder.Eval(Container.DataItem,"total") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b>点击率</b></td></tr>
	<tr><td width="60">月份</td><td>点击率</td></tr>
	<asp:Repeater id="list_month_average" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"month") %></td><td><div style="background:#36c;height:8px;width:<%# DataBinder.Eval(Container.DataItem,"width") %>%"></div><%# DataBinder.Eval(Container.DataItem,"total") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
