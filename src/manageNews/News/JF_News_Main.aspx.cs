/*
 * Admin page that lists the news of one category with optional search and paging, and applies
 * actions to one NewsID from the query string or to a comma-separated list of NewsIDs posted from
 * the form. On first load Page_Load builds an SQL filter fragment in ssql, fills the move-target
 * drop-down, counts matching rows for the pager, then calls BindData to load the current page.
 * n_exe_Click dispatches on the posted action: regenerate, regenerate reviews, delete, audit,
 * un-audit, recommend, unrecommend or move. The action paths share the page's open connection.
 * CategoryID, CategoryName, ssql, FileExt and CategoryPath are per-request state that del and the
 * queries read after Page_Load sets them. Deletion is soft: del removes the generated files on
 * disk and, only when asked, sets isDel instead of removing the row.
 */
namespace PrideRix.Net.manageNews.News
{
    #region Import Namespaces

    using System;
    using System.Text.RegularExpressions;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using System.Web;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    #endregion

    /// <summary>
    /// JF_News_Main 的摘要说明。
    /// </summary>
    public class JF_News_Main : System.Web.UI.Page
    {
        #region Fields

        /// <summary>
        /// 数据库连接类的实例
        /// </summary>
        protected inc conn = new inc();

        /// <summary>
        /// 栏目路径
        /// </summary>
        public string CategoryPath = "";

        /// <summary>
        /// 生成类
        /// </summary>
        protected ProCreate cd = new ProCreate();

        #endregion

        #region Event Handlers

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The button's client click returns the result of the script function Operation(), so
            // a false result stops the form from posting back.
            n_exe.Attributes["onclick"] = "javascript:return Operation();";

            // CategoryID can be a comma-separated chain of ancestor IDs that ends with the
            // category's own ID, such as "1,5,9" as built by the menu page. Lookups in JF_Category
            // use only the last element, but the news queries compare the whole string.
            CategoryID = inc.FilterSql(Request.QueryString["CategoryID"], false, false);
            CategoryName = Request.QueryString["CategoryName"];

            string otype = Request.QueryString["otype"];

            // ssql is a fragment appended after the fixed where clause of both the count query and
            // the page query, so both see the same filter; when otype is absent it starts as null
            // and the += below still yields a plain string.
            if (otype == "unauditing")
            {
                ssql = " and auditing=false";
            }

