<%@ Page language="c#" Codebehind="JF_SCategory.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_SCategory" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>专题分类</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Modify(){return confirm('确定修改此专题类别吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>类别名称</td><td>目录名</td><td>网址</td><td>操作</td></tr>
	<asp:Repeater id="list_specialty" runat="server"><ItemTemplate>
	<tr><td><a href="JF_SNewsMain.aspx?SpecialtyID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyID") %>"><%# DataBinder.Eval(Container.DataItem,"SpecialtyName") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"DirName") %></td><td><%# DataBinder.Eval(Container.DataItem,"WebPath") %></td>
		<td><a href="?action=modify&SpecialtyID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyID") %>">修改</a> <a href="?action=del&SpecialtyID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyID") %>" onclick="return confirm('确定删除此类别及其专题吗?')">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
<table border="0" cellpadding="3">
	<tr><td colspan="2"><b><asp:Label id="Title" runat="server">添加类别</asp:Label></b></td></tr>
	<tr><td>类别名称</td><td><asp:TextBox id="CategoryName" runat="server"></asp:TextBox></td></tr>
	<tr><td>目录名</td><td><asp:TextBox id="DirName" runat="server" AutoPostBack="true"></asp:TextBox></td></tr>
	<tr><td>物理路径</td><td><asp:TextBox id="DirPath" runat="server"></asp:TextBox></td></tr>
	<tr><td>网址</td><td><asp:TextBox id="WebPath" runat="server"></asp:TextBox></td></tr>
	<tr><td>扩展名</td><td><asp:TextBox id="FileExt" runat="server"></asp:TextBox></td></tr>
	<tr><td>备注</td><td><asp:TextBox id="Remark" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2"><asp:Button id="s_add" runat="server" Text="添 加"></asp:Button><asp:Button id="s_modify" runat="server" Text="修 改" Visible="false"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
