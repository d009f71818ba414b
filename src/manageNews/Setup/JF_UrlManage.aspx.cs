/*
 * Lists, adds, edits and deletes rows of JF_UrlManage, each holding a link name and path, shown
 * page by page through an AspNetPager bound to a Repeater. A urlid other than "0" switches the
 * page from the add panel to the edit panel and preloads that row. The edit and delete handlers
 * redirect back with the page number kept. Page_Load gives the pager the total row count on the
 * first load, and BindData reads only the current page's rows each time it runs.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;

namespace PrideRix.Net.manageNews.Setup
{
	public class JF_UrlManage : System.Web.UI.Page
	{
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.Panel ep_add;
		protected System.Web.UI.WebControls.Panel ep_modify;
		protected System.Web.UI.WebControls.Repeater list_editor;
		protected AspNetPager pager;
		protected System.Web.UI.WebControls.TextBox UrlName;
		protected System.Web.UI.WebControls.TextBox UrlPath;
		protected System.Web.UI.WebControls.Button u_add;
		protected System.Web.UI.WebControls.Button u_modify;
		protected System.Web.UI.WebControls.Button u_del;
	
		protected System.Web.UI.WebControls.TextBox u_UrlPath;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox u_UrlName;
		public string urlid;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The permission check runs on every request, postbacks included.
			inc.ChkPermission("system|url");
			u_add.Attributes["onclick"]="return chkUrlManage('add')";
			u_modify.Attributes["onclick"]="return chkUrlManage('modify');";
			u_del.Attributes["onclick"]="return Operation()";
			urlid=inc.FilterSql(Request.QueryString["urlid"],true,false);
			
			if (!Page.IsPostBack) 
			{				
				conn.open();
				// "0" means add mode; any other id loads that row and shows the edit panel instead
				// of the add panel.
				if (urlid!="0")
				{
					OleDbCommand rsUrlObj = new OleDbCommand("select * from JF_UrlManage where urlid=@urlid",conn.dbconn);    
					rsUrlObj.Parameters.Add("@urlid",urlid);						
					OleDbDataReader rsUrlData = rsUrlObj.ExecuteReader();
					if(rsUrlData.Read())
					{
						u_UrlName.Text = rsUrlData["UrlName"].ToString();
						u_UrlPath.Text = rsUrlData["UrlPath"].ToString();
					}
					rsUrlData.Close();
					ep_add.Visible=false;
					ep_modify.Visible=true;
				}
				OleDbCommand rsUrlCountObj = new OleDbCommand("select count(*) from JF_UrlManage",conn.dbconn);    
				pager.RecordCount = (int)rsUrlCountObj.ExecuteScalar();
				// The connection is closed before BindData, which opens and closes it again
				// itself.
				conn.close();
				BindData();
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
			this.u_add.Click += new System.EventHandler(this.u_add_Click);
			this.u_modify.Click += new System.EventHandler(this.u_modify_Click);
			this.u_del.Click += new System.EventHandler(this.u_del_Click);
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void u_add_Click(object sender, System.EventArgs e)
		{
			string strUrlName=UrlName.Text.Trim();
			string strurlpath=UrlPath.Text.Trim();
			// Only the name is required here; the path may be empty, unlike in the edit handler.
			if(strUrlName.Length<1)
			{
				Response.Write("<script>alert('请输入连接名称');</script>");
			}
			else
			{
				conn.open();
				OleDbCommand oRs = new OleDbCommand("select count(UrlName) from JF_UrlManage where UrlName=@UrlName",conn.dbconn);    
				oRs.Parameters.Add("@UrlName",strUrlName);
				// Names must be unique; the count is checked before inserting.
				if((int)oRs.ExecuteScalar()>0)
				{
					conn.close();
					Response.Write("<script>alert('连接名称已经存在，请更换');</script>");
				}
				else
				{
					OleDbCommand oConn = new OleDbCommand("insert into JF_UrlManage(UrlName,UrlPath)values(@UrlName,@UrlPath)",conn.dbconn);    
					oConn.Parameters.Add("@UrlName",strUrlName);
					oConn.Parameters.Add("@UrlPath",strurlpath);
					oConn.ExecuteNonQuery();
					conn.close();
					Response.Write("<script>alert('添加成功!点击确定返回');window.location.href='JF_UrlManage.aspx'</script>");
				}
			}
		}

		private void u_modify_Click(object sender, System.EventArgs e)
		{
			string strUrlName=u_UrlName.Text.Trim();
			string strurlpath=u_UrlPath.Text.Trim();
			if(strUrlName.Length<1 || strurlpath.Length<1)
			{
				Response.Write("<script>alert('所有选项不能为空!');</script>");
			}
			else
			{
				conn.open();
				// Excludes the row being edited, so saving it under its own unchanged name is not
				// reported as a duplicate.
				OleDbCommand oRs = new OleDbCommand("select count(UrlName) from JF_UrlManage where UrlName=@UrlName and Urlid<>@Urlid",conn.dbconn);
				oRs.Parameters.Add("@UrlName",strUrlName);
				oRs.Parameters.Add("@Urlid",urlid);
				if((int)oRs.ExecuteScalar()>0)
				{
					conn.close();
					Response.Write("<script>alert('连接名称已经存在，请更换');</script>");
				}
				else
				{
					// OLE DB binds these parameters by position, so they must be added in the same
					// order as the placeholders: name, path, then id.
					OleDbCommand oConn = new OleDbCommand("update JF_UrlManage set UrlName=@UrlName,UrlPath=@UrlPath where Urlid=@Urlid",conn.dbconn);
					oConn.Parameters.Add("@UrlName",strUrlName); 
					oConn.Parameters.Add("@UrlPath",strurlpath);
					oConn.Parameters.Add("@Urlid",urlid);
					oConn.ExecuteNonQuery();
					conn.close();
					Response.Write("<script>alert('修改成功!点击确定返回');window.location.href='JF_UrlManage.aspx?page=" + Server.UrlEncode(Request.QueryString["page"]) + "'</script>");
				}
			}
		}

		private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex = e.NewPageIndex;
			BindData();
		}

		private void u_del_Click(object sender, System.EventArgs e)
		{
			string strid;
			// Several checked boxes sharing the name delid arrive as one comma-separated value,
			// for example "3,7,12"; with none checked the value is null and nothing happens.
			strid=Request.Form["delid"];			
			if (strid==null)
			{
				return;
			}
			string[] DelId=Regex.Split(strid,",");
			conn.open();
			for (int i=0;i<DelId.Length;i++)
			{
				OleDbCommand oRs = new OleDbCommand("delete from JF_UrlManage where Urlid=@Urlid",conn.dbconn);				
				oRs.Parameters.Add("@Urlid",DelId[i]);
				oRs.ExecuteNonQuery();
			}			
			conn.close();
			Response.Write("<script>alert('删除成功!点击确定返回');window.location.href='JF_UrlManage.aspx?page=" + Server.UrlEncode(Request.QueryString["page"]) + "'</script>");		
		}
		
		private void BindData()
		{
			conn.open();
			OleDbCommand oRsUrl = new OleDbCommand("select * from JF_UrlManage order by Urlid desc",conn.dbconn);
		
			OleDbDataAdapter pagerda = new OleDbDataAdapter(oRsUrl);
			DataSet pagerds = new DataSet();
			// Fills only the current page: CurrentPageIndex counts from 1, so page 3 with a page
			// size of 10 skips 20 rows and keeps the next 10.
			pagerda.Fill(pagerds,pager.PageSize * (pager.CurrentPageIndex - 1),pager.PageSize,"url");
			list_editor.DataSource = pagerds.Tables["url"];
			list_editor.DataBind();
			// The total shown is the RecordCount stored in the pager, not a count of the rows just
			// read.
			pager.CustomInfoText = "记录总数：<font color=\"blue\"><b>" + pager.RecordCount + "</b></font>";//显示总记录数
			pager.CustomInfoText += " 总页数：<font color=\"blue\"><b>" +pager.PageCount + "</b></font>";//显示总页数
			pager.CustomInfoText += " 当前页：<font color=\"red\"><b>" +pager.CurrentPageIndex + "</b></font>";//显示当前页
			conn.close();
		}

	}
}
