<%@ Page language="c#" Codebehind="JF_Editor.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_Editor" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>编辑管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkEditor(){var f=document.getElementById('EditorName')||document.getElementById('m_EditorName');if(f.value==''){alert('请输入编辑名称');return false;}return true;}
function Operation(){return confirm('确定删除选中的记录吗?');}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<asp:Panel id="ep_add" runat="server">添加编辑：<asp:TextBox id="EditorName" runat="server"></asp:TextBox> <asp:Button id="e_add" runat="server" Text="添加"></asp:Button></asp:Panel>
<asp:Panel id="ep_modify" runat="server" Visible="false">修改编辑：<asp:TextBox id="m_EditorName" runat="server"></asp:TextBox> <asp:Button id="e_modify" runat="server" Text="修改"></asp:Button></asp:Panel>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>编辑名称</td><td>操作</td></tr>
	<asp:Repeater id="list_editor" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"id") %>"></td>
		<td><%# DataBinder.Eval(Container.DataItem,"EditorName") %></td>
		<td><a href="JF_Editor.aspx?id=<%# DataBinder.Eval(Container.DataItem,"id") %>">修改</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="3"><asp:Button id="e_del" runat="server" Text="删除选中"></asp:Button></td></tr>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
