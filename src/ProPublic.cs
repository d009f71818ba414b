/*
 * Builds the HTML of an error panel as one string: a header row, then rows for the error
 * description, error code and error page, each holding an asp:Label with id err_depict, err_code
 * or err_url, and a last row with a help link. The label ids are the same names that inc.Err puts
 * in the query string of the error page.
 */
using System.Data.OleDb;
using System.Web;

namespace PrideRix.Net
{
	/// <summary>
	/// ProPublic 的摘要说明。
	/// </summary>
	public class ProNews
	{		
	    //获取显示信息		
		public static string ProResult()
		{	
			string sbout="";
			// The WORD-BREAK and WORD-WRAP styles let long values, such as a stack trace, wrap
			// inside the fixed 412-pixel table instead of widening it.
			sbout+="<table width=\"412\" border=\"0\" align=\"center\" cellpadding=\"2\" cellspacing=\"3\" class=\"panel_main\" style=\"WORD-BREAK: break-all; WORD-WRAP: break-word\">\n";
			sbout+="\t<tr>\n";
			sbout+="\t\t<td colspan=\"2\" class=\"panel_header\">系统检测有错误</td>\n";
			sbout+="\t</tr>\n";
			sbout+="\t<tr>\n";
			sbout+="\t\t<td width=\"65\" class=\"flyoutSubHeading\" style=\"BORDER-TOP: #cccccc 1px; BORDER-LEFT: #cccccc 1px; BORDER-BOTTOM: #cccccc 1px dashed\" #invalid_attr_id=\"#cccccc 1px\">错误描述</td>\n";
			sbout+="\t\t<td width=\"328\" class=\"panel_text\">\n";
			// The description and code labels start with the text 无 and the page label starts
			// empty. The markup is returned as plain text, so the code that writes it out decides
			// how these tags are handled.
			sbout+="\t\t\t<asp:Label id=\"err_depict\" runat=\"server\">无</asp:Label>&nbsp;</td>\n";
			sbout+="\t</tr>\n";
			sbout+="\t<tr>\n";
			sbout+="\t\t<td class=\"flyoutSubHeading\" style=\"BORDER-TOP: #cccccc 1px; BORDER-LEFT: #cccccc 1px; BORDER-BOTTOM: #cccccc 1px dashed\" #invalid_attr_id=\"#cccccc 1px\">错误代码</td>\n";
			sbout+="\t\t<td class=\"panel_text\">\n";
			sbout+="\t\t\t<asp:Label id=\"err_code\" runat=\"server\">无</asp:Label>&nbsp;</td>\n";
			sbout+="\t</tr>\n";
			sbout+="\t<tr>\n";
			sbout+="\t\t<td class=\"flyoutSubHeading\" style=\"BORDER-TOP: #cccccc 1px; BORDER-LEFT: #cccccc 1px; BORDER-BOTTOM: #cccccc 1px dashed\" #invalid_attr_id=\"#cccccc 1px\">错误页面</td>\n";
			sbout+="\t\t<td class=\"panel_text\">\n";
			sbout+="\t\t\t<asp:Label id=\"err_url\" runat=\"server\"></asp:Label>&nbsp;</td>\n";
			sbout+="\t</tr>\n";
			sbout+="\t<tr align=\"center\">\n";
			sbout+="\t\t<td colspan=\"2\"><a href=\"http://www.cms-vendor.example\" target=\"_blank\"> &nbsp;访问官方网站获得帮助!</a></td>\n";
			sbout+="\t</tr>\n";
			sbout+="</table>\n";
			return sbout;
		}
	}
}
