/*
 * Lists soft-deleted news rows (isDel=true) in a paged repeater, and on the execute button either
 * restores them or removes them for good. Page_Load counts the flagged rows once to size the
 * pager. BindData then fills only the current page's window of rows, and pager_PageChanged moves
 * the index and rebinds. n_exe_Click reads the posted "exe" action and the comma-separated "delid"
 * list and opens the shared connection once for the whole batch. For "del" it resolves each item's
 * category folder and extension, deletes matching files on disk, and then deletes the news row and
 * its JF_Review rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.News
{
    /// <summary>
    /// JF_Recycle 的摘要说明。
    /// </summary>
    public class JF_Recycle : System.Web.UI.Page
    {
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected System.Web.UI.WebControls.Repeater list_delnews;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        /// <summary>
        /// Single connection wrapper shared by every method. Each unit of work opens it, runs its
        /// commands on dbconn and closes it, so no method may assume it is already open.
        /// </summary>
        protected inc conn = new inc();
        protected System.Web.UI.WebControls.Button n_exe;
        public string NewsID;

        private void Page_Load(object sender, System.EventArgs e)
        {
            inc.ChkPermission("system|recycle");
            // The value returned by the client-side Operation() decides whether the postback
            // happens at all, because returning false from onclick cancels the submit.
            n_exe.Attributes["onclick"]="javascript:return Operation();";
            
            // The count is queried only on the first request. Postbacks reuse whatever RecordCount
            // the pager already holds.
            if (!Page.IsPostBack)
            {
                conn.open();
                OleDbCommand objCmd = new OleDbCommand("select count(newsid) from JF_News where isDel=true",conn.dbconn);
                // ExecuteScalar returns the COUNT as an object, and this cast succeeds only if the
                // provider boxes it as an int.
                pager.RecordCount=(int)objCmd.ExecuteScalar();
                conn.close();
                // The connection is closed before this call because BindData opens it again
                // itself.
                BindData();
            }
        }
        private void BindData()
        {

            try
            {
                conn.open();
                // The correlated subquery adds a ReviewCount column per news row. Sorting by
                // NewsID descending puts the highest ids on page 1.
                string SQLStr="select Title,InputDate,CategoryID,NewsID,Auditing,DatePath,FileName,TitleColor,(select count(newsid) from JF_Review b where a.NewsID=b.NewsID) as ReviewCount from JF_News a where isDel=true order by NewsID desc";
                OleDbCommand comm=new OleDbCommand(SQLStr,conn.dbconn);

                OleDbDataAdapter adapter=new OleDbDataAdapter(comm);
                DataSet myDataSet=new DataSet();
                // CurrentPageIndex is 1-based, so the start offset is PageSize*(index-1). With
                // PageSize 20 on page 3 the adapter skips 40 rows and keeps the next 20. The query
                // still reads the whole result, and only rows outside the window are dropped.
                adapter.Fill(myDataSet,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"news");

                list_delnews.DataSource = myDataSet.Tables[0].DefaultView;
                list_delnews.DataBind();


                // The info text is built after binding, from RecordCount, the PageCount derived
                // from it and PageSize, and the current index.
                pager.CustomInfoText="总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() +"</b></font>";
                pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() +"</b></font>";
                pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+ pager.CurrentPageIndex.ToString()+"</b></font>";
                conn.close();        
            }
            catch (Exception err) 
            {
                // Closed before redirecting because Response.Redirect ends the response and
                // nothing after it runs. Message, stack trace and raw URL are each URL-encoded
                // into the error page's query string.
                conn.close();
                Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(err.Message) + "&err_code=" + Server.UrlEncode(err.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
        }

        private void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // The new index must be stored first, since BindData computes its row offset from
            // CurrentPageIndex.
            pager.CurrentPageIndex = e.NewPageIndex;
            BindData();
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
            this.n_exe.Click += new System.EventHandler(this.n_exe_Click);
            this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Runs on a postback from n_exe. The "exe" form value picks the branch, and "delid" lists
        /// the NewsID values to act on.
        /// </summary>
        private void n_exe_Click(object sender, System.EventArgs e)
        {
            string exe;
            string delid;
            exe=Request.Form["exe"];
            delid=Request.Form["delid"];
            // With no ids posted the handler returns before opening the connection, so nothing
            // changes.
            if (delid == null) return;
            // A value such as "12,15" becomes two ids, and each is bound as a command parameter
            // rather than put into the SQL text.
            string[] delidarr = Regex.Split(delid,",");
            conn.open();
            // Any "exe" value other than "resume" or "del" matches no case, so the connection is
            // simply closed.
            switch (exe)
            {
                case "resume":
                    // One ProCreate instance serves the whole batch and is disposed after the
                    // loop. Its two calls for each id run before that id's isDel flag is cleared.
                    ProCreate myProCreate=new ProCreate();
                    for (int i=0 ; i<delidarr.Length ; i++)
                    {
                        myProCreate.AddReview(delidarr[i]);
                        myProCreate.CreateNews(delidarr[i]);

                        OleDbCommand objCmd=new OleDbCommand("update JF_News set isDel=false where NewsID=@NewsID",conn.dbconn);
                        objCmd.Parameters.Add("@NewsID",delidarr[i]);
                        objCmd.ExecuteNonQuery();
                    }
                    myProCreate.Dispose();
                    // The script alerts and then reloads this page, so the list and count are
                    // rebuilt from the database.
                    Response.Write("<script>alert('还原新闻成功! 点击确定返回');window.location.href='JF_Recycle.aspx';</script>");
                    break;
                case "del":
                    for (int i=0 ; i<delidarr.Length ; i++)
                    {
                        //查找列表
                        OleDbCommand nCmd=new OleDbCommand("select CategoryID from JF_News where NewsID=@NewsID",conn.dbconn);
                        nCmd.Parameters.Add("@NewsID",delidarr[i]);
                        // CategoryID can hold several comma-separated ids, and only the last one
                        // is used to find the folder, so "3,7,12" uses "12". Convert.ToString
                        // yields an empty string when no row or a null comes back.
                        string[] CategoryIDArr=Regex.Split(Convert.ToString(nCmd.ExecuteScalar()),",");
                        //delHtmlFile
                        string CategoryPath;
                        string FileExt;
                        // If no category row matches, both stay empty, and the directory below is
                        // built from DatePath alone.
                        CategoryPath="";
                        FileExt="";
                        OleDbCommand iCmd=new OleDbCommand("select CategoryPath,FileExt,CategoryDir from JF_Category where CategoryID=@CategoryID",conn.dbconn);
                        iCmd.Parameters.Add("@CategoryID",CategoryIDArr[CategoryIDArr.Length-1]);
                        System.Data.OleDb.OleDbDataReader nReader = iCmd.ExecuteReader();
                        if (nReader.Read()) 
                        {
                            // Columns are read by ordinal in SELECT order (0 CategoryPath, 1
                            // FileExt, 2 CategoryDir). The folder is CategoryDir, then
                            // CategoryPath, then a trailing backslash.
                            CategoryPath=nReader[2].ToString() + nReader[0].ToString() + "\\";
                            FileExt=nReader[1].ToString();
                        }
                        // Each reader is closed before the next command runs on the same
                        // connection.
                        nReader.Close();
                        //find
                        System.Data.OleDb.OleDbCommand oCmd=new System.Data.OleDb.OleDbCommand("select DatePath,FileName,InputUser from JF_News where NewsID=@NewsID",conn.dbconn);
                        oCmd.Parameters.Add("@NewsID",delidarr[i]);
                        System.Data.OleDb.OleDbDataReader FileReader = oCmd.ExecuteReader();
                        if (FileReader.Read()) 
                        {
                            System.IO.DirectoryInfo myDirectoryInfo=new System.IO.DirectoryInfo(CategoryPath + FileReader["DatePath"] + "\\");
                            // The wildcards on both sides of FileName match every file containing
                            // that name with the category's extension. For FileName "abc" and
                            // FileExt "html" the pattern is "*abc*.html".
                            System.IO.FileInfo[] myFiles = myDirectoryInfo.GetFiles("*" + FileReader["FileName"] + "*." + FileExt);
                            foreach (System.IO.FileInfo tmpFI in myFiles)
                            {
                                if (tmpFI.Exists)
                                {
                                    tmpFI.Delete();
                                }
                            }
                        }
                        FileReader.Close();

                        // The database rows go only after the file deletion above. The item's
                        // JF_Review rows are removed with it.
                        OleDbCommand objCmd=new OleDbCommand("delete from JF_News where NewsID=@NewsID",conn.dbconn);
                        objCmd.Parameters.Add("@NewsID",delidarr[i]);
                        objCmd.ExecuteNonQuery();

                        OleDbCommand delCmd=new OleDbCommand("delete from JF_Review where NewsID=@NewsID",conn.dbconn);
                        delCmd.Parameters.Add("@NewsID",delidarr[i]);
                        delCmd.ExecuteNonQuery();
                        
                    }
                    Response.Write("<script>alert('新闻删除成功! 点击确定返回');window.location.href='JF_Recycle.aspx';</script>");
                    break;
            }
            conn.close();         
        }
    }
}
