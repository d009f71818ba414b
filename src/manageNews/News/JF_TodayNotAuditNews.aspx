<%@ Page language="c#" Codebehind="JF_TodayNotAuditNews.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_TodayNotAuditNews" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>今日未审核新闻</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function Operation(){return confirm('确定执行此操作吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:DropDownList id="Field" runat="server"><asp:ListItem Value="Title">标题</asp:ListItem><asp:ListItem Value="Content">内容</asp:ListItem><asp:ListItem Value="InputUser">录入者</asp:ListItem><asp:ListItem Value="All">全部</asp:ListItem><asp:ListItem Value="InputDate">日期</asp:ListItem></asp:DropDownList>
<asp:TextBox id="key" runat="server"></asp:TextBox><asp:Button id="p_search" runat="server" Text="搜索"></asp:Button>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>标题</td><td>栏目</td><td>录入者</td><td>时间</td><td>审核</td><td>评论</td><td>操作</td></tr>
<asp:Repeater id="list_news" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"></td>
	<td><a href="<%# getCategory(DataBinder.Eval(Container.DataItem,"CategoryID").ToString(),true) %><%# DataBinder.Eval(Container.DataItem,"DatePath") %>/<%# DataBinder.Eval(Container.DataItem,"FileName") %>.<%# getCategory(DataBinder.Eval(Container.DataItem,"CategoryID").ToString(),false) %>" target="_blank"><font color="<%# DataBinder.Eval(Container.DataItem,"TitleColor") %>"><%# DataBinder.Eval(Container.DataItem,"Title") %></font></a></td>
	<td><%# getCategoryName(DataBinder.Eval(Container.DataItem,"CategoryID").ToString()) %></td><td><%# DataBinder.Eval(Container.DataItem,"InputUser") %></td><td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td>
	<td><%# (bool)DataBinder.Eval(Container.DataItem,"Auditing")?"已审核":"未审核" %></td><td><%# DataBinder.Eval(Container.DataItem,"ReviewCount") %></td>
	<td><a href="JF_EditNews.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>&CategoryName=<%# Server.UrlEncode(getCategoryName(DataBinder.Eval(Container.DataItem,"CategoryID").ToString())) %>&NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>&FromUrl=JF_TodayNotAuditNews.aspx">修改</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<select name="exe"><option value="recrnews">重新发布新闻</option><option value="recrreview">重新生成评论</option><option value="del">删除</option><option value="delfile">删除文件</option><option value="audit">审核</option><option value="deaudit">取消审核</option><option value="recommend">推荐</option><option value="unrecommend">取消推荐</option><option value="move">转移到</option></select>
<asp:DropDownList id="category" runat="server"></asp:DropDownList><asp:Button id="n_exe" runat="server" Text="执行"></asp:Button>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="10" UrlPaging="true" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
