/*
 * Manages custom JavaScript snippets stored in JF_PrivateJS and mirrors each one as a .js file
 * under a folder whose path and public URL are kept in JF_Setup. On first load, Page_Load reads
 * the settings, builds a dropdown of script tags for existing files and binds the paged list. In
 * modify mode it also fills the editor from the row named by the pid query value. On postback,
 * Page_Load copies the editor text boxes into the g_ fields before the button handlers run. The
 * add, modify, delete and regenerate handlers read those fields or posted form values, update the
 * table, then write or delete the matching file.
 */
namespace PrideRix.Net.manageNews.Other
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class JF_PrivateJS : Page
    {
        protected System.Web.UI.WebControls.Panel modify;
        protected System.Web.UI.WebControls.Label state;
        /// <summary>
        /// pid is read from the query string on every request, so modify keeps targeting the row
        /// opened in modify mode.
        /// </summary>
        public string pid;
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected System.Web.UI.WebControls.Button p_add;
        protected System.Web.UI.WebControls.TextBox JSContent;
        protected System.Web.UI.WebControls.TextBox JSTitle;
        public string g_JSContent;
        private ProCreate cd = new ProCreate();
        private inc conn = new inc();
        /// <summary>
        /// Set only on first load from JF_Setup and not reassigned on postback.
        /// </summary>
        public string DirPath;
        protected System.Web.UI.WebControls.Label ExamplesWebUrl;
        protected System.Web.UI.WebControls.Button p_exe;
        public string g_JSFileName;
        public string g_JSTitle;
        protected System.Web.UI.WebControls.TextBox RemoteCode;
        protected System.Web.UI.WebControls.TextBox PrivateJSWebUrl;
        protected System.Web.UI.WebControls.Repeater list_privatejs;
        protected System.Web.UI.WebControls.DropDownList CodeJSTitle;
        protected System.Web.UI.WebControls.Panel add;
        protected System.Web.UI.WebControls.Button p_btn_setup;
        protected System.Web.UI.WebControls.TextBox JSFileName;
        protected System.Web.UI.WebControls.Label ExamplesDirPath;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Button p_modify;
        protected System.Web.UI.WebControls.TextBox PrivateJSDirPath;

        /// <summary>
        /// The total row count feeds the pager, then Fill skips to the current page. With PageSize
        /// 10 on page 3 it starts at record 20 and keeps 10 rows, so the table named news holds
        /// only one page.
        /// </summary>
        private void BindData()
        {
            this.conn.open();
            OleDbCommand cmd = new OleDbCommand("select count(pid) from JF_PrivateJS", this.conn.dbconn);
            this.pager.RecordCount= ((int) cmd.ExecuteScalar());
            OleDbCommand command2 = new OleDbCommand("select * from JF_PrivateJS a order by pid desc", this.conn.dbconn);
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(command2);
            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet, pager.PageSize * (pager.CurrentPageIndex - 1), pager.PageSize, "news");
            this.list_privatejs.DataSource = dataSet.Tables[0];
            this.list_privatejs.DataBind();
            // The info text is rebuilt on each bind: the first assignment replaces it and the next
            // two append.
            this.pager.CustomInfoText ="总数：<font color=\"blue\"><b>" + this.pager.RecordCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 总页数：<font color=\"blue\"><b>" + this.pager.PageCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 当前页：<font color=\"red\"><b>" + this.pager.CurrentPageIndex.ToString() + "</b></font>";
            this.conn.close();
        }

        private void InitializeComponent()
        {
            this.p_modify.Click += new EventHandler(this.p_modify_Click);
            this.p_add.Click += new EventHandler(this.p_add_Click);
            this.p_exe.Click += new EventHandler(this.p_exe_Click);
            this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
            this.p_btn_setup.Click += new EventHandler(this.p_btn_setup_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Directory.CreateDirectory succeeds when the folder already exists, so the catch is
        /// reached only for a path that cannot be created.
        /// </summary>
        private void p_add_Click(object sender, EventArgs e)
        {
            try
            {
                Directory.CreateDirectory(this.PrivateJSDirPath.Text);
            }
            catch
            {
                base.Response.Write("<script>alert('参数设置中《文件夹路径》填写有误,请重新填写！');history.back();</script>");
                return;
            }
            this.conn.open();
            // A file name already in the table stops the add before anything is inserted or
            // written.
            OleDbCommand cmd = new OleDbCommand("select count(pid) from JF_PrivateJS where JSFileName=@JSFileName", this.conn.dbconn);
            cmd.Parameters.Add("@JSFileName", this.g_JSFileName);
            if (((int) cmd.ExecuteScalar()) > 0)
            {
                this.conn.close();
                base.Response.Write("<script>alert('JS文件名已经存在，请更换!');history.back();</script>");
            }
            else
            {
                OleDbCommand command2 = new OleDbCommand("insert into JF_PrivateJS(JSTitle,JSContent,JSFileName)values(@JSTitle,@JSContent,@JSFileName)", this.conn.dbconn);
                command2.Parameters.Add("@JSTitle", this.g_JSTitle);
                command2.Parameters.Add("@JSContent", this.g_JSContent);
                command2.Parameters.Add("@JSFileName", this.g_JSFileName);
                command2.ExecuteNonQuery();
                this.conn.close();
                // The file goes under the folder typed in the text box, which can differ from the
                // saved JF_Setup value. Folder js and name Private_js_101530 give
                // js\Private_js_101530.js.
                string path = this.PrivateJSDirPath.Text + @"\" + this.g_JSFileName + ".js";
                this.cd.CreatePrivateJS(path, this.g_JSContent);
                this.cd.Dispose();
                base.Response.Write("<script>alert('自定义JS添加成功，点击确定键返回!');window.location.href='JF_PrivateJS.aspx'</script>");
            }
        }

        private void p_btn_setup_Click(object sender, EventArgs e)
        {
            string webUrl = this.PrivateJSWebUrl.Text;
            string path = this.PrivateJSDirPath.Text;
            try
            {
                // The folder is created before saving, so a path that cannot be created is
                // rejected and JF_Setup is left unchanged.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
                base.Response.Write("<script>alert('文件夹路径填写有误,请重新填写！');history.back();</script>");
                return;
            }
            this.conn.open();
            // There is no where clause, so every JF_Setup row receives the new URL and folder.
            OleDbCommand command = new OleDbCommand("update JF_Setup set PrivateJSWebUrl=@PrivateJSWebUrl,PrivateJSDirPath=@PrivateJSDirPath", this.conn.dbconn);
            command.Parameters.Add("@PrivateJSWebUrl", webUrl);
            command.Parameters.Add("@PrivateJSDirPath", path);
            command.ExecuteNonQuery();
            this.conn.close();
            base.Response.Write("<script>alert('参数设置修改成功，点击确定键返回!');window.location.href='JF_PrivateJS.aspx'</script>");
        }

        private void p_exe_Click(object sender, EventArgs e)
        {
            // exe chooses the bulk action, and delid holds the selected pids comma-joined. With no
            // delid posted, the handler does nothing and writes no response.
            string exe = base.Request.Form["exe"];
            string delid = base.Request.Form["delid"];
            if (delid != null)
            {
                string[] pids = Regex.Split(delid, ",");
                this.conn.open();
                // Deletion finds files through the folder saved in JF_Setup, while the update
                // branch below uses the text box folder.
                OleDbCommand command = new OleDbCommand("select PrivateJSDirPath from JF_Setup", this.conn.dbconn);
                string path = command.ExecuteScalar().ToString();
                switch (exe)
                {
                    case "del":
                        for (int i = 0; i < pids.Length; i++)
                        {
                            OleDbCommand command2 = new OleDbCommand("select JSFileName from JF_PrivateJS where pid=@pid", this.conn.dbconn);
                            command2.Parameters.Add("@pid", pids[i]);
                            // Each file is located before its row is deleted, so its name can
                            // still be read. A file that is already missing is skipped without
                            // error.
                            string jsFile = path + @"\" + command2.ExecuteScalar().ToString() + ".js";
                            if (File.Exists(jsFile))
                            {
                                File.Delete(jsFile);
                            }
                            OleDbCommand command3 = new OleDbCommand("delete from JF_PrivateJS where pid=@pid", this.conn.dbconn);
                            command3.Parameters.Add("@pid", pids[i]);
                            command3.ExecuteNonQuery();
                        }
                        base.Response.Write("<script>alert('自定义JS删除成功! 点击确定返回');window.location.href='JF_PrivateJS.aspx';</script>");
                        break;

                    case "update":
                        for (int j = 0; j < pids.Length; j++)
                        {
                            OleDbCommand command4 = new OleDbCommand("select JSFileName,JSContent from JF_PrivateJS where pid=@pid", this.conn.dbconn);
                            command4.Parameters.Add("@pid", pids[j]);
                            OleDbDataReader reader = command4.ExecuteReader();
                            // Each selected row is written back to disk from its stored content,
                            // overwriting the file of the same name.
                            while (reader.Read())
                            {
                                string jsFile = this.PrivateJSDirPath.Text + @"\" + reader[0].ToString() + ".js";
                                this.cd.CreatePrivateJS(jsFile, reader[1].ToString());
                            }
                            reader.Close();
                        }
                        this.cd.Dispose();
                        base.Response.Write("<script>alert('自定义JS更新成功! 点击确定返回');window.location.href='JF_PrivateJS.aspx';</script>");
                        break;
                }
                // Exe values other than del and update change nothing, but the connection is still
                // opened and closed.
                this.conn.close();
            }
        }

        private void p_modify_Click(object sender, EventArgs e)
        {
            this.conn.open();
            // The row is chosen by the pid query value. The file name is not updated in the table;
            // it is taken from the JSFileName box to rebuild the file.
            OleDbCommand command = new OleDbCommand("update JF_PrivateJS set JSTitle=@JSTitle,JSContent=@JSContent where pid=@pid", this.conn.dbconn);
            command.Parameters.Add("@JSTitle", this.g_JSTitle);
            command.Parameters.Add("@JSContent", this.g_JSContent);
            command.Parameters.Add("@pid", this.pid);
            command.ExecuteNonQuery();
            this.conn.close();
            string path = this.PrivateJSDirPath.Text + @"\" + this.g_JSFileName + ".js";
            this.cd.CreatePrivateJS(path, this.g_JSContent);
            this.cd.Dispose();
            base.Response.Write("<script>alert('自定义JS修改成功，点击确定键返回!');window.location.href='JF_PrivateJS.aspx'</script>");
        }

        /// <summary>
        /// The new index must be set before BindData, which reads CurrentPageIndex to choose the
        /// slice.
        /// </summary>
        private void pager_PageChanged(object src, PageChangedEventArgs e)
        {
            this.pager.CurrentPageIndex = e.NewPageIndex;
            this.BindData();
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The permission check and client-side hooks run on every request. The CodeJSTitle
            // change hook copies the chosen option's value, a script tag, into RemoteCode.
            inc.ChkPermission("system|privatejs");
            this.p_add.Attributes["onclick"] = "javascript:return chkPrivateJS();";
            this.p_btn_setup.Attributes["onclick"] = "javascript:return chkPrivateJSSetup();";
            this.CodeJSTitle.Attributes["onchange"] = "drop2text(RemoteCode,this.options[this.selectedIndex].value)";
            string action = base.Request["action"];
            this.pid = inc.FilterSql(base.Request["pid"], true, false);
            if (!base.IsPostBack)
            {
                this.conn.open();
                // Suggested values are built from the request host and the application folder and
                // are shown only as hints.
                this.ExamplesWebUrl.Text = "建议使用: http://" + base.Request.Url.Host.ToString() + @"/js/";
                this.ExamplesDirPath.Text = "建议使用: " + base.Request.PhysicalApplicationPath.ToString() + @"js";
                OleDbCommand command = new OleDbCommand("select PrivateJSDirPath,PrivateJSWebUrl from JF_Setup", this.conn.dbconn);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    this.PrivateJSDirPath.Text = reader[0].ToString();
                    this.DirPath = reader[0].ToString();
                    this.PrivateJSWebUrl.Text = reader[1].ToString();
                }
                reader.Close();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter("select JSFileName,JSTitle from JF_PrivateJS", this.conn.dbconn);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                int count = dataSet.Tables[0].Rows.Count;
                this.CodeJSTitle.Items.Add(new ListItem("请选择JS", ""));
                for (int i = 0; i < count; i++)
                {
                    // Option values are ready-to-paste script tags: URL /js/ and file
                    // Private_js_101530 give <script src='/js/Private_js_101530.js'></script>. The
                    // URL is concatenated as is, so it needs its trailing slash.
                    this.CodeJSTitle.Items.Add(new ListItem(dataSet.Tables[0].Rows[i]["JSTitle"].ToString(), "<script src='" + this.PrivateJSWebUrl.Text.Trim() + dataSet.Tables[0].Rows[i]["JSFileName"].ToString() + ".js'></script>"));
                }
                // In modify mode the file name box is disabled, so the row's existing name is
                // shown unchanged, and the add button is swapped for modify.
                if (action == "modify")
                {
                    this.state.Text = "修改自定义JS";
                    this.JSFileName.Enabled = false;
                    this.p_add.Visible = false;
                    this.p_modify.Visible = true;
                    OleDbCommand command2 = new OleDbCommand("select * from JF_PrivateJS where pid=@pid", this.conn.dbconn);
                    command2.Parameters.Add("@pid", this.pid);
                    OleDbDataReader reader2 = command2.ExecuteReader();
                    if (reader2.Read())
                    {
                        this.JSTitle.Text = reader2["JSTitle"].ToString();
                        this.JSContent.Text = reader2["JSContent"].ToString();
                        this.JSFileName.Text = reader2["JSFileName"].ToString();
                    }
                    reader2.Close();
                }
                else
                {
                    // The default name uses a 12-hour hhmmss stamp, so 1:05:30 in the morning and
                    // in the afternoon both give Private_js_010530. The duplicate check in p_add
                    // rejects such a clash.
                    this.JSFileName.Text = "Private_js_" + DateTime.Now.ToString("hhmmss");
                }
                // The connection is closed before BindData, which opens and closes its own.
                this.conn.close();
                this.BindData();
            }
            else
            {
                // Copies the posted editor values into the g_ fields. This runs in Load, before
                // the button click events, so the handlers can read them.
                this.g_JSTitle = this.JSTitle.Text;
                this.g_JSContent = this.JSContent.Text;
                this.g_JSFileName = this.JSFileName.Text;
            }
        }
    }
}
