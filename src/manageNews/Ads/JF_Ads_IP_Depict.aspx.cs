/*
 * Lists impression counts per visitor IP for one ad in a Repeater. ShowData builds an optional
 * inclusive date filter and loads the ad name. It then runs one grouped query twice: the first
 * reader pass stores the largest per-IP count in maxtotal, and the second reader feeds the
 * Repeater. Page_Load shows all data on the first request, and submit_Click reruns the query for
 * all data, a typed range, or today.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
	public class JF_Ads_IP_Depict : System.Web.UI.Page
	{
		inc conn=new inc();
		public string AdsID;
		public string AdsCategoryID;
		protected System.Web.UI.WebControls.Label AdsName;
		public int maxtotal=0;
		protected System.Web.UI.WebControls.RadioButton All;
		protected System.Web.UI.WebControls.RadioButton Spec;
		protected System.Web.UI.WebControls.TextBox stime;
		protected System.Web.UI.WebControls.TextBox etime;
		protected System.Web.UI.WebControls.Button submit;
		protected System.Web.UI.WebControls.Repeater list_ip;
		protected System.Web.UI.WebControls.RadioButton Today;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("ads|show");
			if(!Page.IsPostBack){
                ShowData("", "");
			}
		}

		#region 用户定义 showdata
		private void ShowData(string SDate,string EDate)
		{
			string daysql="";
			if(SDate!="" && EDate!=""){
				daysql=" and AccessTime>=#"+SDate+"# and AccessTime<=#"+EDate+"#";
			}

			AdsID=inc.FilterSql(Request["AdsID"],true,true);
			AdsCategoryID=inc.FilterSql(Request["AdsCategoryID"],true,true);
			conn.open();
			//广告名
			OleDbCommand cmdTitle=new OleDbCommand("select AdsName from JF_Ads where AdsID=@AdsID",conn.dbconn);
			cmdTitle.Parameters.Add("@AdsID",AdsID);
			AdsName.Text=cmdTitle.ExecuteScalar().ToString();
		
			//最高数
			OleDbCommand maxshowcountsql=new OleDbCommand("select AccessIP,count(*) as total from JF_AdsLog where AdsID=@AdsID and OpType='access' "+daysql+" group by AccessIP",conn.dbconn);
			maxshowcountsql.Parameters.Add("@AdsID",AdsID);
			OleDbDataReader dr=maxshowcountsql.ExecuteReader();
			while(dr.Read()){					
				if((int)dr[1]>maxtotal){
					maxtotal=(int)dr[1];
				}
			}
			// The reader is closed before the same command runs again, because a connection
			// carries only one open reader at a time.
			dr.Close();
		
			OleDbDataReader datasource=maxshowcountsql.ExecuteReader();
			// DataBind reads the reader right away while the connection is still open, and
			// maxtotal is already set before binding.
			list_ip.DataSource=datasource;
			list_ip.DataBind();
		
			conn.close();
		}
		#endregion 用户定义 showdata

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

		private void submit_Click(object sender, System.EventArgs e)
		{
			if(All.Checked){
                ShowData("", "");
			}
			if(Spec.Checked){
				try{
					DateTime _stime=Convert.ToDateTime(stime.Text);
					DateTime _etime=Convert.ToDateTime(etime.Text);
					ShowData(_stime.Year.ToString()+"-"+_stime.Month.ToString()+"-"+_stime.Day,_etime.Year.ToString()+"-"+_etime.Month+"-"+_etime.Day+" 23:59:59");
				}
				catch{
                    ShowData("", "");
				}
			}
			if(Today.Checked){
				// Today is passed as culture-formatted ToString text, unlike the year-month-day
				// strings built for a typed range.
				ShowData(DateTime.Today.ToString(),DateTime.Today.AddSeconds(86399).ToString());
			}
		}
	}
}
