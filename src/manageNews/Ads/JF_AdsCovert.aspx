<%@ Page language="c#" Codebehind="JF_AdsCovert.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_AdsCovert" %>
<html>
<head><title>广告期限</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table border="0" cellpadding="3">
	<tr><td>结束日期</td><td><asp:TextBox id="etime" runat="server"></asp:TextBox> (留空为不限)</td></tr>
	<tr><td colspan="2"><asp:Button id="a_ok" runat="server" Text="确 定"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
