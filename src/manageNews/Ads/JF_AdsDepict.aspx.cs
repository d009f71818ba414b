/*
 * Shows one ad's statistics from JF_AdsLog: how often it was shown ('access' rows) and clicked
 * ('click' rows). It gives these counts for today, for the current month and for all time. For
 * each period it also shows clicks as a percentage of shows, and it shows the ad's name from
 * JF_Ads. All queries run in order on one connection that opens at the start and closes at the
 * end. Any exception is passed to inc.Err.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	/// <summary>
	/// JF_AdsDepict 的摘要说明。
	/// </summary>
	public class JF_AdsDepict : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label AllShowCount;
		protected System.Web.UI.WebControls.Label AllClickCount;
		protected System.Web.UI.WebControls.Label AllAverageClick;
		protected System.Web.UI.WebControls.Label TodayShowCount;
		protected System.Web.UI.WebControls.Label TodayClickCount;
		protected System.Web.UI.WebControls.Label TodayAverageClick;
		protected System.Web.UI.WebControls.Label MonthShowCount;
		protected System.Web.UI.WebControls.Label MonthClickCount;
		protected System.Web.UI.WebControls.Label MonthAverageClick;
		protected System.Web.UI.WebControls.Label AdsName;
		inc conn=new inc();

		public string AdsID;
		public string AdsCategoryID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("ads|show");
			try
			{
				// AdsID is bound as a parameter in every query below; the date bounds are spliced
				// into the SQL text instead.
				AdsID = inc.FilterSql(Request["AdsID"],true,true);
				AdsCategoryID = inc.FilterSql(Request["AdsCategoryID"],true,true);
				conn.open();
				
				// The '#' delimiters make a date literal in the SQL; DateTime.Today is midnight,
				// written with the server's current culture format.
				string Today="#"+DateTime.Today.ToString()+"#";
				// 86399 seconds after midnight is 23:59:59 on the same day. Because the
				// comparisons below are strict (> and <), rows stamped exactly at midnight or at
				// 23:59:59 are not counted.
				string TodayEnd="#"+DateTime.Today.AddSeconds(86399).ToString()+"#";


				// Shows are filtered on AccessTime, while clicks are filtered on ClickTime.
				OleDbCommand myCommand = new OleDbCommand("select count(*) from JF_AdsLog where AdsID=@AdsID and OpType='access' and AccessTime>"+Today+" and AccessTime<"+TodayEnd+"", conn.dbconn);
				myCommand.Parameters.Add("@AdsID", AdsID);
				TodayShowCount.Text = myCommand.ExecuteScalar().ToString();

				OleDbCommand myCommand1 = new OleDbCommand("select count(*) from JF_AdsLog where AdsID=@AdsID and OpType='click' and ClickTime>"+Today+" and ClickTime<"+TodayEnd+"", conn.dbconn);
				myCommand1.Parameters.Add("@AdsID", AdsID);
				TodayClickCount.Text = myCommand1.ExecuteScalar().ToString();

			    // The rate is computed only when there was at least one show, which avoids
			    // dividing by zero; otherwise the label keeps its markup text. For example, 3
			    // clicks over 120 shows gives 3/120*100 = 2.50%.
			    if (TodayShowCount.Text!="0") 	TodayAverageClick.Text=string.Format("{0:F2}", Convert.ToDouble(TodayClickCount.Text)/Convert.ToDouble(TodayShowCount.Text)*100)+"%";
			
				// The month bounds run from day 1 to the last day at 23:59:59, and the month
				// queries use inclusive comparisons (>= and <=). For a 30-day month, monthEnd
				// falls on day 30.
				string monthStart= "#"+System.DateTime.Now.Year+"-"+System.DateTime.Now.Month.ToString()+"-1#";
				string monthEnd = "#"+System.DateTime.Now.Year+"-"+System.DateTime.Now.Month.ToString()+"-"+DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month)+" 23:59:59#";	
				
				OleDbCommand myCommand2 = new OleDbCommand("select count(AdsID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and AccessTime>="+monthStart+" and AccessTime<="+monthEnd+"", conn.dbconn);
				myCommand2.Parameters.Add("@AdsID", AdsID);
				MonthShowCount.Text=myCommand2.ExecuteScalar().ToString();

				OleDbCommand myCommand3 = new OleDbCommand("select count(AdsID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and ClickTime>="+monthStart+" and ClickTime<="+monthEnd+"", conn.dbconn);
				myCommand3.Parameters.Add("@AdsID", AdsID);
				MonthClickCount.Text=myCommand3.ExecuteScalar().ToString();

				if (MonthShowCount.Text!="0") 	MonthAverageClick.Text=string.Format("{0:F2}", Convert.ToDouble(MonthClickCount.Text)/Convert.ToDouble(MonthShowCount.Text)*100)+"%";
			
				// The all-time totals use no date filter.
				OleDbCommand myCommand4 = new OleDbCommand("select count(*) from JF_AdsLog where AdsID=@AdsID and OpType='access'", conn.dbconn);
				myCommand4.Parameters.Add("@AdsID", AdsID);
				AllShowCount.Text=myCommand4.ExecuteScalar().ToString();

				OleDbCommand myCommand5 = new OleDbCommand("select count(*) from JF_AdsLog where AdsID=@AdsID and OpType='click'", conn.dbconn);
				myCommand5.Parameters.Add("@AdsID", AdsID);
				AllClickCount.Text=myCommand5.ExecuteScalar().ToString();

				if (AllShowCount.Text!="0") 	AllAverageClick.Text=string.Format("{0:F2}", Convert.ToDouble(AllClickCount.Text)/Convert.ToDouble(AllShowCount.Text)*100)+"%";
				
				OleDbCommand myCommand6 = new OleDbCommand("select AdsName from JF_Ads where AdsID=@AdsID", conn.dbconn);
				myCommand6.Parameters.Add("@AdsID", AdsID);
				AdsName.Text = myCommand6.ExecuteScalar().ToString();

				conn.close();
			}
			catch(Exception err)
			{
			    inc.Err(err);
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
