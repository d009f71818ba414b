<%@ Page language="c#" Codebehind="JF_GetListNews.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_GetListNews" %>
<html>
<head><title>采集新闻列表</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>标题</td><td>操作</td></tr>
	<asp:Repeater id="list_getnews" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="url" value="<%# DataBinder.Eval(Container.DataItem,"Url") %>"></td>
		<td><a href="<%# DataBinder.Eval(Container.DataItem,"Url") %>" target="_blank"><%# DataBinder.Eval(Container.DataItem,"Title") %></a></td>
		<td><a href="JF_EditGetTxt.aspx?gid=<%# gid %>&NewsUrl=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"Url").ToString()) %>" target="_blank">采集编辑</a>
			<a href="JF_EditNews.aspx?gid=<%# gid %>&NewsUrl=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"Url").ToString()) %>" target="_blank">编辑器采集</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="3"><asp:Button id="n_input" runat="server" Text="录入选中新闻"></asp:Button> <a href="JF_GetNews.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
