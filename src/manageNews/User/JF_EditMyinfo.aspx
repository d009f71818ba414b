<%@ Page language="c#" Codebehind="JF_EditMyinfo.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.User.JF_EditMyinfo" %>
<html>
<head><title>修改资料</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>用户名</td><td><asp:TextBox id="UserName" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
	<tr><td>昵称</td><td><asp:TextBox id="NickName" runat="server"></asp:TextBox></td></tr>
	<tr><td>新密码</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password"></asp:TextBox> 不修改请留空</td></tr>
	<tr><td>确认密码</td><td><asp:TextBox id="con_UserPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="u_modify" runat="server" Text="修 改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
