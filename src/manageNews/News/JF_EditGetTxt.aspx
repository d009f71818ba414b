<%@ Page language="c#" Codebehind="JF_EditGetTxt.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_EditGetTxt" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<html>
<head><title>采集新闻</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<input type="hidden" name="FolderID" value="<%=FolderID%>">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>标题</td><td><asp:TextBox id="title" runat="server" Width="400"></asp:TextBox></td></tr>
	<tr><td>副标题</td><td><asp:TextBox id="stitle" runat="server" Width="400"></asp:TextBox></td></tr>
	<tr><td>栏目</td><td><asp:DropDownList id="category" runat="server"></asp:DropDownList></td></tr>
	<tr><td>内容</td><td><FCKeditorV2:FCKeditor id="content" runat="server"></FCKeditorV2:FCKeditor></td></tr>
	<tr><td>关键字</td><td><asp:TextBox id="keyword" runat="server"></asp:TextBox></td></tr>
	<tr><td>作者</td><td><asp:TextBox id="author" runat="server"></asp:TextBox></td></tr>
	<tr><td>编辑</td><td><asp:TextBox id="editer" runat="server"></asp:TextBox></td></tr>
	<tr><td>来源</td><td><asp:TextBox id="source" runat="server"></asp:TextBox></td></tr>
	<tr><td>点击数</td><td><asp:TextBox id="click" runat="server" Text="0"></asp:TextBox></td></tr>
	<tr><td>录入时间</td><td><asp:TextBox id="inputdate" runat="server"></asp:TextBox></td></tr>
	<tr><td>模板</td><td><asp:DropDownList id="Templet" runat="server"></asp:DropDownList></td></tr>
	<tr><td>选项</td><td><asp:CheckBox id="audit" runat="server" Text="已审核"></asp:CheckBox> <asp:CheckBox id="recommend" runat="server" Text="推荐"></asp:CheckBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="n_add" runat="server" Text="录 入"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
