<%@ Page language="c#" Codebehind="JF_News_Main.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_News_Main" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>新闻管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script>
function Operation()
{
	var f=document.getElementById("Form1"),exe=f.exe.value,n=0;
	for(var i=0;i<f.elements.length;i++) if(f.elements[i].name=="delid"&&f.elements[i].checked) n++;
	if(n==0){alert("请选择新闻");return false;}
	if(exe==""){alert("请选择操作");return false;}
	if(exe=="move"&&f.category.value==""){alert("请选择转移到的栏目");return false;}
	if(exe=="del") return confirm("确定删除选中的新闻吗?");
	return true;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="6"><b><%=CategoryName%></b> 新闻管理 <a href="JF_EditNews.aspx?CategoryID=<%=CategoryID%>&CategoryName=<%=Server.UrlEncode(CategoryName)%>">添加新闻</a> <a href="JF_News_Main.aspx?CategoryID=<%=CategoryID%>&CategoryName=<%=Server.UrlEncode(CategoryName)%>&otype=unauditing">未审核新闻</a> <a href="JF_UpdatePage.aspx?Action=UpCatIndex&CategoryID=<%=CategoryID%>&CategoryName=<%=Server.UrlEncode(CategoryName)%>">更新栏目首页</a> <a href="JF_UpdatePage.aspx?Action=UpCatSub&CategoryID=<%=CategoryID%>&CategoryName=<%=Server.UrlEncode(CategoryName)%>">更新栏目分页</a> <a href="JF_UpdatePage.aspx?Action=UpCatAll&CategoryID=<%=CategoryID%>&CategoryName=<%=Server.UrlEncode(CategoryName)%>">更新栏目全部</a></td></tr>
	<tr><td colspan="6">
		<asp:TextBox id="key" runat="server"></asp:TextBox>
		<asp:DropDownList id="Field" runat="server">
			<asp:ListItem Value="Title">标题</asp:ListItem>
			<asp:ListItem Value="Content">内容</asp:ListItem>
			<asp:ListItem Value="InputUser">录入者</asp:ListItem>
			<asp:ListItem Value="Author">作者</asp:ListItem>
			<asp:ListItem Value="All">全部</asp:ListItem>
			<asp:ListItem Value="InputDate">录入日期</asp:ListItem>
		</asp:DropDownList>
		<asp:Button id="p_search" runat="server" Text="搜索"></asp:Button>
	</td></tr>
	<tr><td>选择</td><td>标题</td><td>录入时间</td><td>录入者</td><td>审核/推荐/评论</td><td>操作</td></tr>
	<asp:Repeater id="list_news" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"NewsID") %>"></td>
		<td><a href="<%# CategoryDomain %><%# DataBinder.Eval(Container.DataItem,"DatePath") %>/<%# DataBinder.Eval(Container.DataItem,"FileName") %>.<%# FileExt %>" target="_blank"><font color="<%# DataBinder.Eval(Container.DataItem,"TitleColor") %>"><%# DataBinder.Eval(Container.DataItem,"Title") %></font></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"InputDate") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"InputUser") %></td>
		<td><%# (bool)DataBinder.Eval(Container.DataItem,"Auditing") ? "已审核" : "<font color=red>未审核</font>" %> <%# (bool)DataBinder.Eval(Container.DataItem,"Recommend") ? "推荐" : "" %> <%# DataBinder.Eval(Container.DataItem,"ReviewCount") %></td>
		<td><a href="JF_EditNews.aspx?CategoryID=<%# CategoryID %>&CategoryName=<%# Server.UrlEncode(CategoryName) %>&NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>">修改</a>
			<a href="JF_News_Main.aspx?Action=DelNews&CategoryID=<%# CategoryID %>&CategoryName=<%# Server.UrlEncode(CategoryName) %>&NewsID=<%# DataBinder.Eval(Container.DataItem,"NewsID") %>" onclick="return confirm('确定删除吗?')">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="6">
		<select name="exe">
			<option value="">选择操作</option>
			<option value="recrnews">重写新闻</option>
			<option value="recrreview">重写评论</option>
			<option value="del">删除</option>
			<option value="audit">审核</option>
			<option value="deaudit">取消审核</option>
			<option value="recommend">推荐</option>
			<option value="unrecommend">取消推荐</option>
			<option value="move">转移到</option>
		</select>
		<asp:DropDownList id="category" runat="server"><asp:ListItem Value="">选择栏目</asp:ListItem></asp:DropDownList>
		<asp:Button id="n_exe" runat="server" Text="执行"></asp:Button>
	</td></tr>
	<tr><td colspan="6"><webdiyer:AspNetPager id="pager" runat="server" PageSize="20" UrlPaging="true" AlwaysShow="true"></webdiyer:AspNetPager></td></tr>
</table>
</form>
</body>
</html>
