/*
 * Handles the news edit page: it either fills the form for a new item, for an existing NewsID, or
 * from a page fetched by a stored collection rule, and then saves the posted form. On a postback,
 * Page_Load first copies every posted control value into the g_* fields. The Click handlers that
 * ASP.NET runs after Load then read those fields to insert or update a JF_News row. Both save
 * paths end in ProOther, which uses the category and index settings to decide which follow-up
 * calls on cd to make. The result is reported back through an alert script.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.News
{
    /// <summary>
    /// 编辑新闻
    /// </summary>
    public class JF_EditNews : System.Web.UI.Page
    {
        /// <summary>
        /// One shared connection wrapper. Each Page_Load branch and each save handler opens it and
        /// closes it again. ProOther also closes it, so nothing may use conn.dbconn after ProOther
        /// returns.
        /// </summary>
        protected inc conn = new inc();
        protected System.Web.UI.WebControls.DropDownList p_unit_list;
        protected FredCK.FCKeditorV2.FCKeditor Content;
        protected System.Web.UI.WebControls.Button n_add;
        protected System.Web.UI.WebControls.Button n_modify;
        protected System.Web.UI.WebControls.TextBox stitle;
        protected System.Web.UI.WebControls.TextBox editer;
        protected System.Web.UI.WebControls.TextBox click;
        protected System.Web.UI.WebControls.TextBox author;
        protected System.Web.UI.WebControls.TextBox keyword;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox inputdate;
        protected System.Web.UI.WebControls.CheckBox audit;
        protected System.Web.UI.WebControls.CheckBox notpage;
        protected System.Web.UI.WebControls.TextBox source;
        protected System.Web.UI.WebControls.DropDownList oSource;
        protected System.Web.UI.WebControls.DropDownList Templet;
        protected System.Web.UI.WebControls.DropDownList oEditor;
        protected System.Web.UI.WebControls.DropDownList rCategory;
        protected System.Web.UI.WebControls.TextBox title;
        protected System.Web.UI.WebControls.ListBox list_NewsRateSelect;
        protected System.Web.UI.WebControls.Button a1;
        protected System.Web.UI.WebControls.Button a2;
        protected System.Web.UI.WebControls.Button b1;
        protected System.Web.UI.WebControls.Button b2;
        protected System.Web.UI.WebControls.CheckBox TitleNews;
        protected System.Web.UI.WebControls.TextBox objurl;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox depict;
        protected System.Web.UI.WebControls.TextBox picpath;
        protected System.Web.UI.WebControls.CheckBox recommend;

        #region 变量定义 / 为发布新闻方便设置值
        /// <summary>
        /// The g_* fields are filled only on a postback, in Page_Load, from the form controls.
        /// n_add_Click and n_modify_Click read them rather than the controls, so they depend on
        /// Load having run first.
        /// </summary>
        public string g_title;
        public string g_stitle;
        public string g_content;
        public string g_click;
        public string g_editer;
        public string g_author;
        public string g_keyword;
        public string CategoryID;
        public string CategoryName;
        public string g_source;
        public string g_templetid;
        /// <summary>
        /// "0" selects add mode in Page_Load; any other value loads that JF_News row and makes the
        /// page an editor for it.
        /// </summary>
        public string NewsID;
        /// <summary>
        /// On a postback these come from the hidden form fields r_filename and r_datepath. When an
        /// item is loaded for editing, they are set from the FileName and Datepath columns.
        /// </summary>
        public string r_filename;
        public string r_datepath;
        public string TitleColor;
        public string sTitleColor;
        public string g_titlecolor;
        public string g_stitlecolor;
        public string FromUrl;
        public string g_objurl;
        /// <summary>
        /// Script snippet built in Page_Load. It shows the category picker when collecting, or
        /// hides the content rows when the loaded item is a title-only item.
        /// </summary>
        public string script;
        public string g_depict;
        public string g_picpath;
        public string ThumbWidth;
        public string ThumbHeight;
        public string n_url;
        public string gid;
        public bool g_audit;
        public bool g_recommend;
        public bool g_notpage;
        public bool g_titlenews;
        protected System.Web.UI.WebControls.ListBox List_NotSubject;
        protected System.Web.UI.WebControls.ListBox list_NewsRateNot;
        protected System.Web.UI.WebControls.Button btn_RateAdd;
        protected System.Web.UI.WebControls.Button btn_RateAddAll;
        protected System.Web.UI.WebControls.Button btn_RateDel;
        protected System.Web.UI.WebControls.Button btn_RateDelAll;
        protected System.Web.UI.WebControls.ListBox List_YesSubject;
        public System.DateTime g_inputdate;
        /// <summary>
        /// Starts empty because the postback loop appends each selected item's value, each of which
        /// begins with a comma. Selecting ids 3 and 7 gives ",3,7".
        /// </summary>
        public string g_SpecialtyNewsID = "";
        /// <summary>
        /// Built the same way as g_SpecialtyNewsID: the comma-prefixed values of
        /// list_NewsRateSelect joined with nothing between them.
        /// </summary>
        public string g_newsrate = "";
        private ProCreate cd = new ProCreate();
        #endregion
        #region 服务端代码 / 已增加对图片采集的处理
        /// <summary>
        /// Runs on every request. It reads the query string and wires the client scripts, then
        /// either harvests the posted form (postback) or builds the initial form: collection, edit
        /// or add mode.
        /// </summary>
        void Page_Load(object sender, System.EventArgs e)
        {
            // CategoryID may be a single id or a "parent,child" pair taken from a rCategory item
            // value. Later lookups split on commas and use only the last part.
            CategoryID = inc.FilterSql(Request.QueryString["CategoryID"], false, false);
            CategoryName = Request.QueryString["CategoryName"];
            NewsID = inc.FilterSql(Request.QueryString["NewsID"], true, false);
            FromUrl = Request.QueryString["FromUrl"];

            // Choosing an editor or a source copies the option text into the matching free-text
            // box, so the text boxes, not the drop-downs, are what gets saved.
            oEditor.Attributes["onchange"] = "drop2text(editer,this.options[this.selectedIndex].text)"; //设置编辑的OnChange值
            oSource.Attributes["onchange"] = "drop2text(source,this.options[this.selectedIndex].text)"; //设置来源的OnChange值
            TitleNews.Attributes["onclick"] = "return CheckNewsTitle()"; //设置专题新闻复选框的OnChange值

            // The button runs client validation, then disables itself to block a second click.
            // Because a disabled button no longer submits the form, the postback reference is
            // called directly; returning false cancels the click when validation fails.
            n_add.Attributes.Add("onclick", "if(chkNews()!=false){this.disabled='true';" + GetPostBackEventReference(n_add) + "}else{return false};");
            n_modify.Attributes.Add("onclick", "if(chkNews('modify')!=false){this.disabled='true';" + GetPostBackEventReference(n_modify) + "}else{return false};");
            #region 采集新闻 / 准备工作
            // A NewsUrl together with a gid other than "0" switches on collection mode: the form
            // is prefilled from a remote page using rule gid.
            n_url = Request["NewsUrl"]; //采集url
            gid = inc.FilterSql(Request["gid"], true, false); //规则id
            #endregion
            if (this.Page.IsPostBack)
            {
                // In collection mode the category comes from the rCategory drop-down, which is
                // filled only by the collection branch, not from the query string.
                if (n_url != "" && gid != "0")
                    CategoryID = rCategory.SelectedValue;

                #region 准备数据
                g_title = title.Text; //获取标题
                g_stitle = stitle.Text; //获取副标题
                // The editor HTML is taken first so that the remote-image step below can rewrite
                // it before it is stored.
                g_content = Content.Value; //获取在线编辑器编辑的新闻内容

                #region 对编辑器内容中的图片进行判断（处理图片）
                // Looks up the folder configured in JF_Setup and passes the content to
                // inc.SaveRemoteImg along with that folder's path and URL. Any exception is
                // swallowed, and g_content then keeps the editor value unchanged.
                try
                {
                    conn.open();

                    string remotePath, webUrl;
                    // The inner query picks the first JF_Setup row's RemoteImageSavePath as the
                    // JF_FileManage Fid. If no folder matches, Read returns false and the content
                    // is left as typed.
                    OleDbCommand cmd = new OleDbCommand("select FolderPath,WebUrl from JF_FileManage where Fid=(select top 1 RemoteImageSavePath From JF_Setup)", conn.dbconn);
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        remotePath = reader[0].ToString();
                        webUrl = reader[1].ToString();
                        g_content = inc.SaveRemoteImg(g_content, remotePath, webUrl, "");
                    }
                    reader.Close();

                    conn.close();
                }
                catch { }
                #endregion

                g_click = this.click.Text;
                g_editer = editer.Text;
                g_author = author.Text;
                g_keyword = keyword.Text; //读取关键字
                g_audit = audit.Checked;
                // The two title colours are read straight from the raw form fields, not from
                // server controls.
                g_titlecolor = Request.Form["TitleColor"];
                g_stitlecolor = Request.Form["sTitleColor"];
                
                // If the date text does not convert, the exception is passed to inc.Err and
                // g_inputdate is not assigned here.
                try { g_inputdate = Convert.ToDateTime(inputdate.Text); }
                catch (Exception err)
                {
                    inc.Err(err);
                }
                g_recommend = recommend.Checked;
                g_source = source.Text;
                g_templetid = Templet.SelectedValue;
                // These hidden fields carry the stored path and file name through the round trip.
                // n_modify_Click reads them again instead of recomputing them.
                r_filename = Request.Form["r_filename"];
                r_datepath = Request.Form["r_datepath"];
                g_notpage = notpage.Checked;
                g_titlenews = TitleNews.Checked;
                g_objurl = objurl.Text;
                // Concatenates the comma-prefixed values. For example, items ",3" and ",7" give
                // ",3,7", which ProOther later splits back into ids.
                for (int i = 0; i < List_YesSubject.Items.Count; i++) g_SpecialtyNewsID += List_YesSubject.Items[i].Value;
                for (int i = 0; i < list_NewsRateSelect.Items.Count; i++) g_newsrate += list_NewsRateSelect.Items[i].Value;
                g_picpath = picpath.Text;
                g_depict = depict.Text;
                #endregion
            }
            else
            {
                // First request: this branch prepares the controls and is the only place the
                // drop-downs and list boxes get their items.
                conn.open();
                #region 采集新闻 / 准备数据
                if (n_url != "" && gid != "0")
                {
                    script = "<script>getcategory.style.display = \"\";</script>";
                    #region 采集新闻
                    string p_title = null;
                    string p_author = null;
                    string p_content = null;
                    string p_source = null;
                    string p_adpage = null;
                    string p_truepage = null;
                    string p_FolderID;
                    string get_title = null;
                    string get_author = null;
                    string get_source = null;
                    string get_content = null;

                    // Loads the regex patterns and defaults for rule gid. The parameter is bound
                    // by position, as OleDb requires.
                    OleDbCommand conn_rule = new OleDbCommand("select g_Content,g_Title,g_Author,g_Source,CategoryID,s_ad,o_ad,FolderID,g_Audit from JF_GetNews where gid=@gid", conn.dbconn);
                    conn_rule.Parameters.Add("@gid", gid);
                    OleDbDataReader get_rule = conn_rule.ExecuteReader();
                    if (get_rule.Read())
                    {
                        p_title = get_rule["g_Title"].ToString();
                        p_author = get_rule["g_Author"].ToString();
                        p_content = get_rule["g_Content"].ToString();
                        p_source = get_rule["g_Source"].ToString();
                        CategoryID = get_rule["CategoryID"].ToString();
                        p_adpage = get_rule["s_ad"].ToString();
                        p_truepage = get_rule["o_ad"].ToString();
                        p_FolderID = get_rule["FolderID"].ToString();
                        // Column 8 is g_Audit in the select list, so the rule's audit default
                        // pre-ticks the audit box.
                        audit.Checked = get_rule.GetBoolean(8);
                    }
                    else
                    {
                        // An unknown gid sends the browser to the error page, with the current URL
                        // encoded as err_url, and stops processing.
                        Response.Redirect("../include/error.aspx?err_depict=新闻采集规则不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                        return;
                    }
                    get_rule.Close();
                    inc.PlasesWait(true, "正在获取数据, 请稍等...");
                    
                    //得到网页源文件
                    string Source = inc.GetSource(n_url);

                    //生成正则表达式的实例
                    Regex r = new Regex(@"" + p_title + "", RegexOptions.IgnoreCase | RegexOptions.Compiled); ;
                    // Each stored pattern must define the named group this code reads. The loop
                    // keeps going to the last match, so when the pattern matches several times the
                    // final match's "title" group wins.
                    Match mc;
                    #region 探，头，抓
                    //正则匹配新闻标题
                    for (mc = r.Match(Source); mc.Success; mc = mc.NextMatch())
                        get_title = mc.Groups["title"].ToString();

                    //捕获内容
                    Regex r1 = new Regex(@"" + p_content + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    Match mc1;
                    // For every match of the content pattern, the "content" group is taken and
                    // then cleaned with the ad rules. As with the title, a later match overwrites
                    // an earlier one.
                    for (mc1 = r1.Match(Source); mc1.Success; mc1 = mc1.NextMatch())
                    {
                        get_content = mc1.Groups["content"].ToString();

                        // s_ad and o_ad are line lists paired by index: line i of s_ad is a
                        // pattern and line i of o_ad is its replacement. o_ad therefore needs at
                        // least as many lines as s_ad.
                        string[] s_page = p_adpage.Split('\n');
                        string[] t_page = p_truepage.Split('\n');
                        //替换广告
                        for (int i = 0; i < s_page.Length; i++)
                        {
                            // Each ad pattern is run over the whole page source. Every non-empty
                            // match text found there is replaced in the captured content by the
                            // paired o_ad line.
                            r = new Regex(@"" + s_page[i] + "", RegexOptions.IgnoreCase | RegexOptions.Compiled); ;
                            for (mc = r.Match(Source); mc.Success; mc = mc.NextMatch())
                                if (mc.Groups[0].ToString().Length > 0) get_content = get_content.Replace(mc.Groups[0].ToString(), t_page[i]);
                        }
                    }

                    //正则匹配新闻作者
                    r = new Regex(@"" + p_author + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    // Same last-match-wins scan, reading the "Author" group; the source scan below
                    // reads "Source".
                    for (mc = r.Match(Source); mc.Success; mc = mc.NextMatch())
                        get_author = mc.Groups["Author"].ToString();

                    //正则匹配新闻来源
                    r = new Regex(@"" + p_source + "", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    for (mc = r.Match(Source); mc.Success; mc = mc.NextMatch())
                        get_source = mc.Groups["Source"].ToString();
                    #endregion
                    #endregion
                    
                    //给表单控件赋值
                    title.Text = get_title;

                    // The harvested values go straight into the controls. Fields whose pattern
                    // never matched get null, which a TextBox shows as empty.
                    author.Text = get_author;

                    source.Text = get_source;

                    Content.Value = get_content;

                    // Collected items default to the current server time as their input date.
                    inputdate.Text = DateTime.Now.ToString();
                    
                    #region 递归显示栏目
                    // Ordered by CategoryRoot descending and then orders, so that each category
                    // row follows its parent in tree order.
                    string s_sql = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders";
                    OleDbDataAdapter m_cmd = new OleDbDataAdapter(s_sql, conn.dbconn);
                    DataSet ds = new DataSet();
                    m_cmd.Fill(ds);
                    int i_count = ds.Tables[0].Rows.Count;
                    for (int i = 0; i < i_count; i++)
                    {
                        string blank = "";
                        string kk = "";
                        // The indent is one "--" per CompriseCategoryCount. A row with count 2
                        // named "Sports" shows as "----Sports".
                        for (int j = 0; j < System.Convert.ToInt16(ds.Tables[0].Rows[i]["CompriseCategoryCount"]); j++)
                            blank += "--";
                        // Child values are "parent,id" and top-level values are just "id". For
                        // example, parent 5 and id 9 give "5,9"; CategoryID values are split on
                        // the comma later for this reason.
                        if (ds.Tables[0].Rows[i]["CategoryParent"].ToString() != "0")
                            kk = ds.Tables[0].Rows[i]["CategoryParent"].ToString() + "," + ds.Tables[0].Rows[i]["CategoryID"].ToString();
                        else kk = ds.Tables[0].Rows[i]["CategoryID"].ToString();
                        
                        rCategory.Items.Add(new ListItem(blank + ds.Tables[0].Rows[i]["CategoryName"].ToString(), kk));
                    }
                    // Preselects the rule's category. If no item has exactly that value, IndexOf
                    // returns -1 and nothing is selected.
                    rCategory.SelectedIndex = rCategory.Items.IndexOf(rCategory.Items.FindByValue("" + CategoryID + ""));
                    #endregion

                    inc.PlasesWait(false, "");
                }
                #endregion
                
                #region 显示与编辑时的相关参数
                // Any failure in the display setup, including a missing category row, is handed to
                // inc.Err.
                try
                {
                    //获取所属栏目编辑，发布新闻时用到的一些参数
                    string[] tempCategorySet = System.Text.RegularExpressions.Regex.Split(CategoryID, ",");
                    OleDbCommand cmdCategory = new OleDbCommand("select CategorySet from JF_Category where CategoryID=@CategoryID", conn.dbconn);
                    cmdCategory.Parameters.Add("@CategoryID", tempCategorySet[tempCategorySet.Length - 1]);
                    // CategorySet is a "|"-separated string. Here its first two parts become
                    // ThumbWidth and ThumbHeight, so it must contain at least two parts.
                    string[] s_array = cmdCategory.ExecuteScalar().ToString().Split('|');
                    ThumbWidth = s_array[0];
                    ThumbHeight = s_array[1];
                    
                    string templetID = "0";
                    
                    // Edit mode. The modify button stays, the add button is hidden, and the row's
                    // values fill the controls.
                    if (NewsID != "0")
                    {
                        //管理新闻页提供 修改 和 还原 两项功能
                        switch (FromUrl)
                        {
                            // Opened from the recycle page, the same modify button is relabelled
                            // so that saving also restores the item.
                            case "JF_Recycle.aspx":
                                n_modify.Text = "还原新闻";
                                break;
                        }
                        n_add.Visible = false;

                        // Numeric reader indexes below follow this column order. Title is 0,
                        // Auditing is 7, Recommend is 9, NotPage is 17 and TitleNews is 18.
                        string sRead = "select Title,STitle,Content,Click,Editer,Author,Keyword,Auditing,InputDate,Recommend,Source,Datepath,FileName,TempletID,TitleColor,sTitleColor,InputUser,NotPage,TitleNews,ObjUrl,SpecialtyNewsID,PicPath,PicDepict,NewsRate from JF_News where NewsID=@NewsID";
                        OleDbCommand newsCmd = new OleDbCommand(sRead, conn.dbconn);
                        newsCmd.Parameters.Add("@NewsID", NewsID);
                        OleDbDataReader newsReader = newsCmd.ExecuteReader();
                        
                        if (newsReader.Read())
                        {
                            // Editing someone else's item needs the "news|he|modify" permission;
                            // editing one's own needs "news|modify". Owners are compared by the
                            // UserName cookie.
                            if (newsReader["InputUser"].ToString() != inc.GetUserCookies("UserName", Request.RawUrl)) inc.ChkPermission("news|he|modify");
                            else inc.ChkPermission("news|modify");
                            
                            title.Text = newsReader[0].ToString();
                            stitle.Text = newsReader[1].ToString();
                            Content.Value = newsReader[2].ToString();
                            click.Text = newsReader[3].ToString();
                            editer.Text = newsReader[4].ToString();
                            author.Text = newsReader[5].ToString();
                            keyword.Text = newsReader[6].ToString();
                            audit.Checked = System.Convert.ToBoolean(newsReader[7]);
                            inputdate.Text = newsReader[8].ToString();
                            recommend.Checked = newsReader.GetBoolean(9);
                            source.Text = newsReader[10].ToString();
                            r_datepath = newsReader[11].ToString();
                            r_filename = newsReader[12].ToString();
                            templetID = newsReader["TempletID"].ToString();
                            TitleColor = newsReader["TitleColor"].ToString();
                            sTitleColor = newsReader["sTitleColor"].ToString();
                            notpage.Checked = newsReader.GetBoolean(17);
                            TitleNews.Checked = newsReader.GetBoolean(18);
                            // A title-only item hides the content tab, template row and no-page
                            // cell, and shows the object URL row instead.
                            if (TitleNews.Checked)
                                script = "<script>tab_content.style.display = \"none\";tr_objurl.style.display = \"\";tr_templet.style.display = \"none\";td_notpage.style.display = \"none\";</script>";
                            if (newsReader["ObjUrl"].ToString() != "") objurl.Text = newsReader["ObjUrl"].ToString();
                            g_SpecialtyNewsID = newsReader["SpecialtyNewsID"].ToString();
                            g_newsrate = newsReader["NewsRate"].ToString();
                            picpath.Text = newsReader["PicPath"].ToString();
                            depict.Text = newsReader["PicDepict"].ToString();

                            // The reader is closed before the redirect can happen, so the list
                            // queries below can reuse the connection.
                            newsReader.Close();
                        }
                        else Response.Redirect("../include/error.aspx?err_depict=新闻不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                        newsReader.Close();
                        
                        #region 专题
                        // Every topic starts in List_NotSubject with the value "," plus its id,
                        // the same comma-prefixed form used when the ids are stored.
                        OleDbDataAdapter cmd = new OleDbDataAdapter("select SpecialtyNewsID,Title from JF_SNews order by SpecialtyID desc", conn.dbconn);
                        DataSet ds = new DataSet();
                        cmd.Fill(ds);
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            List_NotSubject.Items.Add(new ListItem(ds.Tables[0].Rows[i]["Title"].ToString(), "," + ds.Tables[0].Rows[i]["SpecialtyNewsID"].ToString()));
                        // The stored string splits with an empty first entry; for example ",3,7"
                        // gives "", "3", "7". Starting at 1 skips that entry, and each found topic
                        // moves from the Not list to the Yes list.
                        string[] ysp = g_SpecialtyNewsID.Split(',');
                        for (int i = 1; i < ysp.Length; i++)
                            if (List_NotSubject.Items.IndexOf(List_NotSubject.Items.FindByValue("," + ysp[i])) != -1)
                            {
                                int j = List_NotSubject.Items.IndexOf(List_NotSubject.Items.FindByValue("," + ysp[i]));
                                List_YesSubject.Items.Add(new ListItem(List_NotSubject.Items[j].Text.ToString(), List_NotSubject.Items[j].Value.ToString()));
                                List_NotSubject.Items.RemoveAt(j);
                            }
                        #endregion
                        #region 屏蔽指标
                        // Same move for rate items: the stored ids are matched against
                        // list_NewsRateNot values with a leading comma added back.
                        string[] nr = g_newsrate.Split(',');
                        for (int i = 1; i < nr.Length; i++)
                            if (list_NewsRateNot.Items.IndexOf(list_NewsRateNot.Items.FindByValue("," + nr[i])) != -1)
                            {
                                int j = list_NewsRateNot.Items.IndexOf(list_NewsRateNot.Items.FindByValue("," + nr[i]));
                                list_NewsRateSelect.Items.Add(new ListItem(list_NewsRateNot.Items[j].Text.ToString(), list_NewsRateNot.Items[j].Value.ToString()));
                                list_NewsRateNot.Items.RemoveAt(j);
                            }
                        #endregion
                    }
                    else
                    {
                        // Add mode. The modify button is hidden, the date defaults to now, and
                        // "news|add" is checked. Every topic starts unselected.
                        n_modify.Visible = false;
                        inputdate.Text = DateTime.Now.ToString();
                        inc.ChkPermission("news|add");
                        #region 专题
                        OleDbDataAdapter cmd = new OleDbDataAdapter("select SpecialtyNewsID,Title from JF_SNews order by SpecialtyID desc", conn.dbconn);
                        DataSet ds = new DataSet();
                        cmd.Fill(ds);
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            List_NotSubject.Items.Add(new ListItem(ds.Tables[0].Rows[i]["Title"].ToString(), "," + ds.Tables[0].Rows[i]["SpecialtyNewsID"].ToString()));
                        #endregion
                    }
                    
                    #region 模板
                    OleDbDataAdapter cmdm = new OleDbDataAdapter("select tid,title from JF_Templet where TempletType='新闻模板' order by tid desc", conn.dbconn);
                    DataSet dsm = new DataSet();
                    cmdm.Fill(dsm);
                    int ti_count = dsm.Tables[0].Rows.Count;
                    // "0" is the default-template entry. It matches templetID's starting value, so
                    // new items preselect it.
                    Templet.Items.Add(new ListItem("默认模板", "0"));
                    for (int i = 0; i < ti_count; i++)
                        Templet.Items.Add(new ListItem(dsm.Tables[0].Rows[i]["title"].ToString(), dsm.Tables[0].Rows[i]["tid"].ToString()));
                    // Selects the stored TempletID. An id that is no longer in JF_Templet leaves
                    // the list with no selection.
                    Templet.SelectedIndex = Templet.Items.IndexOf(Templet.Items.FindByValue("" + templetID + ""));
                    #endregion
                    #region 编辑和新闻来源
                    OleDbDataAdapter cmde = new OleDbDataAdapter("select * from JF_Editor order by id desc", conn.dbconn);
                    DataSet dse = new DataSet();
                    cmde.Fill(dse);
                    // A blank "0" entry comes first so that no editor is chosen until the user
                    // picks one; the source list below does the same.
                    oEditor.Items.Add(new ListItem("", "0"));
                    for (int i = 0; i < dse.Tables[0].Rows.Count; i++) oEditor.Items.Add(new ListItem(dse.Tables[0].Rows[i]["EditorName"].ToString(), dse.Tables[0].Rows[i]["id"].ToString()));

                    OleDbDataAdapter cmds = new OleDbDataAdapter("select * from JF_FromManage order by Fromid desc", conn.dbconn);
                    DataSet dss = new DataSet();
                    cmds.Fill(dss);
                    oSource.Items.Add(new ListItem("", "0"));
                    for (int i = 0; i < dss.Tables[0].Rows.Count; i++)
                        oSource.Items.Add(new ListItem(dss.Tables[0].Rows[i]["FromName"].ToString(), dss.Tables[0].Rows[i]["Fromid"].ToString()));
                    #endregion
                }
                catch (Exception err)
                {
                    inc.Err(err);
                }
                #endregion

                // Closes the connection opened at the start of this branch once all the lists are
                // filled.
                conn.close();
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Wires the event handlers before the base class raises Init, so that Load and the button
        /// clicks reach this class.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_RateAdd.Click += new System.EventHandler(this.btn_RateAdd_Click);
            this.btn_RateAddAll.Click += new System.EventHandler(this.btn_RateAddAll_Click);
            this.btn_RateDel.Click += new System.EventHandler(this.btn_RateDel_Click);
            this.btn_RateDelAll.Click += new System.EventHandler(this.btn_RateDelAll_Click);
            this.a1.Click += new System.EventHandler(this.a1_Click);
            this.a2.Click += new System.EventHandler(this.a2_Click);
            this.b1.Click += new System.EventHandler(this.b1_Click);
            this.b2.Click += new System.EventHandler(this.b2_Click);
            this.n_add.Click += new System.EventHandler(this.n_add_Click);
            this.n_modify.Click += new System.EventHandler(this.n_modify_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 保存/修改新闻
        /// <summary>
        /// 保存新的新闻
        /// </summary>
        private void n_add_Click(object sender, System.EventArgs e)
        {
            // Add handler. It runs after Page_Load has filled the g_* fields, looks up the
            // category settings, stores a new row and then calls ProOther.
            inc.ChkPermission("news|add");
            conn.open();
            string cmdSql, tdate = DateTime.Now.ToString();
            string sub_filename, sub_datepath;
            string sub_CategorySet = null, sub_CompriseCount = null;
            string FileStyle = "1";
            string DirStyle = "1";
            string CategoryDir;
            string pagett;
            string filett = null;
            string CategoryURL = null;
            string FileExt = null;
            string CategoryNavigation = null;
            string NewsNavigation = null;
            string NewsTemplet = null;
            bool CategoryAutoUpdate = false;

            // Only the last part of a "parent,child" CategoryID selects the JF_Category row.
            string[] split = System.Text.RegularExpressions.Regex.Split(CategoryID, ",");
            cmdSql = "select CategoryPath,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,PageSize,CategoryDir,CategoryDomain,CategorySet,NewsNavigation,NewsTemplet,FileExt,CategoryNavigation,AutoUpdate from JF_Category where CategoryID=@CategoryID";
            OleDbCommand cmd_cate = new OleDbCommand(cmdSql, conn.dbconn);
            cmd_cate.Parameters.Add("@CategoryID", split[split.Length - 1]);
            OleDbDataReader category = cmd_cate.ExecuteReader();
            if (category.Read())
            {
                // CategorySet parts used here: 0 and 1 go to sub_CategorySet and
                // sub_CompriseCount, 4 is the path prefix, 5 the file-name prefix, 6 DirStyle and
                // 7 FileStyle. The string needs at least eight parts.
                string[] SetTemp = category[8].ToString().Split('|');
                sub_CategorySet = SetTemp[0];
                sub_CompriseCount = SetTemp[1];
                string indexTM = SetTemp[2];
                string subpageTM = SetTemp[3];
                pagett = SetTemp[4];
                filett = SetTemp[5];
                DirStyle = SetTemp[6];
                FileStyle = SetTemp[7];
                CategoryURL = category[0].ToString();
                CategoryDir = category["CategoryDir"].ToString();
                NewsNavigation = category["NewsNavigation"].ToString();
                NewsTemplet = category["NewsTemplet"].ToString();
                FileExt = category["FileExt"].ToString();
                CategoryNavigation = category["CategoryNavigation"].ToString();
                CategoryAutoUpdate = (bool)category["AutoUpdate"];
            }
            else
            {
                // If the category row is missing, the browser is redirected to the error page and
                // nothing is stored.
                Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                return;
            }
            // After the reader is closed, the path and name are built from the current time.
            // DirStyle "1" puts the prefix before yyyyMMdd (prefix "p" gives "p" plus eight date
            // digits); any other value appends it. FileStyle does the same with hhmmss, which uses
            // the 12-hour clock.
            category.Close();

            //生成路径
            if (DirStyle == "1") sub_datepath = pagett + System.Convert.ToDateTime(tdate).ToString("yyyyMMdd");
            else sub_datepath = System.Convert.ToDateTime(tdate).ToString("yyyyMMdd") + pagett;
            //生成文件名
            if (FileStyle == "1") sub_filename = filett + System.Convert.ToDateTime(tdate).ToString("hhmmss");
            else sub_filename = System.Convert.ToDateTime(tdate).ToString("hhmmss") + filett;

            #region 保存新的新闻内容
            try
            {
                //对数据库修改
                OleDbCommand cmd = new OleDbCommand("insert into JF_News(title,content,filename,datepath,CategoryID,InputDate,KeyWord,Author,Editer,Click,Auditing,sTitle,Recommend,Source,TitleColor,sTitleColor,TempletID,InputUser,NotPage,SpecialtyNewsID,TitleNews,ObjUrl,PicPath,PicDepict,NewsRate)values(@title,@content,@filename,@datepath,@CategoryID,@InputDate,@KeyWord,@Author,@Editer,@Click,@Auditing,@sTitle,@Recommend,@Source,@TitleColor,@sTitleColor,@TempletID,@InputUser,@NotPage,@SpecialtyNewsID,@TitleNews,@ObjUrl,@PicPath,@PicDepict,@NewsRate)", conn.dbconn);
                cmd.Parameters.Add("@title", g_title);
                cmd.Parameters.Add("@content", g_content);
                cmd.Parameters.Add("@filename", sub_filename);
                cmd.Parameters.Add("@datepath", sub_datepath);
                // The full CategoryID is stored, including a "parent," part when present;
                // ProOther's max(NewsID) lookup uses the same full value.
                cmd.Parameters.Add("@CategoryID", CategoryID);
                cmd.Parameters.Add("@InputDate", g_inputdate);
                cmd.Parameters.Add("@KeyWord", g_keyword);
                cmd.Parameters.Add("@Author", g_author);
                cmd.Parameters.Add("@Editer", g_editer);
                cmd.Parameters.Add("@Click", g_click);
                cmd.Parameters.Add("@Auditing", g_audit);
                cmd.Parameters.Add("@sTitle", g_stitle);
                cmd.Parameters.Add("@Recommend", g_recommend);
                cmd.Parameters.Add("@Source", g_source);
                cmd.Parameters.Add("@TitleColor", g_titlecolor);
                cmd.Parameters.Add("@sTitleColor", g_stitlecolor);
                cmd.Parameters.Add("@TempletID", g_templetid);
                // The owner is the UserName cookie. Later edits compare against it to choose
                // between "news|modify" and "news|he|modify".
                cmd.Parameters.Add("@InputUser", inc.GetUserCookies("UserName", Request.RawUrl));
                cmd.Parameters.Add("@NotPage", g_notpage);
                cmd.Parameters.Add("@SpecialtyNewsID", g_SpecialtyNewsID);
                cmd.Parameters.Add("@TitleNews", g_titlenews);
                // ObjUrl is kept only for title-only items; otherwise an empty string is stored.
                if (g_titlenews) cmd.Parameters.Add("@ObjUrl", g_objurl); else cmd.Parameters.Add("@ObjUrl", "");
                cmd.Parameters.Add("@PicPath", g_picpath);
                cmd.Parameters.Add("@PicDepict", g_depict);
                cmd.Parameters.Add("@NewsRate", g_newsrate);
                
                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                inc.Err(err);
            }
            #endregion
            #region 生成相关页
            // Passing null as NewsID tells ProOther that this is a new item. The returned text
            // lists which pages had automatic updates.
            string msg = ProOther(null, g_audit, CategoryID, CategoryAutoUpdate, g_titlenews, g_SpecialtyNewsID);
            #endregion
            
            conn.close();

            // n_url is null only when the request carried no NewsUrl. In that case the script
            // returns to the category list; otherwise it closes the collection window.
            if (n_url != null) Response.Write("<script>alert('录入成功，点击确定关闭窗口');window.close()</script>");
            else Response.Write("<script>alert('新闻添加成功!" + msg + " \\n点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + CategoryID + "&CategoryName=" + Server.UrlEncode(CategoryName) + "';</script>");
        }

        /// <summary>
        /// Update handler. It checks ownership-based permission, reads the category settings,
        /// rewrites the row (also clearing isDel) and calls ProOther for the existing NewsID.
        /// </summary>
        private void n_modify_Click(object sender, System.EventArgs e)
        {
            conn.open();
            OleDbCommand cmd_user = new OleDbCommand("select InputUser from JF_News where NewsID=@NewsID", conn.dbconn);
            cmd_user.Parameters.Add("@NewsID", NewsID);
            // Convert.ToString turns a missing row's null scalar into an empty string, which is
            // then compared with the cookie user name.
            if (Convert.ToString(cmd_user.ExecuteScalar()) != inc.GetUserCookies("UserName", Request.RawUrl)) inc.ChkPermission("news|he|modify");
            else inc.ChkPermission("news|modify");
            string cmdSql;
            string sub_filename = null, sub_datepath = null;
            string sub_CategorySet = null, sub_CompriseCount = null;
            string FileStyle = "1";
            string DirStyle = "1";
            string CategoryDir;
            string pagett = null;
            string CategoryURL = null;
            string FileExt = null;
            string CategoryNavigation = null;
            string NewsNavigation = null;
            string IndexTemplate = null;
            string SubPageTemplate = null;
            string CategoryIndexTemplet = null;
            string CategorySubPageTemplet = null;
            string NewsTemplet = null;
            bool CategoryAutoUpdate = false;
            // The stored path and file name come back from the hidden fields, so an edit keeps the
            // item's original location.
            sub_filename = Request.Form["r_filename"];
            sub_datepath = Request.Form["r_datepath"];

            string[] split = System.Text.RegularExpressions.Regex.Split(CategoryID, ",");
            try
            {
                // Same category lookup as in the add handler. Here any exception is passed to
                // inc.Err instead of stopping the save.
                cmdSql = "select CategoryPath,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,PageSize,CategoryDir,CategoryDomain,CategorySet,CategoryNavigation,NewsNavigation,CategoryIndexTemplet,CategorySubPageTemplet,CategoryNavigation,AutoUpdate from JF_Category where CategoryID=@CategoryID";
                OleDbCommand cmd_cate = new OleDbCommand(cmdSql, conn.dbconn);
                cmd_cate.Parameters.Add("@CategoryID", split[split.Length - 1]);
                OleDbDataReader category = cmd_cate.ExecuteReader();
                if (category.Read())
                {
                    string[] SetTemp = category[8].ToString().Split('|');
                    sub_CategorySet = SetTemp[0];
                    sub_CompriseCount = SetTemp[1];
                    IndexTemplate = SetTemp[2];
                    SubPageTemplate = SetTemp[3];
                    pagett = SetTemp[4];
                    DirStyle = SetTemp[6];
                    FileStyle = SetTemp[7];
                    CategoryURL = category[0].ToString();
                    CategoryDir = category["CategoryDir"].ToString();
                    NewsTemplet = category["NewsTemplet"].ToString();
                    FileExt = category["FileExt"].ToString();
                    NewsNavigation = category["NewsNavigation"].ToString();
                    CategoryNavigation = category["CategoryNavigation"].ToString();
                    CategoryIndexTemplet = category["CategoryIndexTemplet"].ToString();
                    CategorySubPageTemplet = category["CategorySubPageTemplet"].ToString();
                    CategoryAutoUpdate = (bool)category["AutoUpdate"];
                }
                else
                {
                    Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
                    return;
                }
                category.Close();
            }
            catch (Exception err)
            {
                inc.Err(err);
            }

            #region 保存修改的新闻
            try
            {
                // isDel is always reset to false, so saving an item from the recycle page also
                // restores it.
                string cmdSql_news = "update JF_News set Title=@Title,Content=@Content,InputDate=@InputDate,KeyWord=@KeyWord,Author=@Author,Editer=@Editer,Click=@Click,Auditing=@Auditing,sTitle=@sTitle,Recommend=@Recommend,Source=@Source,TitleColor=@TitleColor,sTitleColor=@sTitleColor,TempletID=@TempletID,NotPage=@NotPage,isDel=false,SpecialtyNewsID=@SpecialtyNewsID,TitleNews=@TitleNews,ObjUrl=@ObjUrl,PicPath=@PicPath,PicDepict=@PicDepict,NewsRate=@NewsRate where NewsID=@NewsID";
                OleDbCommand cmd_news = new OleDbCommand(cmdSql_news, conn.dbconn);
                cmd_news.Parameters.Add("@Title", g_title);
                cmd_news.Parameters.Add("@Content", g_content);
                cmd_news.Parameters.Add("@InputDate", g_inputdate);
                cmd_news.Parameters.Add("@KeyWord", g_keyword);
                cmd_news.Parameters.Add("@Author", g_author);
                cmd_news.Parameters.Add("@Editer", g_editer);
                cmd_news.Parameters.Add("@Click", g_click);
                cmd_news.Parameters.Add("@Auditing", g_audit);
                cmd_news.Parameters.Add("@sTitle", g_stitle);
                cmd_news.Parameters.Add("@Recommend", g_recommend);
                cmd_news.Parameters.Add("@Source", g_source);
                cmd_news.Parameters.Add("@TitleColor", g_titlecolor);
                cmd_news.Parameters.Add("@sTitleColor", g_stitlecolor);
                cmd_news.Parameters.Add("@TempletID", g_templetid);
                cmd_news.Parameters.Add("@NotPage", g_notpage);
                cmd_news.Parameters.Add("@SpecialtyNewsID", g_SpecialtyNewsID);
                cmd_news.Parameters.Add("@TitleNews", g_titlenews);
                if (g_titlenews) cmd_news.Parameters.Add("@ObjUrl", g_objurl); else cmd_news.Parameters.Add("@ObjUrl", "");
                cmd_news.Parameters.Add("@PicPath", g_picpath);
                cmd_news.Parameters.Add("@PicDepict", g_depict);
                cmd_news.Parameters.Add("@NewsRate", g_newsrate);
                
                // NewsID is added last because the WHERE placeholder comes after all the SET
                // placeholders, and OleDb matches parameters by position.
                cmd_news.Parameters.Add("@NewsID", NewsID);
                cmd_news.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                inc.Err(err);
            }
            #endregion
            #region 生成相关页
            // The existing NewsID is passed so that ProOther takes its edit branch rather than
            // looking up the newest id.
            string msg = ProOther(NewsID, g_audit, CategoryID, CategoryAutoUpdate, g_titlenews, g_SpecialtyNewsID);
            #endregion
            
            conn.close();
            // FromUrl picks the follow-up action. The recycle page closes the window, three list
            // pages return to themselves, and anything else goes back to the category list with
            // the update message.
            switch (FromUrl)
            {
                case "JF_Recycle.aspx":
                    // A restored item that is marked audited is also passed to cd.AddReview before
                    // the window closes.
                    if (g_audit) cd.AddReview(NewsID);
                    Response.Write("<script>alert('还原新闻成功! 点击确定关闭窗口');window.close();</script>");
                    break;
                case "JF_TodayNews.aspx":
                    Response.Write("<script>alert('新闻修改成功! 点击确定返回');window.location.href='JF_TodayNews.aspx';</script>");
                    break;
                case "JF_AllNotAuditNews.aspx":
                    Response.Write("<script>alert('新闻修改成功! 点击确定返回');window.location.href='JF_AllNotAuditNews.aspx';</script>");
                    break;
                case "JF_TodayNotAuditNews.aspx":
                    Response.Write("<script>alert('新闻修改成功! 点击确定返回');window.location.href='JF_TodayNotAuditNews.aspx';</script>");
                    break;
                default:
                    // msg already holds "\\n" sequences, which become line breaks inside the
                    // JavaScript alert string.
                    Response.Write("<script>alert('新闻修改成功!" + msg + "\\n点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + CategoryID + "&CategoryName=" + Server.UrlEncode(CategoryName) + "';</script>");
                    break;
            }
        }
        #endregion
        #region 专题选择
        /// <summary>
        /// Moves each selected topic from List_NotSubject to List_YesSubject, skipping values
        /// already present there. The i-- after RemoveAt keeps the loop from skipping the item that
        /// slides into index i.
        /// </summary>
        private void a1_Click(object sender, System.EventArgs e)
        {
            if (List_NotSubject.SelectedIndex != -1)
                for (int i = 0; i < List_NotSubject.Items.Count; i++)
                    if (List_NotSubject.Items[i].Selected)
                    {
                        if (List_YesSubject.Items.IndexOf(List_YesSubject.Items.FindByValue(List_NotSubject.Items[i].Value.ToString())) == -1)
                            List_YesSubject.Items.Add(new ListItem(List_NotSubject.Items[i].Text.ToString(), List_NotSubject.Items[i].Value.ToString()));
                        List_NotSubject.Items.RemoveAt(i);
                        i--;
                    }
        }

        /// <summary>
        /// Copies every remaining topic to List_YesSubject, skipping values already there, and then
        /// empties the source list.
        /// </summary>
        private void a2_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < List_NotSubject.Items.Count; i++)
                if (List_YesSubject.Items.IndexOf(List_YesSubject.Items.FindByValue(List_NotSubject.Items[i].Value.ToString())) == -1)
                    List_YesSubject.Items.Add(new ListItem(List_NotSubject.Items[i].Text.ToString(), List_NotSubject.Items[i].Value.ToString()));
            List_NotSubject.Items.Clear();
        }

        /// <summary>
        /// Moves each selected topic back to List_NotSubject. The i-- again compensates for
        /// RemoveAt shifting the later items down.
        /// </summary>
        private void b1_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < List_YesSubject.Items.Count; i++)
                if (List_YesSubject.Items[i].Selected)
                {
                    if (List_NotSubject.Items.IndexOf(List_YesSubject.Items.FindByValue(List_YesSubject.Items[i].Value.ToString())) == -1)
                        List_NotSubject.Items.Add(new ListItem(List_YesSubject.Items[i].Text.ToString(), List_YesSubject.Items[i].Value.ToString()));
                    List_YesSubject.Items.RemoveAt(i);
                    i--;
                }
        }

        /// <summary>
        /// Moves every chosen topic back to List_NotSubject, skipping values that list already
        /// holds, and then empties List_YesSubject.
        /// </summary>
        private void b2_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < List_YesSubject.Items.Count; i++)
                if (List_NotSubject.Items.IndexOf(List_NotSubject.Items.FindByValue(List_YesSubject.Items[i].Value.ToString())) == -1)
                    List_NotSubject.Items.Add(new ListItem(List_YesSubject.Items[i].Text.ToString(), List_YesSubject.Items[i].Value.ToString()));
            List_YesSubject.Items.Clear();
        }
        #endregion
        #region 屏蔽指标
        /// <summary>
        /// Same selected-item move as a1_Click, applied to the rate lists: from list_NewsRateNot to
        /// list_NewsRateSelect.
        /// </summary>
        private void btn_RateAdd_Click(object sender, System.EventArgs e)
        {
            if (list_NewsRateNot.SelectedIndex != -1)
                for (int i = 0; i < list_NewsRateNot.Items.Count; i++)
                    if (list_NewsRateNot.Items[i].Selected)
                    {
                        if (list_NewsRateSelect.Items.IndexOf(list_NewsRateSelect.Items.FindByValue(list_NewsRateNot.Items[i].Value.ToString())) == -1)
                            list_NewsRateSelect.Items.Add(new ListItem(list_NewsRateNot.Items[i].Text.ToString(), list_NewsRateNot.Items[i].Value.ToString()));
                        list_NewsRateNot.Items.RemoveAt(i);
                        i--;
                    }
        }

        /// <summary>
        /// Moves all rate items into list_NewsRateSelect, skipping values already present, then
        /// clears list_NewsRateNot.
        /// </summary>
        private void btn_RateAddAll_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < list_NewsRateNot.Items.Count; i++)
                if (list_NewsRateSelect.Items.IndexOf(list_NewsRateSelect.Items.FindByValue(list_NewsRateNot.Items[i].Value.ToString())) == -1)
                    list_NewsRateSelect.Items.Add(new ListItem(list_NewsRateNot.Items[i].Text.ToString(), list_NewsRateNot.Items[i].Value.ToString()));
            list_NewsRateNot.Items.Clear();
        }

        /// <summary>
        /// Moves the selected rate items back to list_NewsRateNot. The index step-back keeps the
        /// scan over the shrinking list complete.
        /// </summary>
        private void btn_RateDel_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < list_NewsRateSelect.Items.Count; i++)
                if (list_NewsRateSelect.Items[i].Selected)
                {
                    if (list_NewsRateNot.Items.IndexOf(list_NewsRateSelect.Items.FindByValue(list_NewsRateSelect.Items[i].Value.ToString())) == -1)
                        list_NewsRateNot.Items.Add(new ListItem(list_NewsRateSelect.Items[i].Text.ToString(), list_NewsRateSelect.Items[i].Value.ToString()));
                    list_NewsRateSelect.Items.RemoveAt(i);
                    i--;
                }
        }

        /// <summary>
        /// Returns every selected rate item to list_NewsRateNot, skipping values already there, and
        /// clears list_NewsRateSelect.
        /// </summary>
        private void btn_RateDelAll_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < list_NewsRateSelect.Items.Count; i++)
                if (list_NewsRateNot.Items.IndexOf(list_NewsRateNot.Items.FindByValue(list_NewsRateSelect.Items[i].Value.ToString())) == -1)
                    list_NewsRateNot.Items.Add(new ListItem(list_NewsRateSelect.Items[i].Text.ToString(), list_NewsRateSelect.Items[i].Value.ToString()));
            list_NewsRateSelect.Items.Clear();
        }
        #endregion
        #region 保存/修改新闻后生成相关页
        /// <summary>
        /// Called after a save on the open connection. It reads the first JF_Index row, makes the
        /// index, topic, category and news calls on cd that the flags require, disposes cd, closes
        /// conn and returns the alert suffix.
        /// </summary>
        private string ProOther(string NewsID, bool Audit, string CategoryID, bool CategoryAutoUpdate, bool TitleNews, string SpecialtyNewsID)
        {
            string IndexTemplate = "";
            string IndexPath = "";
            bool IndexAutoUpdate = false;
            // Only the first JF_Index row is read. If the table is empty, IndexAutoUpdate stays
            // false and no index call is made.
            OleDbCommand cmd = new OleDbCommand("select * from JF_Index", conn.dbconn);
            OleDbDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                IndexTemplate = reader["IndexTemplet"].ToString();
                IndexPath = reader["IndexPath"].ToString();
                IndexAutoUpdate = (bool)reader["AutoUpdate"];
            }
            reader.Close();
            if (IndexAutoUpdate) //生成首页
                cd.CreateIndex(IndexPath,IndexTemplate);
            // SpecialtyNewsID has a leading comma, so entry 0 is empty; starting at 1 calls
            // cd.CreateSpecialty once for each chosen topic id.
            string[] ysp = SpecialtyNewsID.Split(',');
            for (int i = 1; i < ysp.Length; i++) //生成专题
                cd.CreateSpecialty(ysp[i]);
            // The full CategoryID, which may be a "parent,child" pair, is passed here with 1 as
            // the second argument.
            if (CategoryAutoUpdate) //生成栏目
                cd.GetCategoryPro(CategoryID, 1);

            // A new item, when it is neither title-only nor unaudited, is looked up as the highest
            // NewsID in its category and passed to cd.CreateNews. An edited item that is not
            // title-only and is audited goes to cd.CreateNews; any other edited item goes to
            // cd.Execute with "delfile".
            if (NewsID == null)
            {
                if (!TitleNews)
                {
                    if (Audit)
                    {
                        // The new row's id is taken as max(NewsID) for the exact CategoryID string
                        // that the insert stored.
                        OleDbCommand cmd1 = new OleDbCommand("select max(NewsID) from JF_News where CategoryID=@CategoryID", conn.dbconn);
                        cmd1.Parameters.Add("@CategoryID", CategoryID);
                        string newsid = cmd1.ExecuteScalar().ToString();
                        cd.CreateNews(newsid);
                    }
                }
            }
            else
                if (!g_titlenews && Audit != false) cd.CreateNews(NewsID);
            else cd.Execute("delfile", NewsID, "");
            // cd and the connection are both released here, so the calling handler must not use
            // either afterwards.
            cd.Dispose();
            conn.close();
            string msg = "";
            if (CategoryAutoUpdate) msg = "\\n栏目首页更新成功!";
            if (IndexAutoUpdate) msg += "\\n网站首页更新成功!";
            return msg;
        }
        #endregion
    }
}
