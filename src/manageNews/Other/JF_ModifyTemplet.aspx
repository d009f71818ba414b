<%@ Page language="c#" Codebehind="JF_ModifyTemplet.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Other.JF_ModifyTemplet" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<html>
<head><title>模板替换</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkModifyTemplet(){var s=document.getElementById('souText');if(s&&s.value==''){alert('请输入要查找的内容!');return false;}return true;}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>模板类型</td><td><asp:DropDownList id="TempletType" runat="server">
		<asp:ListItem Value="CategoryIndexTemplet">栏目首页模板</asp:ListItem>
		<asp:ListItem Value="CategorySubPageTemplet">栏目分页模板</asp:ListItem>
		<asp:ListItem Value="NewsTemplet">新闻模板</asp:ListItem>
		<asp:ListItem Value="OhterTemplet">其它模板</asp:ListItem>
	</asp:DropDownList> <asp:CheckBox id="all" runat="server" AutoPostBack="true" Text="全部替换"></asp:CheckBox></td></tr>
	<tr><td>查找内容</td><td><asp:TextBox id="souText" runat="server" TextMode="MultiLine" Rows="4" Columns="60"></asp:TextBox></td></tr>
	<tr><td>替换为</td><td><asp:TextBox id="objText" runat="server" TextMode="MultiLine" Rows="4" Columns="60"></asp:TextBox></td></tr>
	<tr><td>栏目</td><td>
		<asp:Repeater id="list_category" runat="server"><ItemTemplate><%# PrideRix.Net.inc.list_category_space(DataBinder.Eval(Container.DataItem,"CompriseCategoryCount").ToString()) %><input type="checkbox" name="categoryid" value="<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>"><%# DataBinder.Eval(Container.DataItem,"CategoryName") %><br></ItemTemplate></asp:Repeater>
	</td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="t_submit" runat="server" Text="替 换"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
