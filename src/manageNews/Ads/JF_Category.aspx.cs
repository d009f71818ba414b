/*
 * Admin page for ad categories. It lists categories a page at a time with each one's ad count,
 * adds new ones, edits one, and deletes one together with its ads and log rows. On the first
 * request Page_Load handles a del or modify action from the query string, then BindData fills the
 * list. On postback Page_Load copies the form fields into the g_ fields. The add and modify
 * handlers run after it and read those fields rather than the controls.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;

namespace PrideRix.Net.manageNews.Ads
{
    /// <summary>
    /// JF_Category 的摘要说明。
    /// </summary>
    public partial class JF_Category : System.Web.UI.Page
    {
        /// <summary>
        /// Form values captured by Page_Load on postback; they stay null on the first request.
        /// </summary>
        public string g_CategoryName;
        public string g_Width;
        public string g_Height;
        public string g_Remark;
        /// <summary>
        /// Read on every request, including the postback of a_modify_Click, which updates the row
        /// with this ID.
        /// </summary>
        public string AdsCategoryID;

        private inc conn=new inc();

        private void Page_Load(object sender, System.EventArgs e)
        {
            AdsCategoryID =inc.FilterSql(Request["AdsCategoryID"],true,false);
            a_add.Attributes["onclick"]="javascript:return chkAdsCategory();";
            a_modify.Attributes["onclick"]="javascript:return Modify();";
            string action=Request["action"];
            if(!this.Page.IsPostBack)
            {
                this.conn.open();
                // Removes the category, then its ads, then their log rows, all matched by
                // AdsCategoryID. The alert script is written, but the list below is still bound.
                if(action=="del")
                {
                    inc.ChkPermission("ads|addcategory");
                    OleDbCommand MyComm_1=new OleDbCommand("delete from JF_AdsCategory where AdsCategoryID=@AdsCategoryID",this.conn.dbconn);
                    MyComm_1.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                    MyComm_1.ExecuteNonQuery();
                    OleDbCommand MyComm_2=new OleDbCommand("delete from JF_Ads where AdsCategoryID=@AdsCategoryID",this.conn.dbconn);
                    MyComm_2.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                    MyComm_2.ExecuteNonQuery();
                    OleDbCommand MyComm_3=new OleDbCommand("delete from JF_AdsLog where AdsCategoryID=@AdsCategoryID",this.conn.dbconn);
                    MyComm_3.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                    MyComm_3.ExecuteNonQuery();
                    Response.Write ("<script>alert('广告类别删除成功，点击确定键返回!');window.location.href='JF_Category.aspx'</script>");
                }
                // Switches the form to edit mode by hiding add and showing modify, then fills the
                // boxes from the category row. If no row matches, the boxes stay empty.
                if(action=="modify")
                {
                    inc.ChkPermission("ads|modifycategory");
                    this.Title.Text="修改类别";
                    this.a_add.Visible=false;
                    this.a_modify.Visible=true;
                    string sqlc_1 = "select * from JF_AdsCategory where AdsCategoryID=@AdsCategoryID";
                    OleDbCommand MyComm_1=new OleDbCommand(sqlc_1,this.conn.dbconn);
                    MyComm_1.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                    OleDbDataReader MyData_1=MyComm_1.ExecuteReader();
                    if(MyData_1.Read())
                    {
                        this.CategoryName.Text = MyData_1["CategoryName"].ToString();
                        this.Height.Text=MyData_1["Height"].ToString();
                        this.Width.Text=MyData_1["Width"].ToString();
                        this.Remark.Text=MyData_1["Remark"].ToString();
                    }
                    MyData_1.Close();
                }
                // Closed before BindData, which opens the connection itself.
                this.conn.close();
                BindData();
            }
            else
            {
                // The handlers read these fields, so Page_Load must run before them, as it does in
                // the page lifecycle.
                g_CategoryName=this.CategoryName.Text;
                g_Height=this.Height.Text;
                g_Width=this.Width.Text;
                g_Remark=this.Remark.Text;
            }
        }

        #region 显示自定义广告类别详细
        private void BindData()
        {
            conn.open();
            // The total sets pager.RecordCount, so the pager can work out its page count before
            // the page's rows are read.
            OleDbCommand MyCount = new OleDbCommand("select count(AdsCategoryID) from JF_AdsCategory",this.conn.dbconn);
            pager.RecordCount = (int)MyCount.ExecuteScalar();

            // The correlated subquery adds AdsCount for each category, with the highest IDs listed
            // first.
            string sqlc_1="select a.*,(select count(AdsID) from JF_Ads where AdsCategoryID=a.AdsCategoryID) as AdsCount from JF_AdsCategory a order by AdsCategoryID desc";

            OleDbCommand MyComm_1 = new OleDbCommand(sqlc_1,this.conn.dbconn);
            OleDbDataAdapter MyData_1 = new OleDbDataAdapter(MyComm_1);
            DataSet MyDataSet_1 = new DataSet();
            // Fill skips the rows before the current page and keeps PageSize rows. With PageSize
            // 10 on page 3, it starts at row 20 and takes rows 20 to 29.
            MyData_1.Fill(MyDataSet_1,pager.PageSize*(pager.CurrentPageIndex-1),
                pager.PageSize,"news");
            list_vote.DataSource=MyDataSet_1.Tables[0];
            list_vote.DataBind();
            // Info text shows the total, the page count and the current page, and is rebuilt on
            // each bind.
            pager.CustomInfoText="总数：<font color=\"blue\"><b>" +
                pager.RecordCount.ToString() + "</b></font>";
            pager.CustomInfoText +=" 总页数：<font color=\"blue\"><b>" +
                pager.PageCount.ToString() + "</b></font>";
            pager.CustomInfoText +=" 当前页：<font color=\"red\"><b>" +
                pager.CurrentPageIndex.ToString() + "</b></font>";
            this.conn.close();
        }
        #endregion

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
            this.a_modify.Click += new System.EventHandler(this.a_modify_Click);
            this.a_add.Click += new System.EventHandler(this.a_add_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Inserts a category from the g_ values captured in Page_Load. On failure it closes the
        /// connection before calling inc.Err.
        /// </summary>
        private void a_add_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|addcategory");
            //增加自定义广告类别
            try
            {
                this.conn.open();
                // Parameters are added in the column-list order, because OleDb binds them by
                // position.
                OleDbCommand MyComm_1 =new OleDbCommand("insert into JF_AdsCategory(CategoryName,Height,Width,Remark)values(@CategoryName,@Height,@Width,@Remark)",this.conn.dbconn);
                MyComm_1.Parameters.Add("@CategoryName",this.g_CategoryName);
                MyComm_1.Parameters.Add("@Height",this.g_Height);
                MyComm_1.Parameters.Add("@Width",this.g_Width);
                MyComm_1.Parameters.Add("@Remark",this.g_Remark);
                MyComm_1.ExecuteNonQuery();
                this.conn.close();
                Response.Write("<script>alert('广告类别增加成功，点击确定键返回!');window.location.href='JF_Category.aspx'</script>");
            }
            catch(Exception ex)
            {
                this.conn.close();
                inc.Err(ex);
            }
        }

        /// <summary>
        /// Updates the category named by AdsCategoryID with the posted values. The five parameters
        /// are added in the SQL's order, with the ID last.
        /// </summary>
        private void a_modify_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|modifycategory");
            try
            {
                this.conn.open();
                OleDbCommand MyComm_1 =new OleDbCommand("update JF_AdsCategory set CategoryName=@CategoryName,Height=@Height,Width=@Width,Remark=@Remark where AdsCategoryID=@AdsCategoryID",this.conn.dbconn);
                MyComm_1.Parameters.Add("@CategoryName",this.g_CategoryName);
                MyComm_1.Parameters.Add("@Height",this.g_Height);
                MyComm_1.Parameters.Add("@Width",this.g_Width);
                MyComm_1.Parameters.Add("@Remark",this.g_Remark);
                MyComm_1.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                MyComm_1.ExecuteNonQuery();
                this.conn.close();
                Response.Write("<script>alert('广告类别修改成功，点击确定键返回!');window.location.href='JF_Category.aspx'</script>");
            }
            catch(Exception ex)
            {
                this.conn.close();
                inc.Err(ex);
            }
        }
    }
}
