/*
 * Builds one JavaScript folderTree.add call per category and per special topic, accumulated in
 * treetxt. Category nodes get id CategoryID+100 under the last parent ID +100, or under -1 at the
 * top level, and link to JF_News_Main.aspx with the category's full ID chain. Topic nodes get id
 * SpecialtyID+11 under node 10 and link to JF_SNewsMain.aspx. Every link opens in the frame named
 * main.
 */
namespace PrideRix.Net.manageNews.News
{
    #region Import Namespaces

    using System;
    using System.Data;
    using System.Data.OleDb;

    #endregion

    /// <summary>
    /// JF_News_Menu 的摘要说明。
    /// </summary>
    public class JF_News_Menu : System.Web.UI.Page
    {
        #region Fields

        /// <summary>
        /// 数据库连接类的实例
        /// </summary>
        private inc conn = new inc();

        /// <summary>
        /// 栏目树形脚本
        /// </summary>
        public string treetxt = "";

        #endregion

        #region Event Handlers

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                conn.open();

                OleDbCommand mycomm = new OleDbCommand("select CategoryID,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders", conn.dbconn);
                OleDbDataAdapter myda = new OleDbDataAdapter(mycomm);
                DataSet myds = new DataSet();
                myda.Fill(myds);

                for (int i = 0; i < myds.Tables[0].Rows.Count; i++)
                {
                    string parentid = "-1";

                    string CategoryID = myds.Tables[0].Rows[i]["CategoryID"].ToString();
                    string CategoryName = myds.Tables[0].Rows[i]["CategoryName"].ToString();

                    if (myds.Tables[0].Rows[i]["CategoryParent"].ToString() != "0")
                    {
                        string[] arrst = myds.Tables[0].Rows[i]["CategoryParent"].ToString().Split(',');
                        // The tree parent is the last ID in the chain plus 100, e.g.
                        // CategoryParent "1,5" gives 105, matching the +100 id given to category
                        // 5's own node.
                        parentid = (Convert.ToInt16(arrst[arrst.Length - 1]) + 100).ToString();

                        // The link carries the full chain, e.g. "1,5" and ID 9 give "1,5,9", the
                        // form JF_News_Main expects and also stores when items are moved.
                        CategoryID = myds.Tables[0].Rows[i]["CategoryParent"].ToString() + "," + CategoryID;
                    }

                    // JavaScriptStringEncode escapes quotes and backslashes so a category name
                    // cannot end the single-quoted script literal.
                    this.treetxt += "folderTree.add(" + (Convert.ToInt16(myds.Tables[0].Rows[i]["CategoryID"]) + 100) + ", " + parentid + ", '" + System.Web.HttpUtility.JavaScriptStringEncode(CategoryName) + "', 'JF_News_Main.aspx?CategoryID=" + CategoryID + "&CategoryName=" + System.Web.HttpUtility.JavaScriptStringEncode(CategoryName) + "','','main');\n";
                }

                OleDbCommand mycomm1 = new OleDbCommand("select SpecialtyID,SpecialtyName from JF_SCategory order by SpecialtyID desc", conn.dbconn);
                OleDbDataAdapter myda1 = new OleDbDataAdapter(mycomm1);
                DataSet myds1 = new DataSet();
                myda1.Fill(myds1);

                for (int i = 0; i < myds1.Tables[0].Rows.Count; i++)
                {
                    string parentid = "10";

                    // Topic ids are offset by 11, so SpecialtyID 3 becomes node 14, under the
                    // fixed parent node 10.
                    string NodeValue = (Convert.ToInt16(myds1.Tables[0].Rows[i]["SpecialtyID"]) + 11).ToString();
                    string SpecialtyName = myds1.Tables[0].Rows[i]["SpecialtyName"].ToString();

                    this.treetxt += "folderTree.add(" + NodeValue + ", " + parentid + ", '" + System.Web.HttpUtility.JavaScriptStringEncode(SpecialtyName) + "', 'JF_SNewsMain.aspx?SpecialtyID=" + myds1.Tables[0].Rows[i]["SpecialtyID"] + "&SpecialtyName=" + System.Web.HttpUtility.JavaScriptStringEncode(SpecialtyName) + "','','main','../images/Tree/images/default.url.gif');\n";

                }
                conn.close();
            }
        }

        #endregion

        #region Web Form Designer generated code

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //

            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
