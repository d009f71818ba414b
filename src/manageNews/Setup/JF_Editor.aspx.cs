/*
 * Admin page for the editor names in JF_Editor, with a paged list, an add panel, an edit panel
 * chosen by the id query value, and multi-row delete. Page_Load sets the pager's record count and
 * binds the list on a first load, and pager_PageChanged rebinds it for another page. Each button
 * handler writes an alert script that sends the browser back to the list. Add and edit both reject
 * empty names and, through a count query, duplicate names before writing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.Setup
{
	public class JF_Editor : System.Web.UI.Page
	{
		
		protected Wuqi.Webdiyer.AspNetPager pager;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_editor;
		protected System.Web.UI.WebControls.Button e_add;
		protected System.Web.UI.WebControls.TextBox EditorName;
		protected System.Web.UI.WebControls.Panel ep_add;
		protected System.Web.UI.WebControls.Panel ep_modify;
		protected System.Web.UI.WebControls.TextBox m_EditorName;
		protected System.Web.UI.WebControls.Button e_modify;
		protected System.Web.UI.WebControls.Button e_del;
		public string id;
		protected inc conn = new inc();

		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|editor");
			// These client-side checks run before the postback; a script that returns false
			// cancels the click.
			e_add.Attributes["onclick"]="return chkEditor()";
			e_modify.Attributes["onclick"]="return chkEditor();";
			e_del.Attributes["onclick"]="return Operation()";
			id=inc.FilterSql(Request.QueryString["id"],true,false);
			if (!this.Page.IsPostBack)
			{
				conn.open();
				//如果id<>0表示修改
				if(id!="0")
				{
					OleDbCommand modifycmd=new OleDbCommand("select * from JF_Editor where id=@id",conn.dbconn);
					modifycmd.Parameters.Add("@id",id);
					OleDbDataReader reader=modifycmd.ExecuteReader();
					if (reader.Read())
						m_EditorName.Text=reader["EditorName"].ToString();
					reader.Close();
					ep_add.Visible=false;
					ep_modify.Visible=true;
				}				
				//计数
				OleDbCommand count1=new OleDbCommand("select count(*) from JF_Editor",conn.dbconn);
				// The record count is set only on a first load; BindData shows it in the info
				// text, and the pager derives PageCount from it.
				pager.RecordCount=(int)count1.ExecuteScalar();
				conn.close();
				BindData();
			}
		}		
		private void BindData()
		{
			conn.open();
			OleDbCommand cmd=new OleDbCommand("select * from JF_Editor order by id desc",conn.dbconn);
			OleDbDataAdapter adapter=new OleDbDataAdapter(cmd);
			DataSet myDataSet=new DataSet();
			// Paging counts CurrentPageIndex from 1: PageSize 15 on page 2 starts at row 15.
			adapter.Fill(myDataSet,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"editor");
			list_editor.DataSource=myDataSet.Tables["editor"];
			list_editor.DataBind();
			
			pager.CustomInfoText="记录总数：<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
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
			this.e_add.Click += new System.EventHandler(this.e_add_Click);
			this.e_modify.Click += new System.EventHandler(this.e_modify_Click);
			this.e_del.Click += new System.EventHandler(this.e_del_Click);
			this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void pager_PageChanged(object src,Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			// The index must be set before BindData, which reads it to pick the rows.
			pager.CurrentPageIndex=e.NewPageIndex;
			BindData();
		}

		private void e_add_Click(object sender, System.EventArgs e)
		{
			// The name is trimmed, so one made only of spaces counts as empty.
			string name=EditorName.Text.Trim();
			if (name.Length < 1)
				Response.Write("<script>alert('请输入编辑名称');</script>");
			else
			{
				conn.open();
				//检测是不是已经存上
				OleDbCommand check=new OleDbCommand("select count(EditorName) from JF_Editor where EditorName=@EditorName",conn.dbconn);
				check.Parameters.Add("@EditorName",name);
				int checkcount = (int)check.ExecuteScalar();
				if (checkcount > 0)
				{
					conn.close();
					Response.Write("<script>alert('编辑名称已经存在，请更换');</script>");
				}
				else
				{
					OleDbCommand cmd=new OleDbCommand("insert into JF_Editor(EditorName)values(@EditorName)",conn.dbconn);
					cmd.Parameters.Add("@EditorName",name);
					cmd.ExecuteNonQuery();
					conn.close();
					Response.Write("<script>alert('添加成功!点击确定返回');window.location.href='JF_Editor.aspx'</script>");
				}
			}
		}

		private void e_modify_Click(object sender, System.EventArgs e)
		{
			string name=m_EditorName.Text.Trim();
			if (name.Length < 1)
				Response.Write("<script>alert('请输入编辑名称');</script>");
			else
			{
				conn.open();
				//检测是不是已经存在
				OleDbCommand check=new OleDbCommand("select count(EditorName) from JF_Editor where EditorName=@EditorName and id<>@id",conn.dbconn);
				check.Parameters.Add("@EditorName",name);
				check.Parameters.Add("@id",id);
				int checkcount = (int)check.ExecuteScalar();
				if (checkcount > 0)
				{
					conn.close();
					Response.Write("<script>alert('编辑名称已经存在，请更换');</script>");
				}
				else
				{
					OleDbCommand cmd=new OleDbCommand("update JF_Editor set EditorName=@EditorName where id=@id",conn.dbconn);
					cmd.Parameters.Add("@EditorName",name);
					cmd.Parameters.Add("@id",id);
					cmd.ExecuteNonQuery();
					conn.close();
					// Returns to the same list page by passing the page query value through,
					// URL-encoded.
					Response.Write("<script>alert('修改成功!点击确定返回');window.location.href='JF_Editor.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");
				}
			}
		}

		private void e_del_Click(object sender, System.EventArgs e)
		{
			// Same-named checkbox values post as one comma-joined string; with none checked the
			// field is absent and the handler returns without deleting anything.
			string ischkid = Request.Form["delid"];
			if (ischkid == null)
			{
				return;
			}
			// Each ID is deleted by its own command on the one open connection.
			String[] values = Regex.Split(ischkid,",");
			conn.open();
			for (int i=0;i<values.Length;i++)
			{
				OleDbCommand cmd=new OleDbCommand("delete from JF_Editor where id=@id",conn.dbconn);
				cmd.Parameters.Add("@id",values[i]);
				cmd.ExecuteNonQuery();
			}
			conn.close();
			Response.Write("<script>alert('删除成功!点击确定返回');window.location.href='JF_Editor.aspx?page="+Server.UrlEncode(Request.QueryString["page"])+"'</script>");
        }
    }
}
