<%@ Page language="c#" Codebehind="JF_GetAdsCode.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_GetAdsCode" %>
<html>
<head><title>获取广告代码</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function drop2text(t,v){t.value=v;}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table border="0" cellpadding="3">
	<tr><td>广告类别</td><td><asp:DropDownList id="category" runat="server"></asp:DropDownList></td></tr>
	<tr><td>调用代码</td><td><asp:TextBox id="code" runat="server" TextMode="MultiLine" Rows="5" Columns="60"></asp:TextBox></td></tr>
</table>
</form>
</body>
</html>
