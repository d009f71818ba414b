/*
 * Fills in the error page from the ProNews.ProResult markup by rewriting each asp:Label element in
 * the text itself. When the query string has a value under the label's id, that value replaces the
 * label, HTML-encoded; otherwise the label keeps its default text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.include
{
	/// <summary>
	/// error 错误信息页
	/// </summary>
	public class error : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal result;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//Mono 的 Page.ParseControl 无法编译(CS1576)，故在此填写 ProResult 中的三个 Label
			result.Text=Regex.Replace(ProNews.ProResult(),"<asp:Label id=\"(\\w+)\" runat=\"server\">([^<]*)</asp:Label>",delegate(Match m)
			{
				string val=Request.QueryString[m.Groups[1].Value];
				return val==null?m.Groups[2].Value:Server.HtmlEncode(val);
			});
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
