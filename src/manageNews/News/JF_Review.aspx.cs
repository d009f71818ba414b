/*
 * Lists, one page at a time, the news items that have reviews, and deletes all reviews of the news
 * items picked on the page. On the first request Page_Load counts the distinct reviewed NewsIDs
 * into the pager and then calls BindData, which fills the repeater with one page of rows.
 * pager_PageChanged stores the new page index and rebinds. delall_Click checks the permission,
 * deletes the reviews for each posted NewsID and calls ProCreate for each one. getCategory runs on
 * the shared conn and does not open it.
 */
using System;
using System.ComponentModel;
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
	/// JF_Review 的摘要说明。
	/// </summary>
	public class JF_Review : System.Web.UI.Page
	{
        public string sqlsort="order by InputDate desc";
        protected inc conn = new inc();
        protected System.Web.UI.WebControls.Button p_search;
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected System.Web.UI.WebControls.Button r_search;
        protected System.Web.UI.WebControls.TextBox keyword;
        protected System.Web.UI.WebControls.DropDownList sort;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater list_news_review;
        protected System.Web.UI.WebControls.Button delall;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Returning the script's result means the button posts back only when Del() returns
            // true.
            delall.Attributes["onclick"]="javascript:return Del();";
            if (!Page.IsPostBack)
            {
                conn.open();
                // Counting distinct NewsIDs matches BindData's one row per news item, so the
                // pager's total agrees with the rows it pages through.
                OleDbCommand objCmd = new OleDbCommand("select count(NewsID) from (select distinct NewsID from JF_Review)",conn.dbconn);
                pager.RecordCount = (int)objCmd.ExecuteScalar();
                BindData();
            }
        }
        private void BindData()
        {

            try
            {
                conn.open();
                // The join gives one row per review, and DISTINCT folds them into one row per news
                // item. The subqueries add that item's review count and one of its review dates.
                string SQLStr="select DISTINCT a.NewsID,b.Title,b.DatePath,b.FileName,b.CategoryID,(select count(c.NewsID) from JF_Review c where c.NewsID=a.NewsID) as ReviewCount,(select top 1 d.InputDate from JF_Review d where d.NewsID=a.NewsID) as InputDate from JF_Review a inner JOIN JF_News b ON a.NewsID=b.NewsID";
                OleDbCommand comm=new OleDbCommand(SQLStr,conn.dbconn);

                OleDbDataAdapter adapter=new OleDbDataAdapter(comm);
                DataSet myDataSet=new DataSet();
                // The pager's page index starts at 1, so with PageSize 10, page 3 skips 20 rows
                // and takes the next 10.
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
                // Any failure sends the browser to the error page, with the message, stack trace
                // and current URL each URL-encoded into the query string.
                Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(err.Message) + "&err_code=" + Server.UrlEncode(err.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
        }

        private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // BindData reads CurrentPageIndex to work out the row offset, so it must be set before
            // rebinding.
            pager.CurrentPageIndex = e.NewPageIndex;
            BindData();
        }

        #region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.r_search.Click += new System.EventHandler(this.r_search_Click);
            this.delall.Click += new System.EventHandler(this.delall_Click);
            this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void r_search_Click(object sender, System.EventArgs e)
        {
        }

        private void delall_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("system|review");
            //删除
            string exe;
            string delid;
            // The page posts the picked NewsIDs as one comma-separated form field, delid.
            exe=Request.Form["exe"];
            delid=Request.Form["delid"];
            if (delid == null) return;
            // "4,9" gives two passes, each deleting every review of one news item.
            string[] delidarr = Regex.Split(delid,",");
            conn.open();
            ProCreate myProCreate=new ProCreate();
            for (int i=0 ; i<delidarr.Length ; i++)
            {
                System.Data.OleDb.OleDbCommand objCmd=new System.Data.OleDb.OleDbCommand("delete from JF_Review where NewsID=@NewsID",conn.dbconn);
                objCmd.Parameters.Add("@NewsID",delidarr[i]);
                objCmd.ExecuteNonQuery();
                // AddReview and AddReviewJS run for each NewsID only after its reviews are
                // deleted.
                myProCreate.AddReview(delidarr[i]);
                myProCreate.AddReviewJS(delidarr[i]);
            }
            conn.close();
            myProCreate.Dispose();
            // The alert is shown, then the page reloads, so the count and list are rebuilt on a
            // fresh first request.
            Response.Write("<script>alert('评论删除成功! 点击确定返回');window.location.href='JF_Review.aspx';</script>");
        }
        public string getCategory(string CategoryID,bool otype)
        {
            string CategoryDomain,FileExt;
            CategoryDomain="";
            FileExt="";
            string[] CategoryIDArr=Regex.Split(CategoryID,",");
            // ExecuteReader needs an open connection, so this only works while conn is open, such
            // as during BindData's DataBind, which runs before conn.close().
            OleDbCommand nCmd=new OleDbCommand("select CategoryDomain,FileExt from JF_Category where CategoryID=@CategoryID",conn.dbconn);
            // Only the last id in the list is looked up, so "3,7,12" queries category 12.
            nCmd.Parameters.Add("@CategoryID",CategoryIDArr[CategoryIDArr.Length-1]);
            System.Data.OleDb.OleDbDataReader nReader = nCmd.ExecuteReader();
            if (nReader.Read()) 
            {
                CategoryDomain=nReader[0].ToString();
                FileExt=nReader[1].ToString();
            }
            nReader.Close();

            // If no category row matched, either choice returns an empty string.
            if(otype)
            return CategoryDomain;
            else
            return FileExt;
        }

	}
}
