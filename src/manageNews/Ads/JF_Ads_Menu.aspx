<%@ Page language="c#" Codebehind="JF_Ads_Menu.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.manageNews.Ads.JF_Ads_Menu" %>
<html>
<head><title>广告类别</title><meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<script type="text/javascript" src="../images/Tree/dtree.js"></script></head>
<body>
<script type="text/javascript">
folderTree = new dTree('folderTree');
folderTree.add(0, -1, '广告管理', '', '', 'main');
folderTree.add(1, 0, '广告统计', 'JF_Main.aspx', '', 'main');
folderTree.add(2, 0, '获取代码', 'JF_GetAdsCode.aspx', '', 'main');
folderTree.add(3, 0, '广告类别', 'JF_Category.aspx', '', 'main');
<%=treetxt%>
document.write(folderTree);
</script>
</body>
</html>
