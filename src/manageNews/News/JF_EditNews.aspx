<%@ Page language="c#" Codebehind="JF_EditNews.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_EditNews" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<html>
<head><title>编辑新闻</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script>
function chkNews(otype)
{
	var t=document.getElementById("title"),d=document.getElementById("inputdate");
	if(t.value==""){alert("请输入新闻标题");t.focus();return false;}
	if(d.value==""){alert("请输入录入时间");d.focus();return false;}
	return true;
}
function drop2text(obj,txt)
{
	obj.value=txt;
}
function CheckNewsTitle()
{
	var c=document.getElementById("TitleNews").checked;
	tab_content.style.display=c?"none":"";
	tr_objurl.style.display=c?"":"none";
	tr_templet.style.display=c?"none":"";
	td_notpage.style.display=c?"none":"";
	return true;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<input type="hidden" name="r_filename" value="<%=r_filename%>"><input type="hidden" name="r_datepath" value="<%=r_datepath%>">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="2"><b><%=CategoryName%></b> 编辑新闻</td></tr>
	<tr id="getcategory" style="display:none"><td>所属栏目</td><td><asp:DropDownList id="rCategory" runat="server"></asp:DropDownList></td></tr>
	<tr><td>新闻标题</td><td><asp:TextBox id="title" runat="server" Width="300"></asp:TextBox> 颜色 <input name="TitleColor" size="8" value="<%=TitleColor+g_titlecolor%>"></td></tr>
	<tr><td>副标题</td><td><asp:TextBox id="stitle" runat="server" Width="300"></asp:TextBox> 颜色 <input name="sTitleColor" size="8" value="<%=sTitleColor+g_stitlecolor%>"></td></tr>
	<tr><td>作者</td><td><asp:TextBox id="author" runat="server"></asp:TextBox></td></tr>
	<tr><td>来源</td><td><asp:TextBox id="source" runat="server"></asp:TextBox> <asp:DropDownList id="oSource" runat="server"></asp:DropDownList></td></tr>
	<tr><td>编辑</td><td><asp:TextBox id="editer" runat="server"></asp:TextBox> <asp:DropDownList id="oEditor" runat="server"></asp:DropDownList></td></tr>
	<tr><td>关键字</td><td><asp:TextBox id="keyword" runat="server"></asp:TextBox> (多个用|分隔)</td></tr>
	<tr><td>点击数</td><td><asp:TextBox id="click" runat="server" Text="0"></asp:TextBox></td></tr>
	<tr><td>录入时间</td><td><asp:TextBox id="inputdate" runat="server"></asp:TextBox></td></tr>
	<tr><td>属性</td><td><asp:CheckBox id="audit" runat="server" Text="审核"></asp:CheckBox> <asp:CheckBox id="recommend" runat="server" Text="推荐"></asp:CheckBox> <span id="td_notpage"><asp:CheckBox id="notpage" runat="server" Text="不分页"></asp:CheckBox></span> <asp:CheckBox id="TitleNews" runat="server" Text="标题新闻"></asp:CheckBox></td></tr>
	<tr id="tr_objurl" style="display:none"><td>链接地址</td><td><asp:TextBox id="objurl" runat="server" Width="300"></asp:TextBox></td></tr>
	<tr id="tr_templet"><td>模板</td><td><asp:DropDownList id="Templet" runat="server"></asp:DropDownList></td></tr>
	<tr><td>图片</td><td><asp:TextBox id="picpath" runat="server" Width="300"></asp:TextBox> <a href="#" onclick="window.open('../Setup/JF_UploadFile.aspx?otype=picpath&ThumbWidth=<%=ThumbWidth%>&ThumbHeight=<%=ThumbHeight%>','','width=500,height=400');return false;">上传</a></td></tr>
	<tr><td>图片说明</td><td><asp:TextBox id="depict" runat="server" Width="300"></asp:TextBox></td></tr>
	<tr><td>专题</td><td><table><tr>
		<td><asp:ListBox id="List_NotSubject" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td>
		<td><asp:Button id="a1" runat="server" Text="&gt;"></asp:Button><br><asp:Button id="a2" runat="server" Text="&gt;&gt;"></asp:Button><br><asp:Button id="b1" runat="server" Text="&lt;"></asp:Button><br><asp:Button id="b2" runat="server" Text="&lt;&lt;"></asp:Button></td>
		<td><asp:ListBox id="List_YesSubject" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr></table></td></tr>
	<tr><td>指标</td><td><table><tr>
		<td><asp:ListBox id="list_NewsRateNot" runat="server" SelectionMode="Multiple" Rows="5">
			<asp:ListItem Value=",1">指标1</asp:ListItem><asp:ListItem Value=",2">指标2</asp:ListItem><asp:ListItem Value=",3">指标3</asp:ListItem>
			<asp:ListItem Value=",4">指标4</asp:ListItem><asp:ListItem Value=",5">指标5</asp:ListItem><asp:ListItem Value=",6">指标6</asp:ListItem>
			<asp:ListItem Value=",7">指标7</asp:ListItem><asp:ListItem Value=",8">指标8</asp:ListItem><asp:ListItem Value=",9">指标9</asp:ListItem>
		</asp:ListBox></td>
		<td><asp:Button id="btn_RateAdd" runat="server" Text="&gt;"></asp:Button><br><asp:Button id="btn_RateAddAll" runat="server" Text="&gt;&gt;"></asp:Button><br><asp:Button id="btn_RateDel" runat="server" Text="&lt;"></asp:Button><br><asp:Button id="btn_RateDelAll" runat="server" Text="&lt;&lt;"></asp:Button></td>
		<td><asp:ListBox id="list_NewsRateSelect" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr></table></td></tr>
	<tr><td colspan="2"><table id="tab_content" width="100%"><tr><td><FCKeditorV2:FCKeditor id="Content" runat="server" Height="300px"></FCKeditorV2:FCKeditor></td></tr></table></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="n_add" runat="server" Text="添加新闻"></asp:Button><asp:Button id="n_modify" runat="server" Text="修改新闻"></asp:Button></td></tr>
</table>
</form>
<%= script %>
</body>
</html>
