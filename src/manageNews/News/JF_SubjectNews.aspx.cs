/*
 * Lists, page by page, the JF_News rows whose comma-separated SpecialtyNewsID text contains the
 * topic id from the query string, and removes selected news from that topic. n_exe_Click rewrites
 * each selected row's id list without the topic id, then regenerates the topic once through
 * ProCreate.CreateSpecialty. The permission check in Page_Load runs on every request, postbacks
 * included.
 */
namespace PrideRix.Net.manageNews.News
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using Wuqi.Webdiyer;
	using System.Text.RegularExpressions;
	
	public class JF_SubjectNews : System.Web.UI.Page
	{

		inc conn=new inc();

	
		protected Repeater list_news;

		protected Button n_exe;

		protected  AspNetPager pager;

		protected HtmlForm Form1;

		public string SpecialtyNewsID;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		

		   inc.ChkPermission("subject|news");	
		   n_exe.Attributes["onclick"]="javascript:return Del();";	
		   SpecialtyNewsID=inc.FilterSql(Request["SpecialtyNewsID"],true,false);
		   if(!Page.IsPostBack)BindData();
		}
		
		private void BindData()
		{
		   conn.open();
		   // Ids are stored as text with a leading comma, such as ,3,7,12. The pattern %,7,%
		   // matches 7 in the middle and %,7 matches it at the end, while neither matches 17.
		   OleDbCommand cntcomm=new OleDbCommand("select count(NewsID) from JF_News where SpecialtyNewsID like @SpecialtyNewsID or SpecialtyNewsID like @LastSpecialtyNewsID",conn.dbconn);
		   // OleDb binds parameters by position, so the Add order has to follow the order of the
		   // placeholders in the SQL.
		   cntcomm.Parameters.Add("@SpecialtyNewsID","%,"+SpecialtyNewsID+",%");
		   cntcomm.Parameters.Add("@LastSpecialtyNewsID","%,"+SpecialtyNewsID);
		   pager.RecordCount=(int)cntcomm.ExecuteScalar();
		   OleDbCommand mycomm=new OleDbCommand("select Title,InputDate,CategoryID,NewsID,Auditing,DatePath,FileName,TitleColor,(select count(newsid) from JF_Review b where a.NewsID=b.NewsID) as ReviewCount from JF_News a where (SpecialtyNewsID like @SpecialtyNewsID or SpecialtyNewsID like @LastSpecialtyNewsID) order by NewsID desc",conn.dbconn);
		   mycomm.Parameters.Add("@SpecialtyNewsID","%,"+SpecialtyNewsID+",%");
		   mycomm.Parameters.Add("@LastSpecialtyNewsID","%,"+SpecialtyNewsID);
		   OleDbDataAdapter myda=new OleDbDataAdapter(mycomm);
		   DataSet ds=new DataSet();
		   // Keeps only the current page: start record PageSize*(CurrentPageIndex-1), so page 2
		   // with size 15 starts at row 15.
		   myda.Fill(ds,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"tab");

		   list_news.DataSource=ds.Tables["tab"];
		   list_news.DataBind();
		   
		   pager.CustomInfoText="记录总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString()+"</b></font>";
		   pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString()+"</b></font>";
		   pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString()+"</b></font>";
		   
		   conn.close();
		}

		private void pager_PageChanged(object src, PageChangedEventArgs e)
		{
		   pager.CurrentPageIndex =e.NewPageIndex;
		   BindData();
		}
		
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
		   this.n_exe.Click+= new System.EventHandler(this.n_exe_Click);
		   this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
		   this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		private void n_exe_Click(object sender, EventArgs e)
		{
		  try
		  {
		 	string id=Request.Form["delid"];
			if(id==null)return;
			string[] arrayid=Regex.Split(id, ",");
			ProCreate cc=new ProCreate();
		 
			conn.open();
		
			for(int i=0;i<arrayid.Length;i++)
			{
				//取SpecialtyNewsID
				OleDbCommand cmd=new OleDbCommand("select SpecialtyNewsID from JF_News where NewsID=@NewsID",conn.dbconn);
				cmd.Parameters.Add("@NewsID",arrayid[i]);
				// A missing row or NULL value becomes an empty string, which splits to one empty
				// element and leaves the new list empty.
				string ArraySpecialtyNewsID=Convert.ToString(cmd.ExecuteScalar());
				
				string[] ListSpecialtyNewsID=ArraySpecialtyNewsID.Split(',');
				string NewSpecialtyNewsID="";
				// Starts at 1 to skip the empty element before the leading comma and keeps every
				// other id: ,3,7,12 with topic 7 becomes ,3,12.
				for(int j=1;j<ListSpecialtyNewsID.Length;j++)
	 				if(ListSpecialtyNewsID[j]!=SpecialtyNewsID)
						NewSpecialtyNewsID=NewSpecialtyNewsID+","+ListSpecialtyNewsID[j];
				
				//重新更新SpecialtyNewsID
				OleDbCommand comm=new OleDbCommand("update JF_News set SpecialtyNewsID=@SpecialtyNewsID where NewsID=@NewsID",conn.dbconn);
				comm.Parameters.Add("@SpecialtyNewsID",NewSpecialtyNewsID);
				comm.Parameters.Add("@NewsID",arrayid[i]);
				comm.ExecuteNonQuery();
			}
	   
			conn.close();
		 
		   // Regenerated once, after every selected row is updated and the connection is closed.
		   cc.CreateSpecialty(SpecialtyNewsID);
		   cc.Dispose();
		   
		   Response.Write("<script>window.location.href='JF_SubjectNews.aspx?SpecialtyNewsID="+SpecialtyNewsID+"';</script>");
		  }
		  catch(Exception err)
		  {
		     // Any failure closes the connection and passes the exception to inc.Err; rows already
		     // updated stay updated.
		     conn.close();
		     inc.Err(err);
		  }
		}
	}
}
