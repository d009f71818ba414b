/*
 * Maintains JF_SCategory rows (name, folder name, physical path, web path, remark, file extension)
 * on one page whose mode comes from the "action" request value. On a first load, "modify" fills
 * the form from the chosen row and locks the folder, path and extension boxes, "del" removes the
 * row and its JF_SNews rows, and every first load ends in BindData, which lists the table one page
 * at a time. On postbacks Page_Load copies the text boxes into the g_ fields, and the add and
 * modify handlers write those fields to the database. Load runs before the change and click events
 * of a postback, so the copies are ready when the buttons fire. Each save writes a script that
 * reloads the top frame's menu and reopens this page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.IO;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_SCategory 的摘要说明。
	/// </summary>
	public class JF_SCategory : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label Title;
        protected System.Web.UI.WebControls.TextBox CategoryName;
        protected System.Web.UI.WebControls.TextBox DirName;
        protected System.Web.UI.WebControls.TextBox DirPath;
        protected System.Web.UI.WebControls.TextBox WebPath;
        protected System.Web.UI.WebControls.TextBox Remark;
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected System.Web.UI.WebControls.Button s_modify;
        protected System.Web.UI.WebControls.Button s_add;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox FileExt;
        protected System.Web.UI.WebControls.Repeater list_specialty;
        /// <summary>
        /// The g_ fields are filled only on postbacks, in Page_Load, and are read by s_add_Click
        /// and s_modify_Click.
        /// </summary>
        public string g_WebPath;
        public string g_DirPath;
        public string g_CategoryName;
        public string g_DirName;
        public string g_Remark;
        public string g_FileExt;

        public string SpecialtyID;
        private inc conn = new inc();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Request[...] looks in the query string, form, cookies and server variables, so the
			// id may come from any of them.
			SpecialtyID=inc.FilterSql(Request["SpecialtyID"],true,false);
            // Modify() on the client must return true for the modify postback to proceed.
            s_modify.Attributes["onclick"]="javascript:return Modify();";
			
            string action=Request["action"];

			if (!Page.IsPostBack)
			{
                
                conn.open();
                
                // Defaults for a new category are the request host's root URL and the
                // application's physical folder. Modify mode overwrites both with the stored row.
                WebPath.Text="http://"+Request.Url.Host+"/";
                DirPath.Text=Request.PhysicalApplicationPath;
                if (action == "modify") 
				{
					inc.ChkPermission("subject|modifycategory");

                    Title.Text="修改类别";
                    s_modify.Visible=true;
                    s_add.Visible=false;
                    
					System.Data.OleDb.OleDbCommand Mycmd=new System.Data.OleDb.OleDbCommand("select * from JF_SCategory where SpecialtyID=@SpecialtyID",conn.dbconn);
					Mycmd.Parameters.Add("@SpecialtyID",SpecialtyID);

					System.Data.OleDb.OleDbDataReader Myreader = Mycmd.ExecuteReader();
					if (Myreader.Read()) {
						CategoryName.Text=Myreader["SpecialtyName"].ToString();
						DirName.Text=Myreader["DirName"].ToString();
						DirPath.Text=Myreader["DirPath"].ToString();
						WebPath.Text=Myreader["WebPath"].ToString();
						Remark.Text=Myreader["Remark"].ToString();
                        FileExt.Text=Myreader["FileExt"].ToString();
					}
					Myreader.Close();
                    // The boxes locked here match the update in s_modify_Click, which writes only
                    // name, web path and remark.
                    DirName.Enabled=false;
                    DirPath.Enabled=false;
					FileExt.Enabled=false;
				}
				if (action=="del")
				{
                    inc.ChkPermission("subject|delcategory");
                    
                    // The category row goes first, then every JF_SNews row with the same
                    // SpecialtyID. No folders on disk are touched.
                    System.Data.OleDb.OleDbCommand Mycmd=new System.Data.OleDb.OleDbCommand("delete from JF_SCategory where SpecialtyID=@SpecialtyID",conn.dbconn);
					Mycmd.Parameters.Add("@SpecialtyID",SpecialtyID);
                    Mycmd.ExecuteNonQuery();

					System.Data.OleDb.OleDbCommand nCmd=new System.Data.OleDb.OleDbCommand("delete from JF_SNews where SpecialtyID=@SpecialtyID",conn.dbconn);
					nCmd.Parameters.Add("@SpecialtyID",SpecialtyID);					
					nCmd.ExecuteNonQuery();
					
					// Navigating to the bare page URL drops "action=del", so reloading the page
					// afterwards does not run the delete again.
					Response.Write("<script>top.menu.window.location.reload();window.location.href='JF_SCategory.aspx'</script>");	
				}
				// The connection is closed before BindData, which opens its own.
				conn.close();
                BindData();
			}
            else
            {
                // These copies are taken before DirName_TextChanged runs in the same postback, so
                // g_WebPath holds the posted WebPath text, not the value that handler sets.
                g_WebPath=WebPath.Text;
                g_DirPath=DirPath.Text;
                g_CategoryName=CategoryName.Text;
                g_DirName=DirName.Text;
                g_Remark=Remark.Text;
                g_FileExt=FileExt.Text;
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
            this.DirName.TextChanged += new System.EventHandler(this.DirName_TextChanged);
            this.s_modify.Click += new System.EventHandler(this.s_modify_Click);
            this.s_add.Click += new System.EventHandler(this.s_add_Click);
            this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void s_add_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("subject|addcategory");
            //判断 文件夹是否存在
            System.IO.DirectoryInfo objDirectoryInfo=new System.IO.DirectoryInfo(g_DirPath + "\\" + g_DirName);
            if (objDirectoryInfo.Exists) 
            {
                Response.Write("<script>alert('目录已经存在，请更换文件夹名称');history.back();</script>");
                // Response.End stops the request here, so the insert below never runs for an
                // existing folder.
                Response.End();
            }
            conn.open();
            // OleDb binds parameters by position, not by name, so the Add calls must follow the
            // placeholder order in the VALUES list.
            OleDbCommand objCmd=new OleDbCommand("insert into JF_SCategory(SpecialtyName,DirName,DirPath,WebPath,Remark,FileExt)values(@SpecialtyName,@DirName,@DirPath,@WebPath,@Remark,@FileExt)",conn.dbconn);
            objCmd.Parameters.Add("@SpecialtyName",g_CategoryName);
            objCmd.Parameters.Add("@DirName",g_DirName);
            objCmd.Parameters.Add("@DirPath",g_DirPath);
            objCmd.Parameters.Add("@WebPath",g_WebPath);
            objCmd.Parameters.Add("@Remark",g_Remark);
            objCmd.Parameters.Add("@FileExt",g_FileExt);
            objCmd.ExecuteNonQuery();
            conn.close();
            Response.Write("<script>top.menu.window.location.reload();window.location.href='JF_SCategory.aspx'</script>");
        }

        private void s_modify_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("subject|modifycategory");
            conn.open();
            // SpecialtyID is added last because its placeholder comes last, in the WHERE clause.
            OleDbCommand objCmd=new OleDbCommand("update JF_SCategory set SpecialtyName=@SpecialtyName,WebPath=@WebPath,Remark=@Remark where SpecialtyID=@SpecialtyID",conn.dbconn);
            objCmd.Parameters.Add("@SpecialtyName",g_CategoryName);
            objCmd.Parameters.Add("@WebPath",g_WebPath);
            objCmd.Parameters.Add("@Remark",g_Remark);
            objCmd.Parameters.Add("@SpecialtyID",SpecialtyID);
            objCmd.ExecuteNonQuery();
            conn.close();
            Response.Write("<script>top.menu.window.location.reload();window.location.href='JF_SCategory.aspx'</script>");
        }
        private void BindData()
        {
            conn.open();
            // Unlike the other listing pages, the total is recounted on every bind, including page
            // changes.
            pager.RecordCount=(int)new OleDbCommand("select count(SpecialtyID) from JF_SCategory",conn.dbconn).ExecuteScalar();
            System.Data.OleDb.OleDbCommand objCmd=new System.Data.OleDb.OleDbCommand("select * from JF_SCategory order by SpecialtyID desc",conn.dbconn);    
            OleDbDataAdapter adapter=new OleDbDataAdapter(objCmd);
            DataSet myDataSet=new DataSet();
            // The window is the same 1-based offset PageSize*(CurrentPageIndex-1), stored under
            // the table name "url" that the next line reads.
            adapter.Fill(myDataSet,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"url");

            list_specialty.DataSource = myDataSet.Tables["url"].DefaultView;
            list_specialty.DataBind();


            pager.CustomInfoText="记录总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() +"</b></font>";
            pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() +"</b></font>";
            pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+ pager.CurrentPageIndex.ToString()+"</b></font>";
            conn.close();
        }
        private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            pager.CurrentPageIndex = e.NewPageIndex;
            BindData();
        }

        private void DirName_TextChanged(object sender, System.EventArgs e)
        {
            if (DirName.Text != "") 
            {
                WebPath.Text="http://"+Request.Url.Host+"/"+DirName.Text+"/";
            }
            else
                WebPath.Text="http://"+Request.Url.Host+"/";
        }

	}
}
