<%@ Page language="c#" Codebehind="showvote.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.showvote" %>
<html>
<head><title>投票结果</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<table width="100%" border="1" cellpadding="3" cellspacing="0">
	<tr><td colspan="3"><b><%=Title%></b></td></tr>
	<tr><td>选项</td><td>票数</td><td>比例</td></tr>
<%=list%>
	<tr><td>合计</td><td><%=Total%></td><td></td></tr>
</table>
</body>
</html>
