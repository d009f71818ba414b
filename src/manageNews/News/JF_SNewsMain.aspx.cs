/*
 * Lists, page by page, the JF_SNews rows of one SpecialtyID joined with their JF_SCategory row,
 * and deletes or regenerates selected rows. Page_Load handles a delete passed as action=del on a
 * first request, then binds the list. s_exe_Click applies the posted exe action to the
 * comma-separated delid list. del removes each row's generated file, resets matching
 * JF_News.SpecialtyNewsID values to 0 and then deletes the row; it needs conn already open, while
 * BindData opens and closes conn itself.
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
	using System.IO;
	using Wuqi.Webdiyer;
	
	public class JF_SNewsMain : System.Web.UI.Page
	{

		/// <summary>
		/// Shared by BindData and del; del runs commands on conn.dbconn without opening it, so each
		/// caller wraps it in open and close.
		/// </summary>
		inc conn=new inc();
		protected  AspNetPager pager;

		protected HtmlForm Form1;

	
		protected Repeater list_snews;

		protected Button s_exe;

		public string SpecialtyID;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		   string SpecialtyNewsID=inc.FilterSql(Request["SpecialtyNewsID"],true,false);
		   SpecialtyID=inc.FilterSql(Request["SpecialtyID"],true,false);
		   s_exe.Attributes["onclick"]="javascript:return Operation();";
		   string action=Request["action"];
		
		   // The action=del branch runs only on a first request; button postbacks skip it and
		   // reach s_exe_Click instead.
		   if(!Page.IsPostBack)
		   {
			 conn.open();
			 
			 if(action=="del")
			 {
				inc.ChkPermission("subject|del");	
				del(SpecialtyNewsID);
				Response.Write("<script>alert('专题删除成功，点击确定键返回!');window.location.href='JF_SNewsMain.aspx?SpecialtyID="+SpecialtyID+"'</script>");
			 }
			 
			 // Closed here because BindData opens the connection again on its own.
			 conn.close();
			 BindData();
		   }
		}
		private void BindData()
		{
		   conn.open();
		   OleDbCommand cntcomm=new OleDbCommand("select count(SpecialtyNewsID) from JF_SNews where SpecialtyID=@SpecialtyID",conn.dbconn);
		   cntcomm.Parameters.Add("@SpecialtyID",SpecialtyID);
		   pager.RecordCount=(int)cntcomm.ExecuteScalar();
		   OleDbCommand mycomm=new OleDbCommand("select a.*,b.WebPath,b.FileExt from JF_SNews a inner join JF_SCategory b on a.SpecialtyID=b.SpecialtyID where a.SpecialtyID=@SpecialtyID order by SpecialtyNewsID desc",conn.dbconn);
		   mycomm.Parameters.Add("@SpecialtyID",SpecialtyID);
		   OleDbDataAdapter myda=new OleDbDataAdapter(mycomm);
		   DataSet ds=new DataSet();
		   // Start record is PageSize*(CurrentPageIndex-1): with PageSize 20 on page 3 the adapter
		   // skips 40 rows and keeps the next 20.
		   myda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"url");
		   
		   list_snews.DataSource=ds.Tables["url"];
		   list_snews.DataBind();
		   
		   pager.CustomInfoText="记录总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString()+"</b></font>";
		   pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString()+"</b></font>";
		   pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString()+"</b></font>";
		   
		   conn.close();
		}

		private void pager_PageChanged(object src, PageChangedEventArgs e)
		{
		   pager.CurrentPageIndex =e.NewPageIndex;
		   BindData();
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
		   this.s_exe.Click+= new System.EventHandler(this.s_exe_Click);
		   this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
		   this.Load += new System.EventHandler(this.Page_Load); 
		}
		#endregion

		void s_exe_Click(object sender, EventArgs e)
		{
		   inc.ChkPermission("subject|update");	
		   string action=Request.Form["exe"];
		   string id=Request.Form["delid"];
		   // A post with no selected ids does nothing and writes no script.
		   if(id==null)return;
		   string[] arrayid=Regex.Split(id, ",");
		   ProCreate cc=new ProCreate();
		 
		   switch(action)
		   {
		  	 case "rewrite":
				 for(int i=0;i<arrayid.Length;i++)
					cc.CreateSpecialty(arrayid[i]);	 
				 Response.Write("<script>alert('专题重写成功! 点击确定返回');window.location.href='JF_SNewsMain.aspx?SpecialtyID="+SpecialtyID+"'</script>");
			    break;
			 case "del":
				 // Deleting needs this permission on top of the update permission checked above.
				 inc.ChkPermission("subject|del");
				 conn.open();
				 del(id);
				 conn.close();
				 Response.Write("<script>alert('专题删除成功! 点击确定返回');window.location.href='JF_SNewsMain.aspx?SpecialtyID="+SpecialtyID+"'</script>");
			    break;
		   }
		
		}
	
		/// <summary>
		/// Each id is handled on its own, so an id with no JF_SNews row is skipped and the
		/// remaining ids still run.
		/// </summary>
		private void del(string id)
		{
		   if(id==null)return;
		   string[] arrayid=Regex.Split(id, ",");
		   for(int i=0;i<arrayid.Length;i++)
		   {
			 
			 //先删除文件
			 string Filename,dExt,DirPath,DirName;
			 OleDbCommand myCmd1=new OleDbCommand("select a.FileName,b.FileExt,b.DirPath,b.DirName from JF_SNews a inner join JF_SCategory b on a.SpecialtyID=b.SpecialtyID where a.SpecialtyNewsID=@SpecialtyNewsID",conn.dbconn);
			 myCmd1.Parameters.Add("@SpecialtyNewsID",arrayid[i]);
		
			 OleDbDataReader myReader1=myCmd1.ExecuteReader();
			 if(myReader1.Read())
			 {
				Filename=myReader1["FileName"].ToString();
				dExt=myReader1["FileExt"].ToString();
				DirPath=myReader1["DirPath"].ToString();
				DirName=myReader1["DirName"].ToString();
			 }
			 else
			 {
				// The reader has to be closed before the next command on the same connection, on
				// this skip path as well.
				myReader1.Close();
				continue;
			 }
			
			 myReader1.Close();
				
			 // File errors are swallowed so the database rows are still cleared when the file is
			 // missing or cannot be removed.
			 try
			 {
				// Only one backslash is inserted, between DirName and Filename, so DirPath must
				// end with a separator: DirPath web\, DirName sp, FileName 12, FileExt htm gives
				// web\sp\12.htm.
				string File=DirPath+DirName+"\\"+Filename+"."+dExt;
				FileInfo myFile=new FileInfo(File);
				if(myFile.Exists)myFile.Delete();
			 }
			 catch
			 {}
						  
			 // News that point at this entry are reset to 0 before the entry itself is deleted.
			 OleDbCommand comm=new OleDbCommand("update JF_News set SpecialtyNewsID=0 where SpecialtyNewsID=@SpecialtyNewsID",conn.dbconn);
			 comm.Parameters.Add("@SpecialtyNewsID",arrayid[i]);
			 comm.ExecuteNonQuery();
			 
			 OleDbCommand myComm=new OleDbCommand("delete from JF_SNews where SpecialtyNewsID=@SpecialtyNewsID",conn.dbconn);
			 myComm.Parameters.Add("@SpecialtyNewsID",arrayid[i]);
			 myComm.ExecuteNonQuery();
		   }
		}
	}
}
