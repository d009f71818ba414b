/*
 * Builds a JavaScript string of folderTree.add calls, one per ad category in descending ID order.
 * Each call links a category node to JF_AdsManage.aspx in the 'main' target, and treetxt stays
 * null when there are no categories.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	public class JF_Ads_Menu : System.Web.UI.Page
	{
		inc conn=new inc();
		public string treetxt;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack){
				conn.open();
				OleDbCommand cmd=new OleDbCommand("select * from JF_AdsCategory order by AdsCategoryID desc",conn.dbconn);
				OleDbDataAdapter adapter=new OleDbDataAdapter(cmd);
				DataSet ds=new DataSet();
				adapter.Fill(ds);
				for(int i=0;i<ds.Tables[0].Rows.Count;i++){
					// The left operand is already a string, so 6 is appended as text: a category
					// ID of 12 gives the node id 126. The name is JavaScript-encoded so quotes in
					// it cannot break the single-quoted literal.
					treetxt+="folderTree.add("+ds.Tables[0].Rows[i]["AdsCategoryID"]+6+
						", 3, '"+System.Web.HttpUtility.JavaScriptStringEncode(ds.Tables[0].Rows[i]["CategoryName"].ToString())+"'" +
						",'JF_AdsManage.aspx?AdsCategoryID="+ds.Tables[0].Rows[i]["AdsCategoryID"]+"'"+
						",''" +
						",'main','../images/Tree/images/default.url.gif');\n";
				}
				conn.close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
