<%@ Page language="c#" Codebehind="JF_AdsManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_AdsManage" %>
<html>
<head><title>广告管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkAds(){if(document.getElementById('AdsName').value==''){alert('请输入广告名称!');return false;}return true;}
function Del(){return confirm('确定删除选中的广告吗?');}
function Win(url){window.open(url,'','width=500,height=400,scrollbars=yes');}
</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="5"><b>广告列表</b></td></tr>
	<tr><td>广告名称</td><td>类型</td><td>状态</td><td>显示比例</td><td>操作</td></tr>
	<asp:Repeater id="list_ads" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"AdsName") %></td><td><%# DataBinder.Eval(Container.DataItem,"AdsType") %></td>
		<td><%# (bool)DataBinder.Eval(Container.DataItem,"AdsState")?"启用":"停止" %></td><td><%# DataBinder.Eval(Container.DataItem,"SProportion") %></td>
		<td><a href="JF_AdsManage.aspx?AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>&AdsID=<%# DataBinder.Eval(Container.DataItem,"AdsID") %>&action=start">启用</a>
		<a href="JF_AdsManage.aspx?AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>&AdsID=<%# DataBinder.Eval(Container.DataItem,"AdsID") %>&action=stop">停止</a>
		<a href="javascript:Win('JF_EditAds.aspx?AdsID=<%# DataBinder.Eval(Container.DataItem,"AdsID") %>')">修改</a>
		<a href="javascript:Win('JF_AdsCovert.aspx?AdsID=<%# DataBinder.Eval(Container.DataItem,"AdsID") %>')">期限</a>
		<a href="javascript:Win('JF_AdsDepict.aspx?AdsID=<%# DataBinder.Eval(Container.DataItem,"AdsID") %>&AdsCategoryID=<%# DataBinder.Eval(Container.DataItem,"AdsCategoryID") %>')">统计</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b>显示比例</b></td></tr>
	<asp:Repeater id="list_ads_set" runat="server"><ItemTemplate>
	<tr><td><%# DataBinder.Eval(Container.DataItem,"AdsName") %></td><td><input type="hidden" name="SP_AdsID" value="<%# DataBinder.Eval(Container.DataItem,"AdsID") %>"><input name="SProportion" value="<%# DataBinder.Eval(Container.DataItem,"SProportion") %>" size="4"></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="2"><asp:Button id="setok" runat="server" Text="设定比例"></asp:Button></td></tr>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="3"><b>显示/点击次数限制</b></td></tr>
	<asp:Repeater id="list_ads_condition" runat="server"><ItemTemplate>
	<tr><td><input type="hidden" name="Condition_AdsID" value="<%# DataBinder.Eval(Container.DataItem,"AdsID") %>"><%# DataBinder.Eval(Container.DataItem,"AdsName") %></td>
		<td><input type="checkbox" name="ShowState-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="true" <%# (bool)DataBinder.Eval(Container.DataItem,"ShowState")?"checked":"" %>>显示 <input name="ShowCount-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="<%# DataBinder.Eval(Container.DataItem,"ShowCount") %>" size="6">次后停止</td>
		<td><input type="checkbox" name="ClickState-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="true" <%# (bool)DataBinder.Eval(Container.DataItem,"ClickState")?"checked":"" %>>点击 <input name="ClickCount-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="<%# DataBinder.Eval(Container.DataItem,"ClickCount") %>" size="6">次后停止</td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="3"><asp:Button id="Condition_OK" runat="server" Text="设定条件"></asp:Button></td></tr>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="3"><b>重复IP过滤</b></td></tr>
	<asp:Repeater id="list_ads_count" runat="server"><ItemTemplate>
	<tr><td><input type="hidden" name="Count_AdsID" value="<%# DataBinder.Eval(Container.DataItem,"AdsID") %>"><%# DataBinder.Eval(Container.DataItem,"AdsName") %></td>
		<td><input type="checkbox" name="ShowFiltrationIP-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="true" <%# (bool)DataBinder.Eval(Container.DataItem,"ShowFiltrationIP")?"checked":"" %>>同一IP <input name="ShowTime-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="<%# DataBinder.Eval(Container.DataItem,"ShowTime") %>" size="6">分钟内显示只计一次</td>
		<td><input type="checkbox" name="ClickFiltrationIP-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="true" <%# (bool)DataBinder.Eval(Container.DataItem,"ClickFiltrationIP")?"checked":"" %>>同一IP <input name="ClickTime-<%# DataBinder.Eval(Container.DataItem,"AdsID") %>" value="<%# DataBinder.Eval(Container.DataItem,"ClickTime") %>" size="6">分钟内点击只计一次</td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td colspan="3"><asp:Button id="Count_OK" runat="server" Text="设定计数"></asp:Button></td></tr>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td><b>删除广告</b></td></tr>
	<asp:Repeater id="list_ads_operation" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="Operation_AdsID" value="<%# DataBinder.Eval(Container.DataItem,"AdsID") %>"><%# DataBinder.Eval(Container.DataItem,"AdsName") %></td></tr>
	</ItemTemplate></asp:Repeater>
	<tr><td><asp:Button id="Operation_OK" runat="server" Text="删 除"></asp:Button></td></tr>
</table>
<table border="0" cellpadding="3">
	<tr><td colspan="2"><b>添加广告</b></td></tr>
	<tr><td>广告名称</td><td><asp:TextBox id="AdsName" runat="server"></asp:TextBox></td></tr>
	<tr><td>广告类型</td><td><asp:RadioButtonList id="AdsType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="image" Selected="True">图片</asp:ListItem><asp:ListItem Value="flash">动画</asp:ListItem><asp:ListItem Value="text">文字</asp:ListItem></asp:RadioButtonList></td></tr>
	<tr><td>宽度</td><td><asp:TextBox id="Width" runat="server"></asp:TextBox></td></tr>
	<tr><td>高度</td><td><asp:TextBox id="Height" runat="server"></asp:TextBox></td></tr>
	<tr><td>媒体地址</td><td><asp:TextBox id="MediaUrl" runat="server"></asp:TextBox></td></tr>
	<tr><td>链接地址</td><td><asp:TextBox id="ObjUrl" runat="server"></asp:TextBox></td></tr>
	<tr><td>说明</td><td><asp:TextBox id="Remark" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2"><asp:Button id="Ads_add" runat="server" Text="添 加"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
