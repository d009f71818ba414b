<%@ Page language="c#" Codebehind="JF_FromManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_FromManage" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>来源管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkFromManage(t){var p=t=='add'?'':'f_';if(document.getElementById(p+'FromName').value==''){alert('请输入来源名称');return false;}return true;}
function Operation(){return confirm('确定删除选中的记录吗?');}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<asp:Panel id="ep_add" runat="server">添加来源：名称 <asp:TextBox id="FromName" runat="server"></asp:TextBox> 网址 <asp:TextBox id="FromPath" runat="server" Columns="40"></asp:TextBox> <asp:Button id="f_add" runat="server" Text="添加"></asp:Button></asp:Panel>
<asp:Panel id="ep_modify" runat="server" Visible="false">修改来源：名称 <asp:TextBox id="f_FromName" runat="server"></asp:TextBox> 网址 <asp:TextBox id="f_FromPath" runat="server" Columns="40"></asp:TextBox> <asp:Button id="f_modify" runat="server" Text="修改"></asp:Button></asp:Panel>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>来源名称</td><td>来源网址</td><td>操作</td></tr>
	<asp:Repeater id="list_editor" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"FromID") %>"></td>
		<td><%# DataBinder.Eval(Container.DataItem,"FromName") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"FromPath") %></td>
		<td><a href="JF_FromManage.aspx?FromID=<%# DataBinder.Eval(Container.DataItem,"FromID") %>">修改</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="4"><asp:Button id="f_del" runat="server" Text="删除选中"></asp:Button></td></tr>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
