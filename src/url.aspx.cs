/*
 * Records a click on an ad and then sends the browser to the ad's target address. Page_Load reads
 * the ad row through the shared inc connection. It may then mark the ad inactive once its logged
 * clicks reach the stored limit, and it logs the click through AddLog unless IP filtering finds a
 * recent click from the same address. Last, it writes a script redirect whose URL passes through
 * JsString.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// url 的摘要说明。
	/// </summary>
	public class url : System.Web.UI.Page
	{
		inc conn = new inc();
		private void Page_Load(object sender, System.EventArgs e)
		{
			string AdsID = inc.FilterSql(Request["AdsID"],true,true);
			string ObjUrl;
			string ClickIP = Request.UserHostAddress;
			string AdsCategoryID;
			string ClickTime = System.DateTime.Now.ToString();
			bool AdsState,ClickFiltrationIP;
			int ClickCount=0;
			int ClickTime2=0;

			conn.open();
			OleDbCommand SQLcmd = new OleDbCommand("select ObjUrl,ClickState,ClickCount,ClickFiltrationIP,ClickTime,AdsCategoryID from JF_Ads where AdsID=@AdsID and AdsState=true", conn.dbconn);
			SQLcmd.Parameters.Add("@AdsID",AdsID);
			OleDbDataReader SQLreader = SQLcmd.ExecuteReader();
			if (SQLreader.Read())
			{
				// AdsState is taken from column 1, ClickState, not from the AdsState column, which
				// the query already restricts to true.
				AdsState = SQLreader.GetBoolean(1);
				ObjUrl = SQLreader["ObjUrl"].ToString();
				ClickCount = (int)SQLreader["ClickCount"]; //点击有效次数
				ClickFiltrationIP = SQLreader.GetBoolean(3);
				ClickTime2 = (int)SQLreader["ClickTime"];
				AdsCategoryID = SQLreader["AdsCategoryID"].ToString();
			}
			else
			{
				SQLreader.Close();
				conn.close();
				// With no active ad matching AdsID, the response stays empty and nothing is
				// logged.
				return;
			}
			SQLreader.Close();

			//判断并做出相应处理
			if (AdsState)
			{
				OleDbCommand SQLcmd2 = new OleDbCommand("select count(aid) from JF_AdsLog where optype='click' and AdsID=@AdsID", conn.dbconn);
				SQLcmd2.Parameters.Add("@AdsID",AdsID);
				// The count is taken before this click is logged, so with ClickCount 100 and 100
				// logged clicks the ad is disabled, yet this click is still recorded and
				// redirected.
				if((int)SQLcmd2.ExecuteScalar()>=ClickCount)
				{
					OleDbCommand SQLcmd3 = new OleDbCommand("update JF_Ads set AdsState=false where AdsID=@AdsID", conn.dbconn); 
					SQLcmd3.Parameters.Add("@AdsID",AdsID);
					SQLcmd3.ExecuteNonQuery();
				}
			}

			//插入新纪录
			/*执体过程
			1.判断IP地址是否存在，不存在则添加
			  如果存在
			2.判断是或否重复点击
			3.是，判断时间间隔是或否符合条件
			*/
			if(ClickFiltrationIP)
			{
				try
				{
					OleDbCommand SQLcmd4 = new OleDbCommand("select top 1 CLickTime from JF_AdsLog where AdsID=@AdsID and ClickIP=@ClickIP order by ClickTime desc", conn.dbconn);
					SQLcmd4.Parameters.Add("@AdsID",AdsID);
					SQLcmd4.Parameters.Add("@ClickIP",ClickIP);
					// With no earlier click from this IP, ExecuteScalar returns null, which
					// Convert.ToDateTime turns into DateTime.MinValue, so the interval is huge and
					// the click is logged.
					TimeSpan TimeSpan = System.DateTime.Now - Convert.ToDateTime(SQLcmd4.ExecuteScalar());
					// ClickTime2 is a gap in minutes: with 30 and a last click 10 minutes ago,
					// nothing is logged, though the redirect still happens.
					if(TimeSpan.TotalMinutes>=ClickTime2)AddLog(AdsID,AdsCategoryID,ClickTime,ClickIP);
				}
				catch
				{
					// Any failure in the lookup or the date conversion falls back to logging the
					// click.
					AddLog(AdsID,AdsCategoryID,ClickTime,ClickIP);
				}
				
			}
			else
			{
				 AddLog(AdsID,AdsCategoryID,ClickTime,ClickIP);
			}

			conn.close();

			//跳转到目标页
			Response.Write("<script>window.location.href='"+JsString(ObjUrl)+"'</script>");
		}

		//转义为脚本字符串内容
		private static string JsString(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				if (c=='\\' || c=='\'' || c=='"' || c=='<' || c=='>' || c=='&' || c<' ' || c=='\u2028' || c=='\u2029')
					sb.AppendFormat("\\u{0:x4}", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		//插入记录
		private void AddLog(string AdsID,string AdsCategoryID,string ClickTime,string ClickIP)
		{
			// OPType 'click' matches the filter of the count query in Page_Load, so every row
			// added here counts toward ClickCount.
			OleDbCommand SQLcmd = new OleDbCommand("insert into JF_AdsLog(AdsID,AdsCategoryID,ClickTime,ClickIP,OPType)values(@AdsID,@AdsCategoryID,@ClickTime,@ClickIP,'click')", conn.dbconn);
			SQLcmd.Parameters.Add("@AdsID",AdsID);
			SQLcmd.Parameters.Add("@AdsCategoryID",AdsCategoryID);
			SQLcmd.Parameters.Add("@ClickTime",ClickTime);
			SQLcmd.Parameters.Add("@ClickIP",ClickIP);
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
