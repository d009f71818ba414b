/*
 * Builds JavaScript statements that append the HTML of a voting form to a variable named javastr,
 * held in the public js field. Page_Load picks a vote by VoteClassID, or the newest when it is
 * "0", keeps its title and input type, then adds one input per option read from JF_Vote.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// vote 的摘要说明。
	/// </summary>
	public class vote : System.Web.UI.Page
	{
		inc conn = new inc();
		public string Title;
		public string Type;
		public string VoteClassID;
		public string js;
		private void Page_Load(object sender, System.EventArgs e)
		{
			VoteClassID = inc.FilterSql(Request["VoteClassID"],true,false);

			conn.open();
			string mysql = "select top 1 title,type,VoteClassID from JF_VoteClass order by VoteClassID desc";
			// The parameter added below is used only by this query; the newest-vote query has no
			// placeholder.
			if(VoteClassID!="0")mysql = "select title,type,VoteClassID from JF_VoteClass where VoteClassID=@VoteClassID";
			OleDbCommand SQLcmd = new OleDbCommand(mysql, conn.dbconn);
			SQLcmd.Parameters.Add("@VoteClassID",VoteClassID);
			OleDbDataReader SQLreader = SQLcmd.ExecuteReader();
			if (SQLreader.Read())
			{
				// VoteClassID is overwritten with the row's value, so the newest-vote case uses
				// the real ID in the form action and the option query.
				VoteClassID = SQLreader["VoteClassID"].ToString();
				Title = SQLreader["title"].ToString();
				Type = SQLreader["type"].ToString();
			}
			else
			{
				Response.Write("投票不存在或已删除");
				SQLreader.Close();
				conn.close();
				// Response.End stops the page here, so the code below runs only when a vote was
				// found.
				Response.End();
			}
			SQLreader.Close();

			js = js + "javastr+=\"<form method='post' action='showvote.aspx?VoteClassID="+VoteClassID+"' onsubmit='windowOpener()' target='JF_Vote'>\"\n";
			js = js + "javastr+=\"" + Title + "<br>\";\n";

			OleDbCommand MYVORcmd = new OleDbCommand("select VoteOper,StatCount,ID from JF_Vote where VoteClassID=@VoteClassID", conn.dbconn);
			MYVORcmd.Parameters.Add("@VoteClassID",VoteClassID);
			OleDbDataReader MYVORreader = MYVORcmd.ExecuteReader();
			while (MYVORreader.Read())
			{
				// Type is the stored input type and each option's ID becomes its value, submitted
				// under the name id.
				js = js + "javastr+=\"<input type='" + Type + "' name='id' value='" + MYVORreader["ID"] + "'>" + MYVORreader["VoteOper"] + "<BR>\"\n";
			}
			MYVORreader.Close();
			conn.close();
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
