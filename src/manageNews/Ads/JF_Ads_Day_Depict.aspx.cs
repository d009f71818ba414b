/*
 * Renders day-of-month statistics for one ad as three bar-chart tables: impressions, clicks and
 * the click-to-impression ratio, each bound to its own Repeater. ShowData runs every query on one
 * connection that it opens at the start and closes at the end. Page_Load calls it with empty
 * bounds on the first request, and submit_Click calls it with the chosen range on postback. Each
 * table takes two passes over days 1 to 31: the first finds the largest value, and the second
 * scales every row against that value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	public class JF_Ads_Day_Depict : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label AdsName;
		protected System.Web.UI.WebControls.Repeater list_day_show;
		protected System.Web.UI.WebControls.Repeater list_day_click;
		protected System.Web.UI.WebControls.Repeater list_day_average;
		protected System.Web.UI.WebControls.RadioButton All;
		protected System.Web.UI.WebControls.RadioButton Spec;
		protected System.Web.UI.WebControls.TextBox stime;
		protected System.Web.UI.WebControls.TextBox etime;
		protected System.Web.UI.WebControls.Button submit;
		public string AdsID;
		public string AdsCategoryID;
		protected System.Web.UI.WebControls.RadioButton CurrentMonth;

		inc conn=new inc();
		/// <summary>
		/// These maxima are filled by the first pass of each section and start at zero for each
		/// page instance. They are the divisors for the width column.
		/// </summary>
		public double maxaverage=0;
		public int maxshowcount=0;
		public int maxclickcount=0;

		private void Page_Load(object sender, System.EventArgs e)
		{
		// The permission check runs on every request, postbacks included, before any data is read.
		inc.ChkPermission("ads|show");
		// Postbacks skip this call, so on a postback the tables are rebuilt only by submit_Click.
		if(!Page.IsPostBack){
            ShowData("", "");
		}
		}

		#region ShowData
		void ShowData(string SDate,string EDate)
		{
			string todayshowsql="";
			string todayclicksql="";
		
			// A filter applies only when both bounds are non-empty, and an empty pair means all
			// logged rows. The bounds are inclusive and are placed between # delimiters, so they
			// must be text the database can read as dates.
			if(SDate!="" && EDate!=""){
				todayshowsql=" and AccessTime>=#"+SDate+"# and AccessTime<=#"+EDate+"#";
				todayclicksql=" and ClickTime>=#"+SDate+"# and ClickTime<=#"+EDate+"#";
			}

			// The IDs are read again from the request on every call, so a postback still shows the
			// same ad.
			AdsID=inc.FilterSql(Request["AdsID"],true,true);
			AdsCategoryID=inc.FilterSql(Request["AdsCategoryID"],true,true);
			conn.open();
			//广告名
			OleDbCommand cmdTitle=new OleDbCommand("select AdsName from JF_Ads where AdsID=@AdsID",conn.dbconn);
			cmdTitle.Parameters.Add("@AdsID",AdsID);
			// If no ad row matches, ExecuteScalar returns null and ToString then throws.
			AdsName.Text=cmdTitle.ExecuteScalar().ToString();
		
			#region showdata
			// First pass: day() takes the day of the month, so day 5 adds up the 5th of every
			// month inside the range. The largest of the 31 counts goes into maxshowcount.
			for(int i=1;i<32;i++){
				//最高数
				OleDbCommand maxshowcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and day(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				maxshowcountsql.Parameters.Add("@AdsID",AdsID);
				if((int)maxshowcountsql.ExecuteScalar()>maxshowcount){
					maxshowcount=(int)maxshowcountsql.ExecuteScalar();
				}
			}

			// There are three string columns: the day number, the raw count, and the bar width as
			// a whole percent of the busiest day.
			DataTable resulttable=new DataTable();
			resulttable.Columns.Add("day",typeof(string));
			resulttable.Columns.Add("total",typeof(string));
			resulttable.Columns.Add("width",typeof(string));

			for(int i=1;i<32;i++){
				// When there are no impressions at all, every row is zeroed and no query runs,
				// which also keeps the division below from dividing by zero.
				if(maxshowcount==0){
					DataRow emptyrow=resulttable.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					resulttable.Rows.Add(emptyrow);
					continue;
				}
				OleDbCommand showsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and day(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				showsql.Parameters.Add("@AdsID",AdsID);
				// Width is count / max * 100, rounded by F0. A day with 10 impressions against a
				// maximum of 40 gives 25, and the busiest day gives 100.
				string width=string.Format("{0:F0}",Convert.ToDouble(showsql.ExecuteScalar())/Convert.ToDouble(maxshowcount)*100);

				DataRow resultrow=resulttable.NewRow();
				resultrow[0]=i;
				resultrow[1]=showsql.ExecuteScalar().ToString();
				resultrow[2]=width;
				resulttable.Rows.Add(resultrow);
			}

			list_day_show.DataSource=resulttable;
			list_day_show.DataBind();
			#endregion showdata

			#region clickdata
			// Clicks use the same two-pass scheme, filtered on OpType 'click' and on ClickTime
			// with the click range.
			for(int i=1;i<32;i++){
				//最高数
				OleDbCommand maxclickcountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and day(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				maxclickcountsql.Parameters.Add("@AdsID",AdsID);
				if((int)maxclickcountsql.ExecuteScalar()>maxclickcount){
					maxclickcount=(int)maxclickcountsql.ExecuteScalar();
				}
			}

			DataTable resultclicktable=new DataTable();
			resultclicktable.Columns.Add("day",typeof(string));
			resultclicktable.Columns.Add("total",typeof(string));
			resultclicktable.Columns.Add("width",typeof(string));

			for(int i=1;i<32;i++){
				if(maxclickcount==0){
					DataRow emptyrow=resultclicktable.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					resultclicktable.Rows.Add(emptyrow);
					continue;
				}

				OleDbCommand clicksql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and day(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				clicksql.Parameters.Add("@AdsID",AdsID);
				string width=string.Format("{0:F0}",Convert.ToDouble(clicksql.ExecuteScalar())/Convert.ToDouble(maxclickcount)*100);

				DataRow resultrow=resultclicktable.NewRow();
				resultrow[0]=i;
				resultrow[1]=clicksql.ExecuteScalar().ToString();
				resultrow[2]=width;
				resultclicktable.Rows.Add(resultrow);
			}
			list_day_click.DataSource=resultclicktable;
			list_day_click.DataBind();
			#endregion clickdata

			#region averagedata
			// First pass for the ratio: clicks are divided by impressions for each day, and days
			// with no impressions are skipped to avoid dividing by zero. The largest ratio becomes
			// maxaverage.
			for(int i=1;i<32;i++){
				//最高数
				OleDbCommand maxclickaveragecountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and day(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				maxclickaveragecountsql.Parameters.Add("@AdsID",AdsID);
				OleDbCommand maxshowaveragecountsql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and day(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				maxshowaveragecountsql.Parameters.Add("@AdsID",AdsID);
				if((int)maxshowaveragecountsql.ExecuteScalar()!=0){
					double average=Convert.ToDouble(maxclickaveragecountsql.ExecuteScalar())/Convert.ToDouble(maxshowaveragecountsql.ExecuteScalar());
					if(average>maxaverage){
						maxaverage=average;
					}
				}
			}

			DataTable resultaveragetable=new DataTable();
			resultaveragetable.Columns.Add("day",typeof(string));
			resultaveragetable.Columns.Add("total",typeof(string));
			resultaveragetable.Columns.Add("width",typeof(string));

			for(int i=1;i<32;i++){
				if(maxaverage==0){
					DataRow emptyrow=resultaveragetable.NewRow();
					emptyrow[0]=i;
					emptyrow[1]="0";
					emptyrow[2]="0";
					resultaveragetable.Rows.Add(emptyrow);
					continue;
				}

				OleDbCommand clickaveragesql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and day(ClickTime)="+i+" "+todayclicksql+"",conn.dbconn);
				clickaveragesql.Parameters.Add("@AdsID",AdsID);
				OleDbCommand showaveragesql=new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and day(AccessTime)="+i+" "+todayshowsql+"",conn.dbconn);
				showaveragesql.Parameters.Add("@AdsID",AdsID);

				// A day with no impressions keeps a ratio of 0, so it shows 0.00% and width 0.
				double average=0;
				if((int)showaveragesql.ExecuteScalar()!=0){
					average=Convert.ToDouble(clickaveragesql.ExecuteScalar())/Convert.ToDouble(showaveragesql.ExecuteScalar());
				}
				// Example: 3 clicks over 60 impressions gives 0.05, which is shown as 5.00%. If
				// maxaverage is 0.1, the width is 0.05 / 0.1 * 100 = 50.
				string width=string.Format("{0:F0}",average/maxaverage*100);

				DataRow resultrow=resultaveragetable.NewRow();
				resultrow[0]=i;
				resultrow[1]=string.Format("{0:F2}",average*100)+"%";
				resultrow[2]=width;
				resultaveragetable.Rows.Add(resultrow);
			}
			list_day_average.DataSource=resultaveragetable;
			list_day_average.DataBind();
			#endregion averagedata
			
			conn.close();
		}
		#endregion ShowData

		#region submit_Click
		/// <summary>
		/// On postback, this rebuilds the tables for the range picked by the radio buttons: all
		/// data, a typed range, or the current month.
		/// </summary>
		private void submit_Click(object sender, System.EventArgs e)
		{
			if(All.Checked)
			{
                ShowData("", "");
			}
			if(Spec.Checked)
			{
				try{
					DateTime _stime=Convert.ToDateTime(stime.Text);
					DateTime _etime=Convert.ToDateTime(etime.Text);
					// The dates are rebuilt as year-month-day without zero padding. The end gets
					// 23:59:59 so that the <= filter takes in the whole last day.
					ShowData(_stime.Year.ToString()+"-"+_stime.Month.ToString()+"-"+_stime.Day,_etime.Year.ToString()+"-"+_etime.Month+"-"+_etime.Day+" 23:59:59");
				}
				catch{
                    ShowData("", "");
				}
			}
			if(CurrentMonth.Checked)
			{
				string _stime=DateTime.Now.Year+"-"+DateTime.Now.Month.ToString()+"-1";
				// DaysInMonth gives the last day of the month, so a 30-day month ends at day 30,
				// 23:59:59.
				string _etime=DateTime.Now.Year+"-"+DateTime.Now.Month.ToString()+"-"+DateTime.DaysInMonth(DateTime.Now.Year,DateTime.Now.Month)+" 23:59:59";
				ShowData(_stime,_etime);
			}
		}
		#endregion submit_Click

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and Click handlers are attached
		/// before the Load event fires.
		/// </summary>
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
			this.submit.Click += new System.EventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
