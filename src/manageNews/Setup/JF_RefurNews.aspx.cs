/*
 * Regenerates static pages for the categories an administrator ticks. On the first visit,
 * Page_Load fills the category repeater. The button handler then reads the posted category ids,
 * the digits in retype and an optional date range. For each category it looks up the category
 * record and builds a parent-prefixed id. According to the digits, it asks ProCreate to rebuild
 * news pages, the category index page, the category subpages or the site index. Progress lines are
 * streamed to the browser as inline scripts, and one connection stays open for the whole loop.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;


namespace PrideRix.Net.manageNews.Setup
{
	/// <summary>
	/// JF_RefurNews 的摘要说明。
	/// </summary>
	public class JF_RefurNews :System.Web.UI.Page
	{
		protected inc conn = new inc();
		protected ProCreate cd = new ProCreate();
		protected System.Web.UI.WebControls.Repeater list_category;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button s_refurnews;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The permission check runs before anything else, on postbacks as well as on first
			// load.
			inc.ChkPermission("system|refurbish");
			if (!this.IsPostBack)
			{
				conn.open();
				// The ORDER BY sets the order in which the repeater renders the categories.
				OleDbCommand sqlCategory = new OleDbCommand("select CategoryID,CompriseCategoryCount,SubCategoryCount,CategoryName,CategoryParent,CategoryDate from JF_Category order by CategoryRoot desc,orders",conn.dbconn);
				OleDbDataAdapter ad = new OleDbDataAdapter(sqlCategory);
				DataSet set = new DataSet();
				ad.Fill(set);
				this.list_category.DataSource = set;
				list_category.DataBind();
				conn.close();
			}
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
			this.s_refurnews.Click += new System.EventHandler(this.s_refurnews_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void s_refurnews_Click(object sender, System.EventArgs e)
		{
			string retype,categoryidlist,s_time,e_time;
			string whereinputdata="";
			// Appending "" turns a missing field into an empty string, so the IndexOf checks on
			// retype below cannot throw on null.
			retype=Request.Form["retype"]+"";
			categoryidlist=Request.Form["categoryid"];
			s_time=Request.Form["stime"];
			e_time=Request.Form["etime"];
			string [] strCategoryid;
			// The date filter is added only when both bounds are non-empty, and both comparisons
			// are strict.
			if (s_time!="" && e_time!="")
			{
				whereinputdata=" and InputDate>@stime and InputDate<@etime";
			}
			
			
			// The value is null when no categoryid checkbox was posted at all.
			if (categoryidlist==null)
				Response.Write("<script>alert('请选择需要刷新的栏目，点击确定返回！');window.location.href='JF_RefurNews.aspx'</script>");
			else
			{
				
				inc.PlasesWait(true,"正在刷新新闻, 请稍等...");
				conn.open();
				// A posted value such as "3,7" yields "3" and "7", which are processed in that
				// order.
				strCategoryid = Regex.Split(categoryidlist,",");
				for (int i=0;i<strCategoryid.Length;i++)
				{
					#region 栏目信息

					string catid=strCategoryid[i];
					string categorypath=null,categorydir=null,nwstemplet=null,fileext=null,newsnavigation=null,CategoryName=null;
					OleDbCommand sqlcategory=new OleDbCommand("select CategoryPath,CategoryDir,NewsTemplet,FileExt,NewsNavigation,CategoryParent,CategoryName from JF_Category where CategoryID=@CategoryID",conn.dbconn);
					sqlcategory.Parameters.Add("@CategoryID",strCategoryid[i]);
					OleDbDataReader Rs = sqlcategory.ExecuteReader();
					if (Rs.Read())
					{
						categorypath=Rs["CategoryPath"].ToString();
						categorydir=Rs["CategoryDir"].ToString();
						nwstemplet=Rs["NewsTemplet"].ToString();
						fileext=Rs["FileExt"].ToString();
						newsnavigation=Rs["NewsNavigation"].ToString();
						// Only one level of parent is prepended: parent 2 and child 7 give "2,7".
						// This composite string, not the bare id, is the CategoryID used in the
						// news queries and ProCreate calls below.
						if (Rs["CategoryParent"].ToString()!="0")
							catid=Rs["CategoryParent"].ToString()+","+catid;
						CategoryName=Rs["CategoryName"].ToString();
					}
					else
					{
						// Redirecting stops the loop, but pages already rebuilt for earlier ids in
						// the list stay rebuilt.
						Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" +Server.UrlEncode(Request.RawUrl)+"");
						return;
					}
					// The reader is closed before the next command is run on the same connection.
					Rs.Close();
					#endregion
					//刷新所选栏目的新闻
					if (retype.IndexOf("1")!=-1)
					{
						OleDbCommand sqlnews = new OleDbCommand ("select count(newsid) from JF_News where isdel=false and auditing=true and CategoryID=@CategoryID "+whereinputdata+"",conn.dbconn);
						sqlnews.Parameters.Add("@CategoryID",catid);
						if (whereinputdata!="")
						{
							sqlnews.Parameters.Add("@stime",s_time);
							sqlnews.Parameters.Add("@etime",e_time);
						}
						// The count only feeds the progress text. Because news starts at 0, the
						// first title shows "(0/total)".
						int totalnews=(int)sqlnews.ExecuteScalar();
						int news=0;
						OleDbCommand sqlnews1 = new OleDbCommand ("select NewsID,Title from JF_News where isdel=false and auditing=true and CategoryID=@CategoryID "+whereinputdata+"",conn.dbconn);
						sqlnews1.Parameters.Add("@CategoryID",catid);
						if (whereinputdata!="")
						{
							sqlnews1.Parameters.Add("@stime",s_time);
							sqlnews1.Parameters.Add("@etime",e_time);
						}
						OleDbDataReader Rsnews = sqlnews1.ExecuteReader();
						while(Rsnews.Read())
						{
							// Flushing before and after each script pushes the progress update to
							// the browser at once, instead of when the whole run ends.
							Response.Flush();
							Response.Write("<script>gettitle.innerText = \""+System.Web.HttpUtility.JavaScriptStringEncode(Rsnews["Title"].ToString())+" \\n ("+news+"/"+totalnews+")\";</script>");
							Response.Flush();
							cd.CreateNews(Rsnews["NewsID"].ToString());
							news++;
						}
						Rsnews.Close();
					}
					//刷新栏目首页 或 栏目分页
					if (retype.IndexOf("2")!=-1)
					{
						Response.Flush();
						Response.Write("<script>gettitle.innerText = \"正在刷新《"+System.Web.HttpUtility.JavaScriptStringEncode(CategoryName)+"》栏目首页\";</script>");
						Response.Flush();
						// Mode 1 rebuilds the category index page; mode 3 below uses mode 2 for
						// the subpages.
						cd.GetCategoryPro(catid,1);
					}
					if (retype.IndexOf("3")!=-1)
					{
						Response.Flush();
						Response.Write("<script>gettitle.innerText = \"正在刷新《"+System.Web.HttpUtility.JavaScriptStringEncode(CategoryName)+"》栏目分页\";</script>");
						Response.Flush();
						cd.GetCategoryPro(catid,2);
					}
					//刷新首页
					if (retype.IndexOf("4")!=-1)
					{
						Response.Flush();
						Response.Write("<script>gettitle.innerText = \"正在刷新网站首页\";</script>");
						Response.Flush();
						OleDbCommand sqlindex =new OleDbCommand("select IndexPath,IndexTemplet from JF_Index",conn.dbconn);
						OleDbDataReader Rsindex = sqlindex.ExecuteReader();
						if (Rsindex.Read())
							cd.CreateIndex(Rsindex[0].ToString(),Rsindex[1].ToString());
						Rsindex.Close();
					}
				}
				conn.close();
				// ProCreate is disposed only after every category has been handled.
				cd.Dispose();
				// This closes the wait display opened at the start of the loop.
				inc.PlasesWait(false,"");
				Response.Write("<script>alert('刷新新闻完成，点击确定返回！');window.location.href='JF_RefurNews.aspx'</script>");
			}
		}
	}
}
