/*
 * Backs an admin page that creates or edits one row of JF_GetNews, a gathering rule holding list
 * and page URLs, field settings, a target category and an image folder. On first load it fills the
 * category and folder drop-downs from JF_Category and JF_FileManage, checks a permission, and
 * shows either the add or the modify button depending on whether the gid query value is "0". When
 * gid is not "0" it also loads that row into the controls. On postback, Page_Load copies every
 * control value into the public g_* fields before the button handler runs. The add handler inserts
 * those fields and the modify handler updates them.
 */
namespace PrideRix.Net.manageNews.News {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class JF_EditGetNews : System.Web.UI.Page {
        /// <summary>
        /// Row key taken from the query string. "0" selects add mode, and any other value is used
        /// as the key in the select and update.
        /// </summary>
        public string gid;

        public string g_name;

        public string g_url;

        public string g_title;

        public string g_content;

        public string g_author;

        public string g_source;

        public string g_remark;

        public string g_listurl;

        /// <summary>
        /// Held as the raw text of GetCount and passed to the insert or update without conversion.
        /// </summary>
        public string g_getcount;

        /// <summary>
        /// Holds the category drop-down value, which is either "id" or "parent,id", and is stored
        /// in CategoryID as-is.
        /// </summary>
        public string g_category;

        public string g_s_ad;

        public string g_o_ad;

        public string g_nextpage;

        public string g_newsnextpage;

        /// <summary>
        /// Value of the FolderID drop-down; "0" is the added first item that means remote images
        /// are not saved.
        /// </summary>
        public string g_folderid;

        public bool g_audit;

        public bool g_picdrain;

        public bool g_isover;

        protected inc conn = new inc();

        protected System.Web.UI.WebControls.TextBox Title;

        protected System.Web.UI.WebControls.TextBox n_Title;

        protected System.Web.UI.WebControls.TextBox n_Content;

        protected System.Web.UI.WebControls.TextBox n_Author;

        protected System.Web.UI.WebControls.TextBox n_Source;

        protected System.Web.UI.WebControls.TextBox Remark;

        protected System.Web.UI.WebControls.Button g_add;

        protected System.Web.UI.WebControls.Button g_modify;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.TextBox ListUrl;

        protected System.Web.UI.WebControls.DropDownList category;

        protected System.Web.UI.WebControls.TextBox GetCount;

        protected System.Web.UI.WebControls.CheckBox n_audit;

        protected System.Web.UI.WebControls.CheckBox n_picdrain;

        protected System.Web.UI.WebControls.TextBox n_Url;

        protected System.Web.UI.WebControls.CheckBox isover;

        protected System.Web.UI.WebControls.TextBox Textbox1;

        protected System.Web.UI.WebControls.TextBox Textbox2;

        protected System.Web.UI.WebControls.TextBox s_ad;

        protected System.Web.UI.WebControls.TextBox ad2;

        protected System.Web.UI.WebControls.TextBox NextPage;

        protected System.Web.UI.WebControls.DropDownList FolderID;

        protected System.Web.UI.WebControls.TextBox NewsNextPage;

        /// <summary>
        /// The postback branch fills the g_* fields here because Load fires before the Click
        /// events. g_add_Click and g_modify_Click read only those fields, not the controls.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            // gid is read and filtered on every request, so both click handlers see the same key
            // that was used when the form was first shown.
            gid = inc.FilterSql(Request.QueryString["gid"], true, false);
            conn.open();

