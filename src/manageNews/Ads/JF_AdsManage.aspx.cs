/*
 * Admin page for the ads of one category. A query-string action can stop or start a single ad, and
 * five repeaters are all bound to the category's ad list, each paired with a button for ratios,
 * show and click limits, counting flags or deletion, plus a form for adding an ad. Page_Load reads
 * the IDs and runs any action. It binds the repeaters only on the first request, inside one
 * connection it opens and closes. On postback each button handler runs after Page_Load, reopens
 * the connection and reads its own comma-separated ID list from the posted form. It then updates
 * or deletes rows one ad at a time and answers with an alert script that navigates back to this
 * page for the same category.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Ads
{
    /// <summary>
    /// JF_AdsManage 的摘要说明。
    /// </summary>
    public partial class JF_AdsManage : System.Web.UI.Page
    {
        /// <summary>
        /// Category whose ads are listed and to which new ads are added. It is read from the query
        /// string on every request and reused in each handler's return address.
        /// </summary>
        public string AdsCategoryID;
        /// <summary>
        /// Ad targeted by the stop or start action. The Condition and Count handlers overwrite it
        /// with each ID they loop over.
        /// </summary>
        public string AdsID;
        /// <summary>
        /// Page-wide connection holder. Its open and close calls bracket each unit of database
        /// work, and every command here is built on its dbconn.
        /// </summary>
        private inc conn=new inc();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Wires client-side checks: the delete button calls Del() and the add button calls
            // chkAds(). A false return from either stops the postback.
            Operation_OK.Attributes["onclick"]="javascript:return Del();";
            Ads_add.Attributes["onclick"]="javascript:return chkAds();";
            // Filtering runs before the action check, so the stop and start updates and ReadAds
            // all use the filtered values.
            AdsCategoryID =inc.FilterSql(Request["AdsCategoryID"],true,false);
            AdsID =inc.FilterSql(Request["AdsID"],true,false);
            string action=Request["action"];
            // Opened here and left open until after ReadAds, which relies on it being open.
            this.conn.open();
            // Stop and start run on every request that carries the action, postbacks included, and
            // before any button handler. Stopping also clears Arranged.
            if(action=="stop")
            {
                inc.ChkPermission("ads|modify");
                OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set AdsState=false,Arranged=null where AdsID=@AdsID",this.conn.dbconn);
                MyComm_4.Parameters.Add("@AdsID",AdsID);
                MyComm_4.ExecuteNonQuery();
            }
            // Starting resets SProportion to 1, so a ratio set earlier is replaced each time an ad
            // is started.
            if(action=="start")
            {
                inc.ChkPermission("ads|modify");
                OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set AdsState=true,SProportion=1 where AdsID=@AdsID",this.conn.dbconn);
                MyComm_4.Parameters.Add("@AdsID",AdsID);
                MyComm_4.ExecuteNonQuery();
            }
            // Repeaters are bound only on the first request. After a postback, the handler's
            // script navigates back with a fresh request that binds them again.
            if(!this.Page.IsPostBack)
                ReadAds();
            this.conn.close();
        }
        #region 显示广告详细
        /// <summary>
        /// Binds all five repeaters to the same category query. The command is executed once per
        /// repeater, because each data reader can be read through only once.
        /// </summary>
        private void ReadAds()
        {
            string sqlc_4="select * from JF_Ads where AdsCategoryID=@AdsCategoryID";
            OleDbCommand MyComm_3=new OleDbCommand(sqlc_4,this.conn.dbconn);
            MyComm_3.Parameters.Add("@AdsCategoryID",AdsCategoryID);
            OleDbDataReader MyData_4=MyComm_3.ExecuteReader();
            list_ads.DataSource=MyData_4;
            list_ads.DataBind();
            // Each reader is closed before the next ExecuteReader, since an OleDb connection
            // serves one open reader at a time.
            MyData_4.Close();
            OleDbDataReader MyData_5=MyComm_3.ExecuteReader();
            list_ads_set.DataSource=MyData_5;
            list_ads_set.DataBind();
            MyData_5.Close();
            OleDbDataReader MyData_6=MyComm_3.ExecuteReader();
            list_ads_condition.DataSource=MyData_6;
            list_ads_condition.DataBind();
            MyData_6.Close();
            OleDbDataReader MyData_7=MyComm_3.ExecuteReader();
            list_ads_count.DataSource=MyData_7;
            list_ads_count.DataBind();
            MyData_7.Close();
            OleDbDataReader MyData_8=MyComm_3.ExecuteReader();
            list_ads_operation.DataSource=MyData_8;
            list_ads_operation.DataBind();
            MyData_8.Close();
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
            this.setok.Click += new System.EventHandler(this.setok_Click);
            this.Condition_OK.Click += new System.EventHandler(this.Condition_OK_Click);
            this.Count_OK.Click += new System.EventHandler(this.Count_OK_Click);
            this.Operation_OK.Click += new System.EventHandler(this.Operation_OK_Click);
            this.Ads_add.Click += new System.EventHandler(this.Ads_add_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Saves display ratios. The form posts SP_AdsID and SProportion as parallel
        /// comma-separated lists that are matched by position.
        /// </summary>
        private void setok_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|modify");
            try
            {
                this.conn.open();
                string SProportions=Request["SProportion"];
                string Arrange_AdsIDs=Request["SP_AdsID"];
                // A missing SP_AdsID field means no ads were posted, so nothing is written and no
                // alert is shown.
                if(Arrange_AdsIDs==null)
                {
                    this.conn.close();
                    return;
                }
                string[] Arr_SProportion,Arr_AdsID;
                Arr_SProportion=SProportions.Split(',');
                Arr_AdsID=Arrange_AdsIDs.Split(',');
                // Example: SP_AdsID "5,7" with SProportion "3,x" sets ad 5 to 3 and ad 7 to 1,
                // because "x" fails to convert.
                for(int i=0;i<Arr_AdsID.Length;i++)
                {
                    // Falls back to 1 when the ratio is missing, not numeric or outside the Int16
                    // range. The empty catch swallows both the conversion error and the index
                    // error from a shorter ratio list.
                    int SProportion=1;
                    try
                    {
                        SProportion = Convert.ToInt16(Arr_SProportion[i]);
                    }
                    catch{}
                    // OleDb binds parameters by position, so they are added in the order their
                    // placeholders appear in the SQL.
                    OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set SProportion=@SProportion where AdsID=@AdsID",this.conn.dbconn);
                    MyComm_4.Parameters.Add("@SProportion",SProportion);
                    MyComm_4.Parameters.Add("@AdsID",Arr_AdsID[i]);
                    MyComm_4.ExecuteNonQuery();
                }
                this.conn.close();
                // The category ID is URL-encoded so the return link carries it intact.
                Response.Write ("<script>alert('显示比例设定成功，点击确定键返回!');window.location.href='JF_AdsManage.aspx?AdsCategoryID="+HttpUtility.UrlEncode(AdsCategoryID)+"'</script>");
            }
            catch(Exception err)
            {
                // Other failures, such as a missing SProportion field while SP_AdsID is present,
                // are passed to inc.Err.
                inc.Err(err);
            }
        }

        /// <summary>
        /// Saves show and click limits. For each ID in Condition_AdsID, the form carries
        /// ShowState-ID, ShowCount-ID, ClickState-ID and ClickCount-ID fields keyed by that ad's
        /// ID.
        /// </summary>
        private void Condition_OK_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|modify");
            try
            {
                this.conn.open();
                string Arrange_AdsIDs=Request["Condition_AdsID"];
                if(Arrange_AdsIDs==null)
                {
                    this.conn.close();
                    return;
                }
                string[] Arr_AdsIDs;
                Arr_AdsIDs=Arrange_AdsIDs.Split(',');
                for(int i=0;i<Arr_AdsIDs.Length;i++)
                {
                    AdsID=Arr_AdsIDs[i];
                    string sShowState=Request["ShowState-"+AdsID+""];
                    string sShowCount=Request["ShowCount-"+AdsID+""];
                    // Only the exact string "true" turns the show limit on. Any other value, or a
                    // missing field, turns it off and sets ShowCount to 0.
                    if(sShowState=="true")
                    {
                        int ShowCount=0;
                        // If the count fails Int16 conversion, the catch skips the update and the
                        // row keeps its old show settings. Example: "abc" leaves the ad unchanged,
                        // while "40" sets ShowState true and ShowCount 40.
                        try
                        {
                            ShowCount = Convert.ToInt16(sShowCount);
                            // The count enters the SQL text as an already converted integer; only
                            // AdsID is a parameter.
                            OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ShowState=true,ShowCount="+ShowCount+" where AdsID=@AdsID",this.conn.dbconn);
                            MyComm_4.Parameters.Add("@AdsID",AdsID);
                            MyComm_4.ExecuteNonQuery();
                        }
                        catch{}
                    }
                    else
                    {
                        OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ShowState=false,ShowCount=0 where AdsID=@AdsID",this.conn.dbconn);
                        MyComm_4.Parameters.Add("@AdsID",AdsID);
                        MyComm_4.ExecuteNonQuery();
                    }
                    // The click limit is handled the same way as the show limit, independently of
                    // it.
                    string sClickState=Request["ClickState-"+AdsID+""];
                    string sClickCount=Request["ClickCount-"+AdsID+""];
                    if(sClickState=="true")
                    {
                        int ClickCount=0;
                        try
                        {
                            ClickCount = Convert.ToInt16(sClickCount);
                            OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ClickState=true,ClickCount="+ClickCount+" where AdsID=@AdsID",this.conn.dbconn);
                            MyComm_4.Parameters.Add("@AdsID",AdsID);
                            MyComm_4.ExecuteNonQuery();
                        }
                        catch{}
                    }
                    else
                    {
                        OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ClickState=false,ClickCount=0 where AdsID=@AdsID",this.conn.dbconn);
                        MyComm_4.Parameters.Add("@AdsID",AdsID);
                        MyComm_4.ExecuteNonQuery();
                    }
                }
                this.conn.close();
                Response.Write ("<script>alert('条件设定成功，点击确定键返回!');window.location.href='JF_AdsManage.aspx?AdsCategoryID="+HttpUtility.UrlEncode(AdsCategoryID)+"'</script>");
            }
            catch(Exception err)
            {
                inc.Err(err);
            }
        }

        /// <summary>
        /// Follows the pattern of Condition_OK_Click for the per-ad fields ShowFiltrationIP-ID with
        /// ShowTime-ID and ClickFiltrationIP-ID with ClickTime-ID, looping over Count_AdsID.
        /// </summary>
        private void Count_OK_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|modify");
            try
            {
                this.conn.open();
                string Arrange_AdsIDs=Request["Count_AdsID"];
                if(Arrange_AdsIDs==null)
                {
                    this.conn.close();
                    return;
                }
                string[] Arr_AdsIDs;
                Arr_AdsIDs=Arrange_AdsIDs.Split(',');
                for(int i=0;i<Arr_AdsIDs.Length;i++)
                {
                    AdsID=Arr_AdsIDs[i];
                    string sShowState=Request["ShowFiltrationIP-"+AdsID+""];
                    string sShowCount=Request["ShowTime-"+AdsID+""];
                    // "true" sets the flag and stores the converted time. Any other value clears
                    // the flag and sets the time to 0, and a time that fails Int16 conversion
                    // leaves the row untouched.
                    if(sShowState=="true")
                    {
                        int ShowCount=0;
                        try
                        {
                            ShowCount = Convert.ToInt16(sShowCount);
                            OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ShowFiltrationIP=true,ShowTime="+ShowCount+" where AdsID=@AdsID",this.conn.dbconn);
                            MyComm_4.Parameters.Add("@AdsID",AdsID);
                            MyComm_4.ExecuteNonQuery();
                        }
                        catch{}
                    }
                    else
                    {
                        OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ShowFiltrationIP=false,ShowTime=0 where AdsID=@AdsID",this.conn.dbconn);
                        MyComm_4.Parameters.Add("@AdsID",AdsID);
                        MyComm_4.ExecuteNonQuery();
                    }
                    // The click flag and ClickTime follow the same three outcomes as the show pair
                    // above.
                    string sClickState=Request["ClickFiltrationIP-"+AdsID+""];
                    string sClickCount=Request["ClickTime-"+AdsID+""];
                    if(sClickState=="true")
                    {
                        int ClickCount=0;
                        try
                        {
                            ClickCount = Convert.ToInt16(sClickCount);
                            OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ClickFiltrationIP=true,ClickTime="+ClickCount+" where AdsID=@AdsID",this.conn.dbconn);
                            MyComm_4.Parameters.Add("@AdsID",AdsID);
                            MyComm_4.ExecuteNonQuery();
                        }
                        catch{}
                    }
                    else
                    {
                        OleDbCommand MyComm_4=new OleDbCommand("update JF_Ads set ClickFiltrationIP=false,ClickTime=0 where AdsID=@AdsID",this.conn.dbconn);
                        MyComm_4.Parameters.Add("@AdsID",AdsID);
                        MyComm_4.ExecuteNonQuery();
                    }
                }
                this.conn.close();
                Response.Write ("<script>alert('计数设定成功，点击确定键返回!');window.location.href='JF_AdsManage.aspx?AdsCategoryID="+HttpUtility.UrlEncode(AdsCategoryID)+"'</script>");
            }
            catch(Exception err)
            {
                inc.Err(err);
            }
        }

        /// <summary>
        /// Deletes every ad listed in Operation_AdsID. It passes the permission key 'ads|del'
        /// rather than 'ads|modify'.
        /// </summary>
        private void Operation_OK_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|del");
            try
            {
                this.conn.open();
                string Arrange_AdsIDs=Request["Operation_AdsID"];
                if(Arrange_AdsIDs==null)    
                {
                    this.conn.close();
                    return;
                }
                string[] Arr_AdsIDs;
                Arr_AdsIDs=Arrange_AdsIDs.Split(',');
                for(int i=0;i<Arr_AdsIDs.Length;i++)
                {
                    // For each ID, the ad row is removed first and then its JF_AdsLog rows. Each
                    // delete is a separate statement, so IDs handled before a failure stay
                    // deleted.
                    OleDbCommand MyComm_4=new OleDbCommand("delete from JF_Ads where AdsID=@AdsID",this.conn.dbconn);
                    MyComm_4.Parameters.Add("@AdsID",Arr_AdsIDs[i]);
                    MyComm_4.ExecuteNonQuery();
                    OleDbCommand MyComm_5=new OleDbCommand("delete from JF_AdsLog where AdsID=@AdsID",this.conn.dbconn);
                    MyComm_5.Parameters.Add("@AdsID",Arr_AdsIDs[i]);
                    MyComm_5.ExecuteNonQuery();
                }
                this.conn.close();
                Response.Write ("<script>alert('广告删除成功，点击确定键返回!');window.location.href='JF_AdsManage.aspx?AdsCategoryID="+HttpUtility.UrlEncode(AdsCategoryID)+"'</script>");
            }
            catch(Exception err)
            {
                inc.Err(err);
            }
        }

        /// <summary>
        /// Inserts a new ad into the current category from the form's text boxes and type list.
        /// </summary>
        private void Ads_add_Click(object sender, System.EventArgs e)
        {
            inc.ChkPermission("ads|add");
            try
            {
                this.conn.open();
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
                // New ads are stored with AdsState False and CurrentSCount 0, so they stay stopped
                // until the start action is used. Width and Height are passed as the raw text
                // typed.
                OleDbCommand MyComm_3 = new OleDbCommand("insert into JF_Ads(AdsName,AdsCategoryID,AdsType,MediaUrl,ObjUrl,Remark,AdsState,CurrentSCount,Width,Height)values(@AdsName,@AdsCategoryID,@AdsType,@MediaUrl,@ObjUrl,@Remark,False,0,@Width,@Height)",this.conn.dbconn);
                // Parameters follow the order of the VALUES placeholders, since OleDb binds by
                // position.
                MyComm_3.Parameters.Add("@AdsName",AdsName);
                MyComm_3.Parameters.Add("@AdsCategoryID",AdsCategoryID);
                MyComm_3.Parameters.Add("@AdsType",AdsType);
                MyComm_3.Parameters.Add("@MediaUrl",MediaUrl);
                MyComm_3.Parameters.Add("@ObjUrl",ObjUrl);
                MyComm_3.Parameters.Add("@Remark",Remark);
                MyComm_3.Parameters.Add("@Width",sWidth);
                MyComm_3.Parameters.Add("@Height",sHeight);
                MyComm_3.ExecuteNonQuery();
                this.conn.close();
                Response.Write ("<script>alert('广告增加成功，点击确定键返回!');window.location.href='JF_AdsManage.aspx?AdsCategoryID="+HttpUtility.UrlEncode(AdsCategoryID)+"'</script>");
            }
            catch(Exception err)
            {
                inc.Err(err);
            }
        }

    }
}
