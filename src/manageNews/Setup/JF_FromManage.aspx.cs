/*
 * Maintains the JF_FromManage list of sources, each a FromName with a FromPath. A FromID of "0"
 * shows the add panel; any other value fills and shows the modify panel from that row. On the
 * first request the total count goes into pager, and BindData fills list_editor with one page. The
 * add and modify handlers refuse a name already in use before writing, and f_del deletes the
 * posted ids. Each handler ends with a script that alerts and reloads the list, keeping the page
 * number after modify and delete.
 */
namespace PrideRix.Net.manageNews.Setup
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;

	public class JF_FromManage : System.Web.UI.Page
	{
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.WebControls.Panel ep_add;
		protected System.Web.UI.WebControls.Panel ep_modify;
		protected System.Web.UI.WebControls.Repeater list_editor;
		protected System.Web.UI.WebControls.TextBox FromName;
		protected System.Web.UI.WebControls.TextBox FromPath;
		protected System.Web.UI.WebControls.Button f_add;
		protected System.Web.UI.WebControls.TextBox f_FromName;
		protected System.Web.UI.WebControls.TextBox f_FromPath;
		protected System.Web.UI.WebControls.Button f_modify;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button f_del;
		protected inc conn=new inc();
		public string FromID;
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|newssource");
			//在这里放置用户代码以初始化页面
			f_add.Attributes["onclick"]=("javascript:return chkFromManage('add')");
			f_modify.Attributes["onclick"]=("javascript:return chkFromManage('modify');");
			f_del.Attributes["onclick"]=("return Operation()");
			FromID=inc.FilterSql(Request.QueryString["FromID"],true,false);
			if(!this.Page.IsPostBack)
			{
				conn.open();
				if(FromID!="0")
				{
					//得到修改的相关信息 
					OleDbCommand cmdM=new OleDbCommand("Select * From JF_FromManage Where FromID=@FromID",conn.dbconn);
					cmdM.Parameters.Add("@FromID",FromID);
					OleDbDataReader drM=cmdM.ExecuteReader();
					if(drM.Read())
					{
						f_FromName.Text=drM["FromName"].ToString();
						f_FromPath.Text=drM["FromPath"].ToString();
					}
					drM.Close();
					ep_add.Visible=false;
					ep_modify.Visible=true;
				}
				OleDbCommand cmd=new OleDbCommand("Select Count(*) From JF_FromManage",conn.dbconn);
				// RecordCount is set only here, on the first request; page changes call BindData
				// alone.
				pager.RecordCount=(int)cmd.ExecuteScalar();
				// The connection is closed before BindData, which opens and closes it itself.
				conn.close();
				BindData();
			}
		}

		private void BindData()
		{
			conn.open();
			OleDbCommand cmd=new OleDbCommand("Select * From JF_FromManage order by FromID desc",conn.dbconn);
			OleDbDataAdapter myda=new OleDbDataAdapter(cmd);
			DataSet ds=new DataSet();
			// Fill skips PageSize*(CurrentPageIndex-1) rows and keeps PageSize rows. With 20 per
			// page, page 3 skips 40 and shows rows 41 to 60 of the FromID-descending list.
			myda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"from");
			list_editor.DataSource=ds.Tables["from"];
            list_editor.DataBind(); 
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
			this.f_add.Click += new System.EventHandler(this.f_add_Click);
			this.f_modify.Click += new System.EventHandler(this.f_modify_Click);
			this.f_del.Click += new System.EventHandler(this.f_del_Click);
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex=e.NewPageIndex;
			BindData();
		}

		private void f_add_Click(object sender, System.EventArgs e)
		{
			string FromNames=FromName.Text.Trim();
			string FromPaths=FromPath.Text.Trim();
			// The form is refused only when both fields are blank; a name alone or a path alone
			// passes.
			if(FromNames.Length<1 && FromPaths.Length<1)
			{Response.Write("<script>alert('所有选项不能为空!');</script>");return;}
			conn.open();
			OleDbCommand cmd=new OleDbCommand("Select Count(FromName) From JF_FromManage Where FromName=@FromName",conn.dbconn);
			cmd.Parameters.Add("@FromName",FromNames);
			// Names must be unique. On a match, the connection is closed before the early return,
			// so no insert happens.
			if ((int)cmd.ExecuteScalar()>0)
			{conn.close();Response.Write("<script>alert('来源名称已经存在，请更换');</script>");return;}
			OleDbCommand cmdAdd=new OleDbCommand("Insert Into JF_FromManage(FromName,FromPath)Values(@FromName,@FromPath)",conn.dbconn);
			cmdAdd.Parameters.Add("@FromName",FromNames);
			cmdAdd.Parameters.Add("@FromPath",FromPaths);
			cmdAdd.ExecuteNonQuery();
			conn.close();
			Response.Write("<script>alert('添加成功!点击确定返回');window.location.href='JF_FromManage.aspx'</script>");
		}

		private void f_modify_Click(object sender, System.EventArgs e)
		{
			string FromNames=f_FromName.Text.Trim();
			string FromPaths=f_FromPath.Text.Trim();
			if(FromNames.Length<1 && FromPaths.Length<1)
			{Response.Write("<script>alert('所有选项不能为空!');</script>");return;}
			conn.open();
			// Excluding the row's own FromID lets a record keep its current name while still
			// blocking a name held by another row.
			OleDbCommand cmd=new OleDbCommand("Select COUNT(FromName) From JF_FromManage Where FromName=@FromName And FromID<>@FromID",conn.dbconn);
			cmd.Parameters.Add("@FromName",FromNames);
			cmd.Parameters.Add("@FromID",FromID);
			if ((int)cmd.ExecuteScalar()>0)
			{conn.close();Response.Write("<script>alert('来源名称已经存在，请更换');</script>");return;}
			OleDbCommand cmdModify=new OleDbCommand("Update JF_FromManage Set FromName=@FromName,FromPath=@FromPath Where FromID=@FromID",conn.dbconn);
			cmdModify.Parameters.Add("@FromName",FromNames);
			cmdModify.Parameters.Add("@FromPath",FromPaths);
			cmdModify.Parameters.Add("@FromID",FromID);
			cmdModify.ExecuteNonQuery();
			conn.close();
			// The page query value is URL-encoded and passed back so the list reopens on the same
			// page.
			Response.Write("<script>alert('修改成功!点击确定返回');window.location.href='JF_FromManage.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");
		}

		private void f_del_Click(object sender, System.EventArgs e)
		{
			string delids = Request.Form["delid"];
			if(delids==null) return;
			// delid is the comma list of checked ids, so "4,9" deletes rows 4 and 9, one command
			// each.
			string[] id=System.Text.RegularExpressions.Regex.Split(delids,",");
			conn.open();
			for(int i=0; i<id.Length; i++)
			{
				OleDbCommand cmd=new OleDbCommand("Delete From JF_FromManage Where FromID=@FromID",conn.dbconn);
				cmd.Parameters.Add("@FromID",id[i]);
				cmd.ExecuteNonQuery();
			}
			conn.close();
			Response.Write("<script>alert('删除成功!点击确定返回');window.location.href='JF_FromManage.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");
		}
		

	}
}
