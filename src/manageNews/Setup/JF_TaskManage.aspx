<%@ Page language="c#" Codebehind="JF_TaskManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_TaskManage" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>定时任务</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="5"><a href="JF_EditTask.aspx">添加任务</a></td></tr>
	<tr><td>选择</td><td>任务类型</td><td>执行时间</td><td>栏目</td><td>操作</td></tr>
	<asp:Repeater id="list_task" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"Tid") %>"></td>
		<td><%# e2z(DataBinder.Eval(Container.DataItem,"TaskType").ToString()) %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"TaskTime") %>点</td>
		<td><%# id2name(DataBinder.Eval(Container.DataItem,"TaskCategoryID").ToString()) %></td>
		<td><a href="JF_EditTask.aspx?tid=<%# DataBinder.Eval(Container.DataItem,"Tid") %>">修改</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="5"><asp:Button id="btn_TaskDel" runat="server" Text="删除选中"></asp:Button></td></tr>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
</form>
</body>
</html>
