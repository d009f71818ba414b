<%@ Page language="c#" Codebehind="JF_UpdatePage.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.News.JF_UpdatePage" %>
