/*
 * Shows totals from JF_AdsLog: all-time, current-month and today's counts of access and click
 * rows, each period with its click rate.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
    /// <summary>
    /// JF_Main 的摘要说明。
    /// </summary>
    public partial class JF_Main : System.Web.UI.Page
    {
        private inc conn=new inc();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The permission key 'ads|show' is passed before any figures are read.
            inc.ChkPermission("ads|show");
            financial_value();
        }
        #region web 窗体
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #region 运营统计
        private void financial_value()
        {
            this.conn.open();
            OleDbCommand MyCommon = new OleDbCommand("select count(aid) from JF_AdsLog where optype='access'",this.conn.dbconn);
            // Counts are stored as label text; the rate lines parse that text back to numbers.
            AllShow.Text=MyCommon.ExecuteScalar().ToString();
            OleDbCommand cmdclick = new OleDbCommand("select count(aid) from JF_AdsLog where optype='click'",this.conn.dbconn);
            AllClick.Text=cmdclick.ExecuteScalar().ToString();
            // The rate is computed only when shows are nonzero: 25 clicks over 1000 shows gives
            // "2.50%". With zero shows the label keeps whatever text it already had.
            if(AllShow.Text!="0")
                AllAverage.Text = String.Format("{0:F2}", Convert.ToDouble(AllClick.Text)/Convert.ToDouble(AllShow.Text)*100)+"%";
            // Shows are filtered by AccessTime and clicks by ClickTime, against the server's
            // current month and year.
            MyCommon = new OleDbCommand("select count(aid) from JF_AdsLog where optype='access' and Month(AccessTime)="+DateTime.Now.Month+" and Year(AccessTime)="+DateTime.Now.Year+"",this.conn.dbconn);
            MonthShow.Text = MyCommon.ExecuteScalar().ToString();
            cmdclick = new OleDbCommand("select count(aid) from JF_AdsLog where optype='click' and Month(ClickTime)="+DateTime.Now.Month+" and Year(ClickTime)="+DateTime.Now.Year+"",this.conn.dbconn);
            MonthClick.Text=cmdclick.ExecuteScalar().ToString();
            if(MonthShow.Text!="0")
                MonthAverage.Text = String.Format("{0:F2}", Convert.ToDouble(MonthClick.Text)/Convert.ToDouble(MonthShow.Text)*100)+"%";
            // The # delimiters form Access date literals, built from DateTime's default string for
            // the current culture. The end bound is 86399 seconds, one day less a second, after
            // midnight.
            string startdate = "#"+DateTime.Today+"#";
            string enddate = "#"+DateTime.Today.AddSeconds(86399)+"#";
            // Both bounds are strict, so rows stamped exactly at midnight or at 23:59:59 are not
            // counted.
            MyCommon = new OleDbCommand("select count(aid) from JF_AdsLog where optype='access' and AccessTime>"+startdate+" and AccessTime<"+enddate+"",this.conn.dbconn);
            TodayShow.Text = MyCommon.ExecuteScalar().ToString();
            cmdclick = new OleDbCommand("select count(aid) from JF_AdsLog where optype='click' and ClickTime>"+startdate+" and ClickTime<"+enddate+"",this.conn.dbconn);
            TodayClick.Text=cmdclick.ExecuteScalar().ToString();
            if(TodayShow.Text!="0")
                TodayAverage.Text = String.Format("{0:F2}", Convert.ToDouble(TodayClick.Text)/Convert.ToDouble(TodayShow.Text)*100)+"%";
            this.conn.close();
        }
        #endregion
    }
}
