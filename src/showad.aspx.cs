/*
 * Chooses one enabled, unexpired advert of a category at random, weighted by SProportion, and
 * builds its HTML into AdsCode for the page markup. The showing is logged in JF_AdsLog. When
 * ShowFiltrationIP is set, a showing is logged only if this IP's last logged showing of that
 * advert is at least ShowTime minutes old. When ShowState is set and the logged showings reach
 * ShowCount, the advert is switched off. Flash adverts are embedded directly; text and image
 * adverts link through url.aspx with the advert ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// showad 的摘要说明。
	/// </summary>
	public class showad : System.Web.UI.Page
	{
		inc conn = new inc();
		public string AdsCode;
		private void Page_Load(object sender, System.EventArgs e)
		{
			string AdsCategoryID = inc.FilterSql(Request["AdsCategoryID"],true,true);
			string AccessIP = Request.UserHostAddress;
			// AccessTime is stored as server-culture text, while the @Now used to test Arranged is
			// passed as a DateTime.
			string AccessTime = System.DateTime.Now.ToString();

			conn.open();
			//已启用且未到期的广告
			OleDbCommand SQLcmd = new OleDbCommand("select * from JF_Ads where AdsCategoryID=@AdsCategoryID and AdsState=true and (Arranged is null or Arranged>@Now)", conn.dbconn);
			SQLcmd.Parameters.Add("@AdsCategoryID",AdsCategoryID);
			SQLcmd.Parameters.Add("@Now",System.DateTime.Now);
			OleDbDataAdapter adapter = new OleDbDataAdapter(SQLcmd);
			DataSet ds = new DataSet();
			adapter.Fill(ds);

			//按显示比例选取
			int Total=0;
			foreach(DataRow row in ds.Tables[0].Rows)
				Total+=Convert.ToInt32(row["SProportion"]);
			// With no rows, or weights that sum to zero or less, nothing is chosen and AdsCode
			// stays null.
			if(Total<=0)
			{
				conn.close();
				return;
			}
			// Example with weights 2, 3 and 5 (Total 10): a Pick of 0–1 takes the first row, 2–4
			// the second and 5–9 the third. For Pick 3, the steps are 3−2=1, then 1−3=−2, which
			// lands on the second row.
			int Pick = new Random().Next(Total);
			DataRow ad = null;
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				Pick-=Convert.ToInt32(row["SProportion"]);
				if(Pick<0)
				{
					ad = row;
					break;
				}
			}
			string AdsID = ad["AdsID"].ToString();

			//记录显示
			if(Convert.ToBoolean(ad["ShowFiltrationIP"]))
			{
				// With no earlier row, Convert.ToDateTime(null) gives DateTime.MinValue, so the
				// gap is huge and the showing is logged. Any failure inside this check also falls
				// back to logging the showing.
				try
				{
					OleDbCommand SQLcmd2 = new OleDbCommand("select top 1 AccessTime from JF_AdsLog where AdsID=@AdsID and AccessIP=@AccessIP order by AccessTime desc", conn.dbconn);
					SQLcmd2.Parameters.Add("@AdsID",AdsID);
					SQLcmd2.Parameters.Add("@AccessIP",AccessIP);
					TimeSpan TimeSpan = System.DateTime.Now - Convert.ToDateTime(SQLcmd2.ExecuteScalar());
					if(TimeSpan.TotalMinutes>=Convert.ToInt32(ad["ShowTime"]))AddLog(AdsID,AdsCategoryID,AccessTime,AccessIP);
				}
				catch
				{
					AddLog(AdsID,AdsCategoryID,AccessTime,AccessIP);
				}
			}
			else
			{
				AddLog(AdsID,AdsCategoryID,AccessTime,AccessIP);
			}

			//显示次数已满则停止
			if(Convert.ToBoolean(ad["ShowState"]))
			{
				OleDbCommand SQLcmd3 = new OleDbCommand("select count(aid) from JF_AdsLog where optype='access' and AdsID=@AdsID", conn.dbconn);
				SQLcmd3.Parameters.Add("@AdsID",AdsID);
				// All logged showings of this advert are counted, across every IP and time.
				if((int)SQLcmd3.ExecuteScalar()>=Convert.ToInt32(ad["ShowCount"]))
				{
					OleDbCommand SQLcmd4 = new OleDbCommand("update JF_Ads set AdsState=false where AdsID=@AdsID", conn.dbconn);
					SQLcmd4.Parameters.Add("@AdsID",AdsID);
					SQLcmd4.ExecuteNonQuery();
				}
			}
			conn.close();

			//按类型输出广告
			string Link = "url.aspx?AdsID="+AdsID;
			string Media = HttpUtility.HtmlAttributeEncode(ad["MediaUrl"].ToString());
			string Size = " width=\""+HttpUtility.HtmlAttributeEncode(ad["Width"].ToString())+"\" height=\""+HttpUtility.HtmlAttributeEncode(ad["Height"].ToString())+"\"";
			switch(ad["AdsType"].ToString())
			{
				case "flash":
					AdsCode="<embed src=\""+Media+"\""+Size+" type=\"application/x-shockwave-flash\"></embed>";
					break;
				case "text":
					AdsCode="<a href=\""+Link+"\" target=\"_blank\">"+HttpUtility.HtmlEncode(ad["AdsName"].ToString())+"</a>";
					break;
				default:
					AdsCode="<a href=\""+Link+"\" target=\"_blank\"><img src=\""+Media+"\""+Size+" border=\"0\" alt=\""+HttpUtility.HtmlAttributeEncode(ad["AdsName"].ToString())+"\"></a>";
					break;
			}
		}

		//插入记录
		private void AddLog(string AdsID,string AdsCategoryID,string AccessTime,string AccessIP)
		{
			OleDbCommand SQLcmd = new OleDbCommand("insert into JF_AdsLog(AdsID,AdsCategoryID,AccessTime,AccessIP,OPType)values(@AdsID,@AdsCategoryID,@AccessTime,@AccessIP,'access')", conn.dbconn);
			SQLcmd.Parameters.Add("@AdsID",AdsID);
			SQLcmd.Parameters.Add("@AdsCategoryID",AdsCategoryID);
			SQLcmd.Parameters.Add("@AccessTime",AccessTime);
			SQLcmd.Parameters.Add("@AccessIP",AccessIP);
			SQLcmd.ExecuteNonQuery();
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
