<%@ Page language="c#" Codebehind="JF_LogManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_LogManage" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>登录日志</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Del(){return confirm('确定删除日志吗?');}</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<asp:DropDownList id="list_user" runat="server"></asp:DropDownList> <asp:Button id="l_sel" runat="server" Text="查看"></asp:Button>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>用户名</td><td>登录时间</td></tr>
	<asp:Repeater id="list_log" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"lid") %>"></td>
		<td><%# DataBinder.Eval(Container.DataItem,"UserName") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"DateAndTime") %></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="3"><asp:Button id="l_del" runat="server" Text="删除选中"></asp:Button> <asp:Button id="l_delall" runat="server" Text="全部删除"></asp:Button></td></tr>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
