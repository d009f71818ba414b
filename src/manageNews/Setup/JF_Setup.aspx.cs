/*
 * Edits the site configuration held in JF_Setup. Every request attaches client-side handlers:
 * digit-only filtering for two boxes and a watermark-type toggle. On first load, the code fills
 * the folder drop-down from JF_FileManage, indented by depth, and copies the JF_Setup row into the
 * controls. It also stores in script the show/hide state of the two watermark rows. Saving
 * collects every control value, inserts a row when the table is empty and otherwise updates the
 * table.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PrideRix.Net.manageNews.Setup
{
	/// <summary>
	/// JF_Setup 的摘要说明。
	/// </summary>
	public class JF_Setup : System.Web.UI.Page
	{
		protected inc conn=new inc();
		protected System.Web.UI.WebControls.TextBox YourDomain;
		protected System.Web.UI.WebControls.TextBox RegisterNO;
		protected System.Web.UI.WebControls.TextBox FileSize;
		protected System.Web.UI.WebControls.TextBox FileType;
		protected System.Web.UI.WebControls.TextBox PhotoNews;
		protected System.Web.UI.WebControls.TextBox FiltrationWord;
		protected System.Web.UI.WebControls.TextBox PageWordCount;
		protected System.Web.UI.WebControls.Button s_modify;
		protected System.Web.UI.WebControls.TextBox ReviewTemplet;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.DropDownList SaveFid;
		protected System.Web.UI.WebControls.RadioButton WordWatermark;
		protected System.Web.UI.WebControls.RadioButton ImgWatermark;
		protected System.Web.UI.WebControls.TextBox WatermarkWord;
		protected System.Web.UI.WebControls.TextBox NewsReviewTemplet;
		protected System.Web.UI.WebControls.RadioButton NotWate;
		protected System.Web.UI.WebControls.DropDownList CharSet;
		protected System.Web.UI.WebControls.TextBox SearchTime;
		/// <summary>
		/// Set only on first load, when a setup row exists, to a script block that shows or hides
		/// the word and image watermark rows; otherwise it stays null.
		/// </summary>
		public string script;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			inc.ChkPermission("other|config");
			// These attributes are set before the IsPostBack check, so they are applied on
			// postbacks as well.
			WordWatermark.Attributes["onclick"]="javascript:return chkWatermarkType()";
			ImgWatermark.Attributes["onclick"]="javascript:return chkWatermarkType()";
			NotWate.Attributes["onclick"]="javascript:return chkWatermarkType()";
			// Non-digits are stripped as the user types, and the same replace is applied to pasted
			// text. For example, "12a3" becomes "123".
			SearchTime.Attributes["onkeyup"]="value=value.replace(/[^\\d]/g,'')";//只允许输入数字
			SearchTime.Attributes["onbeforepaste"]="clipboardData.setData('text',clipboardData.getData('text').replace(/[^\\d]/g,''))";
			FileSize.Attributes["onkeyup"]="value=value.replace(/[^\\d]/g,'')";//只允许输入数字
			FileSize.Attributes["onbeforepaste"]="clipboardData.setData('text',clipboardData.getData('text').replace(/[^\\d]/g,''))";
			if (!this.IsPostBack)
			{
				try
				{
					conn.open();
					String sqlfolder="select Fid,CompriseCount,FolderTitle,FolderPath from JF_FileManage order by Root desc,orders";
					OleDbDataAdapter dad = new OleDbDataAdapter (sqlfolder,conn.dbconn);
					// The "0" item is added first, so a stored path of "0" maps to the "do not
					// save" choice.
					SaveFid.Items.Add(new ListItem("不保存","0"));
					DataSet dset = new DataSet();
					dad.Fill(dset);
					int FolderCount=dset.Tables[0].Rows.Count;
					for (int r=0;r<FolderCount; r++)
					{
						string lever="";
						// Each level of CompriseCount adds "--" in front of the title, so a count
						// of 2 gives "----Title".
						for(int i=0;i<Convert.ToInt16(dset.Tables[0].Rows[r]["CompriseCount"]);i++)
						{
							lever=lever+"--";
						}
						SaveFid.Items.Add(new ListItem(lever+dset.Tables[0].Rows[r]["FolderTitle"].ToString(),dset.Tables[0].Rows[r]["Fid"].ToString()));
					}
					OleDbCommand sqlsetup = new OleDbCommand("select * from JF_Setup",conn.dbconn);
					OleDbDataReader Rs = sqlsetup.ExecuteReader();
					if (Rs.Read())
					{
						this.YourDomain.Text=Rs["YourDomain"].ToString();
						this.RegisterNO.Text=Rs["RegisterNO"].ToString();
						this.FileSize.Text=Rs["FileSize"].ToString();
						this.FileType.Text=Rs["FileType"].ToString();
						this.PhotoNews.Text=Rs["PhotoNews"].ToString();
						this.FiltrationWord.Text=Rs["FiltrationWord"].ToString();
						// If no item has the stored value, FindByValue gives null, IndexOf returns
						// -1 and the selection is cleared. The drop-down then shows its first
						// item, the "0" entry.
						this.SaveFid.SelectedIndex=SaveFid.Items.IndexOf(SaveFid.Items.FindByValue(""+Rs["RemoteImageSavePath"].ToString()+""));
						this.PageWordCount.Text=Rs["PageWordCount"].ToString();
						this.ReviewTemplet.Text=Rs["ReviewTemplet"].ToString();
						this.WatermarkWord.Text=Rs["WordWatermark"].ToString();
						this.NewsReviewTemplet.Text=Rs["NewsReviewTemplet"].ToString();
						this.SearchTime.Text=Rs["SearchTime"].ToString();//站内搜索时间
						this.CharSet.SelectedIndex=CharSet.Items.IndexOf(CharSet.Items.FindByValue(""+Rs["CharSet"].ToString()+""));//获取字符集编码
						// A stored "1" means a word watermark and "2" an image watermark; any
						// other value, including empty, selects no watermark. Each branch sets all
						// three radios so that only one stays checked.
						if (Rs["WatermarkType"].ToString()=="1")
						{
							WordWatermark.Checked=true;
							ImgWatermark.Checked=false;
							NotWate.Checked=false;
							script="<script>tr_WordWatermark.style.display=\"\";tr_ImgWatermark.style.display=\"none\";</script>";
						}
						else if (Rs["WatermarkType"].ToString()=="2")
						{
							ImgWatermark.Checked=true;
							NotWate.Checked=false;
							WordWatermark.Checked=false;
							script="<script>tr_WordWatermark.style.display=\"none\";tr_ImgWatermark.style.display=\"\";</script>";
						}
						else
						{
							NotWate.Checked=true;
							ImgWatermark.Checked=false;
							WordWatermark.Checked=false;
							script="<script>tr_WordWatermark.style.display=\"none\";tr_ImgWatermark.style.display=\"none\";</script>";
						}
					}
					Rs.Close();
					conn.close();
				}
				catch(Exception ex)
				{
					// Any failure while loading is handed to inc.Err.
					inc.Err(ex);
				}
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
			this.s_modify.Click += new System.EventHandler(this.s_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// The values are taken from the controls as posted, so anything typed past the client-side
		/// filters is saved unchanged.
		/// </summary>
		private void s_modify_Click(object sender, System.EventArgs e)
		{
			string YourDomain,RegisterNO,FileSize,FileType,PhotoNews,FiltrationWord;
			string RemoteImageSavePath=SaveFid.SelectedValue;
			string PageWordCount=this.PageWordCount.Text;
			string WatermarkWord=this.WatermarkWord.Text;
			string ReviewTemplet=this.ReviewTemplet.Text;
			string NewsReviewTemplet=this.NewsReviewTemplet.Text;
			string chars=this.CharSet.SelectedValue;//获取ASP页面编码
			string SearchTime=this.SearchTime.Text;//站内搜索时间
			// The type stays "0" unless the word or image radio is checked, matching the mapping
			// used on load.
			string WatermarkType="0";
			YourDomain=this.YourDomain.Text;
			RegisterNO=this.RegisterNO.Text;
			FileSize=this.FileSize.Text;
			FileType=this.FileType.Text;
			PhotoNews=this.PhotoNews.Text;
			FiltrationWord=this.FiltrationWord.Text;
			if (WordWatermark.Checked==true)
				WatermarkType="1";
			else if (ImgWatermark.Checked==true)
				WatermarkType="2";
			//===================值的赋值完成
			conn.open();
			// The row count decides between insert and update, so the table is treated as holding
			// one settings row.
			OleDbCommand sqlsetup = new OleDbCommand ("select count(*) from JF_Setup",conn.dbconn);
			int setupCount= (int)sqlsetup.ExecuteScalar();
			if (setupCount==0)//判断数据库中是否存在JF_Setup的值
			{
				#region	数据库中不存在JF_Setup的值，进行添加操作
				// OleDb binds these values by the order they are added, not by name. The Add calls
				// must follow the column order, and the twelfth value, added as @g_CharSet, fills
				// the @CharSet slot.
				String sqladd = "insert into JF_Setup(YourDomain,RegisterNO,FileSize,FileType,PhotoNews,FiltrationWord,RemoteImageSavePath,ReviewTemplet,WordWatermark,WatermarkType,NewsReviewTemplet,CharSet,SearchTime,PageWordCount)values(@YourDomain,@RegisterNO,@FileSize,@FileType,@PhotoNews,@FiltrationWord,@RemoteImageSavePath,@ReviewTemplet,@WordWatermark,@WatermarkType,@NewsReviewTemplet,@CharSet,@SearchTime,@PageWordCount)";
				OleDbCommand cmdadd =new OleDbCommand(sqladd,conn.dbconn);
				cmdadd.Parameters.Add("@YourDomain",YourDomain);
				cmdadd.Parameters.Add("@RegisterNO",RegisterNO);
				cmdadd.Parameters.Add("@FileSize",FileSize);
				cmdadd.Parameters.Add("@FileType",FileType);
				cmdadd.Parameters.Add("@PhotoNews",PhotoNews);
				cmdadd.Parameters.Add("@FiltrationWord",FiltrationWord);
				cmdadd.Parameters.Add("@RemoteImageSavePath",RemoteImageSavePath);
				cmdadd.Parameters.Add("@ReviewTemplet",ReviewTemplet);
				cmdadd.Parameters.Add("@WordWatermark",WatermarkWord);
				cmdadd.Parameters.Add("@WatermarkType",WatermarkType);
				cmdadd.Parameters.Add("@NewsReviewTemplet",NewsReviewTemplet);
				cmdadd.Parameters.Add("@g_CharSet",chars);
				cmdadd.Parameters.Add("@SearchTime",SearchTime);
				cmdadd.Parameters.Add("@PageWordCount",PageWordCount);
				cmdadd.ExecuteNonQuery();
				#endregion
			}
			else
			{
				#region 数据库中存在JF_Setup的值，进行修改操作
				try
				{
					// The update has no WHERE clause, so it rewrites every row in JF_Setup. As
					// with the insert, parameters are matched by position.
					String sqlupdate="update JF_Setup set YourDomain=@YourDomain,RegisterNO=@RegisterNO,FileSize=@FileSize,FileType=@FileType,PhotoNews=@PhotoNews,FiltrationWord=@FiltrationWord,RemoteImageSavePath=@RemoteImageSavePath,ReviewTemplet=@ReviewTemplet,WordWatermark=@WordWatermark,WatermarkType=@WatermarkType,NewsReviewTemplet=@NewsReviewTemplet,CharSet=@CharSet,SearchTime=@SearchTime,PageWordCount=@PageWordCount";
					OleDbCommand cmdupdate =new OleDbCommand(sqlupdate,conn.dbconn);
					cmdupdate.Parameters.Add("@YourDomain",YourDomain);
					cmdupdate.Parameters.Add("@RegisterNO",RegisterNO);
					cmdupdate.Parameters.Add("@FileSize",FileSize);
					cmdupdate.Parameters.Add("@FileType",FileType);
					cmdupdate.Parameters.Add("@PhotoNews",PhotoNews);
					cmdupdate.Parameters.Add("@FiltrationWord",FiltrationWord);
					cmdupdate.Parameters.Add("@RemoteImageSavePath",RemoteImageSavePath);
					cmdupdate.Parameters.Add("@ReviewTemplet",ReviewTemplet);
					cmdupdate.Parameters.Add("@WordWatermark",WatermarkWord);
					cmdupdate.Parameters.Add("@WatermarkType",WatermarkType);
					cmdupdate.Parameters.Add("@NewsReviewTemplet",NewsReviewTemplet);
					cmdupdate.Parameters.Add("@g_CharSet",chars);
					cmdupdate.Parameters.Add("@SearchTime",SearchTime);
					cmdupdate.Parameters.Add("@PageWordCount",PageWordCount);
					cmdupdate.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					inc.Err(ex);
				}
				#endregion
			}		
			// The alert is written after whichever branch ran, and it reloads the page so that
			// Page_Load shows the stored values again.
			Response.Write("<script>alert('修改成功! 点击确定返回');window.location.href='JF_Setup.aspx'</script>");			
			conn.close();
		}
	}
}
