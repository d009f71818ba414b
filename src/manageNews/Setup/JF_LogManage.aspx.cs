/*
 * Lists JF_log entries a page at a time, optionally only those of one user named in the query
 * string, and deletes selected or all entries. Page_Load sets ssql to a Where clause when a user
 * is given. On the first request it fills list_user with an all-users entry plus every user, then
 * BindData counts and pages the matching rows. Choosing a user redirects with that name, so the
 * filter arrives through the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;


namespace PrideRix.Net.manageNews.Setup
{
	/// <summary>
	/// JF_LogManage 的摘要说明。
	/// </summary>
	public class JF_LogManage : System.Web.UI.Page
	{
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.WebControls.Button l_sel;
		protected System.Web.UI.WebControls.Button l_del;
		protected System.Web.UI.WebControls.Button l_delall;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_log;
		public string UserName;
		protected inc conn=new inc();
		protected System.Web.UI.WebControls.DropDownList list_user;
		public string ssql="";
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|log");
			UserName=inc.FilterSql(Request.QueryString["UserName"],false,false);
			//添加去除确认事件
			l_del.Attributes["onclick"]=("javascript:return Del()");
			l_delall.Attributes["onclick"]=("javascript:return Del()");
				// An empty name or "0" means no filter: ssql stays "" and both queries in BindData
				// read the whole table.
				if(UserName!="" && UserName!="0")
				ssql="where UserName=@UserName";
			if(!this.Page.IsPostBack)
			{
			conn.open();
			OleDbDataAdapter myda= new OleDbDataAdapter("Select UserName From JF_User Order By UserID",conn.dbconn);
			DataSet ds =new DataSet();
			myda.Fill(ds);
			// This first item has the value "", so selecting it and pressing l_sel reloads with no
			// filter.
			list_user.Items.Add(new ListItem("所有用户", "" ));				
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)	
			{
				list_user.Items.Add( new ListItem ( ds.Tables[0].Rows[i]["UserName"].ToString(),ds.Tables[0].Rows[i]["UserName"].ToString()));
			}
			conn.close();			
			BindData();
			}
		}

		private void BindData()
		{
			conn.open();
			OleDbCommand cmdCount=new OleDbCommand("Select Count(*) From JF_log "+ssql,conn.dbconn);
			cmdCount.Parameters.Add("@UserName",UserName);
			pager.RecordCount=(int)cmdCount.ExecuteScalar();
			OleDbCommand cmd=new OleDbCommand("Select * From JF_log "+ssql+" order by lid desc",conn.dbconn);
			if(ssql!="")
				cmd.Parameters.Add("@UserName",UserName);
			OleDbDataAdapter myda=new OleDbDataAdapter(cmd);
			DataSet ds=new DataSet();
			// Skips PageSize*(CurrentPageIndex-1) rows and keeps PageSize rows. For example, page
			// 2 at 15 per page skips 15 and shows the next 15, newest lid first.
			myda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"log");
			list_log.DataSource=ds.Tables["log"];
			list_log.DataBind();
            pager.CustomInfoText="记录总数：<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>";
            pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
            pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
			conn.close();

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
			this.l_sel.Click += new System.EventHandler(this.l_sel_Click);
			this.l_delall.Click += new System.EventHandler(this.l_delall_Click);
			this.l_del.Click += new System.EventHandler(this.l_del_Click);
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void l_sel_Click(object sender, System.EventArgs e)
		{
			// UrlEncode keeps names with spaces or non-ASCII characters intact in the query
			// string.
			Response.Write("<script>window.location.href='JF_LogManage.aspx?UserName="+Server.UrlEncode(list_user.SelectedValue)+"'</script>");
		}

		private void l_delall_Click(object sender, System.EventArgs e)
		{
			conn.open();
			// Removes every log row, whatever user filter is currently shown.
			OleDbCommand cmd=new OleDbCommand("Delete From JF_log",conn.dbconn);
			cmd.ExecuteNonQuery();
			conn.close();
			Response.Write("<script>alert('日志全部删除成功!点击确定返回');window.location.href='JF_LogManage.aspx'</script>");
		}

		private void l_del_Click(object sender, System.EventArgs e)
		{
			string delids = Request.Form["delid"];
			if(delids==null) return;
			// Each comma-separated lid posted in delid is deleted with its own command. The page
			// number is carried into the reload.
			string[] id=System.Text.RegularExpressions.Regex.Split(delids,",");
			conn.open();
			for(int i=0; i<id.Length; i++)
			{
				OleDbCommand cmd=new OleDbCommand("Delete From JF_log Where lid=@lid",conn.dbconn);
				cmd.Parameters.Add("@lid",id[i]);
				cmd.ExecuteNonQuery();
			}
			conn.close();
			Response.Write("<script>alert('日志删除成功!点击确定返回');window.location.href='JF_LogManage.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");
		}

		private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex=e.NewPageIndex;
			BindData();
		}
	}
}
