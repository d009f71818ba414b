/*
 * Regenerates static output on request. The Action query value picks either the site index, built
 * from the path and template stored in JF_Index, or a category build at one of three levels passed
 * to GetCategoryPro. Page_Load dispatches and runs the build synchronously, then writes a script
 * that alerts and goes back to the news list, carrying the category ID and name in the query
 * string.
 */
namespace PrideRix.Net.manageNews.News
{
    using System;
    using System.Web.UI;

    public class JF_UpdatePage : Page
    {
        private ProCreate cd = new ProCreate();
        private inc conn = new inc();

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            string action = base.Request.QueryString["Action"];
            string catid = inc.FilterSql(base.Request.QueryString["CategoryID"], false, true);
            string catname = base.Request.QueryString["CategoryName"];
            // Action values outside the listed cases, including a missing one, fall through to
            // UpPage, which matches none of its cases. The category success message is still
            // written.
            switch (action)
            {
                case "UpIndex":
                    this.UpIndex();
                    base.Response.Write("<script>alert('首页更新成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + catid + "&CategoryName=" + base.Server.UrlEncode(catname) + "';</script>");
                    return;

                case "UpCatIndex":
                case "UpCatSub":
                case "UpCatAll":
                    this.UpPage(action, catid);
                    base.Response.Write("<script>alert('栏目更新成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + catid + "&CategoryName=" + base.Server.UrlEncode(catname) + "';</script>");
                    return;

                // Runs the same build as UpIndex, but returns with history.back instead of
                // redirecting to the list.
                case "Index":
                    this.UpIndex();
                    base.Response.Write("<script>alert('首页更新成功! 点击确定返回');history.back();</script>");
                    return;
            }
            this.UpPage(action, catid);
            base.Response.Write("<script>alert('栏目更新成功! 点击确定返回');window.location.href='JF_News_Main.aspx?CategoryID=" + catid + "&CategoryName=" + base.Server.UrlEncode(catname) + "';</script>");
        }

        private void UpIndex()
        {
            try
            {
                this.conn.open();
                global::System.Data.OleDb.OleDbDataReader dataReader = new global::System.Data.OleDb.OleDbCommand("select IndexPath,IndexTemplet from JF_Index", this.conn.dbconn).ExecuteReader();
                // Only the first row of JF_Index is used. With no rows nothing is built and no
                // error is raised.
                if (dataReader.Read())
                {
                    this.cd.CreateIndex(dataReader[0].ToString(), dataReader[1].ToString());
                }
                this.cd.Dispose();
                dataReader.Close();
                this.conn.close();
            }
            catch (Exception e)
            {
                this.conn.close();
                inc.Err(e);
            }
        }

        private void UpPage(string Action, string CategoryID)
        {
            // The three action names map to levels 1, 2 and 3 of GetCategoryPro. Dispose runs
            // whichever branch is taken.
            switch (Action)
            {
                case "UpCatIndex":
                    this.cd.GetCategoryPro(CategoryID, 1);
                    break;

                case "UpCatSub":
                    this.cd.GetCategoryPro(CategoryID, 2);
                    break;

                case "UpCatAll":
                    this.cd.GetCategoryPro(CategoryID, 3);
                    break;
            }
            this.cd.Dispose();
        }
    }
}
