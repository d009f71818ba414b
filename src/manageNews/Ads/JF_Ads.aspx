<%@ Page language="c#" Codebehind="JF_Ads.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Ads" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<html>
<head><title>广告管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body style="margin:0">
<form id="Form1" method="post" runat="server">
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<table width="100%" height="90%" border="0" cellpadding="0" cellspacing="0"><tr>
	<td width="180" valign="top"><iframe name="menu" src="JF_Ads_Menu.aspx" width="180" height="100%" frameborder="0"></iframe></td>
	<td valign="top"><iframe name="main" src="JF_Main.aspx" width="100%" height="100%" frameborder="0"></iframe></td>
</tr></table>
</form>
</body>
</html>
