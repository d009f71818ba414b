<%@ Page language="c#" Codebehind="JF_Recycle.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_Recycle" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>回收站</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Operation(){return confirm('确定执行此操作吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>标题</td><td>时间</td><td>评论</td><td>操作</td></tr>
<asp:Repeater id="list_delnews" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"></td><td><font color="<%# DataBinder.Eval(Container.DataItem,"TitleColor") %>"><%# DataBinder.Eval(Container.DataItem,"Title") %></font></td><td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td><td><%# DataBinder.Eval(Container.DataItem,"ReviewCount") %></td><td><a href="JF_EditNews.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>&NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>&FromUrl=JF_Recycle.aspx" target="_blank">修改</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<select name="exe"><option value="resume">还原</option><option value="del">彻底删除</option></select>
<asp:Button id="n_exe" runat="server" Text="执行"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
