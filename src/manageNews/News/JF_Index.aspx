<%@ Page language="c#" Codebehind="JF_Index.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_Index" %>
<html>
<head><title>首页模板</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">function chkIndex(){if(document.getElementById('IndexPath').value==''){alert('请填写首页路径');return false;}return true;}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>首页模板</td><td><asp:TextBox id="IndexTemplet" runat="server" TextMode="MultiLine" Rows="20" Columns="80"></asp:TextBox></td></tr>
	<tr><td>首页路径</td><td><asp:TextBox id="IndexPath" runat="server" Columns="60"></asp:TextBox> <asp:Label id="chkmsg" runat="server"></asp:Label><br>
		网站路径：<asp:Label id="d_ip" runat="server"></asp:Label> 默认首页：<asp:Label id="default_indexpath" runat="server"></asp:Label></td></tr>
	<tr><td>自动更新</td><td><asp:CheckBox id="AutoUpdate" runat="server"></asp:CheckBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="i_modify" runat="server" Text="保存并更新首页"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
