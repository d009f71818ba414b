<%@ Page language="c#" Codebehind="JF_PrivateJS.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Other.JF_PrivateJS" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<html>
<head><title>自定义JS</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkPrivateJS(){if(document.getElementById('JSTitle').value==''||document.getElementById('JSFileName').value==''){alert('请填写JS标题和文件名!');return false;}return true;}
function chkPrivateJSSetup(){if(document.getElementById('PrivateJSDirPath').value==''){alert('请填写文件夹路径!');return false;}return true;}
function drop2text(o,v){o.value=v;}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b>参数设置</b></td></tr>
	<tr><td>文件夹路径</td><td><asp:TextBox id="PrivateJSDirPath" runat="server" Columns="50"></asp:TextBox> <asp:Label id="ExamplesDirPath" runat="server"></asp:Label></td></tr>
	<tr><td>访问地址</td><td><asp:TextBox id="PrivateJSWebUrl" runat="server" Columns="50"></asp:TextBox> <asp:Label id="ExamplesWebUrl" runat="server"></asp:Label></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="p_btn_setup" runat="server" Text="保存设置"></asp:Button></td></tr>
	<tr><td colspan="2"><b><asp:Label id="state" runat="server">添加自定义JS</asp:Label></b></td></tr>
	<tr><td>JS标题</td><td><asp:TextBox id="JSTitle" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>JS内容</td><td><asp:TextBox id="JSContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60"></asp:TextBox></td></tr>
	<tr><td>JS文件名</td><td><asp:TextBox id="JSFileName" runat="server"></asp:TextBox>.js</td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="p_add" runat="server" Text="添 加"></asp:Button><asp:Button id="p_modify" runat="server" Text="修 改" Visible="false"></asp:Button></td></tr>
</table>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>选择</td><td>JS标题</td><td>文件名</td><td>操作</td></tr>
	<asp:Repeater id="list_privatejs" runat="server"><ItemTemplate><tr><td><input type="checkbox" name="delid" value="<%# DataBinder.Eval(Container.DataItem,"pid") %>"></td><td><%# DataBinder.Eval(Container.DataItem,"JSTitle") %></td><td><%# DataBinder.Eval(Container.DataItem,"JSFileName") %>.js</td><td><a href="JF_PrivateJS.aspx?action=modify&pid=<%# DataBinder.Eval(Container.DataItem,"pid") %>">修改</a></td></tr></ItemTemplate></asp:Repeater>
	<tr><td colspan="4"><select name="exe"><option value="update">更新</option><option value="del">删除</option></select> <asp:Button id="p_exe" runat="server" Text="执 行"></asp:Button></td></tr>
</table>
<webdiyer:AspNetPager id="pager" runat="server" PageSize="20" AlwaysShow="true"></webdiyer:AspNetPager>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>调用代码</td><td><asp:DropDownList id="CodeJSTitle" runat="server"></asp:DropDownList><br><asp:TextBox id="RemoteCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60"></asp:TextBox></td></tr>
</table>
</form>
</body>
</html>
