<%@ Page language="c#" Codebehind="JF_EditFolder.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_EditFolder" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<html>
<head><title>编辑文件夹</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>文件夹标题</td><td><asp:TextBox id="FolderTitle" runat="server" Columns="40"></asp:TextBox></td></tr>
	<tr><td>文件夹名称</td><td><asp:TextBox id="FolderName" runat="server" Columns="40"></asp:TextBox> <asp:Label id="chkmsg" runat="server" ForeColor="Red" Visible="false"></asp:Label></td></tr>
	<tr><td>所在物理路径</td><td><asp:TextBox id="FolderPath" runat="server" Columns="60"></asp:TextBox></td></tr>
	<tr><td>所在网址</td><td><asp:TextBox id="WebUrl" runat="server" Columns="60"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="f_add" runat="server" Text="添加"></asp:Button><asp:Button id="f_modify" runat="server" Text="修改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
