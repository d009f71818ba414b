<%@ Page language="c#" Codebehind="JF_SNewsMain.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_SNewsMain" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>专题管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Operation(){return confirm('确定对选中的专题执行此操作吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="JF_EditSNews.aspx?SpecialtyID=<%=SpecialtyID%>">添加专题</a>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>专题名称</td><td>编辑</td><td>操作</td></tr>
	<asp:Repeater id="list_snews" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"SpecialtyNewsID") %>"></td>
		<td><a href="<%# DataBinder.Eval(Container.DataItem,"WebPath") %><%# DataBinder.Eval(Container.DataItem,"FileName") %>.<%# DataBinder.Eval(Container.DataItem,"FileExt") %>" target="_blank"><%# DataBinder.Eval(Container.DataItem,"Title") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"Editer") %></td>
		<td><a href="JF_EditSNews.aspx?SpecialtyID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyID") %>&action=modify&SpecialtyNewsID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyNewsID") %>">修改</a>
			<a href="JF_SubjectNews.aspx?SpecialtyNewsID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyNewsID") %>">新闻</a>
			<a href="?action=del&SpecialtyID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyID") %>&SpecialtyNewsID=<%# DataBinder.Eval(Container.DataItem,"SpecialtyNewsID") %>" onclick="return confirm('确定删除此专题吗?')">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<select name="exe"><option value="rewrite">重写专题</option><option value="del">删除专题</option></select>
<asp:Button id="s_exe" runat="server" Text="执 行"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
