<%@ Page language="c#" Codebehind="JF_ReviewManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_ReviewManage" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>评论管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Del(){return confirm('确定删除选中的评论吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>评论人</td><td>评论内容</td><td>IP</td><td>时间</td></tr>
	<asp:Repeater id="list_news_review" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"ReviewID") %>"></td>
		<td><%# DataBinder.Eval(Container.DataItem,"ReviewName") %></td><td><%# DataBinder.Eval(Container.DataItem,"ReviewContent") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"FromIP") %></td><td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<asp:Button id="delall" runat="server" Text="删除评论"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
