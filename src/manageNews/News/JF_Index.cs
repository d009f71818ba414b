/*
 * Edits the home page settings in JF_Index: template text, output file path and an auto-update
 * flag. After saving, it regenerates the home page. Page_Load checks the permission on every
 * request and loads the stored values on the first one. i_modify_Click checks that the path's
 * folder exists, saves, and calls ProCreate.CreateIndex.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_Index 的摘要说明。
	/// </summary>
	public class JF_Index : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button i_modify;
		protected System.Web.UI.WebControls.TextBox IndexTemplet;
		protected System.Web.UI.WebControls.TextBox IndexPath;
		protected System.Web.UI.WebControls.CheckBox AutoUpdate;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label chkmsg;
		protected System.Web.UI.WebControls.Label d_ip;
		protected System.Web.UI.WebControls.Label default_indexpath;
		protected inc conn=new inc();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.i_modify.Attributes["onclick"]="javascript:return chkIndex();";	
			inc.ChkPermission("other|index");
			chkmsg.Visible=false;	
			if(!this.IsPostBack)
			{
				this.d_ip.Text=Request.PhysicalApplicationPath;
				// Shown as a suggestion: the application's physical path plus "index.html".
				default_indexpath.Text=d_ip.Text+"index.html";
				conn.open();
				OleDbCommand command=new OleDbCommand("select * from JF_Index",conn.dbconn);
				OleDbDataReader reader=command.ExecuteReader();

				// Only the first row is read.
				if(reader.Read())
				{
					IndexTemplet.Text=reader["IndexTemplet"].ToString();
					IndexPath.Text=reader["IndexPath"].ToString();	
					AutoUpdate.Checked=(bool)reader["AutoUpdate"];
				}
				reader.Close();
				conn.close();
			}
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
			this.i_modify.Click += new System.EventHandler(this.i_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void i_modify_Click(object sender, System.EventArgs e)
		{	
			//检查路径
			try
			{
				// The folder is the text before the last directory separator, e.g.
				// "D:\site\index.html" gives "D:\site". Without a separator LastIndexOf returns
				// -1, Substring throws, and the catch shows an alert.
				string path=IndexPath.Text.Substring(0,IndexPath.Text.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
				if(System.IO.Directory.Exists(path)==false)
				{
					chkmsg.Visible=true;
					chkmsg.Text="路径不存在，请重新填写";
					return;
				}
	
			}
			catch
			{
				Response.Write("<script>alert('路径填写有误,请重新填写！');</script>");
				return ;
			}
			
			this.conn.open();
			OleDbCommand command=new OleDbCommand("select count(id) from JF_Index",conn.dbconn);
			// The update has no WHERE clause and changes every row. An insert happens only when
			// the table is empty, so the settings stay in one row.
			if((int)command.ExecuteScalar()>0)
			{
				OleDbCommand com=new OleDbCommand("update JF_Index set IndexTemplet=@IndexTemplet,IndexPath=@IndexPath,AutoUpdate=@AutoUpdate",conn.dbconn);
				com.Parameters.Add("@IndexTemplet",IndexTemplet.Text);
				com.Parameters.Add("@IndexPath",IndexPath.Text.Trim());
				com.Parameters.Add("@AutoUpdate",AutoUpdate.Checked);
				com.ExecuteNonQuery();
			}
			else
			{
				OleDbCommand com=new OleDbCommand("insert into JF_Index(IndexTemplet,IndexPath,AutoUpdate)values(@IndexTemplet,@IndexPath,@AutoUpdate)",conn.dbconn);
				com.Parameters.Add("@IndexTemplet",IndexTemplet.Text);
				com.Parameters.Add("@IndexPath",IndexPath.Text.Trim());
				com.Parameters.Add("@AutoUpdate",AutoUpdate.Checked);
				com.ExecuteNonQuery();
			}
			conn.close();
			ProCreate Pg_Index=new ProCreate();
			// The page is regenerated from the values just saved, with the path trimmed as stored.
			Pg_Index.CreateIndex(IndexPath.Text.Trim(),IndexTemplet.Text);
			Response.Write("<script>alert('首页模板修改成功!\\n首页更新成功!\\n\\n点击确定返回');window.location.href='JF_Index.aspx'</script>");
		}
	}
}
