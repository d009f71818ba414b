<%@ Page language="c#" Codebehind="JF_SubjectNews.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_SubjectNews" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>专题新闻</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Del(){return confirm('确定从专题中移除选中的新闻吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>新闻标题</td><td>审核</td><td>评论</td><td>时间</td></tr>
	<asp:Repeater id="list_news" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"></td>
		<td><font color="<%# DataBinder.Eval(Container.DataItem,"TitleColor") %>"><%# DataBinder.Eval(Container.DataItem,"Title") %></font></td>
		<td><%# DataBinder.Eval(Container.DataItem,"Auditing") %></td>
		<td><a href="JF_ReviewManage.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"><%# DataBinder.Eval(Container.DataItem,"ReviewCount") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<asp:Button id="n_exe" runat="server" Text="移出专题"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
