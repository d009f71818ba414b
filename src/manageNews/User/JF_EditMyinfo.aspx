<%@ Page language="c#" Codebehind="JF_EditMyinfo.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.User.JF_EditMyinfo" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<html>
<head><title>修改资料</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function CheckUser(){var f=document.forms[0];if(f.UserPwd.value!=f.con_UserPwd.value){alert('两次输入的密码不一致!');return false;}return true;}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>用户名</td><td><asp:TextBox id="UserName" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
	<tr><td>昵称</td><td><asp:TextBox id="NickName" runat="server"></asp:TextBox></td></tr>
	<tr><td>新密码</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password"></asp:TextBox> 不修改请留空</td></tr>
	<tr><td>确认密码</td><td><asp:TextBox id="con_UserPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="u_modify" runat="server" Text="修 改" OnClientClick="return CheckUser();"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
