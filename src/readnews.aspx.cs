/*
 * Gives a news page its next or previous item in a category, counting only audited, undeleted
 * items. The query takes the nearest NewsID above the current one, or the nearest below it when
 * OType is prev. The target URL is ObjUrl for title-only news; otherwise it is built from the
 * category's domain, the item's date path and file name, and the category's file extension. With
 * ShowTitle=true the result is written as a document.write link; otherwise the browser is
 * redirected to it by script.
 */
using System;
using System.Web.UI;
using System.Data.OleDb;

namespace PrideRix.Net
{
	/// <summary>
	/// readnews 的摘要说明：新闻页的上一篇、下一篇。
	/// </summary>
	public class readnews : System.Web.UI.Page
	{
		protected inc conn=new inc();
		private void Page_Load(object sender, System.EventArgs e)
		{
			string CategoryID=inc.FilterSql(Request["CategoryID"],false,true);
			string NewsID=inc.FilterSql(Request["NewsID"],true,true);
			string OType=Request["OType"];
			string ShowTitle=Request["ShowTitle"];

			string mysql="select top 1 Title,DatePath,FileName,TitleNews,ObjUrl from JF_News where CategoryID=@CategoryID and auditing=true and isDel=false and NewsID>@NewsID order by NewsID";
			string NoneText="已经是最后一篇了";
			if(OType=="prev")
			{
				mysql="select top 1 Title,DatePath,FileName,TitleNews,ObjUrl from JF_News where CategoryID=@CategoryID and auditing=true and isDel=false and NewsID<@NewsID order by NewsID desc";
				NoneText="已经是第一篇了";
			}

			conn.open();
			OleDbCommand SQLcmd=new OleDbCommand(mysql,conn.dbconn);
			SQLcmd.Parameters.Add("@CategoryID",CategoryID);
			SQLcmd.Parameters.Add("@NewsID",NewsID);
			OleDbDataReader SQLreader=SQLcmd.ExecuteReader();
			if(!SQLreader.Read())
			{
				SQLreader.Close();
				conn.close();
				if(ShowTitle=="true")
					Response.Write("document.write('"+NoneText+"');");
				else
					Response.Write("<script>alert('"+NoneText+"');history.back();</script>");
				return;
			}
			string Title=SQLreader["Title"].ToString();
			string TrueUrl=SQLreader["ObjUrl"].ToString();
			if(!Convert.ToBoolean(SQLreader["TitleNews"].ToString()))
			{
				// CategoryID may be a comma-separated list, and only its last ID is used for the
				// category lookup: 3,12 looks up category 12.
				string[] oCat=CategoryID.Split(',');
				OleDbCommand cmdCate=new OleDbCommand("select CategoryDomain,FileExt from JF_Category where CategoryID=@CategoryID",conn.dbconn);
				cmdCate.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
				OleDbDataReader drCate=cmdCate.ExecuteReader();
				// With no category row, TrueUrl keeps the ObjUrl value read above.
				if(drCate.Read())
					TrueUrl=drCate["CategoryDomain"].ToString() + SQLreader["DatePath"] + "/" + SQLreader["FileName"] + "." + drCate["FileExt"];
				drCate.Close();
			}
			SQLreader.Close();
			conn.close();

			if(ShowTitle=="true")
				Response.Write("document.write('"+JsString("<a href='"+TrueUrl+"'>"+Title+"</a>")+"');");
			else
				Response.Write("<script>window.location.href='"+JsString(TrueUrl)+"'</script>");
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
