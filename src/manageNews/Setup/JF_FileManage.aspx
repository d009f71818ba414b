<%@ Page language="c#" Codebehind="JF_FileManage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_FileManage" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<html>
<head><title>上传文件管理</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript">
function Del(){return confirm('确定删除选中的文件和文件夹吗?');}
function ReName(name){var n=prompt('新文件名',name);if(n)location.href='JF_FileManage.aspx?fid=<%=fid%>&action=rename&FileName='+encodeURIComponent(name)+'&NewFileName='+encodeURIComponent(n);}
</script></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="5">当前位置 <asp:TextBox id="CurrentPath" runat="server" ReadOnly="true" Columns="40"></asp:TextBox>
		<a href="JF_FileManage.aspx?fid=<%=pid%>">上一级</a>
		<a href="JF_EditFolder.aspx?ParentID=<%=fid%>&path=<%=Server.UrlEncode(path)%>">新建文件夹</a>
		<a href="#" onclick="window.open('JF_UploadFile.aspx?Fid=<%=fid%>','upload','width=450,height=350');return false;">上传文件</a>
		<asp:ImageButton id="del" runat="server" AlternateText="删除"></asp:ImageButton>
		<asp:ImageButton id="cut" runat="server" AlternateText="剪切"></asp:ImageButton>
		<asp:ImageButton id="copy" runat="server" AlternateText="复制"></asp:ImageButton>
		<asp:ImageButton id="pas" runat="server" AlternateText="粘贴"></asp:ImageButton></td></tr>
	<tr><td>选择</td><td>名称</td><td>大小</td><td>修改时间</td><td>操作</td></tr>
	<asp:Repeater id="list_info" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="DelFolderID" value="<%# DataBinder.Eval(Container.DataItem,"Fid") %>"></td>
		<td><a href="JF_FileManage.aspx?fid=<%# DataBinder.Eval(Container.DataItem,"Fid") %>"><%# DataBinder.Eval(Container.DataItem,"FolderTitle") %></a></td>
		<td>文件夹</td><td></td>
		<td><a href="JF_EditFolder.aspx?fid=<%# DataBinder.Eval(Container.DataItem,"Fid") %>">修改</a>
			<a href="JF_FileManage.aspx?fid=<%=fid%>&action=del&FolderID=<%# DataBinder.Eval(Container.DataItem,"Fid") %>" onclick="return Del()">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
	<asp:Repeater id="list_files" runat="server"><ItemTemplate>
	<tr><td><input type="checkbox" name="DelFileName" value="<%# DataBinder.Eval(Container.DataItem,"FileName") %>"></td>
		<td><img src="<%# GetIcon(DataBinder.Eval(Container.DataItem,"FileExt").ToString()) %>"> <a href="<%=weburl%><%# DataBinder.Eval(Container.DataItem,"FileName") %>" target="_blank"><%# DataBinder.Eval(Container.DataItem,"FileName") %></a></td>
		<td><%# DataBinder.Eval(Container.DataItem,"FileSize") %>KB</td>
		<td><%# DataBinder.Eval(Container.DataItem,"ModifyLastDate") %></td>
		<td><a href="#" onclick="ReName('<%# DataBinder.Eval(Container.DataItem,"FileName") %>');return false;">改名</a>
			<a href="JF_FileManage.aspx?fid=<%=fid%>&action=del&FileName=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"FileName").ToString()) %>" onclick="return Del()">删除</a></td></tr>
	</ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
