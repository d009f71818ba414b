/*
 * Shows a poll's results and records votes posted to it. The poll title comes from JF_VoteClass.
 * Each ID in the comma-separated id form field gets one more StatCount. Then each option's count
 * and share of the total are built as table rows into list, and the page markup reads Title, Total
 * and list. A missing poll ends the response with a message.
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
	/// showvote 的摘要说明。
	/// </summary>
	public class showvote : System.Web.UI.Page
	{
		inc conn = new inc();
		public string Title;
		public string VoteClassID;
		public string list;
		public int Total;
		private void Page_Load(object sender, System.EventArgs e)
		{
			VoteClassID = inc.FilterSql(Request["VoteClassID"],true,false);

			conn.open();
			OleDbCommand SQLcmd = new OleDbCommand("select title from JF_VoteClass where VoteClassID=@VoteClassID", conn.dbconn);
			SQLcmd.Parameters.Add("@VoteClassID",VoteClassID);
			object t = SQLcmd.ExecuteScalar();
			if (t == null)
			{
				conn.close();
				Response.Write("投票不存在或已删除");
				// Response.End stops the request here, so Title is never set for a missing poll.
				Response.End();
			}
			Title = t.ToString();

			string id = Request.Form["id"];
			if (id != null)
			{
				foreach (string oid in id.Split(','))
				{
					OleDbCommand UPcmd = new OleDbCommand("update JF_Vote set StatCount=StatCount+1 where ID=@ID", conn.dbconn);
					UPcmd.Parameters.Add("@ID",oid);
					UPcmd.ExecuteNonQuery();
				}
			}

			OleDbCommand SUMcmd = new OleDbCommand("select sum(StatCount) from JF_Vote where VoteClassID=@VoteClassID", conn.dbconn);
			SUMcmd.Parameters.Add("@VoteClassID",VoteClassID);
			object s = SUMcmd.ExecuteScalar();
			Total = (s == null || s == DBNull.Value) ? 0 : Convert.ToInt32(s);

			OleDbCommand MYVORcmd = new OleDbCommand("select VoteOper,StatCount from JF_Vote where VoteClassID=@VoteClassID order by ID", conn.dbconn);
			MYVORcmd.Parameters.Add("@VoteClassID",VoteClassID);
			OleDbDataReader MYVORreader = MYVORcmd.ExecuteReader();
			while (MYVORreader.Read())
			{
				int count = Convert.ToInt32(MYVORreader["StatCount"]);
				// The share is a percentage with up to two decimals: 1 vote of 3 gives 33.33. When
				// no votes exist at all, every option shows 0.
				string share = Total == 0 ? "0" : (count * 100.0 / Total).ToString("0.##");
				list = list + "<tr><td>" + MYVORreader["VoteOper"] + "</td><td>" + count + "</td><td>" + share + "%</td></tr>\n";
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
