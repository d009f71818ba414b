<%@ Page language="c#" Codebehind="JF_EditUser.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.User.JF_EditUser" %>
<html>
<head><title>用户编辑</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function CheckUser(t){var f=document.forms[0];if(t=='1'&&(f.UserName.value==''||f.UserPwd.value=='')){alert('请填写用户名和密码!');return false;}if(f.UserPwd.value!=f.con_UserPwd.value){alert('两次输入的密码不一致!');return false;}return true;}
</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>用户名</td><td><asp:TextBox id="UserName" runat="server"></asp:TextBox></td></tr>
	<tr><td>昵称</td><td><asp:TextBox id="NickName" runat="server"></asp:TextBox></td></tr>
	<tr><td>密码</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
	<tr><td>确认密码</td><td><asp:TextBox id="con_UserPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
	<tr><td>管理员</td><td><input type="radio" name="IsAdmin" value="True" <%=g_IsAdmin=="True"?"checked":""%> onclick="document.getElementById('perm').style.display='none'">是 <input type="radio" name="IsAdmin" value="False" <%=g_IsAdmin=="False"?"checked":""%> onclick="document.getElementById('perm').style.display=''">否</td></tr>
	<tr><td>权限</td><td><div id="perm" style="<%=style%>">
<% foreach (string t in "news|add,news|modify,news|del,news|auditing,news|move,news|rewrite,news|he|modify,news|he|del,news|he|auditing,news|he|move,category|add,category|modify,category|del,subject|add,subject|modify,subject|del,subject|news,subject|update,subject|addcategory,subject|modifycategory,subject|delcategory,review|rewrite,gather|add,gather|modify,gather|del,gather|get,ads|show,ads|add,ads|modify,ads|del,ads|addcategory,ads|modifycategory,vote|addvote,vote|modifyvote,vote|delvote,user|add,other|index,other|config,system|Templet,system|privatejs,system|stat,system|review,system|recycle,system|refurbish,system|taskmanage,system|file,system|url,system|newssource,system|editor,system|log".Split(',')) { %><input type="checkbox" name="SystemSet" value="<%=t%>" <%=(","+g_SystemSet+",").IndexOf(","+t+",")!=-1?"checked":""%>><%=t%> <% } %>
		<br>栏目：<asp:Repeater id="list_category" runat="server"><ItemTemplate><input type="checkbox" name="CategoryID" value="<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>" <%# selcat(g_CategoryID,DataBinder.Eval(Container.DataItem,"CategoryID").ToString()) %>><%# DataBinder.Eval(Container.DataItem,"CategoryName") %> </ItemTemplate></asp:Repeater>
	</div></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="u_add" runat="server" Text="添 加"></asp:Button><asp:Button id="u_modify" runat="server" Text="修 改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
