/*
 * Popup editor for one ad. The first request loads the ad named by the AdsID query value into the
 * form. The save button writes the form back to the same row, then tells the opening window to
 * reload and closes this one.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
    /// <summary>
    /// JF_EditAds 的摘要说明。
    /// </summary>
    public partial class JF_EditAds : System.Web.UI.Page
    {
        public string AdsID;
        private inc conn=new inc();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Checked on every request, so the save postback passes through it too.
            inc.ChkPermission("ads|modify");
            // Read on every request, so the save handler, which runs after Page_Load, has the ID.
            AdsID=inc.FilterSql(Request["AdsID"],true,true);
            if(!this.Page.IsPostBack)
            {
                this.conn.open();
                string sqlc="select * from JF_Ads where AdsID=@AdsID";
                OleDbCommand MyComm = new OleDbCommand(sqlc,this.conn.dbconn);
                MyComm.Parameters.Add("@AdsID",AdsID);
                OleDbDataReader MyData = MyComm.ExecuteReader();
                // No matching row leaves the form empty. An AdsType value not among the list's
                // items raises an exception when it is assigned to SelectedValue.
                if(MyData.Read())
                {
                    this.AdsName.Text = MyData["AdsName"].ToString();
                    this.Height.Text = MyData["Height"].ToString();
                    this.Width.Text = MyData["Width"].ToString();
                    this.MediaUrl.Text = MyData["MediaUrl"].ToString();
                    this.ObjUrl.Text = MyData["ObjUrl"].ToString();
                    this.Remark.Text =MyData["Remark"].ToString();
                    this.AdsType.SelectedValue=MyData["AdsType"].ToString();
                }
                MyData.Close();
                this.conn.close();
            }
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
            this.Ads_modify.Click += new System.EventHandler(this.Ads_modify_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Reads the controls directly; they hold the posted edits because Page_Load does not
        /// refill them on postback.
        /// </summary>
        private void Ads_modify_Click(object sender, System.EventArgs e)
        {
            string AdsName;
            string AdsType;
            string MediaUrl;
            AdsName = this.AdsName.Text;
            AdsType=this.AdsType.SelectedValue;
            MediaUrl = this.MediaUrl.Text;
            string ObjUrl = this.ObjUrl.Text;
            string Remark = this.Remark.Text;
            string sWidth=this.Width.Text;
            string sHeight=this.Height.Text;

            this.conn.open();
            // The eight parameters are added in the order their placeholders appear, with AdsID
            // last, because OleDb binds by position.
            OleDbCommand MyComm_3 = new OleDbCommand("update JF_Ads set AdsName=@AdsName,AdsType=@AdsType,Height=@Height,Width=@Width,MediaUrl=@MediaUrl,ObjUrl=@ObjUrl,Remark=@Remark where AdsID=@AdsID",this.conn.dbconn);
            MyComm_3.Parameters.Add("@AdsName",AdsName);
            MyComm_3.Parameters.Add("@AdsType",AdsType);
            MyComm_3.Parameters.Add("@Height",sHeight);
            MyComm_3.Parameters.Add("@Width",sWidth);
            MyComm_3.Parameters.Add("@MediaUrl",MediaUrl);
            MyComm_3.Parameters.Add("@ObjUrl",ObjUrl);
            MyComm_3.Parameters.Add("@Remark",Remark);
            MyComm_3.Parameters.Add("@AdsID",AdsID);
            MyComm_3.ExecuteNonQuery();
            this.conn.close();
            // Reloads the opener page so it shows the change, then closes this window.
            Response.Write("<script>alert('操作成功!点击确定键关闭窗口');opener.window.location.reload();window.close();</script>");
        }

    }
}
