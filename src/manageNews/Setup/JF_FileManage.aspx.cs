/*
 * Browses and manages one folder, described by the JF_FileManage row that fid selects. Page_Load
 * reads that row's ParentID, FolderPath and WebUrl into the shared fields path and weburl and the
 * breadcrumb chain. It then runs any delete or rename named in the query string, and on a first
 * request lists the subfolders from the table and the files from disk. Copy and cut only store the
 * selected names and the source path in Session; pas_Click later copies or moves them into
 * whichever folder is open then. File paths are built as path plus a bare name, so FolderPath must
 * end with a separator.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;

namespace PrideRix.Net.manageNews.Setup
{
	/// <summary>
	///JF_FileManage 的摘要说明。
	/// </summary>
	public class JF_FileManage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ImageButton UpBtn;
		protected System.Web.UI.WebControls.ImageButton RefreshBtn;
		protected inc conn=new inc();
		protected System.Web.UI.WebControls.ImageButton del;
		protected System.Web.UI.WebControls.ImageButton cut;
		protected System.Web.UI.WebControls.ImageButton copy;
		protected System.Web.UI.WebControls.ImageButton pas;
		protected System.Web.UI.WebControls.Repeater list_info;
		protected System.Web.UI.WebControls.Repeater list_files;
		public string pid="0";
		public string fid;
		public string path;
		protected System.Web.UI.WebControls.TextBox CurrentPath;
		public string weburl;
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("system|file");
			del.Attributes["onclick"]=("javascript:return Del()");
			string currentdir ="0";
			string pdir="0";
			fid=inc.FilterSql(Request.QueryString["fid"],true,false);
			// Path.GetFileName drops any directory part, so a query-string name can only point
			// inside path.
			string FileName=Path.GetFileName(Request.QueryString["FileName"]);
			string FolderID=Request.QueryString["FolderID"];
			string action=Request.QueryString["action"];
			conn.open();
			OleDbCommand cmdPath=new OleDbCommand("Select ParentID,FolderPath,WebUrl From JF_FileManage Where Fid=@Fid",conn.dbconn);
			cmdPath.Parameters.Add("@Fid",fid);
			OleDbDataReader drPath=cmdPath.ExecuteReader();
			// ParentID holds the comma chain of ancestor ids, and a child carries its parent's
			// chain plus the parent's fid. Example: fid 7 with ParentID "3,5" gives currentdir
			// "3,5,7" (the value its children carry) and pdir "3,5". A top-level folder with
			// ParentID "0" gives currentdir "7" and pdir "0".
			if(drPath.Read())
			{
				if(drPath[0].ToString()=="0")
					currentdir=fid;
				else
				{
					currentdir=drPath[0] + "," + fid;
					pdir=drPath[0].ToString();
				}
				path=drPath[1].ToString();
				weburl=drPath[2].ToString();
			}
			drPath.Close();

			// These actions run on every request whose query string asks for them, postbacks
			// included, and they run before the listing below.
			if((FileName!=null) && (action=="del"))
				DelFileFolder(path+FileName,"");
			if((FolderID!=null) && (action=="del"))
				DelFileFolder("",FolderID);
			if(action=="rename")
				ReFileName(path,FileName);
			
			if(!this.Page.IsPostBack)
			{
				if( fid!="0" )
				{
					// pid is the last id of pdir, the immediate parent: "3,5" gives "5", and "0"
					// gives "0".
					string[] nodes = pdir.Split(',');
					pid =nodes[nodes.Length -1];

					OleDbCommand cmd=new OleDbCommand("Select * From JF_FileManage WHere ParentID=@ParentID",conn.dbconn);
					cmd.Parameters.Add("@ParentID",currentdir);
					
					OleDbDataReader dr=cmd.ExecuteReader();
					list_info.DataSource=dr;
					list_info.DataBind();
					dr.Close();

					#region 创建表结构

					DataTable dt=new DataTable();
					dt.Columns.Add("FileName",typeof(string));
					dt.Columns.Add("FileSize",typeof(string));
					dt.Columns.Add("ModifyLastDate",typeof(string));
					dt.Columns.Add("FileExt",typeof(string));
					#endregion

					DirectoryInfo di = new DirectoryInfo(path);
					if(!di.Exists)
						di.Create();
					FileInfo[] fi = di.GetFiles();
					for (int i=fi.Length -1;i >= 0;i--)
					{
						// Size is in KB via Math.Round, which rounds halves to even. 1536 bytes
						// gives 2, 2560 gives 2, and 300 gives 0, which is raised to 1. Only an
						// empty file shows 0.
						decimal size =Math.Round((decimal)fi[i].Length/1024) ;
						if(size <1 && fi[i].Length != 0)
							size =1;
						DataRow dr1=dt.NewRow();
						dr1[0]=fi[i].Name;
						dr1[1]=size;
						dr1[2]=fi[i].LastWriteTime.ToString();
						dr1[3]=fi[i].Extension;
						dt.Rows.Add(dr1);
					}
					list_files.DataSource=dt;
					list_files.DataBind();

					dt.Clear();
				}
				else
				{
					OleDbCommand cmd=new OleDbCommand("Select * From JF_FileManage WHere ParentID='0'",conn.dbconn);
					OleDbDataReader dr=cmd.ExecuteReader();
					list_info.DataSource=dr;
					list_info.DataBind();
					dr.Close();

				}	
			}
			GetCurrentPath(currentdir);
			conn.close();
		}

		#region 取得文件对应图标
		/// <summary>
		/// Looks for "&lt;ext&gt;.gif" in the icons folder, so ".pdf" becomes "pdf.gif". It falls
		/// back to the default icon when no such file exists.
		/// </summary>
		public string GetIcon( string Extension )
		{
			Extension = Extension.Replace(".","");
			string icon = "../images/file/icons/default.icon.gif";
			DirectoryInfo di = new DirectoryInfo(Server.MapPath(@"..\images\File\icons"));
			FileInfo[] fi = di.GetFiles((Extension + ".gif"));
			if( fi.Length > 0)
				icon ="../images/file/icons/" + Extension + ".gif";
			return icon;
		}
		#endregion


		#region 取得当前路径
		/// <summary>
		/// Builds the breadcrumb by looking up each id of the chain in turn, so "3,5,7" yields "/"
		/// plus the three FolderTitles, each followed by "/". If a lookup finds no row,
		/// ExecuteScalar returns null and ToString throws. The empty catch then keeps whatever was
		/// built so far, such as just "/".
		/// </summary>
		private void GetCurrentPath(string ParentID)
		{
			try
			{
				CurrentPath.Text="/";
				string[] Fids=new string[1];
				Fids=ParentID.Split(',');
				for(int i=0;i<Fids.Length;i++)
				{
				OleDbCommand cmdFolder=new OleDbCommand("Select FolderTitle From JF_FileManage Where Fid=@Fid",conn.dbconn);
				cmdFolder.Parameters.Add("@Fid",Fids[i]);
				CurrentPath.Text=CurrentPath.Text+cmdFolder.ExecuteScalar().ToString()+"/";
				}
			}
			catch{}
		}
		#endregion 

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
			this.del.Click += new System.Web.UI.ImageClickEventHandler(this.del_Click);
			this.cut.Click += new System.Web.UI.ImageClickEventHandler(this.cut_Click);
			this.copy.Click += new System.Web.UI.ImageClickEventHandler(this.copy_Click);
			this.pas.Click += new System.Web.UI.ImageClickEventHandler(this.pas_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string[] FolderIDs;
			if(Request.Form["DelFileName"] != null)
			{
				string[] FileNames;
				string FromFileName=Request.Form["DelFileName"];
				FileNames=FromFileName.Split(',');
				for(int i=0;i<FileNames.Length;i++)
				{
					FileInfo fi=new FileInfo(path+Path.GetFileName(FileNames[i]));
					if(fi.Exists)
						 fi.Delete();
				}
			}
			if(Request.Form["DelFolderID"] != null)
			{
				string FormFolderID =Request.Form["DelFolderID"];
				FolderIDs=FormFolderID.Split(',');
				conn.open();
				for(int i=0;i <FolderIDs.Length;i++)
				{
					string FolderPath=null;
					string Root=null;
					OleDbCommand cmd=new OleDbCommand("Select FolderPath,Root From JF_FileManage WHere Fid=@Fid",conn.dbconn);
					cmd.Parameters.Add("@Fid",FolderIDs[i]);
					OleDbDataReader dr=cmd.ExecuteReader();
					if(dr.Read())
					{
						FolderPath=dr[0].ToString();
						Root=dr[1].ToString();
					}
					dr.Close();
					if(Directory.Exists(FolderPath))
						Directory.Delete(FolderPath,true);
					// Removes the folder and every descendant within the same Root. ParentID=@Fid
					// catches children of a top-level folder. For fid 7, the patterns "7,%", "%,7"
					// and "%,7,%" catch chains that start with, end with or pass through 7, such
					// as "7,9", "3,7" and "3,7,9".
					OleDbCommand cmdFolder=new OleDbCommand("Delete From JF_FileManage Where Root=@Root And (Fid=@Fid Or ParentID=@Fid Or ParentID like @First Or ParentID like @Last Or ParentID like @Inner)",conn.dbconn);
					cmdFolder.Parameters.Add("@Root",Root);
					cmdFolder.Parameters.Add("@Fid",FolderIDs[i]);
					cmdFolder.Parameters.Add("@First",FolderIDs[i]+",%");
					cmdFolder.Parameters.Add("@Last","%,"+FolderIDs[i]);
					cmdFolder.Parameters.Add("@Inner","%,"+FolderIDs[i]+",%");
					cmdFolder.ExecuteNonQuery();
				}
				conn.close();
			}
			Response.Write("<script>alert('删除成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
		}

		private void copy_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// otype records the last clipboard action: true for copy, false for cut. Both read the
			// DelFileName field that the delete button also posts.
			Session["otype"]=true;
			Session["copyFile"]=Request.Form["DelFileName"];
			Session["path"]=path;
		}

		private void cut_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Session["otype"]=false;
			Session["cutFile"]=Request.Form["DelFileName"];
			Session["path"]=path;
		}

		private void pas_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

			string[] CutOrFile;
			// A missing otype falls through to the cut branch. Copy overwrites existing targets
			// and keeps copyFile, so one copy can be pasted into several folders.
			if(Session["otype"]!=null && (bool)Session["otype"])
			{
				if(Session["copyFile"] != null)
				{
				string CopyOrCut=Session["copyFile"].ToString();
			    CutOrFile=CopyOrCut.Split(',');
				for(int i=0;i <CutOrFile.Length;i++)
				File.Copy(Session["path"].ToString()+Path.GetFileName(CutOrFile[i]),path+Path.GetFileName(CutOrFile[i]),true);
				Response.Write("<script>window.location.href='JF_FileManage.aspx?fid="+fid+"'</script>");
				}
			}
			else 
			{
				if(Session["cutFile"] != null)
				{
				string CutOrCopy=Session["cutFile"].ToString();
				CutOrFile=CutOrCopy.Split(',');
				for(int j=0;j<CutOrFile.Length;j++)
				File.Move(Session["path"].ToString()+Path.GetFileName(CutOrFile[j]),path+Path.GetFileName(CutOrFile[j]));
				// Clearing cutFile stops a later paste from trying to move files that are no
				// longer at the source path.
				Session["cutFile"]=null;
				Response.Write("<script>window.location.href='JF_FileManage.aspx?fid="+fid+"'</script>");
				}
			}
		}

		/// <summary>
		/// Page_Load calls this either with a file path and "" or with "" and a folder id. A path
		/// of four characters or fewer is skipped, so the folder-only call does no file step. The
		/// folder step removes the directory and the rows the same way del_Click does.
		/// </summary>
		private void DelFileFolder(string FilePath,string FolderID)
		{
			if(FilePath.Length > 4)
			{
				if(File.Exists(FilePath))
					File.Delete(FilePath);
			}
			if(FolderID.Length > 0)
			{
				string FolderPath=null;
				string Root=null;
				OleDbCommand cmd=new OleDbCommand("Select FolderPath,Root From JF_FileManage WHere Fid=@Fid",conn.dbconn);
				cmd.Parameters.Add("@Fid",FolderID);
				OleDbDataReader dr=cmd.ExecuteReader();
				if(dr.Read())
				{
					FolderPath=dr[0].ToString();
					Root=dr[1].ToString();
				}
				dr.Close();
				if(Directory.Exists(FolderPath))
					Directory.Delete(FolderPath,true);
				OleDbCommand cmdFolder=new OleDbCommand("Delete From JF_FileManage Where Root=@Root And (Fid=@Fid Or ParentID=@Fid Or ParentID like @First Or ParentID like @Last Or ParentID like @Inner)",conn.dbconn);
				cmdFolder.Parameters.Add("@Root",Root);
				cmdFolder.Parameters.Add("@Fid",FolderID);
				cmdFolder.Parameters.Add("@First",FolderID+",%");
				cmdFolder.Parameters.Add("@Last","%,"+FolderID);
				cmdFolder.Parameters.Add("@Inner","%,"+FolderID+",%");
				cmdFolder.ExecuteNonQuery();
			}
			Response.Write("<script>alert('删除成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
		}

		private void ReFileName(string path,string FileName)
		{
			// NewFileName is also reduced to a bare name. The move happens only when the old file
			// exists, but the success alert is written either way.
			string NewFileName=Path.GetFileName(Request.QueryString["NewFileName"]);
			if(File.Exists(path+FileName))
				File.Move(path+FileName,path+NewFileName);
			Response.Write("<script>alert('改名成功! 点击确定返回');window.location.href='JF_FileManage.aspx?Fid="+fid+"'</script>");
		}

	}
}
