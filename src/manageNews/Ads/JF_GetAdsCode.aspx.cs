/*
 * Fills a category drop-down whose item values are ready-made iframe embed snippets. Choosing an
 * item calls the client function drop2text with the code box and the selected snippet.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
    /// <summary>
    /// JF_GetAdsCode 的摘要说明。
    /// </summary>
    public partial class JF_GetAdsCode : System.Web.UI.Page
    {
        private inc conn=new inc();

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.conn.open();
            //读不同广告类别输出不同代码
            category.Attributes["onchange"]="drop2text(code,this.options[this.selectedIndex].value)";
            // Absolute address of showad.aspx under this application, built over http from the
            // request's host and application path.
            string Link="http://"+Request.Url.Host+Request.ApplicationPath+"/showad.aspx";
            OleDbDataAdapter MyData_1=new OleDbDataAdapter("select CategoryName,Width,Height,AdsCategoryID from JF_AdsCategory order by AdsCategoryID desc",this.conn.dbconn);
	        DataSet MyDataSet_1 = new DataSet();
            MyData_1.Fill(MyDataSet_1);
            // The empty-valued first item serves as the prompt.
            category.Items.Add(new ListItem("请选择类别名",""));
            for(int i=0;i<MyDataSet_1.Tables[0].Rows.Count;i++)
            {
                // Item text is the category name. The value is an iframe pointing at showad.aspx
                // with that AdsCategoryID, sized by the category's Width and Height.
                category.Items.Add(new ListItem(MyDataSet_1.Tables[0].Rows[i]["CategoryName"].ToString(),"<IFRAME marginHeight=0 marginWidth=0 noResize scrolling=no frameBorder=0 src='"+Link+"?AdsCategoryID="+MyDataSet_1.Tables[0].Rows[i]["AdsCategoryID"]+"' width="+MyDataSet_1.Tables[0].Rows[i]["Width"]+" height="+MyDataSet_1.Tables[0].Rows[i]["Height"]+"></IFRAME>"));
            }
            this.conn.close();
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
