/*
 * Admin page that adds a managed folder, creating both the directory on disk and a JF_FileManage
 * row, or edits an existing folder's title and web URL. The fid query value picks the mode: "0"
 * adds, and any other value edits that row. ParentID picks where a new folder goes. On a first
 * load Page_Load fills the form; on postback it builds the full path and URL for the click
 * handlers. Rows form a tree: Root groups a top-level folder with its descendants, ParentID holds
 * comma-joined ancestor IDs, CompriseCount the depth, SubCount the descendant count and Orders the
 * position within a Root.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.Setup
{
	public class JF_EditFolder : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button f_add;
		protected System.Web.UI.WebControls.Button f_modify;
		protected System.Web.UI.WebControls.TextBox FolderTitle;
		protected System.Web.UI.WebControls.TextBox FolderName;
		protected System.Web.UI.WebControls.TextBox FolderPath;
		protected System.Web.UI.WebControls.TextBox WebUrl;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		/// <summary>
		/// Filled from the form in Page_Load's postback branch, then read by f_add_Click and
		/// f_modify_Click.
		/// </summary>
		public string g_foldertitle;
		public string g_foldername;
		public string g_folderpath;
		public string g_weburl;
		public string fid;
		public string path;
		public string ParentID;
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.Label chkmsg;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|file");
			fid=inc.FilterSql(Request.QueryString["fid"],true,false);
			ParentID=inc.FilterSql(Request.QueryString["ParentID"],true,false);
			// path is only tested for null, and that decides whether a new subfolder starts from
			// its parent's location.
			path=Request.QueryString["path"];
			if (!this.Page.IsPostBack)
				if (fid == "0")
				{
					f_modify.Visible = false;
					WebUrl.Text = Request.Url.ToString().Substring(0,Request.Url.ToString().IndexOf("/",8)+1);
					// Adding under a parent copies the parent's stored path and URL; otherwise the
					// folder starts in the application's physical root.
					if(path!=null && ParentID != "0")
						initinfo();
					else
						FolderPath.Text=Request.PhysicalApplicationPath;
				}
				else
				{
					f_add.Visible = false;
					conn.open();
					OleDbCommand cmd=new OleDbCommand("select * from JF_FileManage where fid=@fid",conn.dbconn);
					cmd.Parameters.Add("@fid",fid);
					OleDbDataReader reader=cmd.ExecuteReader();
					if (reader.Read())
					{
						FolderTitle.Text=reader["FolderTitle"].ToString();
						FolderName.Text=reader["FolderName"].ToString();
						FolderPath.Text=reader["FolderPath"].ToString();
						WebUrl.Text=reader["WebUrl"].ToString();
						// Name and path are locked while editing, because f_modify_Click updates
						// only the title and the URL.
						FolderPath.Enabled=false;
						FolderName.Enabled=false;
					}
                    conn.close();
				}
			else
			{
				g_foldertitle=FolderTitle.Text;
				g_foldername=FolderName.Text;
                // Both stored values end with a separator, so the name can be appended: a
                // FolderPath ending "\web\" with name "img" gives "\web\img\", and a WebUrl ending
                // "/" gets "img/" added.
                g_folderpath = FolderPath.Text + g_foldername + "\\";
				g_weburl=WebUrl.Text+g_foldername+"/";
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
			this.f_add.Click += new System.EventHandler(this.f_add_Click);
			this.f_modify.Click += new System.EventHandler(this.f_modify_Click);
            this.FolderName.TextChanged += new System.EventHandler(FolderName_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_add_Click(object sender, System.EventArgs e)
		{
			

			conn.open();			
			string sql,sql2,sql3,sql4,sql5;
			int maxroot,maxorders;
			int ccount=0;
			
			sql="select max(Root) from JF_FileManage";
			OleDbCommand cmdmaxroot=new OleDbCommand(sql,conn.dbconn);
			try
			{
				// The next Root is one past the largest. On an empty table max() returns no
				// integer, so the cast throws and the fallback 1 is used.
				maxroot=(int)cmdmaxroot.ExecuteScalar()+1;
			}
			catch
			{
				maxroot=1;
			}
			sql2="select max(Orders) from JF_FileManage";
			OleDbCommand cmdmaxorders=new OleDbCommand(sql2,conn.dbconn);
			try
			{
				maxorders=(int)cmdmaxorders.ExecuteScalar()+1;
			}
			catch
			{
				maxorders=1;
			}
			
			// Top-level folder: it gets a fresh Root, with ParentID 0, depth 0 and Orders 0.
			if(ParentID=="0")
			{
				try
				{
					// If the directory already exists, a message is shown on the page and no row
					// is written.
					DirectoryInfo dirinfo=new DirectoryInfo(g_folderpath);
					if (dirinfo.Exists == true)
					{
						chkmsg.Visible=true;
						chkmsg.Text="目录已经存在，请更换文件夹名称";
						conn.close();
						return;
					}
					else
						dirinfo.Create();
					conn.open();
					OleDbCommand cmdinsert=new OleDbCommand("insert into JF_FileManage(FolderTitle,FolderName,FolderPath,WebUrl,Root,ParentID,SubCount,CompriseCount,Orders)values(@FolderTitle,@FolderName,@FolderPath,@WebUrl,@Root,0,0,0,0)",conn.dbconn);
					cmdinsert.Parameters.Add("@FolderTitle",g_foldertitle);
					cmdinsert.Parameters.Add("@FolderName",g_foldername);
					cmdinsert.Parameters.Add("@FolderPath",g_folderpath);
					cmdinsert.Parameters.Add("@WebUrl",g_weburl);
					cmdinsert.Parameters.Add("@Root",maxroot);
					cmdinsert.ExecuteNonQuery();
					conn.close();
					Response.Write("<script>alert('文件夹添加成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
				}
				catch(Exception err)
				{
					inc.Err(err);
				}
			}
			else
			{
				// Subfolder: the parent's row supplies its Root, its ancestor list, its depth and
				// its Orders.
				sql3="Select Root,ParentID,CompriseCount,Orders from JF_FileManage where FID=@ParentID";
				OleDbCommand cmdselect=new OleDbCommand(sql3,conn.dbconn);
				cmdselect.Parameters.Add("@ParentID",ParentID);
				OleDbDataReader cmdread=cmdselect.ExecuteReader();
				if(cmdread.Read())
				{
					// The parent is top-level: the child shares its Root, has depth parent+1 and
					// keeps ParentID as just the parent's ID. Only that parent's SubCount grows,
					// and Orders stays the table-wide max+1.
					if(cmdread[1].ToString()=="0")
					{
						maxroot=Convert.ToInt32(cmdread[0]);
						ccount=Convert.ToInt32(cmdread[2])+1;
						cmdread.Close();
						sql5="update JF_FileManage set SubCount=SubCount+1 where Fid=@ParentID";
						OleDbCommand ccupdate=new OleDbCommand(sql5,conn.dbconn);
						ccupdate.Parameters.Add("@ParentID",ParentID);
						ccupdate.ExecuteNonQuery();
					}
					else
					{
						maxroot=Convert.ToInt32(cmdread[0]);
						// The ancestor list extends the parent's: a parent ParentID of "3,7" with
						// parent fid 12 gives "3,7,12", and all three rows get SubCount+1.
						ParentID=cmdread[1].ToString()+","+ParentID;
						ccount=Convert.ToInt32(cmdread[2])+1;
						// The new folder takes the slot right after its parent; the parent's
						// Orders must fit in 16 bits for Convert.ToInt16.
						maxorders=Convert.ToInt16(cmdread[3])+1;
						String[] arr_pid=Regex.Split(ParentID,",");
						cmdread.Close();
						for(int i=0;i<arr_pid.Length;i++)
						{
							sql5="update JF_FileManage set SubCount=SubCount+1 where Fid=@cid";
							OleDbCommand ccupdate=new OleDbCommand(sql5,conn.dbconn);
							ccupdate.Parameters.Add("@cid",arr_pid[i]);
							ccupdate.ExecuteNonQuery();
						}
						// Opens that slot by moving every row in the same Root at or after the new
						// position down one: with the parent at 4, the child lands at 5 and the
						// old 5 becomes 6.
						sql4="update JF_FileManage set Orders=Orders+1 where Root=@Root and Orders>=@Orders";
						OleDbCommand ooupdate=new OleDbCommand(sql4,conn.dbconn);
						ooupdate.Parameters.Add("@Root",maxroot);
						ooupdate.Parameters.Add("@Orders",maxorders);
						ooupdate.ExecuteNonQuery();
					}
				}
				cmdread.Close();
				try
				{
					DirectoryInfo dirinfo=new DirectoryInfo(g_folderpath);
					if (dirinfo.Exists == true)
					{
						chkmsg.Visible=true;
						chkmsg.Text="目录已经存在，请更换文件夹名称";
						conn.close();
						return;
					}
					else
						dirinfo.Create();
					conn.open();
					OleDbCommand cmdinsert=new OleDbCommand("insert into JF_FileManage(FolderTitle,FolderName,FolderPath,WebUrl,Root,ParentID,SubCount,CompriseCount,Orders)values(@FolderTitle,@FolderName,@FolderPath,@WebUrl,@Root,@ParentID,0,@CompriseCount,@Orders)",conn.dbconn);
					cmdinsert.Parameters.Add("@FolderTitle",g_foldertitle);
					cmdinsert.Parameters.Add("@FolderName",g_foldername);
					cmdinsert.Parameters.Add("@FolderPath",g_folderpath);
					cmdinsert.Parameters.Add("@WebUrl",g_weburl);
					cmdinsert.Parameters.Add("@Root",maxroot);
					cmdinsert.Parameters.Add("@ParentID",ParentID);
					cmdinsert.Parameters.Add("@CompriseCount",ccount);
					cmdinsert.Parameters.Add("@Orders",maxorders);
					cmdinsert.ExecuteNonQuery();
					conn.close();
					Response.Write("<script>alert('文件夹添加成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
				}
				catch(Exception err)
				{
					inc.Err(err);
				}
			}
			conn.close();
		}

		private void f_modify_Click(object sender, System.EventArgs e)
		{
			// Takes the WebUrl box as typed, replacing the name-appended URL that Page_Load built;
			// the title still comes from Page_Load's postback copy.
			g_weburl=WebUrl.Text;
			try
			{	
				conn.open();

				OleDbCommand cmdupdate=new OleDbCommand("update JF_FileManage set FolderTitle=@FolderTitle,WebUrl=@WebUrl where Fid=@Fid",conn.dbconn);
				cmdupdate.Parameters.Add("@FolderTitle",g_foldertitle);
				cmdupdate.Parameters.Add("@WebUrl",g_weburl);
				cmdupdate.Parameters.Add("@Fid",fid);
				cmdupdate.ExecuteNonQuery();
				conn.close();
				Response.Write("<script>alert('文件夹修改成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
			}
			catch(Exception err)
			{
				inc.Err(err);
			}
		}
		
		private void FolderName_TextChanged(object sender, System.EventArgs e)
		{

		}
		/// <summary>
		/// Fills the add form from the parent row (fid = ParentID) and locks the path, so the
		/// subfolder is placed inside it.
		/// </summary>
		private void initinfo()
		{
			conn.open();
			OleDbCommand cmdselect=new OleDbCommand("select FolderPath,WebUrl from JF_FileManage where fid=@ParentID",conn.dbconn);
			cmdselect.Parameters.Add("@ParentID",ParentID);
			OleDbDataReader cmdread=cmdselect.ExecuteReader();
			if(cmdread.Read())
			{
				FolderPath.Text=cmdread["FolderPath"].ToString();
				WebUrl.Text=cmdread["WebUrl"].ToString();
			}
			conn.close();
			FolderPath.Enabled=false;
		}
    }
}
