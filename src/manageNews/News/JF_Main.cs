/*
 * Shows the admin start page: fixed system and contact text on every request, and on the first
 * request the counts of news items and categories. It also shows the LogCount and ErrLogCount
 * stored for the current user and that user's ten newest log entries. The user name comes from
 * inc.GetUserCookies with the current raw URL.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_Main 的摘要说明。
	/// </summary>
	public class JF_Main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label CatCount;
		protected System.Web.UI.WebControls.Label NewsCount;
		protected System.Web.UI.WebControls.Label LogCount;
		protected System.Web.UI.WebControls.Repeater list_log;
		protected System.Web.UI.WebControls.Label ErrLogCount;
		protected System.Web.UI.WebControls.Label SystemInfo;
		protected System.Web.UI.WebControls.Label Contact;
		protected inc conn=new inc();

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Static HTML, set outside the IsPostBack check so it is also present on postbacks.
			SystemInfo.Text="<strong>星河网站管理系统<font color=red> v3.01</font></strong><br>&nbsp;&nbsp;官方网站:<a href='http://www.cms-vendor.example/' target='_blank'>http://www.cms-vendor.example</a><br>&nbsp;&nbsp;官方论坛:<a href='http://bbs.cms-vendor.example/' target='_blank'>http://bbs.cms-vendor.example</a><br>&nbsp;&nbsp;帮助文档:<a href='http://help.cms-vendor.example/' target='_blank'>http://help.cms-vendor.example</a>";
			Contact.Text="<strong>联系我们</strong><br>&nbsp;&nbsp;电话:0000-0000000   传真:0000-0000001<br>&nbsp;&nbsp;<font color='green'>售后QQ:10000001 10000002 10000003</font>  <font color='red'>售前QQ:10000004</font><br>&nbsp;&nbsp;地址:示例科技有限公司(示例省示例市示例路1号)";
			
			if(!this.IsPostBack)
			{
				conn.open();	
				OleDbCommand com=new OleDbCommand("select count(newsid) from JF_News",conn.dbconn);
				NewsCount.Text=com.ExecuteScalar().ToString();
				OleDbCommand cat_com=new OleDbCommand("select count(CategoryID) from JF_Category",conn.dbconn);
				CatCount.Text=cat_com.ExecuteScalar().ToString();	
				OleDbCommand u_com=new OleDbCommand("select LogCount,ErrLogCount from JF_User where UserName=@UserName",conn.dbconn);
				u_com.Parameters.Add("@UserName",inc.GetUserCookies("UserName",Request.RawUrl));
				OleDbDataReader lgreader=u_com.ExecuteReader();
				// With no row for the user name, both labels keep their markup defaults.
				if(lgreader.Read())
				{
                    LogCount.Text=lgreader[0].ToString();
					ErrLogCount.Text=lgreader[1].ToString();
				}
				lgreader.Close();

				// Descending DateAndTime with top 10 returns this user's ten newest entries.
				OleDbCommand list_com=new OleDbCommand("select top 10 * from JF_Log where UserName=@UserName order by DateAndTime desc",conn.dbconn);
				list_com.Parameters.Add("@UserName",inc.GetUserCookies("UserName",Request.RawUrl));
				OleDbDataReader reader=list_com.ExecuteReader();
				// The repeater reads the open reader during DataBind, so the reader and connection
				// are closed only afterwards.
				this.list_log.DataSource=reader;
				list_log.DataBind();
				reader.Close();
				conn.close();
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
