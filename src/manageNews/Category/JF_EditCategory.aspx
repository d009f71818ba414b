<%@ Page language="c#" Codebehind="JF_EditCategory.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Category.JF_EditCategory" %>
<html>
<head><title>栏目设置</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script>function Modify(){return confirm('确定修改栏目设置吗?');}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>所属栏目</td><td><asp:DropDownList id="ParentID" runat="server" AutoPostBack="true"></asp:DropDownList>
		<asp:RequiredFieldValidator id="pid" runat="server" ControlToValidate="ParentID" ErrorMessage="请选择所属栏目" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>栏目名称</td><td><asp:TextBox id="CategoryName" runat="server"></asp:TextBox>
		<asp:RequiredFieldValidator id="cn" runat="server" ControlToValidate="CategoryName" ErrorMessage="请填写栏目名称" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>目录名</td><td><asp:TextBox id="CategoryPath" runat="server" AutoPostBack="true"></asp:TextBox>
		<asp:RequiredFieldValidator id="cp" runat="server" ControlToValidate="CategoryPath" ErrorMessage="请填写目录名" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="CategoryPath" ValidationExpression="[A-Za-z0-9_]+" ErrorMessage="目录名只能是字母、数字或下划线" Display="Dynamic"></asp:RegularExpressionValidator></td></tr>
	<tr><td>物理目录</td><td><asp:TextBox id="CategoryDir" runat="server"></asp:TextBox>
		<asp:RequiredFieldValidator id="cdir" runat="server" ControlToValidate="CategoryDir" ErrorMessage="请填写物理目录" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:CustomValidator id="checkdir" runat="server" ControlToValidate="CategoryDir" Display="Dynamic"></asp:CustomValidator></td></tr>
	<tr><td>栏目域名</td><td><asp:TextBox id="CategoryDomain" runat="server"></asp:TextBox>
		<asp:RequiredFieldValidator id="cd" runat="server" ControlToValidate="CategoryDomain" ErrorMessage="请填写栏目域名" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>文件扩展名</td><td><asp:TextBox id="FileExt" runat="server"></asp:TextBox>
		<asp:RequiredFieldValidator id="fe" runat="server" ControlToValidate="FileExt" ErrorMessage="请填写文件扩展名" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>每页新闻数</td><td><asp:TextBox id="PageSize" runat="server"></asp:TextBox>
		<asp:RequiredFieldValidator id="ps" runat="server" ControlToValidate="PageSize" ErrorMessage="请填写每页新闻数" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:RegularExpressionValidator id="chkps" runat="server" ControlToValidate="PageSize" ValidationExpression="[1-9]\d*" ErrorMessage="每页新闻数必须是正整数" Display="Dynamic"></asp:RegularExpressionValidator></td></tr>
	<tr><td>缩略图宽×高</td><td><asp:TextBox id="ThumbWidth" runat="server"></asp:TextBox> × <asp:TextBox id="ThumbHeight" runat="server"></asp:TextBox>
		<asp:RegularExpressionValidator id="w" runat="server" ControlToValidate="ThumbWidth" ValidationExpression="\d+" ErrorMessage="宽度必须是数字" Display="Dynamic"></asp:RegularExpressionValidator>
		<asp:RegularExpressionValidator id="h" runat="server" ControlToValidate="ThumbHeight" ValidationExpression="\d+" ErrorMessage="高度必须是数字" Display="Dynamic"></asp:RegularExpressionValidator></td></tr>
	<tr><td>新闻设置</td><td><asp:CheckBox id="MarkReview" runat="server" Text="允许评论"></asp:CheckBox> <asp:CheckBox id="MarkIndex" runat="server" Text="首页推荐"></asp:CheckBox> <asp:CheckBox id="AutoUpdate" runat="server" Text="添加新闻时自动更新栏目页"></asp:CheckBox></td></tr>
	<tr><td>日期目录标识</td><td><asp:TextBox id="DateNameInd" runat="server"></asp:TextBox> <asp:DropDownList id="DateNameInd_Pos" runat="server"><asp:ListItem Value="1">加在日期前</asp:ListItem><asp:ListItem Value="2">加在日期后</asp:ListItem></asp:DropDownList></td></tr>
	<tr><td>文件名标识</td><td><asp:TextBox id="FileNameInd" runat="server"></asp:TextBox> <asp:DropDownList id="FileNameInd_Pos" runat="server"><asp:ListItem Value="1">加在文件名前</asp:ListItem><asp:ListItem Value="2">加在文件名后</asp:ListItem></asp:DropDownList></td></tr>
	<tr><td>栏目首页模板</td><td><asp:TextBox id="CategoryIndexTemplet" runat="server" TextMode="MultiLine"></asp:TextBox>
		<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="CategoryIndexTemplet" ErrorMessage="请填写栏目首页模板" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>栏目分页模板</td><td><asp:TextBox id="CategorySubPageTemplet" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
	<tr><td>新闻模板</td><td><asp:TextBox id="NewsTemplet" runat="server" TextMode="MultiLine"></asp:TextBox>
		<asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="NewsTemplet" ErrorMessage="请填写新闻模板" Display="Dynamic"></asp:RequiredFieldValidator></td></tr>
	<tr><td>栏目导航</td><td><asp:TextBox id="CatNavigation" runat="server"></asp:TextBox></td></tr>
	<tr><td>新闻导航</td><td><asp:TextBox id="NewsNavigation" runat="server"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="add" runat="server" Text="添 加"></asp:Button><asp:Button id="modify" runat="server" Text="修 改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
