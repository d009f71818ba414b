/*
 * Shows the reviews of one news item, chosen by the NewsID query value, in a paged repeater and
 * deletes the reviews the user selects. NewsID is filtered and stored on every request, so the
 * first-load count, BindData, the delete handler and the return URL all use the same value. After
 * deleting the posted ReviewID values, delall_Click passes NewsID to two ProCreate calls and
 * reloads this page for the same item.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_ReviewManage 的摘要说明。
	/// </summary>
	public class JF_ReviewManage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater list_news_review;
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		public string NewsID;
        protected inc conn = new inc();
        protected System.Web.UI.WebControls.Button delall;

		private void Page_Load(object sender, System.EventArgs e)
		{
            inc.ChkPermission("system|review");
            // Del() on the client must return true for the delete postback to be sent.
            delall.Attributes["onclick"]="javascript:return Del();";

            // Set before the IsPostBack check so delall_Click and its return URL also have it.
            NewsID = inc.FilterSql(Request.QueryString["NewsID"],true,true);
            
            if (!Page.IsPostBack)
            {
                conn.open();
                OleDbCommand objCmd = new OleDbCommand("select count(newsid) from JF_Review where NewsID=@NewsID",conn.dbconn);
                objCmd.Parameters.Add("@NewsID",NewsID);
                // The pager total counts only this item's reviews, matching the WHERE clause in
                // BindData.
                pager.RecordCount=(int)objCmd.ExecuteScalar();
                conn.close();
                BindData();
            }
		}
        private void BindData()
        {

            try
            {
                conn.open();
                string SQLStr="select * from JF_Review where NewsID=@NewsID order by reviewid desc";
                OleDbCommand comm=new OleDbCommand(SQLStr,conn.dbconn);
                comm.Parameters.Add("@NewsID",NewsID);

                OleDbDataAdapter adapter=new OleDbDataAdapter(comm);
                DataSet myDataSet=new DataSet();
                // Same 1-based paging window as the recycle page: PageSize*(CurrentPageIndex-1)
                // rows skipped, at most PageSize kept.
                adapter.Fill(myDataSet,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"news");

                list_news_review.DataSource = myDataSet.Tables[0].DefaultView;
                list_news_review.DataBind();


                pager.CustomInfoText="总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() +"</b></font>";
                pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() +"</b></font>";
                pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+ pager.CurrentPageIndex.ToString()+"</b></font>";
                conn.close();        
            }
            catch (Exception err) 
            {
                // Sends the message, stack trace and requested URL, each URL-encoded, to the
                // shared error page.
                Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(err.Message) + "&err_code=" + Server.UrlEncode(err.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
        }

        private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            pager.CurrentPageIndex = e.NewPageIndex;
            BindData();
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
			this.delall.Click += new System.EventHandler(this.delall_Click);
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void delall_Click(object sender, System.EventArgs e)
        {
            // The permission check is repeated here, so the delete path runs it even though
            // Page_Load already did.
            inc.ChkPermission("system|review");
            //删除
            string delid;
            delid=Request.Form["delid"];
            if (delid == null) return;
            // These ids are ReviewID values, not NewsID. Each one deletes at most the review row
            // it names.
            string[] delidarr = Regex.Split(delid,",");
            conn.open();
            for(int i=0;i<delidarr.Length;i++)
            {
                OleDbCommand objCmd=new OleDbCommand("delete from JF_Review where ReviewID=@ReviewID",conn.dbconn);
                objCmd.Parameters.Add("@ReviewID",delidarr[i]);
                objCmd.ExecuteNonQuery();
            }
            // The connection is closed before the ProCreate calls, which receive only NewsID.
            conn.close();
            //更新脚本
            ProCreate myProCreate=new ProCreate();
            myProCreate.AddReview(NewsID);
            myProCreate.AddReviewJS(NewsID);
            myProCreate.Dispose();

            // The return URL carries NewsID so the reloaded page lists the same item's remaining
            // reviews.
            Response.Write("<script>alert('评论删除成功! 点击确定返回');window.location.href='JF_ReviewManage.aspx?NewsID="+NewsID+"';</script>");
        }

	}
}
