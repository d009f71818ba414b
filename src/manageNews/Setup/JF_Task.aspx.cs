/*
 * Runs scheduled regeneration tasks each time this page is requested. Every JF_Task row whose
 * TaskTime equals the current hour triggers the actions named in its TaskType, matched by
 * lower-cased substring. These actions rebuild the site index, custom JS files, specials, news
 * pages, comments, and category index pages or subpages. Category lists are expanded to the
 * "parent,child" id form before use. The inc connection and the ProCreate instance are shared by
 * all tasks, and ProCreate is disposed at the end.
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
	/// JF_Task 的摘要说明。
	/// </summary>
	public class JF_Task : System.Web.UI.Page
	{
		/// <summary>
		/// This connection wrapper is shared by every task block and by UpIndex, and each block
		/// opens and closes it around its own queries.
		/// </summary>
		inc conn=new inc();
		ProCreate cd=new ProCreate();
		private void Page_Load(object sender, System.EventArgs e)
		{
			conn.open();
			String Action = Request.QueryString["Action"];
			String CategoryID=inc.FilterSql(Request.QueryString["CategoryID"],false,false);
			String CategoryName=Request.QueryString["CategoryName"];
			string tasktype="";
			string tasktime="";
			string taskcategory ="";
			OleDbDataAdapter  TaskAD = new OleDbDataAdapter ("select TaskType,TaskTime,TaskCategoryID from JF_Task",conn.dbconn);
			DataSet TaskSet = new DataSet();
			TaskAD.Fill(TaskSet);
			// The rows are checked in the order the adapter returns them, and several rows can
			// fire during the same request.
			for (int i=0;i<TaskSet.Tables[0].Rows.Count;i++)
			{
				tasktype=TaskSet.Tables[0].Rows[i]["TaskType"].ToString();
				tasktime=TaskSet.Tables[0].Rows[i]["TaskTime"].ToString();
				taskcategory =TaskSet.Tables[0].Rows[i]["TaskCategoryID"].ToString();
				// "HH" gives the 24-hour hour as two digits, for example "09" at 9 a.m. TaskTime
				// must be stored in that form to match, and a matching task runs on every request
				// made during that hour.
				if (DateTime.Now.ToString("HH")==tasktime)
				{
					//任务1刷新首页
					if (tasktype.ToLower().IndexOf("siteindex")!=-1)
						UpIndex();
					//任务2刷新自定义js
					if (tasktype.ToLower().IndexOf("privatejs")!=-1)
					{
						conn.open();
						OleDbCommand sqlpath = new OleDbCommand("select PrivateJSDirPath from JF_Setup",conn.dbconn);
						string phpath =  sqlpath.ExecuteScalar().ToString();
						OleDbCommand cmd = new OleDbCommand ("select JSFileName,JSContent from JF_PrivateJS",conn.dbconn);
						OleDbDataReader rs =cmd.ExecuteReader();
						while(rs.Read())
						{
							// The file path is the configured directory, a backslash, the JS name
							// and ".js". For example, "top" becomes "<dir>\top.js".
							string jsfile =phpath + "\\" + rs[0].ToString() + ".js";
							cd.CreatePrivateJS(jsfile,rs[1].ToString());
						}
						rs.Close();
						conn.close();
					}
					//任务3刷新专题
					if (tasktype.ToLower().IndexOf("subject")!=-1)
					{
						conn.open();
						OleDbCommand sqlsubject = new OleDbCommand("select SpecialtyNewsID from JF_SNews",conn.dbconn);
						OleDbDataReader rs =sqlsubject.ExecuteReader();
						while(rs.Read())
						{
							cd.CreateSpecialty(rs[0].ToString());
						}
						rs.Close();
						conn.close();
					}
					//任务4刷新新闻页面
					if (tasktype.ToLower().IndexOf("news")!=-1)
					{
						// TaskCategoryID is a comma-separated list of category ids.
						string[] split=taskcategory.Split(',');
						conn.open();
						for(int cidnum=0;cidnum<split.Length;cidnum++)
						{
							string cid=split[cidnum];
							OleDbCommand sqlpid = new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@CategoryID",conn.dbconn);
							sqlpid.Parameters.Add("@CategoryID",cid);
							// A parent of "0" marks a top-level category. Any other parent is
							// prefixed, as in "2,7", to form the CategoryID stored on news rows.
							if (sqlpid.ExecuteScalar().ToString()!="0")
								cid=sqlpid.ExecuteScalar().ToString()+","+cid;
							OleDbCommand sqlnews = new OleDbCommand("select NewsID from JF_News where isdel=false and auditing=true and CategoryID=@CategoryID",conn.dbconn);
							sqlnews.Parameters.Add("@CategoryID",cid);
							OleDbDataReader rsnews =sqlnews.ExecuteReader();
							while(rsnews.Read())
							{
								cd.CreateNews(rsnews[0].ToString());
							}
							rsnews.Close();
						}
						conn.close();
					}
					//任务4.5评论
					if (tasktype.ToLower().IndexOf("review")!=-1)
					{
						string[] split=taskcategory.Split(',');
						conn.open();
						for(int cidnum=0;cidnum<split.Length;cidnum++)
						{
							string cid=split[cidnum];
							OleDbCommand sqlpid = new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@CategoryID",conn.dbconn);
							sqlpid.Parameters.Add("@CategoryID",cid);
							if (sqlpid.ExecuteScalar().ToString()!="0")
								cid=sqlpid.ExecuteScalar().ToString()+","+cid;
							OleDbCommand sqlnews = new OleDbCommand("select NewsID from JF_News where isdel=false and auditing=true and CategoryID=@CategoryID",conn.dbconn);
							sqlnews.Parameters.Add("@CategoryID",cid);
							OleDbDataReader rsnews =sqlnews.ExecuteReader();
							while(rsnews.Read())
							{
								// For each audited, undeleted news item, both the comment page and
								// its comment JS are rebuilt.
								cd.AddReview(rsnews[0].ToString());
								cd.AddReviewJS(rsnews[0].ToString());
							}
							rsnews.Close();
						}
						conn.close();
					}
					//任务5刷新栏目首页
					if (tasktype.ToLower().IndexOf("indexcategory")!=-1)
					{
						string[] cid=taskcategory.Split(',');
						for(int cidnum=0;cidnum<cid.Length;cidnum++)
						{
							conn.open();
							OleDbCommand sqlpid = new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@CategoryID",conn.dbconn);
							sqlpid.Parameters.Add("@CategoryID",cid[cidnum]);
							if (sqlpid.ExecuteScalar().ToString()!="0")
								cid[cidnum]=sqlpid.ExecuteScalar().ToString()+","+cid[cidnum];
							conn.close();
						
							cd.GetCategoryPro(cid[cidnum],1);
						}
					}
					//任务6刷新栏目页
					if (tasktype.ToLower().IndexOf("subcategory")!=-1)
					{
						string[] cid=taskcategory.Split(',');
						for(int cidnum=0;cidnum<cid.Length;cidnum++)
						{
							conn.open();
							OleDbCommand sqlpid = new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@CategoryID",conn.dbconn);
							sqlpid.Parameters.Add("@CategoryID",cid[cidnum]);
							if (sqlpid.ExecuteScalar().ToString()!="0")
								cid[cidnum]=sqlpid.ExecuteScalar().ToString()+","+cid[cidnum];
							conn.close();
							// Mode 2 rebuilds the category subpages, while mode 1 above rebuilds
							// the category index page.
							cd.GetCategoryPro(cid[cidnum],2);
						}
					}
				}
			}
			cd.Dispose();
			conn.close();
		}
		/// <summary>
		/// 更新首页函数
		/// </summary>
		private void UpIndex()
		{
			try
			{
				conn.open();
				OleDbCommand sqlindex =new OleDbCommand("select IndexPath,IndexTemplet from JF_Index",conn.dbconn);
				OleDbDataReader Rsindex = sqlindex.ExecuteReader();
				if (Rsindex.Read())
				{
					cd.CreateIndex(Rsindex[0].ToString(),Rsindex[1].ToString());
				}
				cd.Dispose();
				Rsindex.Close();
				conn.close();
			}
			catch(Exception err)
			{
				inc.Err(err);
			}
		}
		/// <summary>
		/// 更新栏目函数
		/// </summary>
		/// <param name="Action">动作</param>
		/// <param name="CategoryID">栏目ID</param>
		private void UpPage(string Action,string CategoryID)
		{
			switch(Action)
			{
				case "UpCatIndex"://刷新栏目首页
				{
					cd.GetCategoryPro(CategoryID,1);
					break;	
				}
				case "UpCatSub"://刷新栏目分页
				{
					cd.GetCategoryPro(CategoryID,2);
					break;	
				}
				case "UpCatAll"://刷新栏目全部
				{
					cd.GetCategoryPro(CategoryID,3);
					break;	
				}
			}//switch_End
			cd.Dispose();	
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
