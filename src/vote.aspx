<%@ Page language="c#" Codebehind="vote.aspx.cs" AutoEventWireup="false" Inherits="PrideRix.Net.vote" %>
var javastr="";
<%=js%>
javastr+="<input type='submit' value='投票'> <input type='button' value='查看' onclick=\"window.open('showvote.aspx?VoteClassID=<%=VoteClassID%>','JF_Vote','width=400,height=300')\">";
javastr+="</form>";
function windowOpener(){window.open('','JF_Vote','width=400,height=300');}
document.write(javastr);
