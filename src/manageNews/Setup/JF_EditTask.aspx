<%@ Page language="c#" Codebehind="JF_EditTask.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_EditTask" %>
<%@ Register TagPrefix="uc1" TagName="Top_Menu" Src="../_include/Top_Menu.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Setup_Menu" Src="Top_Menu.ascx" %>
<%@ Import Namespace="PrideRix.Net" %>
<html>
<head><title>编辑任务</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<uc1:Top_Menu id="Top_Menu1" runat="server"></uc1:Top_Menu>
<uc1:Setup_Menu id="Setup_Menu1" runat="server"></uc1:Setup_Menu>
<form id="Form1" method="post" runat="server">
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td>任务类型</td><td>
		<input type="checkbox" name="TaskType" value="SiteIndex" <%=selcat(TaskType,"SiteIndex")%>>网站首页
		<input type="checkbox" name="TaskType" value="IndexCategory" <%=selcat(TaskType,"IndexCategory")%>>栏目首页
		<input type="checkbox" name="TaskType" value="SubCategory" <%=selcat(TaskType,"SubCategory")%>>栏目分页
		<input type="checkbox" name="TaskType" value="News" <%=selcat(TaskType,"News")%>>新闻
		<input type="checkbox" name="TaskType" value="Review" <%=selcat(TaskType,"Review")%>>评论
		<input type="checkbox" name="TaskType" value="Subject" <%=selcat(TaskType,"Subject")%>>专题
		<input type="checkbox" name="TaskType" value="PrivateJS" <%=selcat(TaskType,"PrivateJS")%>>自定义JS</td></tr>
	<tr><td>执行时间</td><td><asp:DropDownList id="TaskTime" runat="server">
		<asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem>
		<asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem>
		<asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem>
		<asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem>
		<asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem>
		<asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem>
	</asp:DropDownList> 点</td></tr>
	<tr><td>栏目</td><td>
	<asp:Repeater id="list_category" runat="server"><ItemTemplate>
		<%# inc.list_category_space(DataBinder.Eval(Container.DataItem,"CompriseCategoryCount").ToString()) %><input type="checkbox" name="CategoryID" value="<%# DataBinder.Eval(Container.DataItem,"CategoryID") %>" <%# selcat(TCategoryID,DataBinder.Eval(Container.DataItem,"CategoryID").ToString()) %>><%# DataBinder.Eval(Container.DataItem,"CategoryName") %><br>
	</ItemTemplate></asp:Repeater></td></tr>
	<tr><td colspan="2" align="center"><asp:Button id="btn_TaskAdd" runat="server" Text="添加任务"></asp:Button><asp:Button id="btn_TaskModify" runat="server" Text="修改任务" Visible="false"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
