/*
 * Reads an ad's Arranged value and lets the user change it in a popup. On first view it queries
 * JF_Ads by AdsID and puts the value in the etime text box. When a_ok is clicked, it writes the
 * posted value back, or null when the value is empty. It then reloads the window that opened the
 * popup and closes the popup.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	/// <summary>
	/// JF_AdsCovert 的摘要说明。
	/// </summary>
	public class JF_AdsCovert : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button a_ok;
		protected System.Web.UI.WebControls.TextBox etime;

		inc conn=new inc();
		public string AdsID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("ads|modify");
			// Runs on every request, postbacks included, so AdsID is already set when a_ok_Click
			// uses it.
			AdsID = inc.FilterSql(Request["AdsID"],true,true);
			if(!Page.IsPostBack)
			{
				conn.open();
				OleDbCommand myCommand = new OleDbCommand("select Arranged from JF_Ads where AdsID=@AdsID", conn.dbconn);
				myCommand.Parameters.Add("@AdsID", AdsID);
				etime.Text= myCommand.ExecuteScalar().ToString();
				conn.close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.a_ok.Click += new System.EventHandler(this.a_ok_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void a_ok_Click(object sender, System.EventArgs e)
		{
	        // Reads the raw posted form field rather than the etime control; this local hides the
	        // etime field inside the handler.
	        string etime = Request["etime"]; 
			conn.open();
			// An empty value clears the column to null instead of storing an empty string.
			if(etime=="")
			{
				OleDbCommand myCommand = new OleDbCommand("update JF_Ads set Arranged=null where AdsID=@AdsID", conn.dbconn);
				myCommand.Parameters.Add("@AdsID", AdsID);
			    myCommand.ExecuteNonQuery();
			}
			else
			{
				OleDbCommand myCommand = new OleDbCommand("update JF_Ads set Arranged=@etime where AdsID=@AdsID", conn.dbconn);
				// OleDb binds parameters by position, so @etime must be added before @AdsID to
				// match their order in the SQL.
				myCommand.Parameters.Add("@etime", etime);
				myCommand.Parameters.Add("@AdsID", AdsID);
				myCommand.ExecuteNonQuery();
			}
			conn.close();
			// Reloads the opener window so it shows the new value, then closes this popup.
			Response.Write("<script>opener.window.location.reload();window.close();</script>");
		}
	}
}
