<%@ Page language="c#" Codebehind="url.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.url" %>
