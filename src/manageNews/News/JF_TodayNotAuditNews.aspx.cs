/*
 * Lists today's news that are neither deleted nor audited (isDel and Auditing both false,
 * InputDate between midnight and 23:59:59), page by page, optionally filtered by a search key and
 * field from the query string. A first request builds the filter in ssql, fills the category
 * dropdown from JF_Category and binds the list. The search button just redirects with Key and
 * Field so the next GET applies them. The action button passes the posted action, ids and selected
 * category to ProCreate.Execute and reloads the page, and the two category lookups use conn while
 * it is open during binding.
 */
namespace PrideRix.Net.manageNews.News
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using System.Text.RegularExpressions;
	using Wuqi.Webdiyer;
	
	public class JF_TodayNotAuditNews : System.Web.UI.Page
	{
		inc conn=new inc();
		ProCreate cd=new ProCreate();
		/// <summary>
		/// Holds extra and conditions; empty unless Page_Load filled it on a first request.
		/// </summary>
		public string ssql="";

		protected System.Web.UI.WebControls.DropDownList Field;

		protected System.Web.UI.WebControls.TextBox key;

		protected System.Web.UI.WebControls.Button p_search;

		protected System.Web.UI.WebControls.Repeater list_news;

		protected System.Web.UI.WebControls.DropDownList category;

		protected System.Web.UI.WebControls.Button n_exe;

		protected  AspNetPager pager;

		protected HtmlForm Form1;

	
		private void Page_Load(object sender, System.EventArgs e)
		{

		   n_exe.Attributes["onclick"]="javascript:return Operation();";

		   if(!Page.IsPostBack)
		   {
			 //搜索
			 string findkey=Request["Key"];
			 string SearchField=inc.FilterSql(Request["Field"],false,false);
			 key.Text=findkey;
			 Field.SelectedIndex=Field.Items.IndexOf(Field.Items.FindByValue(SearchField));
			 // Quotes are doubled before the key is placed inside SQL literals, so it's becomes
			 // it''s.
			 if(findkey!=null)findkey=findkey.Replace("'","''");
			
			 // A Field value outside these cases leaves ssql empty and applies no search filter.
			 switch(SearchField)
			 {
				case "Title":
				   ssql=ssql+" and Title like '%"+findkey+"%'";
				   break;
				case "Content":
				   ssql=ssql+" and Content like '%"+findkey+"%'";
				   break;
				case "InputUser":
				   ssql=ssql+" and InputUser='"+findkey+"'";
				   break;	
				 case "All":
				   ssql=ssql+" and (InputUser='"+findkey+"' or PicDepict like '%"+findkey+"%' or Title like '%"+findkey+"%' or Content like '%"+findkey+"%')";
				   break;	
				 // Removing # keeps the key inside the single #...# date literal; a null key
				 // leaves the literal empty.
				 case "InputDate":
				   ssql=ssql+" and InputDate=#"+(findkey==null?"":findkey.Replace("#",""))+"#";
				   break;		   
			 }
			
			
			 //取得栏目
			 conn.open();
			 // The dropdown keeps this row order: CategoryRoot descending, then orders.
			 string cmdtext="select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders";
			 OleDbDataAdapter myda=new OleDbDataAdapter(cmdtext,conn.dbconn);
			 DataSet ds=new DataSet();
			 myda.Fill(ds);
			 
			 int tot=ds.Tables[0].Rows.Count;
			 for(int i=0;i<tot;i++)
			 {
				string Nbsp="";
				string jump="";
				
				// Each level of CompriseCategoryCount adds --, so depth 3 gives ------ before the
				// name.
				for(int j=0;j<Convert.ToInt16(ds.Tables[0].Rows[i]["CompriseCategoryCount"]);j++)Nbsp+="--";
	
				// The value is parent,id for a child (parent 4, id 9 gives 4,9) and just the id
				// when CategoryParent is 0.
				if(ds.Tables[0].Rows[i]["CategoryParent"].ToString()!="0")jump=ds.Tables[0].Rows[i]["CategoryParent"].ToString()+",";
	
				category.Items.Add(new ListItem(Nbsp+ds.Tables[0].Rows[i]["CategoryName"].ToString(),jump+ds.Tables[0].Rows[i]["CategoryID"].ToString()));
			 }
			 conn.close();
			
			 BindData();
		   }
		}
	
		
		private void BindData()
		{
		    try
		    {
			   string DateBegin="#"+System.DateTime.Today.ToString()+"#";
			   // Today plus 86399 seconds is 23:59:59 of the same day, closing the window.
			   string DateEnd="#"+System.DateTime.Today.AddSeconds(86399).ToString()+"#";
			   
			   conn.open();	
			   string sql="select Title,InputDate,CategoryID,NewsID,Auditing,DatePath,FileName,TitleColor,TitleNews,ObjUrl,PicPath,PicDepict,Recommend,(select count(newsid) from JF_Review b where a.NewsID=b.NewsID) as ReviewCount,InputUser from JF_News a where isDel=false and a.Auditing=false and a.InputDate>="+DateBegin+" and a.InputDate<="+DateEnd+" "+ssql+" order by NewsID desc";
			
			   // The count shares the list's conditions, so PageCount matches the pages Fill can
			   // return.
			   pager.RecordCount=(int)new OleDbCommand("select count(NewsID) from JF_News a where isDel=false and a.Auditing=false and a.InputDate>="+DateBegin+" and a.InputDate<="+DateEnd+" "+ssql,conn.dbconn).ExecuteScalar();
			   OleDbCommand mycomm=new OleDbCommand(sql,conn.dbconn);
			   OleDbDataAdapter myda=new OleDbDataAdapter(mycomm);
			   DataSet ds=new DataSet();
			   // Only the current page is kept: page 3 with PageSize 10 starts at row 20.
			   myda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"news");
			
			   list_news.DataSource=ds.Tables[0];
			   // DataBind happens before conn.close, so lookups made during binding find the
			   // connection open.
			   list_news.DataBind();
				   
			   pager.CustomInfoText="总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString()+"</b></font>";
			   pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString()+"</b></font>";
			   pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString()+"</b></font>";
			   conn.close();
		    }
		    catch(Exception err)
		    {
			   Response.Redirect("../include/error.aspx?err_depict="+Server.UrlEncode(err.Message)+"&err_code="+Server.UrlEncode(err.StackTrace)+"&err_url="+Server.UrlEncode(Request.RawUrl)+"");
		    }
		}
	
		private void pager_PageChanged(object src, PageChangedEventArgs e)
		{
		   pager.CurrentPageIndex =e.NewPageIndex;
		   BindData();
		}
	
		private void n_exe_Click(object sender, System.EventArgs e)
		{
		   string action=Request.Form["exe"];
		   string article_id=Request.Form["delid"];
		   // The selected category value may be in parent,id form; Execute receives it unchanged.
		   cd.Execute(action,article_id,category.SelectedValue);
		   cd.Dispose();
		   
		   Response.Write("<script>alert('执行成功，点击确定返回!');window.location.href='JF_TodayNotAuditNews.aspx';</script>");
		}
		
		/// <summary>
		/// The last comma element is the category id, so 4,9 looks up 9. otype true returns
		/// CategoryDomain and false returns FileExt; no matching row gives an empty string.
		/// </summary>
		public string getCategory(string CategoryID,bool otype)
		{
			string d="",ext="";
			string[] s=Regex.Split(CategoryID, ",");

			OleDbCommand comm=new OleDbCommand("select CategoryDomain,FileExt from JF_Category where CategoryID=@CategoryID",conn.dbconn);
			comm.Parameters.Add("@CategoryID",s[s.Length-1]);
			OleDbDataReader dr=comm.ExecuteReader();
			if(dr.Read())
			{
				d=dr[0].ToString();
				ext=dr[1].ToString();
			}
			dr.Close();
			
			if(otype)
				return d;
			else
				return ext;
		}

		public string getCategoryName(string CategoryID)
		{
			string[] s=Regex.Split(CategoryID, ",");
			OleDbCommand comm=new OleDbCommand("select CategoryName from JF_Category where CategoryID=@CategoryID",conn.dbconn);
			comm.Parameters.Add("@CategoryID",s[s.Length-1]);
			// No matching row makes ExecuteScalar return null, and ToString then throws.
			return comm.ExecuteScalar().ToString();
		}

		private void p_search_Click(object sender, EventArgs e)
		{
		   string findkey=key.Text;
		   string SearchField=Field.SelectedValue;
		   // Only redirects; the filter is built from Key and Field when Page_Load runs on the new
		   // GET.
		   Response.Write("<script>window.location.href='JF_TodayNotAuditNews.aspx?Key="+Server.UrlEncode(findkey)+"&Field="+SearchField+"';</script>");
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
		   this.p_search.Click+= new System.EventHandler(this.p_search_Click);
		   this.n_exe.Click+= new System.EventHandler(this.n_exe_Click);
		   this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
		   this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
