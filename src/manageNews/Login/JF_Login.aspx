<%@ Page language="c#" Codebehind="JF_Login.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Login.JF_Login" %>
<html>
<head><title>星河网站管理系统 - 管理员登录</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center" border="0" cellpadding="3">
	<tr><td colspan="2" align="center"><b>星河网站管理系统 管理员登录</b></td></tr>
	<tr><td>用户名</td><td><asp:TextBox id="UserName" runat="server"></asp:TextBox></td></tr>
	<tr><td>密　码</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="Login" runat="server" Text="登 录"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