            if (!this.Page.IsPostBack) {
                // Empty-valued placeholder item, so the category list is not preselected with a
                // real category.
                category.Items.Add(new ListItem("请选择栏目", ""));
                string sql = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent" +
                    " from JF_Category order by CategoryRoot desc,orders";
                System.Data.OleDb.OleDbDataAdapter sda = new System.Data.OleDb.OleDbDataAdapter(sql, conn.dbconn);
                DataSet sds = new DataSet();
                sda.Fill(sds);
                int i = sds.Tables[0].Rows.Count;
                for (int j = 0; j < i; j++) {
                    string spacestring = "";
                    string members = "";
                    // Indents by two dashes per CompriseCategoryCount. For example, a count of 2
                    // gives "----Name", which shows tree depth in a flat list.
                    for (int k = 0; k < System.Convert.ToInt16(sds.Tables[0].Rows[j]["CompriseCategoryCount"]); k++) {
                        spacestring += "--";
                    }
                    // A child's value becomes "parent,id". For example, parent 3 and id 7 give
                    // "3,7", while a root gives "7". This exact string is what gets saved and
                    // later matched in edit mode.
                    if (sds.Tables[0].Rows[j]["CategoryParent"].ToString() != "0") {
                        members = sds.Tables[0].Rows[j]["CategoryParent"].ToString() + "," + 
                            sds.Tables[0].Rows[j]["CategoryID"].ToString();
                    } else {
                        members = sds.Tables[0].Rows[j]["CategoryID"].ToString();
                    }

                    category.Items.Add(new ListItem(spacestring + sds.Tables[0].Rows[j]["CategoryName"]
                        .ToString(), members));
                }

                string bsql = "select Fid,CompriseCount,FolderTitle,FolderPath from JF_FileManage order by Root desc,orders";
                System.Data.OleDb.OleDbDataAdapter bsda = new System.Data.OleDb.OleDbDataAdapter(bsql, conn.dbconn);
                DataSet bsds = new DataSet();
                bsda.Fill(bsds);
                // Added before the folder rows so that "0" is always the first option, whatever
                // JF_FileManage contains.
                FolderID.Items.Add(new ListItem("不保存远程图片", "0"));
                int bi = bsds.Tables[0].Rows.Count;
                for (int j = 0; j < bi; j++) {
                    string spacestring = "";
                    // Same depth indent as categories, driven by CompriseCount.
                    for (int k = 0; k < System.Convert.ToInt16(bsds.Tables[0].Rows[j]["CompriseCount"]); k++) {
                        spacestring += "--";
                    }

                    FolderID.Items.Add(new ListItem(spacestring + bsds.Tables[0].Rows[j]["FolderTitle"].ToString(), bsds.Tables[0].Rows[j]["Fid"].ToString()));
                }

                if (gid != "0") {
                    // Edit mode requires the modify permission, and the add button is hidden so
                    // only the update path can be posted.
                    inc.ChkPermission("gather|modify");
                    g_modify.Attributes["onclick"] = "return chkGetNews('modify');";
                    g_add.Visible = false;
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("select title,ListUrl,g_Url,g_Title,g_Content,g_Author,g_Source,remark,g_audit,g_picdrain,GetCount,CategoryID,isover,s_ad,o_ad,NextPage,NewsNextPage,FolderID from JF_GetNews where gid=@gid", conn.dbconn);
                    // OleDb binds parameters by position rather than by name, so this single
                    // parameter fills the single placeholder.
                    cmd.Parameters.Add("@gid", gid);
                    System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();
                    if (dr.Read()) {
                        Title.Text = dr["title"].ToString();
                        ListUrl.Text = dr["ListUrl"].ToString();
                        n_Url.Text = dr["g_Url"].ToString();
                        n_Title.Text = dr["g_Title"].ToString();
                        n_Content.Text = dr["g_Content"].ToString();
                        n_Author.Text = dr["g_Author"].ToString();
                        n_Source.Text = dr["g_Source"].ToString();
                        Remark.Text = dr["remark"].ToString();
                        // The ordinals 8, 9 and 12 follow the select list (g_audit, g_picdrain,
                        // isover). If columns are added or reordered in the query, these must be
                        // changed too.
                        n_audit.Checked = dr.GetBoolean(8);
                        n_picdrain.Checked = dr.GetBoolean(9);
                        GetCount.Text = dr["GetCount"].ToString();
                        g_category = dr["CategoryID"].ToString();
                        isover.Checked = dr.GetBoolean(12);
                        // The s_ad and o_ad values go into public fields rather than controls. On
                        // postback they are read back from Request.Form, not from the s_ad or ad2
                        // TextBox.
                        g_s_ad = dr["s_ad"].ToString();
                        g_o_ad = dr["o_ad"].ToString();
                        NextPage.Text = dr["NextPage"].ToString();
                        NewsNextPage.Text = dr["NewsNextPage"].ToString();
                        // FindByValue returns null when no folder matches, and IndexOf(null) then
                        // yields -1.
                        FolderID.SelectedIndex = FolderID.Items.IndexOf(FolderID.Items.FindByValue("" + dr["FolderID"].ToString() + ""));
                    }

                    // Matches the stored CategoryID string, such as "3,7", against the item values
                    // built above. This works because the same string format was saved.
                    category.SelectedIndex = category.Items.IndexOf(category.Items.FindByValue("" + g_category + ""));
                } else {
                    // Add mode requires the add permission and hides the modify button.
                    inc.ChkPermission("gather|add");
                    g_modify.Visible = false;
                    g_add.Attributes["onclick"] = "javascript:return chkGetNews();";
                }
            } else {
                // Only the name, URL and title are trimmed. The other text fields keep their
                // surrounding whitespace.
                g_name = Title.Text.Trim();
                g_url = n_Url.Text.Trim();
                g_title = n_Title.Text.Trim();
                g_content = n_Content.Text;
                g_author = n_Author.Text;
                g_source = n_Source.Text;
                g_remark = Remark.Text;
                g_listurl = ListUrl.Text;
                g_getcount = GetCount.Text;
                g_category = category.SelectedValue;
                // Carriage returns are removed, so "a\r\nb" is stored as "a\nb".
                g_s_ad = Request.Form["s_ad"].Replace("\r", "");
                g_o_ad = Request.Form["o_ad"].Replace("\r", "");
                g_nextpage = NextPage.Text;
                g_newsnextpage = NewsNextPage.Text;
                g_folderid = FolderID.SelectedValue;
                g_audit = n_audit.Checked;
                g_picdrain = n_picdrain.Checked;
                g_isover = isover.Checked;
            }

