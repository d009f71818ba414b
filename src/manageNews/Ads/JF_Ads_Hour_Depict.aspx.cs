/*
 * Renders hour-of-day statistics for one ad as three bar-chart tables: impressions, clicks and the
 * click-to-impression ratio, each bound to a Repeater. ShowData opens one connection and looks up
 * the ad name. For each table it then runs a first pass over hours 0 to 23 to find the largest
 * value, and a second pass that scales every hour against that value. Page_Load calls it with no
 * range on the first request, and submit_Click calls it again on postback for all data, a typed
 * range, or today.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	public class JF_Ads_Hour_Depict : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label AdsName;
		protected System.Web.UI.WebControls.Label AllShowCount;
		protected System.Web.UI.WebControls.Label AllClickCount;
		protected System.Web.UI.WebControls.Label AllAverageClick;
		protected System.Web.UI.WebControls.Label TodayShowCount;
		protected System.Web.UI.WebControls.Label TodayClickCount;
		protected System.Web.UI.WebControls.Label TodayAverageClick;
		protected System.Web.UI.WebControls.Repeater list_hour_show;
		public string AdsID;
		public string AdsCategoryID;
		protected System.Web.UI.WebControls.Repeater list_hour_click;
		protected System.Web.UI.WebControls.Repeater list_hour_average;
		/// <summary>
		/// maxclickcount, maxshowcount and maxaverage start at zero for each page instance. Each
		/// holds the busiest hour found by its first pass, and each is the divisor for its table's
		/// width column.
		/// </summary>
		public int maxclickcount;
		protected System.Web.UI.WebControls.Button submit;
		protected System.Web.UI.WebControls.RadioButton Today;
		protected System.Web.UI.WebControls.TextBox stime;
		protected System.Web.UI.WebControls.TextBox etime;
		protected System.Web.UI.WebControls.RadioButton All;
		protected System.Web.UI.WebControls.RadioButton Spec;
		
		inc conn=new inc();

		public int maxshowcount=0;
		public double maxaverage=0;

		private void Page_Load(object sender, System.EventArgs e)
		{
		inc.ChkPermission("ads|show");
		// Postbacks skip the initial load, and submit_Click rebuilds the tables instead.
		if(!Page.IsPostBack){
			ShowData("","");
		}
		}

		#region ShowData
		void ShowData(string SDate,string EDate)
		{
			string todayshowsql="";
			string todayclicksql="";
			// Both bounds here are exclusive (> and <). Callers pass DateTime.ToString() output,
			// so the text inside the # delimiters follows the server's culture format.
			if(SDate!="" && EDate!=""){
				todayshowsql=" and AccessTime>#"+SDate+"# and AccessTime<#"+EDate+"#";
				todayclicksql=" and ClickTime>#"+SDate+"# and ClickTime<#"+EDate+"#";
			}

			// The IDs come from the request on every call, so postbacks keep the same ad.
			AdsID=inc.FilterSql(Request["AdsID"],true,true);
			AdsCategoryID=inc.FilterSql(Request["AdsCategoryID"],true,true);
			conn.open();
			//广告名
			OleDbCommand cmdTitle=new OleDbCommand("select AdsName from JF_Ads where AdsID=@AdsID",conn.dbconn);
			cmdTitle.Parameters.Add("@AdsID",AdsID);
			AdsName.Text=cmdTitle.ExecuteScalar().ToString();
		
			#region show
			// hour() takes 0 to 23 from AccessTime, so hour 9 adds up every 9 o'clock impression
			// in the range across all days.
			for(int i=0;i<24;i++){
				OleDbCommand maxshowcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and hour(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				maxshowcountsql.Parameters.Add("@AdsID",AdsID);
				if((int)maxshowcountsql.ExecuteScalar()>maxshowcount){
					maxshowcount=(int)maxshowcountsql.ExecuteScalar();
				}
			}
			DataTable result=new DataTable();
			result.Columns.Add("hour",typeof(string));
			result.Columns.Add("total",typeof(string));
			result.Columns.Add("width",typeof(string));

			for(int i=0;i<24;i++){
				// When there are no impressions at all, all 24 rows are zero and no further
				// queries run, which also avoids dividing by zero.
				if(maxshowcount==0){
					DataRow emptyrow=result.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					result.Rows.Add(emptyrow);
					continue;
				}
				OleDbCommand showsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and hour(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				showsql.Parameters.Add("@AdsID",AdsID);
				// Width is count / max * 100 with F0 rounding, so 7 against a maximum of 21 gives
				// 33.
				string width=string.Format("{0:F0}",Convert.ToDouble(showsql.ExecuteScalar())/Convert.ToDouble(maxshowcount)*100);

				DataRow resultrow=result.NewRow();
				resultrow[0]=i;
				resultrow[1]=showsql.ExecuteScalar().ToString();
				resultrow[2]=width;
				result.Rows.Add(resultrow);
			}
			list_hour_show.DataSource=result;
			list_hour_show.DataBind();
			#endregion show

			#region click
			// Clicks use the same two-pass scheme, filtered on OpType 'click' and ClickTime.
			for(int i=0;i<24;i++){
				OleDbCommand maxclickcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and hour(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				maxclickcountsql.Parameters.Add("@AdsID",AdsID);
				if((int)maxclickcountsql.ExecuteScalar()>maxclickcount){
					maxclickcount=(int)maxclickcountsql.ExecuteScalar();
				}
			}
			DataTable resultclick=new DataTable();
			resultclick.Columns.Add("hour",typeof(string));
			resultclick.Columns.Add("total",typeof(string));
			resultclick.Columns.Add("width",typeof(string));

			for(int i=0;i<24;i++){
				if(maxclickcount==0){
					DataRow emptyrow=resultclick.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					resultclick.Rows.Add(emptyrow);
					continue;
				}
				OleDbCommand clicksql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and hour(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				clicksql.Parameters.Add("@AdsID",AdsID);
				string width=string.Format("{0:F0}",Convert.ToDouble(clicksql.ExecuteScalar())/Convert.ToDouble(maxclickcount)*100);

				DataRow resultrow=resultclick.NewRow();
				resultrow[0]=i;
				resultrow[1]=clicksql.ExecuteScalar().ToString();
				resultrow[2]=width;
				resultclick.Rows.Add(resultrow);
			}
			list_hour_click.DataSource=resultclick;
			list_hour_click.DataBind();
			#endregion click

			#region average
			// Ratio pass: clicks are divided by impressions for each hour, or the ratio is 0 where
			// an hour has no impressions. The highest ratio is kept in maxaverage.
			for(int i=0;i<24;i++){
				//最高数
				OleDbCommand maxclickcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and hour(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				maxclickcountsql.Parameters.Add("@AdsID",AdsID);
				OleDbCommand maxshowcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and hour(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				maxshowcountsql.Parameters.Add("@AdsID",AdsID);
				double average=0;
				if((int)maxshowcountsql.ExecuteScalar()!=0){
					average=Convert.ToDouble(maxclickcountsql.ExecuteScalar())/Convert.ToDouble(maxshowcountsql.ExecuteScalar());
				}
				if(average>maxaverage){
					maxaverage=average;
				}
			}

			DataTable resultaverage=new DataTable();
			resultaverage.Columns.Add("hour",typeof(string));
			resultaverage.Columns.Add("total",typeof(string));
			resultaverage.Columns.Add("width",typeof(string));

			for(int i=0;i<24;i++){
				// maxaverage stays 0 when no hour has both impressions and clicks, so every row is
				// zeroed.
				if(maxaverage==0){
					DataRow emptyrow=resultaverage.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					resultaverage.Rows.Add(emptyrow);
					continue;
				}
				OleDbCommand clickaveragesql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and hour(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				clickaveragesql.Parameters.Add("@AdsID",AdsID);
                OleDbCommand showaveragesql = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and hour(AccessTime)=" + i + " " + todayshowsql + "", conn.dbconn);
				showaveragesql.Parameters.Add("@AdsID",AdsID);

				// Example: 2 clicks over 40 impressions gives 0.05, which is shown as 5.00%.
				// Against a maxaverage of 0.2, the width is 25.
				double average=0;
				if((int)showaveragesql.ExecuteScalar()!=0){
					average=Convert.ToDouble(clickaveragesql.ExecuteScalar())/Convert.ToDouble(showaveragesql.ExecuteScalar());
				}
				string width=string.Format("{0:F0}",average/maxaverage*100);

				DataRow resultrow=resultaverage.NewRow();
				resultrow[0]=i;
				resultrow[1]=string.Format("{0:F2}",average*100)+"%";
				resultrow[2]=width;
				resultaverage.Rows.Add(resultrow);
			}
			list_hour_average.DataSource=resultaverage;
			list_hour_average.DataBind();
			#endregion average
			conn.close();
		}
		#endregion ShowData

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the handlers are attached before Load fires.
			base.OnInit(e);
		}

		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.submit.Click += new System.EventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// The end bound adds 86399 seconds, one day minus one second, to the chosen date to reach
		/// 23:59:59 of that day.
		/// </summary>
		private void submit_Click(object sender, System.EventArgs e)
		{
			if(All.Checked){
                ShowData("", "");
			}
			if(Spec.Checked){
				try{
					// The typed text goes through Convert.ToDateTime and back through ToString().
					// An unparsable entry throws, and the catch then shows all data.
					ShowData(Convert.ToDateTime(stime.Text).ToString(),Convert.ToDateTime(etime.Text).AddSeconds(86399).ToString());
				}
				catch{
					ShowData("","");
				}
			}
			if(Today.Checked){
				// Today spans midnight to 23:59:59, but the exclusive filter leaves out rows
				// stamped exactly at those two instants.
				ShowData(DateTime.Today.ToString(),DateTime.Today.AddSeconds(86399).ToString());
			}
		}
	}
}
