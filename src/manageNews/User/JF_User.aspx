<%@ Page language="c#" Codebehind="JF_User.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.User.JF_User" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<html>
<head><title>用户管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<a href="JF_EditUser.aspx">添加用户</a>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>用户名</td><td>昵称</td><td>管理员</td><td>登录次数</td><td>操作</td></tr>
	<asp:Repeater id="list_user" runat="server"><ItemTemplate><tr><td><%# DataBinder.Eval(Container.DataItem,"UserName") %></td><td><%# DataBinder.Eval(Container.DataItem,"NickName") %></td><td><%# DataBinder.Eval(Container.DataItem,"IsAdmin") %></td><td><%# DataBinder.Eval(Container.DataItem,"LogCount") %></td><td><a href="JF_EditUser.aspx?UserID=<%# DataBinder.Eval(Container.DataItem,"UserID") %>">修改</a></td></tr></ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
