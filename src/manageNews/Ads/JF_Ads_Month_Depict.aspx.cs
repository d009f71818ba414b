/*
 * Charts one ad's activity by calendar month, using three repeaters that each get a 12-row table.
 * The first shows display counts, the second click counts and the third the click rate. Each row
 * holds the month number, a total and a width, where the width is that month's value as a
 * percentage of the largest month. ShowData builds all three tables, each in two passes: first it
 * finds the maximum, then it fills rows scaled to it. It takes an optional range of years.
 * Page_Load calls it unfiltered on first view; submit_Click calls it with a range chosen by radio
 * button.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	/// <summary>
	/// JF_Ads_Month_Depict 的摘要说明。
	/// </summary>
	public class JF_Ads_Month_Depict : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label AdsName;
		protected System.Web.UI.WebControls.Repeater list_month_show;
		protected System.Web.UI.WebControls.Repeater list_month_click;
		protected System.Web.UI.WebControls.Repeater list_month_average;
		protected System.Web.UI.WebControls.RadioButton All;
		protected System.Web.UI.WebControls.RadioButton Spec;
		protected System.Web.UI.WebControls.TextBox stime;
		protected System.Web.UI.WebControls.TextBox etime;
		protected System.Web.UI.WebControls.Button submit;
		protected System.Web.UI.WebControls.RadioButton CurrentYear;
		inc conn=new inc();
		/// <summary>
		/// These running maxima are raised in ShowData and never reset inside it.
		/// </summary>
		public double maxaverage=0;
		public int maxshowcount=0;
		public int maxclickcount=0;
		public string AdsID;
		public string AdsCategoryID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("ads|show");
			// Data is bound only on first view; on postbacks submit_Click does the rebinding.
			if(!Page.IsPostBack)
				ShowData("","");
		}

		/// <summary>
		/// SDate and EDate are years as text, or both empty for no filter. Month filtering uses
		/// month() alone, so without a year range, the same month in every year is counted
		/// together.
		/// </summary>
		void ShowData(string SDate,string EDate)
		{

			string queryByTime1;
			string queryByTime2;
			queryByTime1="";
			queryByTime2="";
			if(SDate!=""&&EDate!="")
			{
				// The years are spliced into the SQL as numbers; passing the same year twice
				// limits results to that year.
				queryByTime1=" and year(AccessTime)>="+SDate+" and year(AccessTime)<="+EDate+"";
				queryByTime2=" and year(ClickTime)>="+SDate+" and year(ClickTime)<="+EDate+"";
			}
			AdsID = inc.FilterSql(Request["AdsID"],true,true);
			AdsCategoryID = inc.FilterSql(Request["AdsCategoryID"],true,true);

			conn.open();
				
			OleDbCommand myCommand5 = new OleDbCommand("select AdsName from JF_Ads where AdsID=@AdsID", conn.dbconn);
			myCommand5.Parameters.Add("@AdsID", AdsID);
			AdsName.Text = myCommand5.ExecuteScalar().ToString();



			// First pass: find the highest monthly show count, so the second pass can scale each
			// month against it. Each month's count query runs a second time when it sets a new
			// maximum.
			for(int i=1;i<=12;i++)
			{
				OleDbCommand myCommand = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and month(AccessTime)="+i+" "+queryByTime1+"",conn.dbconn);
				myCommand.Parameters.Add("@AdsID", AdsID);
				if((int)myCommand.ExecuteScalar()>maxshowcount)
					maxshowcount=(int)myCommand.ExecuteScalar();		
			}

			DataTable myTable = new DataTable();//显示表
			myTable.Columns.Add("month", typeof(string));
			myTable.Columns.Add("total", typeof(string));
			myTable.Columns.Add("width", typeof(string));
			for(int i=1;i<=12;i++)
			{

				// A maximum of zero means every month is zero, so rows get "0" without querying
				// again and no division by zero happens.
				if(maxshowcount==0)
				{
					DataRow myRow = myTable.NewRow();
					myRow[0] = i;
					myRow[1] = "0";
					myRow[2] = "0";
					myTable.Rows.Add(myRow);
				}
				else
				{
				OleDbCommand myCommand6 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and month(AccessTime)="+i+" "+queryByTime1+"",conn.dbconn);
				myCommand6.Parameters.Add("@AdsID", AdsID);
				// The width is the count over the maximum, times 100, with no decimals; for
				// example, 30 shows against a maximum of 120 gives "25".
				string temp=string.Format("{0:F0}", Convert.ToDouble(myCommand6.ExecuteScalar())/Convert.ToDouble(maxshowcount)*100);
				DataRow myRow = myTable.NewRow();
				myRow[0] = i;
				myRow[1] = myCommand6.ExecuteScalar().ToString();
				myRow[2] = temp;
				myTable.Rows.Add(myRow);
				}
			}
			list_month_show.DataSource = myTable;
			list_month_show.DataBind();


			// Same two-pass scaling as above, applied to clicks.
			for(int i=1;i<=12;i++)
			{
				OleDbCommand myCommand3 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and month(ClickTime)="+i+" "+queryByTime2+"",conn.dbconn);
				myCommand3.Parameters.Add("@AdsID", AdsID);
				if((int)myCommand3.ExecuteScalar()>maxclickcount)
					maxclickcount=(int)myCommand3.ExecuteScalar();		
			}

		    myTable = new DataTable();//显示表
			myTable.Columns.Add("month", typeof(string));
			myTable.Columns.Add("total", typeof(string));
			myTable.Columns.Add("width", typeof(string));
			for(int i=1;i<=12;i++)
			{
				if(maxclickcount==0)
				{
					DataRow myRow = myTable.NewRow();
					myRow[0] = i;
					myRow[1] = "0";
					myRow[2] = "0";
					myTable.Rows.Add(myRow);
				}
				else
				{
				OleDbCommand myCommand4 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and month(ClickTime)="+i+" "+queryByTime2+"",conn.dbconn);
				myCommand4.Parameters.Add("@AdsID", AdsID);
				string temp=string.Format("{0:F0}", Convert.ToDouble(myCommand4.ExecuteScalar())/Convert.ToDouble(maxclickcount)*100);
				DataRow myRow = myTable.NewRow();
				myRow[0] = i;
				myRow[1] = myCommand4.ExecuteScalar().ToString();
				myRow[2] = temp;
				myTable.Rows.Add(myRow);

				}
			}
			list_month_click.DataSource = myTable;
			list_month_click.DataBind();
			
			// maxaverage ends up as the highest clicks-per-show ratio among months that had at
			// least one show.
			for(int i=1;i<=12;i++)
			{
				OleDbCommand myCommand1 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and month(ClickTime)="+i+" "+queryByTime2+"",conn.dbconn);
				myCommand1.Parameters.Add("@AdsID", AdsID);
				OleDbCommand myCommand2 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and month(AccessTime)="+i+" "+queryByTime1+"",conn.dbconn);
				myCommand2.Parameters.Add("@AdsID", AdsID);
				if((int)myCommand2.ExecuteScalar()!=0)
				{
					 double tmaxaverage = Convert.ToDouble(myCommand1.ExecuteScalar())/Convert.ToDouble(myCommand2.ExecuteScalar());
					 
					 if (tmaxaverage>maxaverage)
						maxaverage=tmaxaverage;
				}
			}

			myTable = new DataTable();//显示表
			myTable.Columns.Add("month", typeof(string));
			myTable.Columns.Add("total", typeof(string));
			myTable.Columns.Add("width", typeof(string));
			for(int i=1;i<=12;i++)
			{

				if(maxaverage==0)
				{
					DataRow myRow = myTable.NewRow();
					myRow[0] = i;
					myRow[1] = "0";
					myRow[2] = "0";
					myTable.Rows.Add(myRow);
				}
				else
				{
				OleDbCommand myCommand4 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='click' and month(ClickTime)="+i+" "+queryByTime2+"",conn.dbconn);
				myCommand4.Parameters.Add("@AdsID", AdsID);
				OleDbCommand myCommand6 = new OleDbCommand("select count(AID) from JF_AdsLog where AdsID=@AdsID and OpType='access' and month(AccessTime)="+i+" "+queryByTime1+"",conn.dbconn);
				myCommand6.Parameters.Add("@AdsID", AdsID);
				double temp1=0;
				// A month with no shows gets a rate of 0, which avoids dividing by zero.
				if((int)myCommand6.ExecuteScalar()!=0)
					temp1=Convert.ToDouble(myCommand4.ExecuteScalar())/Convert.ToDouble(myCommand6.ExecuteScalar());
				// The total shows the rate as a percentage and the width scales it against the
				// best month. For example, 5 clicks over 200 shows is 0.025, which displays as
				// "2.50%"; with a maxaverage of 0.05, the width is "50".
				string temp=string.Format("{0:F0}", temp1/maxaverage*100);
				DataRow myRow = myTable.NewRow();
				myRow[0] = i;
				myRow[1] = string.Format("{0:F2}", temp1*100)+"%";
				myRow[2] = temp;
				myTable.Rows.Add(myRow);

				}
			}
			list_month_average.DataSource = myTable;
			list_month_average.DataBind();
			conn.close();
		}

		private void submit_Click(object sender, System.EventArgs e)
		{
			if (All.Checked)
				ShowData("",""); 
			
			if (Spec.Checked)
				{
					try
					{
						// Only the years of the two dates are used; their month and day are
						// ignored. Text that can't be parsed makes the catch block show unfiltered
						// data instead.
						DateTime myDate=Convert.ToDateTime(stime.Text);
						DateTime myDate1=Convert.ToDateTime(etime.Text);
						ShowData(myDate.Year.ToString(),myDate1.Year.ToString()); 
					}
					catch
					{
						ShowData("","");
					}
				}

			// The current year is passed as both bounds, which limits results to this year.
			if (CurrentYear.Checked)
				ShowData(DateTime.Now.Year.ToString(),DateTime.Now.Year.ToString()); 
			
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
			this.submit.Click += new System.EventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
