<%@ Page language="c#" Codebehind="JF_GetNews.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_GetNews" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>新闻采集</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="3"><a href="JF_EditGetNews.aspx">添加采集规则</a></td></tr>
	<tr><td>规则名称</td><td>列表地址</td><td>操作</td></tr>
	<asp:Repeater id="list_getnews" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"Title") %></td><td><%# DataBinder.Eval(Container.DataItem,"ListUrl") %></td>
		<td><a href="JF_EditGetNews.aspx?gid=<%# DataBinder.Eval(Container.DataItem,"gid") %>">编辑</a>
		<a href="JF_GetListNews.aspx?gid=<%# DataBinder.Eval(Container.DataItem,"gid") %>">采集</a>
		<a href="JF_GetNews.aspx?gid=<%# DataBinder.Eval(Container.DataItem,"gid") %>" onclick="return confirm('确定要删除此采集规则吗?')">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
