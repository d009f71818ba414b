<%@ Page language="c#" Codebehind="error.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.include.error" %>
<html>
<head><title>系统检测有错误</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body>
<asp:Literal id="result" runat="server"></asp:Literal>
</body>
</html>
