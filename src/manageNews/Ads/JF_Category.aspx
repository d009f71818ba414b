<%@ Page language="c#" Codebehind="JF_Category.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Category" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>广告类别</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkAdsCategory(){if(document.getElementById('CategoryName').value==''){alert('请输入类别名称!');return false;}return true;}
function Modify(){return chkAdsCategory();}
</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>类别名称</td><td>宽×高</td><td>广告数</td><td>说明</td><td>操作</td></tr>
	<asp:Repeater id="list_vote" runat="server"><ItemTemplate>
	<tr><td><a href="JF_AdsManage.aspx?AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>"><%# DataBinder.Eval(Container.DataItem,"CategoryName") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"Width") %>×<%# DataBinder.Eval(Container.DataItem,"Height") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"AdsCount") %></td>
		<td><%# DataBinder.Eval(Container.DataItem,"Remark") %></td>
		<td><a href="JF_Category.aspx?action=modify&AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>">修改</a> <a href="JF_Category.aspx?action=del&AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="10" AlwaysShow="true" UrlPaging="true"></webdiyer:AspNetPager>
<table border="0" cellpadding="3">
	<tr><td colspan="2"><b><asp:Label id="Title" runat="server">添加类别</asp:Label></b></td></tr>
	<tr><td>类别名称</td><td><asp:TextBox id="CategoryName" runat="server"></asp:TextBox></td></tr>
	<tr><td>宽度</td><td><asp:TextBox id="Width" runat="server"></asp:TextBox></td></tr>
	<tr><td>高度</td><td><asp:TextBox id="Height" runat="server"></asp:TextBox></td></tr>
	<tr><td>说明</td><td><asp:TextBox id="Remark" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2"><asp:Button id="a_add" runat="server" Text="添 加"></asp:Button><asp:Button id="a_modify" runat="server" Text="修 改" Visible="false"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
