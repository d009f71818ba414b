/*
 * Loads a stored news-capture rule by `gid` and downloads the page at `NewsUrl`. It applies the
 * rule's regex patterns to that page source to pull out title, content, author and source, and
 * fills an edit form with them plus category and template lists. On submit, `n_add_Click` resolves
 * the upload folder and the chosen category's settings, builds a date path and file name, inserts
 * a `JF_News` row, and passes that category's highest `NewsID` to `ProCreate.CreateNews`. Each
 * handler opens the shared `conn` and closes it at its end, and the two handlers share state only
 * through the posted form controls and a posted `FolderID` value.
 */
namespace PrideRix.Net.manageNews.News {
    using System;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// JF_EditGetTxt 的摘要说明。
    /// </summary>
    public class JF_EditGetTxt : System.Web.UI.Page {
        /// <summary>
        /// Shared by both handlers, each of which opens it first and closes it at the end of its
        /// work.
        /// </summary>
        protected inc conn = new inc();

        /// <summary>
        /// Set from the rule row on first load, then reassigned on submit from the posted form
        /// field named `FolderID`, because field values do not survive a postback.
        /// </summary>
        public string FolderID;

        protected System.Web.UI.WebControls.TextBox title;

        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;

        protected System.Web.UI.WebControls.TextBox stitle;

        protected System.Web.UI.WebControls.ListBox dealer;

        protected System.Web.UI.WebControls.Button b_add;

        protected System.Web.UI.WebControls.Button b_add_all;

        protected System.Web.UI.WebControls.Button b_del;

        protected System.Web.UI.WebControls.Button b_del_all;

        protected System.Web.UI.WebControls.ListBox dealer_list;

        protected System.Web.UI.WebControls.ListBox Listbox1;

        protected System.Web.UI.WebControls.Button Button1;

        protected System.Web.UI.WebControls.Button Button2;

        protected System.Web.UI.WebControls.Button Button3;

        protected System.Web.UI.WebControls.Button Button4;

        protected System.Web.UI.WebControls.ListBox Listbox2;

        protected System.Web.UI.WebControls.TextBox keyword;

        protected System.Web.UI.WebControls.TextBox editer;

        protected System.Web.UI.WebControls.TextBox source;

        protected System.Web.UI.WebControls.DropDownList oSource;

        protected System.Web.UI.WebControls.TextBox author;

        protected System.Web.UI.WebControls.CheckBox audit;

        protected System.Web.UI.WebControls.CheckBox recommend;

        protected System.Web.UI.WebControls.TextBox click;

        protected System.Web.UI.WebControls.RegularExpressionValidator chkclick;

        protected System.Web.UI.WebControls.CheckBox notpage;

        protected System.Web.UI.WebControls.DropDownList Templet;

        protected System.Web.UI.WebControls.Button n_add;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected FredCK.FCKeditorV2.FCKeditor content;

        protected System.Web.UI.WebControls.DropDownList category;

        protected System.Web.UI.WebControls.TextBox inputdate;

