<%@ Page language="c#" Codebehind="JF_Review.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_Review" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>评论管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Del(){return confirm('确定删除选中新闻的全部评论吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:TextBox id="keyword" runat="server"></asp:TextBox>
<asp:DropDownList id="sort" runat="server"></asp:DropDownList>
<asp:Button id="r_search" runat="server" Text="搜索评论"></asp:Button> <asp:Button id="p_search" runat="server" Text="搜索新闻"></asp:Button>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>新闻标题</td><td>评论数</td><td>评论时间</td></tr>
	<asp:Repeater id="list_news_review" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"></td>
		<td><a href="<%# getCategory(DataBinder.Eval(Container.DataItem,"CategoryID").ToString(),true) %><%# DataBinder.Eval(Container.DataItem,"DatePath") %>/<%# DataBinder.Eval(Container.DataItem,"FileName") %>.<%# getCategory(DataBinder.Eval(Container.DataItem,"CategoryID").ToString(),false) %>" target="_blank"><%# DataBinder.Eval(Container.DataItem,"Title") %></a></td>
		<td><a href="JF_ReviewManage.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"><%# DataBinder.Eval(Container.DataItem,"ReviewCount") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<asp:Button id="delall" runat="server" Text="删除评论"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
