/*
 * Adds and edits special-topic records in the JF_SNews table, then regenerates the topic's page
 * through ProCreate. Page_Load runs on every request before the button handlers. On the first
 * request it fills the form in edit mode or proposes a file name in add mode. On postback it
 * copies the form values into the g_ fields that the click handlers write to the database. Each
 * handler checks a permission, saves, and then passes the record's id to UpSpecialty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_EditSNews 的摘要说明。
	/// </summary>
	public class JF_EditSNews : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox title;
		protected System.Web.UI.WebControls.TextBox editer;
		protected System.Web.UI.WebControls.Button n_add;
		protected System.Web.UI.WebControls.Button n_modify;
		protected FredCK.FCKeditorV2.FCKeditor Content;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		inc conn=new inc();
		/// <summary>
		/// The ids are read from the request on every load; the g_ values are set only on postback,
		/// so they hold the submitted text when a button handler runs.
		/// </summary>
		public string SpecialtyNewsID,SpecialtyID,g_Title,g_Editer,g_Content;	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			SpecialtyNewsID=inc.FilterSql(Request["SpecialtyNewsID"],true,false);	
			SpecialtyID=inc.FilterSql(Request["SpecialtyID"],true,true);	
			// The client scripts run before the postback; if Modify or chkSubject returns false,
			// the browser does not submit.
			n_modify.Attributes["onclick"]="javascript:return Modify();";
			n_add.Attributes["onclick"]="javascript:return chkSubject();";	
			string action=Request["action"];
			if(!this.IsPostBack)
			{
				conn.open();
				// Any action other than "modify", including none, is treated as adding.
				if(action=="modify")
				{
					inc.ChkPermission("subject|modify");
					n_modify.Visible=true;
					n_add.Visible=false;
					OleDbCommand command=new OleDbCommand("select * from JF_SNews where SpecialtyNewsID=@SpecialtyNewsID",conn.dbconn);
					command.Parameters.Add("@SpecialtyNewsID",SpecialtyNewsID);
					OleDbDataReader reader=command.ExecuteReader();
					if(reader.Read())
					{
						this.title.Text=reader["title"].ToString();
						this.editer.Text=reader["Editer"].ToString();	
						this.Content.Value=reader["Content"].ToString();	
						// In edit mode the file name is shown but disabled, and n_modify_Click
						// never updates FileName, so a topic keeps its first file name.
						this.SubjectFileName.Text=reader["FileName"].ToString();	
					}
					reader.Close();
					this.SubjectFileName.Enabled=false;
				}
				else
				{
					// Default name for a new topic, e.g. "zt@031502" at 03:15:02; hh is the
					// 12-hour hour.
					this.SubjectFileName.Text="zt@"+System.DateTime.Now.ToString("hhmmss");
				}
				conn.close();
			}
			else
			{
				// Load runs before the Click handlers in the page life cycle, so n_add_Click and
				// n_modify_Click see these values.
				this.g_Title=title.Text;
				this.g_Editer=editer.Text;
				this.g_Content=Content.Value;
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
			this.n_add.Click += new System.EventHandler(this.n_add_Click);
			this.n_modify.Click += new System.EventHandler(this.n_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		protected System.Web.UI.WebControls.TextBox SubjectFileName;

		private void n_add_Click(object sender, System.EventArgs e)
		{
			inc.ChkPermission("subject|add");
			this.conn.open();
			string sfname=this.SubjectFileName.Text;
			OleDbCommand command=new OleDbCommand("select count(SpecialtyNewsID) from JF_SNews where FileName=@FileName and SpecialtyID=@SpecialtyID",conn.dbconn);
			command.Parameters.Add("@FileName",sfname);
			command.Parameters.Add("@SpecialtyID",this.SpecialtyID);
			// A file name may repeat under different SpecialtyID values but not within one.
			if((int)command.ExecuteScalar()>0)
			{
				this.conn.close();
				Response.Write("<script>alert('专题文件名已经存在，请更换!');history.back();</script>");
			}
			else
			{
				OleDbCommand com=new OleDbCommand("insert into JF_SNews(Title,Editer,Content,FileName,SpecialtyID)values(@Title,@Editer,@Content,@FileName,@SpecialtyID)",this.conn.dbconn);
				com.Parameters.Add("@Title",this.g_Title);
				com.Parameters.Add("@Editer",this.g_Editer);
				com.Parameters.Add("@Content",this.g_Content);
				com.Parameters.Add("@FileName",sfname);
				com.Parameters.Add("@SpecialtyID",this.SpecialtyID);
				com.ExecuteNonQuery();
				// The highest SpecialtyNewsID in the whole table is taken as the id of the row
				// just inserted.
				OleDbCommand new_sp_com=new OleDbCommand("select SpecialtyNewsID from JF_SNews order by SpecialtyNewsID desc",conn.dbconn);
				this.UpSpecialty(new_sp_com.ExecuteScalar().ToString());
				this.conn.close();
				Response.Write("<script>alert('专题添加成功，点击确定键返回!');window.location.href='JF_SNewsMain.aspx?SpecialtyID="+this.SpecialtyID+"'</script>");
			}
		}

		private void n_modify_Click(object sender, System.EventArgs e)
		{
			inc.ChkPermission("subject|modify");
			this.conn.open();
			OleDbCommand command=new OleDbCommand("update JF_SNews set Title=@Title,Editer=@Editer,Content=@Content where SpecialtyNewsID=@SpecialtyNewsID",this.conn.dbconn);
			command.Parameters.Add("@Title",this.g_Title);
			command.Parameters.Add("@Editer",this.g_Editer);
			command.Parameters.Add("@Content",this.g_Content);
			command.Parameters.Add("@SpecialtyNewsID",this.SpecialtyNewsID);
			command.ExecuteNonQuery();
			this.conn.close();
			// Here the connection is closed before regeneration, while n_add_Click regenerates
			// before closing.
			this.UpSpecialty(this.SpecialtyNewsID);
			Response.Write("<script>alert('专题修改成功，点击确定键返回!');window.location.href='JF_SNewsMain.aspx?SpecialtyID="+this.SpecialtyID+"'</script>");
		}

		/// <param name="snid">专题ID</param>
		private void UpSpecialty(string snid)
		{
			// Builds the topic page for the given id with a new ProCreate and disposes it
			// afterwards.
			ProCreate pg_sp=new ProCreate();
			pg_sp.CreateSpecialty(snid);
			pg_sp.Dispose();
		}

	}
}
