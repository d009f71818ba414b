<%@ Page language="c#" Codebehind="JF_Vote.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Other.JF_Vote" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>调查管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkVote(){if(document.getElementById('VoteTitle').value==''){alert('请填写投票标题!');return false;}return true;}
function drop2text(o,v){o.value=v;}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>投票标题</td><td><asp:TextBox id="VoteTitle" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>类型</td><td><input type="radio" name="Votetype" value="radio" <%=VoteType!="checkbox"?"checked":""%>>单选 <input type="radio" name="Votetype" value="checkbox" <%=VoteType=="checkbox"?"checked":""%>>多选</td></tr>
	<tr><td>新选项</td><td>
		<input name="VoteOper"> 票数 <input name="StatCount" size="6"><br>
		<input name="VoteOper"> 票数 <input name="StatCount" size="6"><br>
		<input name="VoteOper"> 票数 <input name="StatCount" size="6"><br>
		<input name="VoteOper"> 票数 <input name="StatCount" size="6"><br>
		<input name="VoteOper"> 票数 <input name="StatCount" size="6">
	</td></tr>
</table>
<asp:Panel id="add" runat="server"><asp:Button id="v_add" runat="server" Text="添 加"></asp:Button></asp:Panel>
<asp:Panel id="modify" runat="server" Visible="false">
	<asp:Repeater id="list_oldoper" runat="server"><ItemTemplate>选项 <input name="OldVoteOper" value="<%# DataBinder.Eval(Container.DataItem,"VoteOper") %>"> 票数 <input name="OldStatCount" value="<%# DataBinder.Eval(Container.DataItem,"StatCount") %>" size="6"><input type="hidden" name="OldID" value="<%# DataBinder.Eval(Container.DataItem,"ID") %>"><br></ItemTemplate></asp:Repeater>
	<asp:Button id="v_modify" runat="server" Text="修 改"></asp:Button>
</asp:Panel>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>投票标题</td><td>类型</td><td>总票数</td><td>操作</td></tr>
	<asp:Repeater id="list_vote" runat="server"><ItemTemplate><tr><td><%# DataBinder.Eval(Container.DataItem,"Title") %></td><td><%# DataBinder.Eval(Container.DataItem,"Type") %></td><td><%# DataBinder.Eval(Container.DataItem,"CountVote") %></td><td><a href="JF_Vote.aspx?action=modify&VoteClassID=<%# DataBinder.Eval(Container.DataItem,"VoteClassID") %>">修改</a> <a href="JF_Vote.aspx?action=del&VoteClassID=<%# DataBinder.Eval(Container.DataItem,"VoteClassID") %>">删除</a></td></tr></ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="10" AlwaysShow="true" UrlPaging="true"></webdiyer:AspNetPager>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>调用代码</td><td><asp:DropDownList id="remotecode" runat="server"></asp:DropDownList><br><textarea id="code" name="code" rows="3" cols="60"></textarea></td></tr>
</table>
</form>
</body>
</html>