            // The connection is closed after each load, so each click handler opens it again
            // itself.
            conn.close();
        }

        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so that the Click and Load handlers are attached
            // before base.OnInit starts the page's event processing.
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.g_add.Click += new System.EventHandler(this.g_add_Click);
            this.g_modify.Click += new System.EventHandler(this.g_modify_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Rechecks the add permission on the postback itself, since the hidden button alone does
        /// not block a posted add.
        /// </summary>
        private void g_add_Click(object sender, System.EventArgs e) {
            inc.ChkPermission("gather|add");
            // IsValid reflects the page's validators. When it is false, nothing is written and no
            // message is shown.
            if (this.Page.IsValid) {
                try {
                    conn.open();
                    // The eighteen placeholders are bound by position, so the Parameters.Add calls
                    // below must stay in exactly the column order of this statement. The names
                    // only help the reader.
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("insert into JF_GetNews(Title,g_Title,g_Content,g_author,g_source,g_url,listurl,remark,g_audit,g_picdrain,GetCount,CategoryID,isover,s_ad,o_ad,NextPage,NewsNextPage,FolderID)values(@title,@g_Title,@g_Content,@g_author,@g_source,@g_url,@listurl,@remark,@g_audit,@g_picdrain,@GetCount,@CategoryID,@isover,@s_ad,@o_ad,@NextPage,@NewsNextPage,@FolderID)", conn.dbconn);
                    cmd.Parameters.Add("@title", g_name);
                    cmd.Parameters.Add("@g_title", g_title);
                    cmd.Parameters.Add("@g_content", g_content);
                    cmd.Parameters.Add("@g_author", g_author);
                    cmd.Parameters.Add("@g_source", g_source);
                    cmd.Parameters.Add("@g_url", g_url);
                    cmd.Parameters.Add("@listurl", g_listurl);
                    cmd.Parameters.Add("@remark", g_remark);
                    cmd.Parameters.Add("@g_audit", g_audit);
                    cmd.Parameters.Add("@g_picdrain", g_picdrain);
                    cmd.Parameters.Add("@GetCount", g_getcount);
                    cmd.Parameters.Add("@CategoryID", g_category);
                    cmd.Parameters.Add("@isover", g_isover);
                    cmd.Parameters.Add("@s_ad", g_s_ad);
                    cmd.Parameters.Add("@o_ad", g_o_ad);
                    cmd.Parameters.Add("@NextPage", g_nextpage);
                    cmd.Parameters.Add("@NewsNextPage", g_newsnextpage);
                    cmd.Parameters.Add("@FolderID", g_folderid);
                    // Inserts one new rule row, with values taken from the fields filled in
                    // Page_Load.
                    cmd.ExecuteNonQuery();
                    conn.close();
                    // Writes a script that shows an alert and then sends the browser back to the
                    // JF_GetNews.aspx list.
                    Response.Write("<script>alert('采集规则添加成功! 点击确定返回');window.location.href='JF_GetNews.aspx'</script>");
                } catch (Exception err) {
                    // Any exception from opening, binding or executing is passed to inc.Err, and
                    // the success script is not written.
                    inc.Err(err);
                }
            }
        }

        /// <summary>
        /// Mirrors g_add_Click, but checks the modify permission and updates the row chosen by gid.
        /// </summary>
        private void g_modify_Click(object sender, System.EventArgs e) {
            inc.ChkPermission("gather|modify");
            if (this.Page.IsValid) {
                try {
                    conn.open();
                    // @gid is the last placeholder, so it must be added after the eighteen column
                    // values for positional binding to match.
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("update JF_GetNews set Title=@title,g_Title=@g_Title,g_Content=@g_Content,g_author=@g_author,g_source=@g_source,g_url=@g_url,listurl=@listurl,Remark=@remark,g_audit=@g_audit,g_picdrain=@g_picdrain,GetCount=@GetCount,CategoryID=@CategoryID,isover=@isover,s_ad=@s_ad,o_ad=@o_ad,NextPage=@NextPage,NewsNextPage=@NewsNextPage,FolderID=@FolderID where gid=@gid", conn.dbconn);
                    cmd.Parameters.Add("@title", g_name);
                    cmd.Parameters.Add("@g_title", g_title);
                    cmd.Parameters.Add("@g_content", g_content);
                    cmd.Parameters.Add("@g_author", g_author);
                    cmd.Parameters.Add("@g_source", g_source);
                    cmd.Parameters.Add("@g_url", g_url);
                    cmd.Parameters.Add("@listurl", g_listurl);
                    cmd.Parameters.Add("@remark", g_remark);
                    cmd.Parameters.Add("@g_audit", g_audit);
                    cmd.Parameters.Add("@g_picdrain", g_picdrain);
                    cmd.Parameters.Add("@GetCount", g_getcount);
                    cmd.Parameters.Add("@CategoryID", g_category);
                    cmd.Parameters.Add("@isover", g_isover);
                    cmd.Parameters.Add("@s_ad", g_s_ad);
                    cmd.Parameters.Add("@o_ad", g_o_ad);
                    cmd.Parameters.Add("@NextPage", g_nextpage);
                    cmd.Parameters.Add("@NewsNextPage", g_newsnextpage);
                    cmd.Parameters.Add("@FolderID", g_folderid);
                    // Uses the gid from the query string, which Page_Load re-read on this same
                    // request.
                    cmd.Parameters.Add("@gid", gid);
                    cmd.ExecuteNonQuery();
                    conn.close();
                    // Same alert-and-redirect response as the add path, with the modify message.
                    Response.Write("<script>alert('采集规则修改成功! 点击确定返回');window.location.href='JF_GetNews.aspx'</script>");
                } catch (Exception err) {
                    inc.Err(err);
                }
            }
        }
    }
}
