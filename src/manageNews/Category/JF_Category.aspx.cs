/*
 * Lists news categories in pages and also deletes one category when a CategoryID other than "0" is
 * passed in the query string. On the first request Page_Load runs any delete, stores the category
 * count in the pager and calls BindData. BindData fills the Repeater with just the current page of
 * rows. Later page changes go through pager_PageChanged, which sets the page index and binds
 * again. All queries share one inc connection, which each method opens and closes itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Wuqi.Webdiyer;

namespace PrideRix.Net.manageNews
{
	/// <summary>
	/// JF_Category 的摘要说明。
	/// </summary>
	public class JF_Category : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_category;
		protected inc conn = new inc();
		protected AspNetPager pager;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ( !Page.IsPostBack )
			{
				try
				{
					conn.open();
					string sql,sql1;
					string CategoryID = inc.FilterSql(Request.QueryString["CategoryID"],false,false);
					string CategoryParent = inc.FilterSql(Request.QueryString["CategoryParent"],false,false);
					//如果有从url传过来的categoryid值,就是删除操作
					if (CategoryID != "0")
					{
						inc.ChkPermission("category|del");
						// CategoryParent is the comma-separated ancestor path, so every ancestor
						// listed loses one from its SubCategoryCount; "1,5" decrements categories
						// 1 and 5.
						string[] strGoCategoryID = Regex.Split(CategoryParent,",");
						for (int i=0;i<strGoCategoryID.Length;i++)
						{
							sql1 = "update JF_Category set SubCategoryCount=SubCategoryCount-1 where CategoryID=@x";
							OleDbCommand cmd1 = new OleDbCommand(sql1,conn.dbconn);
							cmd1.Parameters.Add("@x",strGoCategoryID[i]);
							cmd1.ExecuteNonQuery();
						}
						string subcategory;
						// News rows are keyed by the full path plus the id, so parent "1,5" and id
						// "9" remove news filed under "1,5,9"; a parent of "0" means the id alone.
						if(CategoryParent != "0")
						{
							subcategory= CategoryParent + "," + CategoryID;
						}
						else
						{
							subcategory= CategoryID;
						}
						string sql2 = "Delete from JF_News where CategoryID=@s_CategoryID";
						OleDbCommand cmd2 = new OleDbCommand(sql2,conn.dbconn);
						cmd2.Parameters.Add("@s_CategoryID",subcategory);
						cmd2.ExecuteNonQuery();
						sql = "delete from JF_Category where Categoryid=@CategoryID";
						OleDbCommand cmd = new OleDbCommand(sql,conn.dbconn);
						cmd.Parameters.Add("@CategoryID",CategoryID);
						cmd.ExecuteNonQuery();
						Response.Write("<script>alert('栏目删除成功! 点击确定返回');window.location.href='JF_Category.aspx'</script>");
					}
					//显示所有的栏目
					OleDbCommand cmd3 = new OleDbCommand("select count(CategoryID) from JF_Category",conn.dbconn);
					// RecordCount must be set before BindData, because the page count shown in the
					// pager text is worked out from it.
					pager.RecordCount = (int)(cmd3.ExecuteScalar());
					// Closed here because BindData opens the connection again itself.
					conn.close();
					BindData();
				}
				catch(Exception err)
				{
					// Closes the connection if any step fails, so a failed delete does not leave
					// it open.
					conn.close();
					inc.Err(err);
				}
			}
		}
		//为repeater控件绑定数据
		private void BindData()
		{
			conn.open();
			OleDbCommand cmd = new OleDbCommand("select CategoryID,CompriseCategoryCount,SubCategoryCount,CategoryName,CategoryParent,CategoryDate,AutoUpdate from JF_Category order by CategoryRoot desc,orders",conn.dbconn);
			OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
			DataSet ds = new DataSet();
			// Only one page is loaded: with PageSize 10 and page 3, rows 20 to 29 of the ordered
			// result are used.
			adapter.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"category");
			list_category.DataSource = ds.Tables["category"];
			list_category.DataBind();
			pager.CustomInfoText="栏目总数："+"<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>"+" 总页数："+"<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 当前页："+"<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
			conn.close();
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
			this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void pager_PageChanged( Object src, PageChangedEventArgs e ) 
		{
			pager.CurrentPageIndex = e.NewPageIndex;
			BindData();
		}
	}
}
