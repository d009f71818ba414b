/*
 * Lists the scheduled tasks in JF_Task page by page, and lets the administrator add tasks or
 * delete the ticked ones. BindData counts the rows for the pager and fills only the current page.
 * Two public helpers turn a task's type names and category ids into display text; id2name reads
 * through the connection that BindData keeps open while binding. Page changes and deletions reload
 * the list.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;


namespace PrideRix.Net.manageNews.Setup
{
	/// <summary>
	/// JF_TaskManage 的摘要说明。
	/// </summary>
	public class JF_TaskManage : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_task;
		protected System.Web.UI.WebControls.Repeater list_editor;
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.WebControls.Button btn_taskadd;
		protected System.Web.UI.WebControls.Button btn_taskmodify;
		protected System.Web.UI.WebControls.DropDownList TaskTime;
		protected System.Web.UI.WebControls.Repeater list_category;
		protected System.Web.UI.WebControls.Button btn_TaskDel;
		protected inc conn=new inc();
		protected ProCreate cd=new ProCreate();
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|taskmanage");
			if (!this.IsPostBack)
				BindData();
		}
		//绑定数据
		private void BindData()
		{
			conn.open();
			OleDbCommand countCommand =new OleDbCommand("select count(*) from JF_Task",conn.dbconn);
			// The total row count lets the pager work out the page count shown in the info text.
			pager.RecordCount=(int)countCommand.ExecuteScalar();
			OleDbCommand quyCommand =new OleDbCommand("select * from JF_Task order by Tid desc",conn.dbconn);
			OleDbDataAdapter sda = new OleDbDataAdapter(quyCommand);
			DataSet ds = new DataSet();
			// The first record is PageSize*(CurrentPageIndex-1). With 10 rows per page, page 3
			// skips 20 rows and loads the next 10 into a table named "url".
			sda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"url");//数据绑定
			list_task.DataSource=ds.Tables["url"];
			// Binding happens before conn.close, so id2name can still query while the rows render.
			list_task.DataBind();
			pager.CustomInfoText="记录总数：<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
			conn.close();
		}
		private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex =e.NewPageIndex;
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
			this.btn_TaskDel.Click += new System.EventHandler(this.btn_TaskDel_Click);
			this.pager.PageChanged +=new Wuqi.Webdiyer.PageChangedEventHandler(pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btn_taskadd_Click(object sender, System.EventArgs e)
		{
			conn.open();
			// Request[...] searches the query string, form, cookies and server variables, and uses
			// the first match.
			string tasktype=Request["TaskType"];
			string categoryid=Request["CategoryID"];
			string tasktime=this.TaskTime.SelectedValue;
			OleDbCommand sqladd=new OleDbCommand("insert into JF_Task(TaskType,TaskTime,TaskCategoryID)values(@TaskType,@TaskTime,@TaskCategoryID)",conn.dbconn);
			sqladd.Parameters.Add("@TaskType",tasktype);
			sqladd.Parameters.Add("@TaskTime",tasktime);
			sqladd.Parameters.Add("@TaskCategoryID",categoryid);
			sqladd.ExecuteNonQuery();
			conn.close();
			Response.Write("<script>alert('添加成功!点击确定返回');window.location.href='JF_TaskManage.aspx'</script>");
		}
		public string e2z(string txt)
		{
			// Maps the English task names to Chinese labels, so "News,SiteIndex" becomes
			// "新闻,网站首页". Each name is replaced wherever it appears in the text.
			txt=txt.Replace("News","新闻").Replace("Review","评论").Replace("IndexCategory","栏目首页").Replace("SubCategory","栏目分页").Replace("SiteIndex","网站首页").Replace("Subject","专题").Replace("PrivateJS","自定义JS");
			return txt; 
		}
		public string id2name(string txt)
		{
			string h;
			string[] strctaid;
			h="";
			try
			{
				// Each id is looked up separately, and each name is followed by a space. If an id
				// has no row, ExecuteScalar returns null and ToString throws; the empty catch then
				// returns the names collected up to that point.
				strctaid = Regex.Split(txt,",");
				for (int i=0;i<strctaid.Length;i++)
				{
					OleDbCommand sqlname =new OleDbCommand("select CategoryName from JF_Category where CategoryID=@CategoryID",conn.dbconn);
					sqlname.Parameters.Add("@CategoryID",strctaid[i]);
					h=h+sqlname.ExecuteScalar().ToString()+" ";
				}
			}
			catch
			{
				
			}
			return h;
		}
		private void btn_TaskDel_Click(object sender, System.EventArgs e)
		{
			string[] classid;
			string id;
			id=Request.Form["delid"];
			// The value is null when no delete checkbox was ticked, and the page is left as it is.
			if (id==null) return;
			classid = Regex.Split(id,",");
			conn.open();
			for (int i=0;i<classid.Length;i++)
			{
				OleDbCommand sqldel = new OleDbCommand ("delete from JF_Task where Tid=@id",conn.dbconn);
				// The value is added as @Tid but still fills the @id placeholder, because OleDb
				// binds parameters by position.
				sqldel.Parameters.Add("@Tid",classid[i]);
				sqldel.ExecuteNonQuery();
			}
			conn.close();
			// The current page number is passed back so the list reopens on the same page.
			Response.Write("<script>alert('删除成功!点击确定返回');window.location.href='JF_TaskManage.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");		
		}
	}
}
