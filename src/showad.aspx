<%@ Page language="c#" Codebehind="showad.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.showad" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"></head>
<body style="margin:0"><%=AdsCode%></body>
</html>
