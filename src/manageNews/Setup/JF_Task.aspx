<%@ Page language="c#" Codebehind="JF_Task.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Setup.JF_Task" %>
