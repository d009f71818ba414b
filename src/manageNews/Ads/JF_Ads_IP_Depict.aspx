<%@ Page language="c#" Codebehind="JF_Ads_IP_Depict.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Ads_IP_Depict" %>
<html>
<head><title>IP报表</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<b><asp:Label id="AdsName" runat="server"></asp:Label></b> IP报表
<a href="JF_AdsDepict.aspx?AdsID=<%=AdsID%>&AdsCategoryID=<%=AdsCategoryID%>">返回</a><br>
<asp:RadioButton id="All" runat="server" GroupName="range" Text="全部" Checked="true"></asp:RadioButton>
<asp:RadioButton id="Spec" runat="server" GroupName="range" Text="指定"></asp:RadioButton> <asp:TextBox id="stime" runat="server" Columns="10"></asp:TextBox> 至 <asp:TextBox id="etime" runat="server" Columns="10"></asp:TextBox>
<asp:RadioButton id="Today" runat="server" GroupName="range" Text="今日"></asp:RadioButton>
<asp:Button id="submit" runat="server" Text="查 看"></asp:Button>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td width="120">IP</td><td>显示次数</td></tr>
	<asp:Repeater id="list_ip" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"AccessIP") %></td><td><div style="background:#36c;height:8px;width:<%# Convert.ToInt32(DataBinder.Eval(Container.DataItem,"total"))*100/maxtotal %>%"></div><%# DataBinder.Eval(Container.DataItem,"total") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
