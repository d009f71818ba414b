/*
 * Counts one view of a news item. Each request adds one to that item's Click column. When otype is
 * show, the page also reads the new count back and writes it as a document.write statement, so a
 * script tag pointing at this page displays the count.
 */
using System;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// Click 的摘要说明：新闻点击计数。
	/// </summary>
	public class Click : System.Web.UI.Page
	{
		protected inc conn=new inc();
		private void Page_Load(object sender, System.EventArgs e)
		{
			string NewsID=inc.FilterSql(Request["NewsID"],true,true);

			conn.open();
			OleDbCommand SQLcmd=new OleDbCommand("update JF_News set Click=Click+1 where NewsID=@NewsID",conn.dbconn);
			SQLcmd.Parameters.Add("@NewsID",NewsID);
			SQLcmd.ExecuteNonQuery();
			// The count is read after the update, so the number shown already includes this hit.
			if(Request["otype"]=="show")
			{
				OleDbCommand SQLcmd2=new OleDbCommand("select Click from JF_News where NewsID=@NewsID",conn.dbconn);
				SQLcmd2.Parameters.Add("@NewsID",NewsID);
				Response.Write("document.write('"+SQLcmd2.ExecuteScalar()+"');");
			}
			conn.close();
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
