/*
 * Serves a page that adds or edits a row in JF_Category. Each row is a node in a category tree and
 * stores a root group, a comma-separated ancestor path, a depth and a display order. Page_Load
 * picks the mode from the CategoryID query value: "0" adds a category, and any other value edits
 * one. On the first request it fills the form and the parent dropdown. On every postback it copies
 * the posted controls into the g_ fields and into the pipe-joined CategorySet string. add_Click
 * and modify_Click then write those fields to the database, so they depend on Page_Load having run
 * earlier in the same request.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.IO;

namespace PrideRix.Net.manageNews.Category
{
    /// <summary>
    /// JF_EditCategory 的摘要说明。
    /// </summary>
    public class JF_EditCategory : System.Web.UI.Page
    { 
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.TextBox CategoryName;
        protected System.Web.UI.WebControls.TextBox CategoryPath;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox FileExt;
        protected System.Web.UI.WebControls.TextBox ThumbWidth;
        protected System.Web.UI.WebControls.TextBox ThumbHeight;
        protected System.Web.UI.WebControls.CheckBox MarkIndex;
        protected System.Web.UI.WebControls.CheckBox MarkReview;
        protected System.Web.UI.WebControls.CheckBox UpdateSubCategory;
        protected System.Web.UI.WebControls.TextBox DateNameInd;
        protected System.Web.UI.WebControls.TextBox FileNameInd;
        protected System.Web.UI.WebControls.DropDownList DateNameInd_Pos;
        protected System.Web.UI.WebControls.DropDownList FileNameInd_Pos;
        protected System.Web.UI.WebControls.TextBox CategoryIndexTemplet;
        protected System.Web.UI.WebControls.TextBox CategorySubPageTemplet;
        protected System.Web.UI.WebControls.TextBox NewsTemplet;
        protected System.Web.UI.WebControls.Button add;
        protected System.Web.UI.WebControls.Button modify;
        protected System.Web.UI.WebControls.RegularExpressionValidator h;
        protected System.Web.UI.WebControls.RegularExpressionValidator w;
        protected System.Web.UI.WebControls.TextBox CategoryDomain;
        protected System.Web.UI.WebControls.TextBox CategoryDir;
        protected System.Web.UI.WebControls.RequiredFieldValidator cp;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator fe;
        protected System.Web.UI.WebControls.RequiredFieldValidator cd;
        protected System.Web.UI.WebControls.RequiredFieldValidator cdir;
        protected System.Web.UI.WebControls.CustomValidator checkdir;
        protected System.Web.UI.WebControls.TextBox PageSize;
        protected System.Web.UI.WebControls.RequiredFieldValidator ps;
        protected System.Web.UI.WebControls.RegularExpressionValidator chkps;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.TextBox Textbox2;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.DropDownList ParentID;

        /// <summary>
        /// Shared by every method that queries. Page_Load closes it before any event handler runs,
        /// so each handler that reads the database opens it again.
        /// </summary>
        protected inc conn = new inc();
        /// <summary>
        /// Id from the query string. "0" selects add mode, and modify_Click uses the value as the
        /// key of its UPDATE.
        /// </summary>
        public string CategoryID;
        /// <summary>
        /// The g_ fields are filled from the posted controls in Page_Load on postback and read
        /// afterwards by add_Click and modify_Click.
        /// </summary>
        public string g_CategoryName;
        public string g_CategoryPath;
        public string g_FileExt;
        public string g_CategoryIndexTemplet;
        public string g_CategorySubPageTemplet;
        public string g_NewsTemplet;
        public string g_CategoryDir;
        public string g_CategoryDomain;
        public string g_PageSize;
        public string g_ParentID;
        public string g_CategoryNavigation;
        public string g_NewsNavigation;
        /// <summary>
        /// Built on postback with +=. It starts null, and C# treats null as empty in string
        /// concatenation, so the first append yields just its right-hand side.
        /// </summary>
        public string     CategorySet = null;
        public bool   g_AutoUpdate=false;

        protected System.Web.UI.WebControls.RequiredFieldValidator cn;
        protected System.Web.UI.WebControls.TextBox CatNavigation;
        protected System.Web.UI.WebControls.TextBox NewsNavigation;
        protected System.Web.UI.WebControls.CheckBox AutoUpdate;
        protected System.Web.UI.WebControls.RequiredFieldValidator pid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            conn.open();
            // Read on every request, postbacks included, so modify_Click still knows which row to
            // update.
            CategoryID = inc.FilterSql(Request.QueryString["CategoryID"], false, false);
            // Default list for the parent dropdown: every category, grouped by root in descending
            // order and ordered within a group by Orders.
            string sqlstring = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders";
            // Only the first request loads the form. Postbacks keep the posted values and go to
            // the else branch.
            if (!this.Page.IsPostBack)
            {
                string pidctg = "";
                if (CategoryID != "0")
                {
                    inc.ChkPermission("category|modify");
                    try
                    {
                        add.Visible = false;
                        // The return value of the client-side Modify() function decides whether
                        // the button posts back at all.
                        modify.Attributes["onclick"] = "javascript:return Modify();";
                        // The column order matters because the reader below takes most values by
                        // index, from dr[0] to dr[10].
                        String strSql = "select CategoryName,CategoryPath,FileExt,CategoryIndexTemplet,"
                                        + "CategorySubPageTemplet,"
                                        + "NewsTemplet,PageSize,"
                                        + "CategoryDir,CategoryDomain,CategorySet,CategoryParent,CategoryNavigation,"
                                        + "NewsNavigation,"
                                        + "AutoUpdate from JF_Category where CategoryID=@CategoryID";
                        OleDbCommand cmd = new OleDbCommand(strSql, conn.dbconn);
                        // OleDbCommand binds parameters by position, not by name. In every command
                        // on this page, the Add calls must follow the order in which the
                        // placeholders appear in the SQL.
                        cmd.Parameters.Add( "@CategoryID",  CategoryID);
                        OleDbDataReader dr = cmd.ExecuteReader();
                        if (dr.Read())
                        {
                            String[] extarray = System.Text.RegularExpressions.Regex.Split(dr.GetValue(2).ToString(), ",");
                            pidctg = extarray[extarray.Length-1];
                            CategoryName.Text = dr[0].ToString();
                            CategoryPath.Text = dr[1].ToString();
                            this.CategoryPath.Enabled = false;
                            this.CategoryDir.Enabled = false;
                            FileExt.Text = dr[2].ToString();
                            CategoryIndexTemplet.Text = dr[3].ToString();
                            CategorySubPageTemplet.Text = dr[4].ToString();
                            NewsTemplet.Text = dr[5].ToString();
                            PageSize.Text = dr[6].ToString();
                            CategoryDir.Text = dr[7].ToString();
                            CategoryDomain.Text = dr[8].ToString();
                            // CategorySet holds pipe-separated fields: width, height, review flag,
                            // index flag, date marker, file marker, date position and file
                            // position. Example: "120|90|1|0|new|hot|1|2|".
                            String[] conset = dr[9].ToString().Split('|');
                            ThumbWidth.Text = conset[0];
                            ThumbHeight.Text = conset[1];
                            // Only "0" leaves the box unchecked; any other value checks it.
                            if (conset[2] == "0") MarkReview.Checked = false;
                            else MarkReview.Checked = true;
                            if (conset[3] == "0") MarkIndex.Checked = false;
                            else MarkIndex.Checked = true;
                            DateNameInd.Text = conset[4];
                            FileNameInd.Text = conset[5];
                            // Only a stored "2" moves the selection, to index 1. Any other value
                            // leaves the dropdown at its default.
                            if (conset[6] == "2") DateNameInd_Pos.SelectedIndex = 1;
                            if (conset[7] == "2") FileNameInd_Pos.SelectedIndex = 1;
                            // The parent cannot be changed while editing. The disabled attribute
                            // is also written out so the browser shows the control as disabled.
                            this.ParentID.Enabled = false;
                            this.ParentID.Attributes["disabled"] = "disabled";
                            // CategoryParent is "0" for a top-level node, or an ancestor path
                            // ending with the direct parent. "3,7,9" gives "9"; "0" gives "0",
                            // which selects the top-level item.
                            String[] parentpath = System.Text.RegularExpressions.Regex.Split(dr[10].ToString(), ",");
                            pidctg = parentpath[parentpath.Length-1];
                            this.CatNavigation.Text = dr["CategoryNavigation"].ToString();
                            this.NewsNavigation.Text = dr["NewsNavigation"].ToString();
                            // Boolean.Parse accepts only "True" or "False" (ignoring case and
                            // surrounding white space). Any other text throws FormatException,
                            // which the catch below turns into the error page.
                            this.AutoUpdate.Checked = System.Boolean.Parse(dr["AutoUpdate"].ToString());
                        }
                        else Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=" + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                        dr.Close();
                    }
                    catch (Exception b_e)
                    {
                        // The error page receives the message, the stack trace and the current
                        // URL, each URL-encoded.
                        Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(b_e.Message) + "&err_code=" + Server.UrlEncode(b_e.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                    }
                    // In edit mode the category itself is left out of the parent choices.
                    sqlstring = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category where CategoryID<>@CategoryID order by CategoryRoot desc,orders";
                }
                else
                {
                    inc.ChkPermission("category|add");
                    modify.Visible = false;
                    // New categories start from the current host and the application's physical
                    // root. ParentID_SelectedIndexChanged replaces both once a parent is picked.
                    CategoryDomain.Text = Request.Url.Host;
                    CategoryDir.Text = Request.PhysicalApplicationPath;
                }
                // The same adapter serves both modes. A parameter is added only when the edit
                // query, which contains the placeholder, is in use.
                OleDbDataAdapter sda = new OleDbDataAdapter(sqlstring, conn.dbconn);
                if (CategoryID != "0")
                    sda.SelectCommand.Parameters.Add("@CategoryID", CategoryID);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                int length = ds.Tables[0].Rows.Count;
                // The value "0" stands for "no parent", the same value that top-level rows store
                // in CategoryParent.
                ParentID.Items.Add(new ListItem("一级类别", "0"));
                for (int i = 0; i < length; i++)
                {
                    string tmp = "";
                    // Indents each entry by its depth. CompriseCategoryCount 2 gives "----Name".
                    for (int j=0;j<Convert.ToInt16(ds.Tables[0].Rows[i]["CompriseCategoryCount"]);j++)
                        tmp += "--";
                    ParentID.Items.Add(new ListItem(tmp+ds.Tables[0].Rows[i]["CategoryName"].ToString(), ds.Tables[0].Rows[i]["CategoryID"].ToString()));
                }
                // pidctg is empty in add mode. FindByValue then finds nothing and IndexOf returns
                // -1.
                ParentID.SelectedIndex = ParentID.Items.IndexOf(ParentID.Items.FindByValue("" + pidctg + ""));
            }
            else
                try
                {
                    //图像尺寸设置
                    if (ThumbWidth.Text == "") CategorySet += "120|";
                    else CategorySet += ThumbWidth.Text + "|";
                    // Empty width and height fall back to 120 and 90. Example: width empty, height
                    // 100, review checked and index unchecked give "120|100|1|0|" so far.
                    if (ThumbHeight.Text == "") CategorySet += "90|";
                    else CategorySet += ThumbHeight.Text + "|";
                    //审核、推荐信息
                    if (MarkReview.Checked) CategorySet += "1|";
                    else CategorySet += "0|";
                    if (MarkIndex.Checked) CategorySet += "1|";
                    else CategorySet += "0|";
                    //超链接文章设置
                    CategorySet += this.DateNameInd.Text.Replace("|","") + "|";
                    // Pipes are stripped from the two free-text settings so they cannot add fields
                    // to the split in Page_Load.
                    CategorySet += this.FileNameInd.Text.Replace("|", "") + "|";
                    // Every field ends with "|", so splitting the result yields a ninth, empty
                    // element. Page_Load reads only indexes 0 to 7.
                    CategorySet += this.DateNameInd_Pos.SelectedValue.ToString() + "|";
                    CategorySet += this.FileNameInd_Pos.SelectedValue.ToString() + "|";
                    // Copied here because the ASP.NET lifecycle runs Page_Load before the click
                    // handlers that save these values.
                    g_CategoryName = CategoryName.Text.ToString();
                    g_CategoryPath = CategoryPath.Text.ToString();
                    g_FileExt = FileExt.Text.ToString();
                    g_CategoryIndexTemplet = CategoryIndexTemplet.Text.ToString();
                    g_CategorySubPageTemplet = CategorySubPageTemplet.Text.ToString();
                    g_NewsTemplet = NewsTemplet.Text.ToString();
                    g_CategoryDir = CategoryDir.Text.ToString();
                    g_CategoryDomain = CategoryDomain.Text.ToString();
                    g_PageSize = PageSize.Text.ToString();
                    g_ParentID = ParentID.SelectedValue;
                    g_CategoryNavigation = this.CatNavigation.Text;
                    g_NewsNavigation = this.NewsNavigation.Text;
                    g_AutoUpdate = this.AutoUpdate.Checked ;
                }
                catch (Exception ex)
                {
                    Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(ex.Message) + "&err_code=" + Server.UrlEncode(ex.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                }
            // Closes the connection before any event handler runs; the handlers open it again when
            // they need it.
            conn.close();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Handlers, Load included, are attached by InitializeComponent before base.OnInit. Without
        /// this call Page_Load and the button handlers would never run.
        /// </summary>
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
            this.add.Click += new System.EventHandler(this.add_Click);
            this.modify.Click += new System.EventHandler(this.modify_Click);
            this.ParentID.SelectedIndexChanged+=new System.EventHandler(this.ParentID_SelectedIndexChanged);
            this.CategoryPath.TextChanged+=new System.EventHandler(this.CategoryPath_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Inserts a new category. A top-level one gets a new root group. A child joins its
        /// parent's root, stores the extended ancestor path and raises SubCategoryCount on its
        /// ancestors.
        /// </summary>
        private void add_Click(object sender, System.EventArgs e)
        {//添加栏目
            inc.ChkPermission("category|add");
            try
            {
                conn.open();
                string strSql,strSql1,strSql2,strSql3,strSql5;
                string cateroot="";
                int mcno=0,mcro=0;
                int newcno = 0;
                strSql = "select max(CategoryRoot) from JF_Category";
                OleDbCommand cmd = new OleDbCommand(strSql, conn.dbconn);
                try {
                    // max() yields DBNull on an empty table. The cast then throws, and the catch
                    // starts numbering at 1.
                    mcro = (Int32)cmd.ExecuteScalar() + 1;
                }
                catch { mcro = 1;}
                  
                strSql3 = "select max(Orders) from JF_Category";
                OleDbCommand cmd3 = new OleDbCommand(strSql3, conn.dbconn);
                try
                {
                    // Table-wide next Orders value. The nested branch below replaces it with a
                    // slot right after the parent.
                    mcno = (Int32)cmd3.ExecuteScalar() + 1;
                }
                catch { mcno=1;}
               
                // Top-level rows get Orders 0 and depth 0 and open their own root group.
                if (g_ParentID == "0")
                {
                    strSql2 = "insert into JF_Category(CategoryName,CategoryRoot,CategoryParent,Orders,CompriseCategoryCount,SubCategoryCount,CategoryPath,FileExt," +
                     "CategorySet,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,CategoryDir,CategoryDomain,PageSize,CategoryNavigation,NewsNavigation,AutoUpdate)" +
                     "values(@CategoryName,@CategoryRoot,@CategoryParent,0,0,0,@CategoryPath,@FileExt,@CategorySet,@CategoryIndexTemplet,@CategorySubPageTemplet,"+
                     "@NewsTemplet,@CategoryDir,@CategoryDomain,@PageSize,@CategoryNavigation,@NewsNavigation,@AutoUpdate)";
                    OleDbCommand cmd2 = new OleDbCommand(strSql2, conn.dbconn);
                    cmd2.Parameters.Add( "@CategoryName",  g_CategoryName);
                    cmd2.Parameters.Add( "@CategoryRoot",  mcro);
                    cmd2.Parameters.Add("@CategoryParent", g_ParentID);
                    cmd2.Parameters.Add("@CategoryPath", g_CategoryPath);
                    cmd2.Parameters.Add("@FileExt", g_FileExt);
                    cmd2.Parameters.Add("@CategorySet", CategorySet);
                    cmd2.Parameters.Add("@CategoryIndexTemplet", g_CategoryIndexTemplet);
                    cmd2.Parameters.Add("@CategorySubPageTemplet", g_CategorySubPageTemplet);
                    cmd2.Parameters.Add("@NewsTemplet", g_NewsTemplet);
                    cmd2.Parameters.Add("@CategoryDir", g_CategoryDir);
                    cmd2.Parameters.Add("@CategoryDomain", g_CategoryDomain);
                    cmd2.Parameters.Add("@PageSize", g_PageSize);
                    cmd2.Parameters.Add("@CategoryNavigation", g_CategoryNavigation);
                    cmd2.Parameters.Add("@NewsNavigation", g_NewsNavigation);
                    cmd2.Parameters.Add("@AutoUpdate", g_AutoUpdate);
                    cmd2.ExecuteNonQuery();
                }
                else
                {
                    strSql5="Select CategoryRoot,CategoryParent,CompriseCategoryCount,Orders from JF_Category where CategoryID=@pid";
                    OleDbCommand cm=new OleDbCommand(strSql5,conn.dbconn);
                    cm.Parameters.Add("@pid", g_ParentID);
                    OleDbDataReader read=cm.ExecuteReader();
                    if(read.Read())
                    {
                        // The parent is itself top-level, so only the parent's counter changes.
                        if (read[1].ToString() == "0")
                        {
                            mcro = Convert.ToInt32(read[0]);
                            cateroot = g_ParentID;
                            // Child depth is parent depth + 1. A top-level parent of depth 0 gives
                            // 1.
                            newcno = Convert.ToInt32(read[2]) + 1;
                            // Closed before the next command runs on the same connection, since
                            // OleDb does not allow a command to execute while a reader is still
                            // open on it.
                            read.Close();
                            // Orders stays at the table-wide maximum + 1 here, which still places
                            // the child after every row of that root.
                            strSql = "update JF_Category set SubCategoryCount=SubCategoryCount+1 where CategoryID=@pid";
                            OleDbCommand cmd1 = new OleDbCommand(strSql, conn.dbconn);
                            cmd1.Parameters.Add("@pid", g_ParentID);
                            cmd1.ExecuteNonQuery();
                        }
                        else
                        {
                            mcro = Convert.ToInt32(read[0]);
                            // The child's path extends the parent's path with the parent itself.
                            // Parent path "3,7" and parent id 9 give "3,7,9".
                            cateroot = read[1].ToString() + "," + g_ParentID;
                            newcno = Convert.ToInt32(read[2]) + 1;
                            // The child goes directly after its parent. Convert.ToInt16 throws
                            // OverflowException above 32767, and the outer catch then shows the
                            // error page.
                            mcno = Convert.ToInt16(read[3]) + 1;
                            String[] larr = System.Text.RegularExpressions.Regex.Split(cateroot, ",");
                            read.Close();
                            // Each id in the path gets SubCategoryCount + 1, the direct parent
                            // included. "3,7,9" updates three rows.
                            for (int l = 0; l < larr.Length; l++)
                            {
                                strSql = "update JF_Category set SubCategoryCount=SubCategoryCount+1 where CategoryID=@cid";
                                OleDbCommand cmd1 = new OleDbCommand(strSql, conn.dbconn);
                                cmd1.Parameters.Add("@cid",larr[l]);
                                cmd1.ExecuteNonQuery();
                            }
                            // Opens a slot in the same root. With parent Orders 4, the child takes
                            // 5 and existing rows at 5 or more shift to 6 or more.
                            strSql = "update JF_Category set Orders=Orders+1 where CategoryRoot=@CategoryRoot and Orders>=@Orders";
                            OleDbCommand cmd6 = new OleDbCommand(strSql, conn.dbconn);
                            cmd6.Parameters.Add("@CategoryRoot", mcro);
                            cmd6.Parameters.Add("@Orders", mcno);
                            cmd6.ExecuteNonQuery();
                        }
                    }
                    // Closes the reader when no parent row was found. The insert then still runs,
                    // with an empty path, a new root and depth 0.
                    read.Close();
                    strSql1=
                    "insert into JF_Category(CategoryName,CategoryRoot,CategoryParent,Orders,CompriseCategoryCount,SubCategoryCount,CategoryPath,FileExt,CategorySet,"
                    +"CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,CategoryDir,CategoryDomain,PageSize,CategoryNavigation,NewsNavigation,"
                    +"AutoUpdate)"
                    +"values(@CategoryName,@CategoryRoot,@CategoryParent,@Orders,@CompriseCategoryCount,0,@CategoryPath,@FileExt,@CategorySet,"
                    +"@CategoryIndexTemplet,@CategorySubPageTemplet,@NewsTemplet,@CategoryDir,@CategoryDomain,@PageSize,@CategoryNavigation,@NewsNavigation,"
                    +"@AutoUpdate)";
                    OleDbCommand cmd4 = new OleDbCommand(strSql1, conn.dbconn);
                    cmd4.Parameters.Add( "@CategoryName",  g_CategoryName);
                    cmd4.Parameters.Add("@CategoryRoot", mcro);
                    // The built ancestor path is stored as CategoryParent, the field Page_Load and
                    // CreateNva later split.
                    cmd4.Parameters.Add("@CategoryParent", cateroot);
                    cmd4.Parameters.Add("@Orders", mcno);
                    cmd4.Parameters.Add("@CompriseCategoryCount", newcno);
                    cmd4.Parameters.Add("@CategoryPath", g_CategoryPath);
                    cmd4.Parameters.Add("@FileExt", g_FileExt);
                    cmd4.Parameters.Add("@CategorySet", CategorySet);
                    cmd4.Parameters.Add("@CategoryIndexTemplet", g_CategoryIndexTemplet);
                    cmd4.Parameters.Add("@CategorySubPageTemplet", g_CategorySubPageTemplet);
                    cmd4.Parameters.Add("@NewsTemplet", g_NewsTemplet);
                    cmd4.Parameters.Add("@CategoryDir", g_CategoryDir);
                    cmd4.Parameters.Add("@CategoryDomain", g_CategoryDomain);
                    cmd4.Parameters.Add("@PageSize", g_PageSize);
                    cmd4.Parameters.Add("@CategoryNavigation", g_CategoryNavigation);
                    cmd4.Parameters.Add("@NewsNavigation", g_NewsNavigation);
                    cmd4.Parameters.Add("@AutoUpdate", g_AutoUpdate);
                    cmd4.ExecuteNonQuery();
                }
                conn.close();
            }
            catch (Exception ex)
            {
                // Response.Redirect ends the response, so the success script below is written only
                // when nothing threw.
                Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(ex.Message) + "&err_code=" + Server.UrlEncode(ex.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
            
            // Shows an alert, then sends the browser back to JF_Category.aspx.
            Response.Write("<script>alert('栏目添加成功! 点击确定返回');window.location.href='JF_Category.aspx'</script>");
        }

        /// <summary>
        /// Updates the row named by CategoryID from the fields Page_Load filled. Path, parent,
        /// root, order and depth are not written, in line with the controls disabled in edit mode.
        /// </summary>
        private void modify_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("category|modify");
            conn.open();
            OleDbCommand cmd = new OleDbCommand("update JF_Category set CategoryName=@CategoryName,FileExt=@FileExt,CategorySet=@CategorySet,CategoryIndexTemplet=@CategoryIndexTemplet," +
                        "CategorySubPageTemplet=@CategorySubPageTemplet,NewsTemplet=@NewsTemplet,CategoryDir=@CategoryDir,CategoryDomain=@CategoryDomain,PageSize=@PageSize,"+
                        "CategoryNavigation=@CategoryNavigation,NewsNavigation=@NewsNavigation,AutoUpdate=@AutoUpdate "+
                        "where CategoryID=@CategoryID", conn.dbconn);
            cmd.Parameters.Add("@CategoryName", g_CategoryName);
            cmd.Parameters.Add("@FileExt", g_FileExt);
            cmd.Parameters.Add("@CategorySet", CategorySet);
            cmd.Parameters.Add("@CategoryIndexTemplet", g_CategoryIndexTemplet);
            cmd.Parameters.Add("@CategorySubPageTemplet",g_CategorySubPageTemplet);
            cmd.Parameters.Add("@NewsTemplet", g_NewsTemplet);
            cmd.Parameters.Add("@CategoryDir", g_CategoryDir);
            cmd.Parameters.Add("@CategoryDomain", g_CategoryDomain);
            cmd.Parameters.Add("@PageSize", g_PageSize);
            cmd.Parameters.Add("@CategoryNavigation", g_CategoryNavigation);
            cmd.Parameters.Add("@NewsNavigation", g_NewsNavigation);
            cmd.Parameters.Add("@AutoUpdate", g_AutoUpdate);

            // Added last to match the position of the WHERE placeholder.
            cmd.Parameters.Add("@CategoryID",CategoryID);
            cmd.ExecuteNonQuery();
            conn.close();

            Response.Write("<script>alert('栏目修改成功! 点击确定返回');window.location.href='JF_Category.aspx'</script>");
        }

        private void CategoryPath_TextChanged(object sender, System.EventArgs e)
        {
            // Null arguments are enough because the handler ignores them. It recomputes the
            // directory and domain from the new path.
            ParentID_SelectedIndexChanged(null, null);
            CreateNva("cn");
        }


        /* 检查目录情况 */
        private void checkdir_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Starts valid, and either check can fail it. If both fail, the second message
            // replaces the first.
            args.IsValid = true;
            if (!System.IO.Directory.Exists(this.CategoryDir.Text.ToString()))
            {
                args.IsValid = false;
                // Hides the required-field validator so only this message is shown.
                this.cdir.Visible = false;
                this.checkdir.Text = "目录不存在，请重新填写物理目录";
            }
            // Joins by plain concatenation with no separator, so CategoryDir must end with a
            // backslash. Both defaults on this page do: PhysicalApplicationPath, and the "\\"
            // appended in ParentID_SelectedIndexChanged. Example: "D:\site\" + "news".
            if (System.IO.Directory.Exists(CategoryDir.Text + CategoryPath.Text))
            {
                args.IsValid = false;
                cdir.Visible = false;
                checkdir.Text = "目录名已存在，请重新填写目录名";
            }
        }

        /// <summary>
        /// Derives the new category's physical directory and public URL from the chosen parent,
        /// then refreshes the breadcrumb boxes.
        /// </summary>
        private void ParentID_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (ParentID.SelectedValue == "0")
                {
                    if (CategoryPath.Text != "")
                        CategoryDomain.Text = Request.Url.ToString().Substring(0, Request.Url.ToString().IndexOf("/", 8) + 1) + CategoryPath.Text + "/";
                    else
                        CategoryDomain.Text = Request.Url.ToString().Substring(0, Request.Url.ToString().IndexOf("/", 8) + 1) + "/";
                    CategoryDir.Text = Request.PhysicalApplicationPath;
                }
                else
                {
                    conn.open();
                    OleDbCommand cmd = new OleDbCommand("select CategoryDir,CategoryPath,CategoryDomain from JF_Category where CategoryID=@CategoryID", conn.dbconn);
                    cmd.Parameters.Add("@CategoryID", ParentID.SelectedValue);
                    OleDbDataReader dr = cmd.ExecuteReader();
                    if (dr.Read())
                    {
                        CategoryDir.Text = dr[0].ToString() + dr[1].ToString() + "\\";
                        CategoryDomain.Text = dr[2].ToString() + CategoryPath.Text + "/";
                    }
                    dr.Close();
                    conn.close();
                }
            }
            catch (Exception ex)
            {
                Response.Redirect("../include/error.aspx?err_depict=" + Server.UrlEncode(ex.Message) + "&err_code=" + Server.UrlEncode(ex.StackTrace) + "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
            CreateNva("cn");
        }

        /// <summary>
        /// Builds two HTML breadcrumbs, one for the category page and one for article pages. It
        /// writes both into their text boxes and returns the category one when otype is "cn",
        /// otherwise the news one.
        /// </summary>
        public string CreateNva(string otype)
        {
            String catelist = "<a href='/' target=_blank>首页</a> >> ";
            String newsnav = "<a href='/' target=_blank>首页</a> >> ";
            // A top-level category gives "首页 >> Name" and "首页 >> <link to Name> >> 正文".
            if (this.ParentID.SelectedValue == "0")
            {
                newsnav += "<a href='" + CategoryDomain.Text + "' target=_blank>" + CategoryName.Text + "</a> >> 正文";
                catelist += CategoryName.Text;
            }
            else
            {
                conn.open();
                String parentid;
                OleDbCommand cmd = new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@CategoryID", conn.dbconn);
                cmd.Parameters.Add("@CategoryID", ParentID.SelectedValue);
                // Builds the full id path down to the chosen parent. A parent 9 whose
                // CategoryParent is "3,7" gives "3,7,9".
                if (cmd.ExecuteScalar().ToString() != "0")
                    parentid = cmd.ExecuteScalar().ToString() + "," + ParentID.SelectedValue;
                else
                    parentid = ParentID.SelectedValue;
                String[] larr = System.Text.RegularExpressions.Regex.Split(parentid, ",");
                for (int l = 0; l < larr.Length; l++)
                {

                    // Each id found is appended to both breadcrumbs as a link to its domain
                    // followed by " >> ".
                    OleDbCommand cmd1 = new OleDbCommand("select CategoryName,CategoryDomain from JF_Category where CategoryID=@CategoryID", conn.dbconn);
                    cmd1.Parameters.Add("@CategoryID", larr[l]);
                    OleDbDataReader dr1 = cmd1.ExecuteReader();
                    if (dr1.Read())
                        if (l == larr.Length)
                        {
                            catelist += "<a href='" + dr1[1].ToString() + "' target=_blank>" + dr1[0].ToString() + "</a>";
                            newsnav += "<a href='" + dr1[1].ToString() + "' target=_blank>" + dr1[0].ToString() + "</a>";
                        }
                        else
                        {
                            catelist += "<a href='" + dr1[1].ToString() + "' target=_blank>" + dr1[0].ToString() + "</a> >> ";
                            newsnav += "<a href='" + dr1[1].ToString() + "' target=_blank>" + dr1[0].ToString() + "</a> >> ";
                        }
                    dr1.Close();
                }
                conn.close();
                // The category breadcrumb ends with the new name as plain text. The news
                // breadcrumb ends with a link to the new category and 正文.
                catelist += CategoryName.Text;
                if (larr.Length == 0)
                    newsnav += "正文";
                else
                    newsnav += "<a href='" + CategoryDomain.Text + "' target=_blank>" + CategoryName.Text + "</a> >> 正文";
            }
            // Written into the form so they are saved as CategoryNavigation and NewsNavigation on
            // the next postback.
            CatNavigation.Text = catelist;
            NewsNavigation.Text = newsnav;

            if (otype == "cn") return catelist;
            else return newsnav;
        }

}

}
