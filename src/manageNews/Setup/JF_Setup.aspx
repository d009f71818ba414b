<%@ Page language="c#" Codebehind="JF_Setup.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_Setup" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<html>
<head><title>网站设置</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function chkWatermarkType(){
	tr_WordWatermark.style.display=document.getElementById('WordWatermark').checked?'':'none';
	tr_ImgWatermark.style.display=document.getElementById('ImgWatermark').checked?'':'none';
	return true;
}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>网站域名</td><td><asp:TextBox id="YourDomain" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>注册码</td><td><asp:TextBox id="RegisterNO" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>上传文件大小(KB)</td><td><asp:TextBox id="FileSize" runat="server"></asp:TextBox></td></tr>
	<tr><td>上传文件类型</td><td><asp:TextBox id="FileType" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>图片新闻标志</td><td><asp:TextBox id="PhotoNews" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr><td>过滤字符</td><td><asp:TextBox id="FiltrationWord" runat="server" TextMode="MultiLine" Columns="50" Rows="3"></asp:TextBox></td></tr>
	<tr><td>远程图片保存到</td><td><asp:DropDownList id="SaveFid" runat="server"></asp:DropDownList></td></tr>
	<tr><td>水印类型</td><td><asp:RadioButton id="NotWate" runat="server" GroupName="WatermarkType" Text="不加水印"></asp:RadioButton>
		<asp:RadioButton id="WordWatermark" runat="server" GroupName="WatermarkType" Text="文字水印"></asp:RadioButton>
		<asp:RadioButton id="ImgWatermark" runat="server" GroupName="WatermarkType" Text="图片水印"></asp:RadioButton></td></tr>
	<tr id="tr_WordWatermark"><td>水印文字</td><td><asp:TextBox id="WatermarkWord" runat="server" Columns="50"></asp:TextBox></td></tr>
	<tr id="tr_ImgWatermark"><td>水印图片</td><td><img src="../images/watermark/watermark.gif"> <a href="#" onclick="window.open('JF_UploadFile.aspx?otype=watermark','upload','width=450,height=300');return false;">上传水印图片</a></td></tr>
	<tr><td>评论模板</td><td><asp:TextBox id="ReviewTemplet" runat="server" TextMode="MultiLine" Columns="60" Rows="5"></asp:TextBox></td></tr>
	<tr><td>新闻页评论模板</td><td><asp:TextBox id="NewsReviewTemplet" runat="server" TextMode="MultiLine" Columns="60" Rows="5"></asp:TextBox></td></tr>
	<tr><td>页面编码</td><td><asp:DropDownList id="CharSet" runat="server">
		<asp:ListItem Value="gb2312">gb2312</asp:ListItem>
		<asp:ListItem Value="big5">big5</asp:ListItem>
		<asp:ListItem Value="utf-8">utf-8</asp:ListItem>
	</asp:DropDownList></td></tr>
	<tr><td>站内搜索间隔(秒)</td><td><asp:TextBox id="SearchTime" runat="server"></asp:TextBox></td></tr>
	<tr><td>新闻分页字数</td><td><asp:TextBox id="PageWordCount" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="s_modify" runat="server" Text="保存设置"></asp:Button></td></tr>
</table>
</form>
<%= script %>
</body>
</html>