        /// <summary>
        /// All work happens only on the first request; on postback the controls keep the user's
        /// edits through view state, and `n_add_Click` reads those.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            string NewsUrl;
            System.Data.OleDb.OleDbCommand cmd;
            string mtitle = null;
            string mcontent = null;
            string mauthor = null;
            string msource = null;
            NewsUrl = Request.QueryString["NewsUrl"];
            string gid = inc.FilterSql(Request.QueryString["gid"], true, true);
            if (!this.Page.IsPostBack) {
                conn.open();
                // Column order matters: `g_Audit` is the ninth column and is read by ordinal 8
                // below.
                cmd = new System.Data.OleDb.OleDbCommand("select g_Content,g_Title,g_Author,g_Source,CategoryID,s_ad,o_ad,FolderID,g_Audit from JF_GetNews where gid=@gid", conn.dbconn);
                cmd.Parameters.Add("@gid", gid);
                System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader();
                string g_ttitle, g_tauthor, g_tcontent, g_tsource, g_cat, g_s, g_o;
                if (reader.Read()) {
                    g_ttitle = reader["g_Title"].ToString();
                    g_tauthor = reader["g_Author"].ToString();
                    g_tcontent = reader["g_Content"].ToString();
                    g_tsource = reader["g_Source"].ToString();
                    g_cat = reader["CategoryID"].ToString();
                    g_s = reader["s_ad"].ToString();
                    g_o = reader["o_ad"].ToString();
                    this.FolderID = reader["FolderID"].ToString();
                    // Ordinal 8 is `g_Audit`, so reordering the select list breaks this read.
                    audit.Checked = reader.GetBoolean(8);
                } else {
                    // No rule for this `gid`: redirect with an error description and the
                    // URL-encoded current URL, and return so nothing else runs.
                    Response.Redirect("../include/error.aspx?err_depict=新闻采集规则不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                    return;
                }
                reader.Close();
                // Called with true before the remote fetch and with false once both lists are
                // filled.
                inc.PlasesWait(true, "正在获取数据, 请稍等...");
                string g_source = inc.GetSource(NewsUrl);
                // The stored title column is the whole pattern and must define a group named
                // `title`; the loop keeps the last match, so several matches leave the final one,
                // and no match leaves `mtitle` null.
                Regex g_reg_t = new Regex("" + g_ttitle + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                //从页面源代码中匹配信息
                for (System.Text.RegularExpressions.Match reg = g_reg_t.Match(g_source);
                    reg.Success; reg = reg.NextMatch()) {
                    mtitle = reg.Groups["title"].ToString();
                }

                //实例化正则类
                Regex g_reg_c = new Regex("" + g_tcontent + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                //从页面源代码中匹配信息
                for (System.Text.RegularExpressions.Match reg = g_reg_c.Match(g_source);
                    reg.Success; reg = reg.NextMatch()) {
                    // Taken from group `content`; the ad replacement below runs again for each
                    // content match, and the last match's result wins.
                    mcontent = reg.Groups["content"].ToString();
                    string[] ad;
                    // `s_ad` and `o_ad` are paired by line index. For example, with `s_ad` "a\nb"
                    // and `o_ad` "X\nY", text matched by pattern a becomes X and text matched by
                    // pattern b becomes Y. `o_ad` therefore needs at least as many lines as
                    // `s_ad`.
                    ad = g_s.Split('\n');
                    string[] ad_replace;
                    ad_replace = g_o.Split('\n');
                    for (int i = 0; i < ad.Length; i++) {
                        //实例化正则类
                        Regex g_reg = new Regex("" + ad[i] + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        //从页面源代码中匹配信息
                        for (System.Text.RegularExpressions.Match regl = g_reg.Match(g_source);
                            regl.Success; regl = regl.NextMatch()) {
                            // Matches are searched in the whole page source, not in `mcontent`, so
                            // a replacement only takes effect where the matched text also appears
                            // in the content. Empty matches are skipped because `String.Replace`
                            // throws on an empty old value.
                            if (regl.Groups[0].ToString().Length > 0)
                                mcontent = mcontent.Replace(regl.Groups[0].ToString(), ad_replace[i]);
                        }
                    }
                }

                //实例化正则类
                Regex g_reg_a = new Regex("" + g_tauthor + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                //从页面源代码中匹配信息
                for (System.Text.RegularExpressions.Match reg = g_reg_a.Match(g_source);
                    reg.Success; reg = reg.NextMatch()) {
                    // Group names are case-sensitive, so the pattern must name the group exactly
                    // "Author"; a missing group yields an empty string, while no match at all
                    // leaves `mauthor` null.
                    mauthor = reg.Groups["Author"].ToString();
                }

                //实例化正则类
                Regex g_reg_s = new Regex("" + g_tsource + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                //从页面源代码中匹配信息
                for (System.Text.RegularExpressions.Match reg = g_reg_s.Match(g_source);
                    reg.Success; reg = reg.NextMatch()) {
                    // Same rule as the author pattern, with the group named exactly "Source".
                    msource = reg.Groups["Source"].ToString();
                }

                // Any field that found no match is null here, which leaves the control empty.
                this.title.Text = mtitle;

                this.author.Text = mauthor;

                this.source.Text = msource;

                this.content.Value = mcontent;
                // Written with `DateTime.ToString` and parsed back with `Convert.ToDateTime` on
                // submit, so the user may edit it.
                this.inputdate.Text = System.DateTime.Now.ToString();
                category.Items.Add(new ListItem("请选择栏目", ""));
                // The sort keeps each category tree together, roots in descending order and then
                // by `orders`.
                string sql = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders";
                System.Data.OleDb.OleDbDataAdapter sda = new System.Data.OleDb.OleDbDataAdapter(sql, conn.dbconn);
                DataSet sds = new DataSet();
                sda.Fill(sds);
                int i_t = sds.Tables[0].Rows.Count;
                for (int j = 0; j < i_t; j++) {
                    string spacestring = "";
                    string members = "";
                    // `CompriseCategoryCount` sets the indent: a value of 2 renders "----Name".
                    for (int k = 0; k < System.Convert.ToInt16(sds.Tables[0].Rows[j]["CompriseCategoryCount"]); k++) {
                        spacestring += "--";
                    }

                    // A child's item value is "parent,id" and a top-level item's value is just
                    // "id"; `n_add_Click` splits on the comma and looks up the last part, so
                    // "3,12" resolves to 12.
                    if (sds.Tables[0].Rows[j]["CategoryParent"].ToString() != "0") {
                        members = sds.Tables[0].Rows[j]["CategoryParent"].ToString() + "," + sds.Tables[0].Rows[j]["CategoryID"].ToString();
                    } else {
                        members = sds.Tables[0].Rows[j]["CategoryID"].ToString();
                    }

                    category.Items.Add(new ListItem(spacestring + sds.Tables[0].Rows[j]["CategoryName"].ToString(), members));
                }

                // Matching is on the full item value, so the rule's `CategoryID` must equal it
                // exactly, including the "parent," prefix for a child category.
                category.SelectedIndex = category.Items.IndexOf(category.Items.FindByValue("" + g_cat + ""));
                System.Data.OleDb.OleDbDataAdapter sd = new System.Data.OleDb.OleDbDataAdapter("select tid,title from JF_Templet order by tid desc", conn.dbconn);
                DataSet ds = new DataSet();
                sd.Fill(ds);
                int j_t = ds.Tables[0].Rows.Count;
                // Value "0" stands for the default template and always comes first, ahead of the
                // templates sorted newest id first.
                Templet.Items.Add(new ListItem("默认模板", "0"));
                for (int kk = 0; kk < j_t; kk++) {
                    Templet.Items.Add(new ListItem(ds.Tables[0].Rows[kk]["title"].ToString(), ds.Tables[0].Rows[kk]["tid"].ToString()));
                }
                // Closed only after both lookup lists are filled, since both adapters use this
                // connection.
                conn.close();
                inc.PlasesWait(false, "");
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Handlers are wired in `InitializeComponent` before `base.OnInit`, so `Page_Load` and the
        /// button click are attached before those events fire.
        /// </summary>
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            this.n_add.Click += new System.EventHandler(this.n_add_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Saves the edited article, generates its page through `ProCreate`, then closes the
        /// browser window.
        /// </summary>
        private void n_add_Click(object sender, System.EventArgs e) {
            string title, stitle, content;
            string filepath = "", FilesWebUrl = "";
            string click, author, newssource, editer, key;
            bool recommended;
            DateTime indate = System.DateTime.Now;
            bool audit;
            string categoryid;
            string Templet;
            string time, datepath;
            string categorypath, filename, categorydir = null;
            string date_ind = null, file_ind = null, file_ind_pos = "1", date_ind_pos = "1";
            string QuerySql;
            string thumb_width = null, thumb_height = null, mark_review = null, mark_index = null;
            string[] categorynav;
            string newfilenav = null, newstemp = null;
            conn.open();
            // When this is empty, `filepath` and `FilesWebUrl` stay "" and are passed to
            // `SaveRemoteImg` that way.
            FolderID = Request.Form["FolderID"];
            if (FolderID.Length >= 1) {
                QuerySql = "select FolderPath,WebUrl from JF_FileManage where Fid=@FolderID";
                System.Data.OleDb.OleDbCommand FolderSql = new System.Data.OleDb.OleDbCommand(QuerySql, conn.dbconn);
                FolderSql.Parameters.Add("@FolderID", FolderID);
                System.Data.OleDb.OleDbDataReader FolderRd = FolderSql.ExecuteReader();
                if (FolderRd.Read()) {
                    filepath = FolderRd[0].ToString();
                    FilesWebUrl = FolderRd[1].ToString();
                }

                FolderRd.Close();
            }

            title = this.title.Text;
            stitle = this.stitle.Text;
            // The editor HTML is rewritten by `inc.SaveRemoteImg` using the folder's path and web
            // URL, and the result is what gets stored.
            content = inc.SaveRemoteImg(this.content.Value, filepath, FilesWebUrl, "");
            click = this.click.Text;
            editer = this.editer.Text;
            author = this.author.Text;
            key = this.keyword.Text;
            audit = this.audit.Checked;
            categoryid = this.category.SelectedValue;
            // If execution continues after `inc.Err`, `indate` keeps the `DateTime.Now` value
            // assigned at its declaration.
            try {
                indate = System.Convert.ToDateTime(inputdate.Text);
            } catch (Exception err) {
                inc.Err(err);
            }

            recommended = recommend.Checked;
            newssource = source.Text;
            Templet = this.Templet.SelectedValue;
            string[] categoryids;
            // Only the last part is used to look up category settings (e.g. "3,12" gives "12");
            // the insert and the max-id query use the full string.
            categoryids = System.Text.RegularExpressions.Regex.Split(categoryid, ",");
            QuerySql = "select CategoryPath,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,PageSize,CategoryDir,CategoryDomain,CategorySet,NewsNavigation,NewsTemplet,FileExt,CategoryNavigation from JF_Category where CategoryID=@CategoryID";
            System.Data.OleDb.OleDbCommand CategorySql = new System.Data.OleDb.OleDbCommand(QuerySql, conn.dbconn);
            CategorySql.Parameters.Add("@CategoryID", categoryids[categoryids.Length - 1]);
            System.Data.OleDb.OleDbDataReader dr = CategorySql.ExecuteReader();
            string[] b_Set;
            if (dr.Read()) {
                // `CategorySet` must hold at least eight '|'-separated fields in this order, or
                // the indexing below fails.
                b_Set = dr[8].ToString().Split('|');
                thumb_width = b_Set[0];
                thumb_height = b_Set[1];
                mark_review = b_Set[2];
                mark_index = b_Set[3];
                date_ind = b_Set[4];
                file_ind = b_Set[5];
                date_ind_pos = b_Set[6];
                file_ind_pos = b_Set[7];
                categorypath = dr[0].ToString();
                categorydir = dr["CategoryDir"].ToString();
                newfilenav = dr["NewsNavigation"].ToString();
                newstemp = dr["NewsTemplet"].ToString();
                categorynav = dr["CategoryNavigation"].ToString().Split('$');
            } else {
                Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                return;
            }

            dr.Close();
            // Taken once so the date path and the file name come from the same moment.
            time = DateTime.Now.ToString();
            // Position "1" puts the indicator before the yyyyMMdd string, e.g. indicator "n" gives
            // "n" followed by the date; any other value appends it.
            if (date_ind_pos == "1") {
                datepath = date_ind + System.Convert.ToDateTime(time).ToString("yyyyMMdd");
            } else {
                datepath = System.Convert.ToDateTime(time).ToString("yyyyMMdd") + date_ind;
            }

            if (file_ind_pos == "1") {
                // "hh" is the 12-hour clock, so morning and afternoon times share the same hour
                // values 01–12.
                filename = file_ind + System.Convert.ToDateTime(time).ToString("hhmmss");
            } else {
                filename = System.Convert.ToDateTime(time).ToString("hhmmss") + file_ind;
            }

            try {
                // OleDb parameters are positional, so the order of the `Add` calls must match the
                // placeholders; the names are ignored.
                QuerySql = "insert into JF_News(title,content,filename,datepath,CategoryID,InputDate,KeyWord,Author,Editer,Click,Auditing,sTitle,Recommend,Source,TempletID)values(@title,@content,@filename,@datepath,@CategoryID,@InputDate,@KeyWord,@Author,@Editer,@Click,@Auditing,@sTitle,@Recommend,@Source,@TempletID)";
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(QuerySql, conn.dbconn);
                cmd.Parameters.Add("@title", title);
                cmd.Parameters.Add("@content", content);
                cmd.Parameters.Add("@filename", filename);
                cmd.Parameters.Add("@datepath", datepath);
                cmd.Parameters.Add("@CategoryID", categoryid);
                cmd.Parameters.Add("@InputDate", indate);
                cmd.Parameters.Add("@KeyWord", key);
                cmd.Parameters.Add("@Author", author);
                cmd.Parameters.Add("@Editer", editer);
                cmd.Parameters.Add("@Click", click);
                cmd.Parameters.Add("@Auditing", audit);
                cmd.Parameters.Add("@sTitle", stitle);
                cmd.Parameters.Add("@Recommend", recommended);
                cmd.Parameters.Add("@Source", newssource);
                cmd.Parameters.Add("@TempletID", Templet);
                cmd.ExecuteNonQuery();
            } catch (Exception err) {
                inc.Err(err);
            }

            // The highest `NewsID` for this category value is taken as the new row's id, which
            // holds only if ids grow with each insert and no other insert into the same category
            // lands in between.
            System.Data.OleDb.OleDbCommand maxid_cmd = new System.Data.OleDb.OleDbCommand("select max(NewsID) from JF_News where CategoryID=@CategoryID", conn.dbconn);
            maxid_cmd.Parameters.Add("@CategoryID", categoryid);
            string A_NewsID = maxid_cmd.ExecuteScalar().ToString();
            // Generates the article from the id just read, then disposes the generator before the
            // connection closes.
            ProCreate create = new ProCreate();
            create.CreateNews(A_NewsID);
            create.Dispose();
            conn.close();
            // Confirms the save in the browser and closes the window.
            Response.Write("<script>alert('录入成功，点击确定关闭窗口');window.close()</script>");
        }
    }
}
