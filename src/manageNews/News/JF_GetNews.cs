/*
 * Lists the gather rules in JF_GetNews one page at a time with an AspNetPager, and deletes a rule
 * when the query string carries a gid other than "0". The first request counts all rules into
 * pager.RecordCount before BindData reads the current page. A page change calls BindData again
 * with the new index.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Wuqi.Webdiyer;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// //新闻采集主界面///
	/// </summary>
	public class JF_GetNews : System.Web.UI.Page
	{
		protected inc conn=new inc();
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_getnews;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				try
				{
					conn.open();
					string gid=inc.FilterSql(Request.QueryString["gid"],true,false);
					// After deleting, an alert script is written and the count and list still run,
					// so the page is rendered without the deleted rule before the script navigates
					// back.
					if(gid!="0")
					{
						inc.ChkPermission("gather|del");	
						OleDbCommand com=new OleDbCommand("delete from JF_GetNews where gid=@gid",conn.dbconn);
						com.Parameters.Add("@gid",gid);
						com.ExecuteNonQuery();
						Response.Write("<script>alert('模板删除成功! 点击确定返回');window.location.href='JF_GetNews.aspx'</script>");
					}

					OleDbCommand getcom=new OleDbCommand("select count(gid) from JF_GetNews",conn.dbconn);
					pager.RecordCount=(int)getcom.ExecuteScalar();	
					conn.close();
					this.BindData();
				}
				catch(Exception ex)
				{
					conn.close();
					inc.Err(ex);
				}
			}
		}

		private void BindData()
		{
			conn.open();			
			OleDbCommand getcom=new OleDbCommand("select * from JF_GetNews order by gid desc",conn.dbconn);			
			OleDbDataAdapter tmpda=new OleDbDataAdapter(getcom);
			DataSet ds=new DataSet();
			// Fill skips PageSize*(CurrentPageIndex-1) rows and keeps PageSize rows. With PageSize
			// 10 on page 3 it skips 20 and returns rows 21 to 30 of the gid-descending list.
			tmpda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"templet");
			list_getnews.DataSource=ds.Tables["templet"];
			list_getnews.DataBind();
			pager.CustomInfoText="模板总数：<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
			conn.close();
		}

		private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex=e.NewPageIndex;
			BindData();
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
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
