<%@ Page language="c#" Codebehind="JF_EditGetNews.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_EditGetNews" %>
<html>
<head><title>采集规则</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script>function chkGetNews(){if(document.getElementById('Title').value==''){alert('请填写规则名称!');return false;}return true;}</script></head>
<body>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>规则名称</td><td><asp:TextBox id="Title" runat="server" Width="300"></asp:TextBox></td></tr>
	<tr><td>列表页地址</td><td><asp:TextBox id="ListUrl" runat="server" Width="500"></asp:TextBox></td></tr>
	<tr><td>新闻链接 (href, title)</td><td><asp:TextBox id="n_Url" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>列表下一页 (nextpage)</td><td><asp:TextBox id="NextPage" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>标题 (title)</td><td><asp:TextBox id="n_Title" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>内容 (content)</td><td><asp:TextBox id="n_Content" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>新闻下一页</td><td><asp:TextBox id="NewsNextPage" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>作者 (Author)</td><td><asp:TextBox id="n_Author" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>来源 (Source)</td><td><asp:TextBox id="n_Source" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td>广告 (每行一个)</td><td><textarea name="s_ad" cols="60" rows="4"><%=Server.HtmlEncode(g_s_ad)%></textarea></td></tr>
	<tr><td>替换为 (每行一个)</td><td><textarea name="o_ad" cols="60" rows="4"><%=Server.HtmlEncode(g_o_ad)%></textarea></td></tr>
	<tr><td>所属栏目</td><td><asp:DropDownList id="category" runat="server"></asp:DropDownList></td></tr>
	<tr><td>远程图片保存到</td><td><asp:DropDownList id="FolderID" runat="server"></asp:DropDownList></td></tr>
	<tr><td>采集数量</td><td><asp:TextBox id="GetCount" runat="server" Text="10" Width="60"></asp:TextBox></td></tr>
	<tr><td>选项</td><td><asp:CheckBox id="n_audit" runat="server" Text="已审核"></asp:CheckBox> <asp:CheckBox id="n_picdrain" runat="server" Text="图片防盗链"></asp:CheckBox> <asp:CheckBox id="isover" runat="server" Text="标题重复时仍采集"></asp:CheckBox></td></tr>
	<tr><td>备注</td><td><asp:TextBox id="Remark" runat="server" TextMode="MultiLine" Width="500"></asp:TextBox></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="g_add" runat="server" Text="添 加"></asp:Button><asp:Button id="g_modify" runat="server" Text="修 改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