            // 增加删除方式
            string action = Request.QueryString["Action"];
            // Single-item delete from a link. The stored InputUser is compared with the user-name
            // cookie: an item entered by someone else is checked against "news|he|del", the user's
            // own item against "news|del".
            if (action == "DelNews")
            {
                conn.open();
                OleDbCommand mycomm = new OleDbCommand("select InputUser from JF_News where NewsID=@NewsID", conn.dbconn);
                mycomm.Parameters.Add("@NewsID", inc.FilterSql(Request.QueryString["NewsID"], true, true));

                if (mycomm.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                {
                    inc.ChkPermission("news|he|del");
                }
                else
                {
                    inc.ChkPermission("news|del");
                }
                // del runs with isdel true, so the generated files are removed and the row is only
                // flagged isDel=true. del repeats the ownership permission check per item.
                this.del(inc.FilterSql(Request.QueryString["NewsID"], true, true), true);
                cd.GetCategoryPro(this.CategoryID, 3);
                // The reply is a script that alerts and then navigates back to the list for the
                // same category. CategoryName is URL-encoded so names with non-ASCII characters
                // survive the query string.
                Response.Write("<script>alert('新闻删除成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
            }
            else { 
            // The search filter is rebuilt only when the page is not a postback. p_search_Click
            // reaches this path by redirecting with Key and Field in the query string.
            if (!Page.IsPostBack)
            {
                string key;
                string field;

                key = Request["Key"];
                field = inc.FilterSql(Request["Field"], false, false);
                this.key.Text = key;
                // Single quotes are doubled so the key stays inside the quoted LIKE literal, e.g.
                // O'Neil becomes O''Neil; the unescaped text is what the text box shows.
                if (key != null) key = key.Replace("'", "''");

                Field.SelectedIndex = Field.Items.IndexOf(Field.Items.FindByValue(field));

                // Each case appends one condition. "All" ORs LIKE tests over five columns,
                // including PicDepict. A missing or unknown field appends nothing, so the key is
                // then ignored.
                switch (field)
                {
                    case "Title":
                        ssql += " and Title like '%" + key + "%'";
                        break;
                    case "Content":
                        ssql += " and Content like '%" + key + "%'";
                        break;
                    case "InputUser":
                        ssql += " and InputUser like '%" + key + "%'";
                        break;
                    case "Author":
                        ssql += " and Author like '%" + key + "%'";
                        break;
                    case "All":
                        ssql += " and (Author like '%" + key + "%' or InputUser like '%" + key + "%' or PicDepict like '%" + key + "%' or Title like '%" + key + "%' or Content like '%" + key + "%')";
                        break;
                    case "InputDate":
                        // InputDate is compared as a date literal delimited by #. Any # in the key
                        // is removed so it cannot end the literal early, and a null key yields
                        // "##".
                        ssql += " and InputDate=#" + (key == null ? "" : key.Replace("#", "")) + "#";
                        break;
                }

                try
                {
                    conn.open();

                    // Only the last ID in the chain is used here, e.g. "1,5,9" reads the row for
                    // 9; if no row matches, CategoryDomain and FileExt stay null.
                    string[] split = Regex.Split(this.CategoryID, ",");
                    OleDbCommand mycomm = new OleDbCommand("select CategoryDomain,FileExt from JF_Category where CategoryID=@CategoryID", conn.dbconn);
                    mycomm.Parameters.Add("@CategoryID", split[split.Length - 1]);
                    OleDbDataReader dr = mycomm.ExecuteReader();
                    if (dr.Read())
                    {
                        this.CategoryDomain = dr[0].ToString();
                        this.FileExt = dr[1].ToString();
                    }
                    dr.Close();

                    ///进入时检测转移栏目
                    string sqlstr = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category where CategoryName<>@CategoryName order by CategoryRoot desc,orders";
                    // Fills the move-target list with every category whose name differs from the
                    // current one, ordered by CategoryRoot descending and then orders, so the tree
                    // order matches the menu page.
                    OleDbDataAdapter myda = new OleDbDataAdapter(sqlstr, conn.dbconn);
                    // A missing CategoryName is passed as an empty string, which excludes only
                    // categories whose name is empty.
                    myda.SelectCommand.Parameters.Add("@CategoryName", CategoryName == null ? "" : CategoryName);
                    DataSet myds = new DataSet();
                    myda.Fill(myds);
                    int cols = myds.Tables[0].Rows.Count;

                    int i;
                    int j;
                    string compative;
                    string parentids;
                    for (i = 0; i < cols; i++)
                    {
                        compative = "";
                        parentids = "";
                        // Indentation shows depth: two dashes per CompriseCategoryCount, so a
                        // count of 2 gives "----Sports".
                        for (j = 0; j < Convert.ToInt16(myds.Tables[0].Rows[i]["CompriseCategoryCount"]); j++)
                        {
                            compative += "--";
                        }
                        // The item value takes the same chain form as CategoryID in the query
                        // string: parent "1,5" with ID 9 gives "1,5,9", and a top-level parent "0"
                        // gives just "9". The move action writes this value into
                        // JF_News.CategoryID, and the list queries match the full chain, so the
                        // two formats must agree.
                        if (myds.Tables[0].Rows[i]["CategoryParent"].ToString() != "0")
                        {
                            parentids = myds.Tables[0].Rows[i]["CategoryParent"].ToString() + ",";
                        }
                        category.Items.Add(new ListItem(compative + myds.Tables[0].Rows[i]["CategoryName"].ToString(), parentids + myds.Tables[0].Rows[i]["CategoryID"].ToString()));
                    }

                    ///显示部分
                    OleDbCommand mycount = new OleDbCommand("select count(NewsID) from JF_News where isDel=false and CategoryID=@CategoryID " + ssql + "", conn.dbconn);
                    mycount.Parameters.Add("@CategoryID", this.CategoryID);
                    // RecordCount is assigned only on this first-load path; BindData uses it for
                    // paging and for the info text.
                    pager.RecordCount = (int)mycount.ExecuteScalar();
                    conn.close();
                }
                catch (Exception myerr)
                {
                    // Any failure sends the message, stack trace and URL, each URL-encoded, to the
                    // error page. Response.Redirect ends the request, so BindData below runs only
                    // after the try block succeeds.
                    Response.Redirect(
                        @"../include/error.aspx?err_depict=" + Server.UrlEncode(myerr.Message) +
                        "&err_code=" + Server.UrlEncode(myerr.StackTrace) +
                        "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                }

                BindData();
            }
          }
        }

        /// <summary>
        /// 重新载入数据
        /// </summary>
        private void BindData()
        {
            try
            {
                conn.open();
                // Selects every column the repeater template binds. ReviewCount is a correlated
                // subquery that counts JF_Review rows with the same NewsID. Newest items come
                // first by NewsID descending, and the where clause must stay identical to the
                // count query so page numbers match.
                OleDbCommand mycomm = new OleDbCommand("select Title,InputDate,CategoryID,NewsID,Auditing,DatePath,FileName,TitleColor,TitleNews,ObjUrl,PicPath,PicDepict,Recommend,(select count(newsid) from JF_Review b where a.NewsID=b.NewsID) as ReviewCount,InputUser from JF_News a where isDel=false and CategoryID=@CategoryID " + ssql + " order by NewsID desc", conn.dbconn);
                mycomm.Parameters.Add("@CategoryID", this.CategoryID);
                OleDbDataAdapter myda = new OleDbDataAdapter(mycomm);
                DataSet myds = new DataSet();
                // Paging happens in the adapter: with PageSize 20 and page 3, the first 40
                // matching rows are skipped and the next 20 are kept in table "news". Rows before
                // the start record are still read from the database.
                myda.Fill(myds, pager.PageSize * (pager.CurrentPageIndex - 1), pager.PageSize, "news");
                list_news.DataSource = myds.Tables[0];
                list_news.DataBind();

                // The pager derives PageCount from RecordCount and PageSize, so RecordCount must
                // already be set when this text is built.
                pager.CustomInfoText = "总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

                conn.close();
            }
            catch (Exception myerr)
            {
                Response.Redirect(
                    @"../include/error.aspx?err_depict=" + Server.UrlEncode(myerr.Message) +
                    "&err_code=" + Server.UrlEncode(myerr.StackTrace) +
                    "&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
            }
        }

        /// <summary>
        /// 换页处理
        /// </summary>
        /// <param name="src">发送者</param>
        /// <param name="e">换页事件</param>
        private void pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Set the index of the new display page. 
            pager.CurrentPageIndex = e.NewPageIndex;

            // Rebind the data source to refresh the DataGrid control.
            BindData();
        }

        /// <summary>
        /// 设置各种权限
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">点击事件</param>
        private void n_exe_Click(object sender, System.EventArgs e)
        {
            // exe names the action, and delid is the comma-separated list of NewsIDs posted with
            // the form, e.g. "12,15". With no IDs posted, nothing is done.
            string exe = Request.Form["exe"];
            string delid = Request.Form["delid"];

            if (delid == null)
            {
                return;
            }

            string[] split = Regex.Split(delid, ",");
            // One connection is opened for the whole switch; del and the per-item queries all use
            // conn.dbconn. It is closed at the end of the method.
            conn.open();
            switch (exe)
            {
                // 重写
                case "recrnews":
                    // A single permission check covers the whole batch, after which cd.CreateNews
                    // is called for every ID.
                    inc.ChkPermission("news|rewrite");
                    this.Rewrite(delid);
                    Response.Write("<script>alert('新闻重写成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                // The review actions are checked once against "review|rewrite" and then run for
                // every ID in turn.
                case "recrreview":
                    inc.ChkPermission("review|rewrite");
                    for (int i = 0; i < split.Length; i++)
                    {
                        cd.AddReview(split[i]);
                        cd.AddReviewJS(split[i]);
                    }

                    Response.Write("<script>alert('评论重写成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                // This case checks no permission here; del checks ownership and permission for
                // each item before touching it.
                case "del":
                    this.del(delid, true);
                    cd.GetCategoryPro(this.CategoryID, 3);
                    Response.Write("<script>alert('新闻删除成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");

                    break;

                // Each item gets its own ownership check, so a batch mixing the user's own items
                // and others' items is checked item by item. The auditing flag is set per row, and
                // Rewrite then runs over the whole list after the loop.
                case "audit":
                    for (int i = 0; i < split.Length; i++)
                    {
                        OleDbCommand mycomm1 = new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID", conn.dbconn);
                        mycomm1.Parameters.Add("@NewsID", split[i]);

                        if (mycomm1.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                        {
                            inc.ChkPermission("news|he|auditing");
                        }
                        else
                        {
                            inc.ChkPermission("news|auditing");
                        }

                        OleDbCommand mycomm = new OleDbCommand("update JF_News set auditing=true where NewsID=@NewsID", conn.dbconn);
                        mycomm.Parameters.Add("@NewsID", split[i]);
                        mycomm.ExecuteNonQuery();

                        cd.AddReview(split[i]);
                    }

                    this.Rewrite(delid);
                    cd.GetCategoryPro(this.CategoryID, 1);
                    Response.Write("<script>alert('新闻审核成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                // After auditing is cleared, del runs with isdel false, which removes the
                // generated files but leaves the row visible in the list.
                case "deaudit":
                    for (int i = 0; i < split.Length; i++)
                    {
                        OleDbCommand mycomm1 = new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID", conn.dbconn);
                        mycomm1.Parameters.Add("@NewsID", split[i]);

                        if (mycomm1.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                        {
                            inc.ChkPermission("news|he|auditing");
                        }
                        else
                        {
                            inc.ChkPermission("news|auditing");
                        }

                        OleDbCommand mycomm = new OleDbCommand("update JF_News set auditing=false where NewsID=@NewsID", conn.dbconn);
                        mycomm.Parameters.Add("@NewsID", split[i]);
                        mycomm.ExecuteNonQuery();
                    }

                    this.del(delid, false);
                    cd.GetCategoryPro(this.CategoryID, 3);
                    Response.Write("<script>alert('新闻取消审核成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                // Recommend and unrecommend only flip the recommend column. Ownership decides
                // between "news|he|modify" and "news|modify".
                case "recommend":
                    for (int i = 0; i < split.Length; i++)
                    {
                        OleDbCommand mycomm1 = new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID", conn.dbconn);
                        mycomm1.Parameters.Add("@NewsID", split[i]);

                        if (mycomm1.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                        {
                            inc.ChkPermission("news|he|modify");
                        }
                        else
                        {
                            inc.ChkPermission("news|modify");
                        }

                        OleDbCommand mycomm = new OleDbCommand("update JF_News set recommend=true where NewsID=@NewsID", conn.dbconn);
                        mycomm.Parameters.Add("@NewsID", split[i]);
                        mycomm.ExecuteNonQuery();
                    }

                    cd.GetCategoryPro(this.CategoryID, 1);
                    Response.Write("<script>alert('新闻推荐成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                case "unrecommend":
                    for (int i = 0; i < split.Length; i++)
                    {
                        OleDbCommand mycomm1 = new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID", conn.dbconn);
                        mycomm1.Parameters.Add("@NewsID", split[i]);

                        if (mycomm1.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                        {
                            inc.ChkPermission("news|he|modify");
                        }
                        else
                        {
                            inc.ChkPermission("news|modify");
                        }

                        OleDbCommand mycomm = new OleDbCommand("update JF_News set recommend=false where NewsID=@NewsID", conn.dbconn);
                        mycomm.Parameters.Add("@NewsID", split[i]);
                        mycomm.ExecuteNonQuery();
                    }

                    cd.GetCategoryPro(this.CategoryID, 1);
                    Response.Write("<script>alert('新闻取消推荐成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");
                    break;

                // Move requires a selected target; an empty SelectedValue ends the handler. del
                // runs before the CategoryID update because it reads the folder from
                // this.CategoryID, which is still the old category, so the old files are removed
                // from the old folder.
                case "move":
                    string categoryid = category.SelectedValue;
                    ///判断返回
                    if (categoryid == "")
                    {
                        return;
                    }

                    ///转移过程
                    this.del(delid, false);

                    for (int i = 0; i < split.Length; i++)
                    {
                        OleDbCommand mycomm0 = new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID", conn.dbconn);
                        mycomm0.Parameters.Add("@NewsID", split[i]);

                        if (mycomm0.ExecuteScalar().ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                        {
                            inc.ChkPermission("news|he|move");
                        }
                        else
                        {
                            inc.ChkPermission("news|move");
                        }

                        ///转移数据库
                        OleDbCommand mycomm = new OleDbCommand("update JF_News set CategoryID=@CategoryID where NewsID=@NewsID", conn.dbconn);
                        // The new CategoryID is the drop-down value in chain form, e.g. "1,5,9".
                        mycomm.Parameters.Add("@CategoryID", categoryid);
                        mycomm.Parameters.Add("@NewsID", split[i]);
                        mycomm.ExecuteNonQuery();

                    }
                    // The connection is closed before the regeneration calls; the close at the end
                    // of the method runs again afterwards.
                    conn.close();

                    this.Rewrite(delid);
                    for (int i = 0; i < split.Length; i++)
                    {
                        cd.AddReview(split[i]);
                        cd.AddReviewJS(split[i]);
                    }

                    cd.GetCategoryPro(this.CategoryID, 3);
                    Response.Write("<script>alert('新闻转移成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + this.CategoryID + "&CategoryName=" + Server.UrlEncode(this.CategoryName) + "';</script>");

                    break;
            }
            conn.close();
        }

        /// <summary>
        /// 重写新闻
        /// </summary>
        /// <param name="delid">新闻编号列表</param>
        private void Rewrite(string delid)
        {
            // Every segment is passed on, including an empty one produced by a trailing comma,
            // e.g. "3,4," gives "3", "4" and "".
            string[] split = Regex.Split(delid, ",");
            for (int i = 0; i < split.Length; i++)
            {
                cd.CreateNews(split[i]);
            }
        }

        /// <summary>
        /// 删除新闻(假删除)
        /// </summary>
        /// <param name="delid">新闻编号列表</param>
        private void del(string delid, bool isdel)
        {
            // The category's disk folder is CategoryDir + CategoryPath + "\", e.g. "D:\site\" and
            // "news" give "D:\site\news\". With no matching row, CategoryPath stays "". Needs conn
            // to be open already; every caller opens it first.
            string[] split = Regex.Split(delid, ",");
            string[] split1 = Regex.Split(this.CategoryID, ",");
            CategoryPath = "";
            FileExt = "";
            OleDbCommand mycomm0 = new OleDbCommand("select CategoryPath,FileExt,CategoryDir from JF_Category where CategoryID=@CategoryID", conn.dbconn);
            mycomm0.Parameters.Add("@CategoryID", split1[split1.Length - 1]);
            OleDbDataReader mydr = mycomm0.ExecuteReader();
            if (mydr.Read())
            {
                this.CategoryPath = mydr[2].ToString() + mydr[0].ToString() + "\\";
                this.FileExt = mydr[1].ToString();
            }
            mydr.Close();

            for (int i = 0; i < split.Length; i++)
            {
                ///获取新闻路径
                OleDbCommand mycomm = new OleDbCommand("select DatePath,FileName,InputUser from JF_News where NewsID=@NewsID", conn.dbconn);
                mycomm.Parameters.Add("@NewsID", split[i]);
                OleDbDataReader mydr1 = mycomm.ExecuteReader();
                // An ID with no row is skipped for files and permission, but with isdel true the
                // update below still runs for it.
                if (mydr1.Read())
                {
                    if (mydr1["InputUser"].ToString() != inc.GetUserCookies("UserName", Request.RawUrl))
                    {
                        inc.ChkPermission("news|he|del");
                    }
                    else
                    {
                        inc.ChkPermission("news|del");
                    }

                    try
                    {
                        // Every file in the item's date folder whose name contains FileName is
                        // deleted: FileName "abc" gives the pattern "*abc*.*", which matches
                        // "abc.html" and "abc_2.html".
                        DirectoryInfo mydir = new DirectoryInfo(CategoryPath + mydr1["DatePath"].ToString() + "\\");
                        FileInfo[] myfileinfo = mydir.GetFiles("*" + mydr1["FileName"].ToString() + "*.*");
                        foreach (FileInfo myinfo in myfileinfo)
                        {
                            if (myinfo.Exists)
                            {
                                myinfo.Delete();
                            }
                        }
                    }
                    catch
                    { }
                }
                mydr1.Close();

                // isdel true flags the row as deleted; false removes only the files, as the
                // un-audit and move actions need.
                if (isdel)
                {
                    OleDbCommand mycomm2 = new OleDbCommand("update JF_News set isDel=true where NewsID=@NewsID", conn.dbconn);
                    mycomm2.Parameters.Add("@NewsID", split[i]);
                    mycomm2.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 搜索事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">搜索事件</param>
        private void p_search_Click(object sender, System.EventArgs e)
        {
            string key = this.key.Text;
            string field = Field.SelectedValue;
            // The search is turned into a GET navigation so the non-postback path in Page_Load
            // rebuilds ssql and the record count. Key and CategoryName are URL-encoded; field and
            // CategoryID are inserted as they are.
            Response.Write("<script>window.location.href='JF_News_Main.aspx?Key=" + Server.UrlEncode(key) + "&Field=" + field + "&CategoryID=" + CategoryID + "&CategoryName=" + Server.UrlEncode(CategoryName) + "';</script>");
        }

        #endregion

        #region Web Form Designer generated code

        protected override void OnInit(EventArgs e)
        {
            // 
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            // 

            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler and the button and
            // pager handlers are attached before those events fire.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.p_search.Click += new System.EventHandler(this.p_search_Click);
            this.n_exe.Click += new System.EventHandler(this.n_exe_Click);
            this.pager.PageChanged += new Wuqi.Webdiyer.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region Control Fields

        /// <summary>
        /// p_search 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.Button p_search;

        /// <summary>
        /// category 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.DropDownList category;

        /// <summary>
        /// list_news 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.Repeater list_news;

        /// <summary>
        /// Form1 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// 栏目编码
        /// </summary>
        public string CategoryID;

        /// <summary>
        /// 栏目名称
        /// </summary>
        public string CategoryName;

        /// <summary>
        /// 栏目级别
        /// </summary>
        public string CategoryParent;

        /// <summary>
        /// 数据库查询语句
        /// </summary>
        public string ssql;

        /// <summary>
        /// 新闻是否通过审核
        /// </summary>
        public string audit;

        /// <summary>
        /// 搜索类型
        /// </summary>
        public string SearchType;

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord;

        /// <summary>
        /// 栏目域名
        /// </summary>
        public string CategoryDomain;

        /// <summary>
        /// 栏目生成文件扩展名
        /// </summary>
        public string FileExt;

        /// <summary>
        /// n_exe 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.Button n_exe;

        /// <summary>
        /// pager 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected Wuqi.Webdiyer.AspNetPager pager;

        /// <summary>
        /// key 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.TextBox key;

        /// <summary>
        /// Field 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 如果进行了更改，请将自动生成的字段的
        /// 可访问性修改为 protected。
        /// </remarks>
        protected System.Web.UI.WebControls.DropDownList Field;

        #endregion
    }
}
