<%@ Page language="c#" Codebehind="JF_EditSNews.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_EditSNews" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<html>
<head><title>编辑专题</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkSubject(){if(document.getElementById('title').value==''){alert('请填写专题名称');return false;}return true;}
function Modify(){return chkSubject() && confirm('确定修改此专题吗?');}
</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="0" cellpadding="3">
	<tr><td>专题名称</td><td><asp:TextBox id="title" runat="server"></asp:TextBox></td></tr>
	<tr><td>编辑</td><td><asp:TextBox id="editer" runat="server"></asp:TextBox></td></tr>
	<tr><td>文件名</td><td><asp:TextBox id="SubjectFileName" runat="server"></asp:TextBox></td></tr>
	<tr><td>专题模板</td><td><FCKeditorV2:FCKeditor id="Content" runat="server"></FCKeditorV2:FCKeditor></td></tr>
	<tr><td colspan="2"><asp:Button id="n_add" runat="server" Text="添 加"></asp:Button><asp:Button id="n_modify" runat="server" Text="修 改" Visible="false"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
