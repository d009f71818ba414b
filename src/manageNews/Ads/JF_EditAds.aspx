<%@ Page language="c#" Codebehind="JF_EditAds.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_EditAds" %>
<html>
<head><title>修改广告</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table border="0" cellpadding="3">
	<tr><td>广告名称</td><td><asp:TextBox id="AdsName" runat="server"></asp:TextBox></td></tr>
	<tr><td>广告类型</td><td><asp:RadioButtonList id="AdsType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="image">图片</asp:ListItem><asp:ListItem Value="flash">动画</asp:ListItem><asp:ListItem Value="text">文字</asp:ListItem></asp:RadioButtonList></td></tr>
	<tr><td>宽度</td><td><asp:TextBox id="Width" runat="server"></asp:TextBox></td></tr>
	<tr><td>高度</td><td><asp:TextBox id="Height" runat="server"></asp:TextBox></td></tr>
	<tr><td>媒体地址</td><td><asp:TextBox id="MediaUrl" runat="server"></asp:TextBox></td></tr>
	<tr><td>链接地址</td><td><asp:TextBox id="ObjUrl" runat="server"></asp:TextBox></td></tr>
	<tr><td>说明</td><td><asp:TextBox id="Remark" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2"><asp:Button id="Ads_modify" runat="server" Text="修 改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
