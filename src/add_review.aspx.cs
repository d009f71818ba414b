/*
 * Takes a reader's comment posted from a news page, stores it, and has ProCreate rebuild that
 * item's comment page and comment script. ProcessRequest runs first on every request and reads the
 * site's CharSet setting. Page_Load then filters the name and text, inserts a JF_Review row with
 * the client address and the current time, and triggers the rebuild. Last, it answers with a
 * script that alerts and goes back to the referring page.
 */
using System;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// add_review 的摘要说明：新闻页评论表单的提交目标。
	/// </summary>
	public class add_review : System.Web.UI.Page
	{
		protected inc conn=new inc();
		//表单来自按 JF_Setup.CharSet 编码生成的新闻页，须在读取表单之前设定其编码
		public override void ProcessRequest(System.Web.HttpContext context)
		{
			conn.open();
			context.Request.ContentEncoding=System.Text.Encoding.GetEncoding(new OleDbCommand("select CharSet from JF_Setup",conn.dbconn).ExecuteScalar().ToString());
			conn.close();
			base.ProcessRequest(context);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			string NewsID=inc.FilterSql(Request.Form["NewsID"],true,true);
			ProCreate myProCreate=new ProCreate();
			//过滤非法字符
			string ReviewName=myProCreate.FilterReview(Request.Form["ReviewName"]);
			string ReviewContent=myProCreate.FilterReview(Request.Form["ReviewContent"]);

			conn.open();
			OleDbCommand SQLcmd=new OleDbCommand("insert into JF_Review(NewsID,ReviewName,ReviewContent,FromIP,InputDate)values(@NewsID,@ReviewName,@ReviewContent,@FromIP,@InputDate)",conn.dbconn);
			SQLcmd.Parameters.Add("@NewsID",NewsID);
			SQLcmd.Parameters.Add("@ReviewName",ReviewName);
			SQLcmd.Parameters.Add("@ReviewContent",ReviewContent);
			SQLcmd.Parameters.Add("@FromIP",Request.UserHostAddress);
			// InputDate is stored as the server's culture text for the current time, not as a
			// DateTime value.
			SQLcmd.Parameters.Add("@InputDate",System.DateTime.Now.ToString());
			SQLcmd.ExecuteNonQuery();
			conn.close();

			//重新生成评论页和评论脚本
			myProCreate.AddReview(NewsID);
			myProCreate.AddReviewJS(NewsID);
			myProCreate.Dispose();

			Response.Write("<script>alert('评论发表成功! 点击确定返回');window.location.href=document.referrer;</script>");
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
