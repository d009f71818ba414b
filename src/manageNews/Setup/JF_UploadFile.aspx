<%@ Page language="c#" Codebehind="JF_UploadFile.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_UploadFile" %>
<html>
<head><title>上传文件</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkCreateSmallImg(){
	var d=document.getElementById('CreateSmallImg').checked?'':'none';
	tr_thumb1.style.display=d;tr_thumb2.style.display=d;
}
function setfiles(){
	var s="";
	for(var i=0;i<parseInt(document.getElementById('upcount').value);i++)s+='<input type="file" name="file'+i+'"><br>';
	td_input.innerHTML=s;
}
</script></head>
<body>
<form id="Form1" method="post" runat="server" enctype="multipart/form-data">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr id="tr_currentpath"><td>上传到</td><td><asp:DropDownList id="FolderID" runat="server"></asp:DropDownList></td></tr>
	<tr id="tr_currentpath1"><td>缩略图</td><td><asp:CheckBox id="CreateSmallImg" runat="server" Text="生成缩略图"></asp:CheckBox></td></tr>
	<tr id="tr_thumb1"><td>缩略图宽</td><td><asp:TextBox id="ThumbWidth" runat="server"></asp:TextBox></td></tr>
	<tr id="tr_thumb2"><td>缩略图高</td><td><asp:TextBox id="ThumbHeight" runat="server"></asp:TextBox></td></tr>
	<tr><td>文件</td><td><span id="td_txt">上传个数 <asp:TextBox id="upcount" runat="server" Columns="3">1</asp:TextBox> <input type="button" value="确定" onclick="setfiles()"></span>
		<div id="td_input"><input type="file" name="file0"></div>
		<div id="CreateImg" style="display:none"><input type="file" name="picfile"></div></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="f_upfile" runat="server" Text="上传"></asp:Button> <asp:Label id="chkmsg" runat="server"></asp:Label></td></tr>
</table>
</form>
<%= script %>
</body>
</html>
