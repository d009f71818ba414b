/*
 * Fetches a list page described by a gather rule in JF_GetNews, extracts article titles and links
 * with the rule's regular expressions, and shows them for selection. On submit, it fetches each
 * chosen article, extracts title, author, source and content, and inserts rows into JF_News.
 * Page_Load reads gid on every request, so n_input_Click works on the same rule. Links found in
 * pages are made absolute by chkurl from the list URL's folder and domain. inc.PlasesWait is
 * switched on before each long fetch and off at the end.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace PrideRix.Net.manageNews.News
{
	/// <summary>
	/// JF_GetListNews 的摘要说明。
	/// </summary>
	public class JF_GetListNews : System.Web.UI.Page
	{	
		protected inc conn=new inc();
		protected System.Web.UI.WebControls.Repeater list_news;
		protected System.Web.UI.WebControls.DropDownList category;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Repeater list_getnews;
		protected System.Web.UI.WebControls.Button n_input;
		/// <summary>
		/// Set before the IsPostBack check so it is also available in n_input_Click.
		/// </summary>
		public string gid;	

		private void Page_Load(object sender, System.EventArgs e)
		{			
			inc.ChkPermission("gather|get");	
			gid=inc.FilterSql(Request.QueryString["gid"],true,true);		
			if(!this.IsPostBack)
			{
				conn.open();
				string ListUrl,g_Url,Source,DomainUrlb,p_listurl,nextpagepatten;
				int g_count=10;
				OleDbCommand getcom=new OleDbCommand("select ListUrl,g_Url,GetCount,NextPage from JF_GetNews where gid=@gid",conn.dbconn);
				getcom.Parameters.Add("@gid",gid);	
				OleDbDataReader readerr=getcom.ExecuteReader();

				if(readerr.Read())
				{
					ListUrl=readerr["ListUrl"].ToString();
					g_Url=readerr["g_Url"].ToString();
					// The key "getcount" differs in case from the selected GetCount; the OleDb
					// reader's name lookup falls back to a case-insensitive match.
					g_count=(int)readerr["getcount"];
					nextpagepatten=readerr["NextPage"].ToString();					
				}				
				else
				{
					conn.close();
					// With no matching rule, the user is sent to the error page with the current
					// URL encoded as err_url.
					Response.Redirect("../include/error.aspx?err_depict=新闻采集规则不存在&err_code=&err_url="+this.Server.UrlEncode(this.Request.RawUrl)+"");
					return;
				}
				readerr.Close();
				conn.close();
				inc.PlasesWait(true,"正在获取数据, 请稍等...");


				if(ListUrl.LastIndexOf("/")<8)
				{
					p_listurl=ListUrl;
				}
				else
				{
					p_listurl=ListUrl.Substring(0,ListUrl.Length-(ListUrl.Length-ListUrl.LastIndexOf("/")));
				}

				try
				{
					DomainUrlb=ListUrl.Substring(0,ListUrl.IndexOf("/",8));
				}
				catch
				{
					DomainUrlb=ListUrl;
				}

				//载入源程序
				Source=inc.GetSource(ListUrl);
				
				//下一页
				string NextPageUrl;
				// Pipe-separated list of pages to read, starting with the list page itself.
				string NextPageUrlList=ListUrl+"|";
				Regex regUrlnext=new Regex(nextpagepatten,RegexOptions.IgnoreCase|RegexOptions.Compiled);
				Match matnext;
				for(matnext=regUrlnext.Match(Source);matnext.Success;matnext=matnext.NextMatch())
				{
					NextPageUrl=chkurl(matnext.Groups["nextpage"].ToString(),p_listurl,DomainUrlb);							
					// The test looks for the raw link text anywhere in the list string, so a link
					// already present, or contained in an entry, is not added again.
					if(NextPageUrlList.IndexOf(matnext.Groups["nextpage"].ToString())==-1)
					{
						NextPageUrlList=NextPageUrlList+NextPageUrl+"|";
					}
				}

				// The list ends with '|', so the last element is empty; the loop below stops at
				// Length-1 to skip it.
				string[] NextPageUrls=NextPageUrlList.Split('|');
				int j=1;
				DataTable dt=new DataTable();
				dt.Columns.Add("Title",typeof(string));
				dt.Columns.Add("Url",typeof(string));

				for(int i=0;i<NextPageUrls.Length-1&&dt.Rows.Count<g_count;i++)
				{
					//载入源程序
					Source=inc.GetSource(NextPageUrls[i]);

					//标题链接
					string strUrl,strTitle;
					Regex regUrl=new Regex(g_Url,RegexOptions.IgnoreCase|RegexOptions.Compiled);
					for(Match mat=regUrl.Match(Source);mat.Success;mat=mat.NextMatch())
					{
						strUrl=mat.Groups["href"].ToString();
						strTitle=mat.Groups["title"].ToString();
						strUrl=chkurl(strUrl,p_listurl,DomainUrlb);
					
						DataRow dr=dt.NewRow();
						dr[0]=strTitle;
						dr[1]=strUrl;
						dt.Rows.Add(dr);

						// j counts rows across all pages. When it reaches g_count the inner loop
						// breaks and the outer condition ends the page loop; with g_count 10, the
						// tenth row stops both.
						if(j>=g_count)
						{				
							break;	
						}	
					
						j++;
					}

				}
				list_getnews.DataSource=dt;
				list_getnews.DataBind();
				dt.Clear();
				inc.PlasesWait(false,"");
			}
		}

		private void n_input_Click(object sender, System.EventArgs e)
		{
			// Several form fields named "url" arrive as one comma-joined string; null means
			// nothing was selected, and only the wait message is cleared.
			string saveurl=Request.Form["url"];		
			if(saveurl==null)
			{
				inc.PlasesWait(false,"");
			}
			else
			{
				string[] curl=System.Text.RegularExpressions.Regex.Split(saveurl,",");
				conn.open();			
				OleDbCommand getcom=new OleDbCommand("select g_Content,g_Title,g_Author,g_Source,CategoryID,FolderID,isover,g_Audit from JF_GetNews where gid=@gid",conn.dbconn);
				getcom.Parameters.Add("@gid",this.gid);
				OleDbDataReader readerr=getcom.ExecuteReader();
				string g_title,g_author,g_content,g_source,cid,fid,WebUrl,FolderPath;
				FolderPath="";
				WebUrl="";				
				bool isover=true,g_audit=true;

				if(readerr.Read())
				{
					g_title=readerr["g_Title"].ToString();
					g_author=readerr["g_Author"].ToString();
					g_content=readerr["g_Content"].ToString();
					g_source=readerr["g_Source"].ToString();
					cid=readerr["CategoryID"].ToString();
					fid=readerr["FolderID"].ToString();
					// Ordinals 6 and 7 are isover and g_Audit in the select list.
					isover=readerr.GetBoolean(6);
					g_audit=readerr.GetBoolean(7);
				}
				else
				{
					conn.close();
					Response.Redirect("../include/error.aspx?err_depict=新闻采集规则不存在&err_code=&err_url="+this.Server.UrlEncode(this.Request.RawUrl)+"");
					return;
				}
				readerr.Close();
			
				// With a FolderID, FolderPath and WebUrl come from JF_FileManage; otherwise both
				// stay empty when passed to SaveRemoteImg.
				if(fid.Length>=1)
				{
					OleDbCommand folder_com=new OleDbCommand("select FolderPath,WebUrl from JF_FileManage where Fid=@FolderID",conn.dbconn);
					folder_com.Parameters.Add("@FolderID",fid);
					OleDbDataReader fm_reader=folder_com.ExecuteReader();
					if(fm_reader.Read())
					{
						FolderPath=fm_reader[0].ToString();
						WebUrl=fm_reader[1].ToString();	
					}
					fm_reader.Close();	
				}				

				String DateandTime=System.DateTime.Now.ToString();
				string DatePath,Filename,path,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,CategoryNavigation,NewsNavigation,PageSize,CategoryDir,CategoryDomain;
				string CategorySet=null;
				string PageFloder=null;
				string FileDateType="1";
				string FileNameType="1";
				// CategoryID may be a comma-separated list; only its last element is looked up
				// here, while the whole cid string is stored with each news row.
				string[] cv=System.Text.RegularExpressions.Regex.Split(cid,",");
				string sql="select CategoryPath,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet,PageSize,CategoryDir,CategoryDomain,CategorySet,NewsNavigation,NewsTemplet,FileExt,CategoryNavigation from JF_Category where CategoryID=@CategoryID";								
				OleDbCommand commm=new OleDbCommand(sql,conn.dbconn);  
				commm.Parameters.Add("@CategoryID",cv[cv.Length-1]);
				OleDbDataReader readerrr=commm.ExecuteReader();

				if(readerrr.Read())
				{
					// Elements 0 and 2 to 7 are used, so CategorySet needs at least eight
					// '|'-separated parts or indexing throws.
					string[] CategorySet1=readerrr[8].ToString().Split('|');
					CategoryDomain=CategorySet1[0];
					CategoryIndexTemplet=CategorySet1[2];
					CategorySubPageTemplet=CategorySet1[3];
					PageFloder=CategorySet1[4];
					CategorySet=CategorySet1[5];
					FileDateType=CategorySet1[6];	
					FileNameType=CategorySet1[7];
					path=readerrr[0].ToString();
					CategoryDir=readerrr["CategoryDir"].ToString();
					NewsNavigation=readerrr["NewsNavigation"].ToString();
					NewsTemplet=readerrr["NewsTemplet"].ToString();
					FileExt=readerrr["FileExt"].ToString();	
					CategoryNavigation=readerrr["CategoryNavigation"].ToString();
				}
				else
				{
					conn.close();
					Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url="+this.Server.UrlEncode(this.Request.RawUrl)+"");
					return;
				}
				readerrr.Close();
				inc.PlasesWait(true,"正在录入数据, 请稍等...");	

				//生成日期目录
				if(FileDateType=="1") // 在文件名  前 加日期
				{
					// FileDateType "1" gives PageFloder followed by the yyyyMMdd date; any other
					// value gives the date followed by PageFloder.
					DatePath=PageFloder+System.Convert.ToDateTime(DateandTime).ToString("yyyyMMdd");    
				}
				else
				{
					DatePath=System.Convert.ToDateTime(DateandTime).ToString("yyyyMMdd")+PageFloder;
				}


				//文件名
				if(FileNameType=="1")  // 在文件名  前 加日期
				{
					// The same ordering rule applies to the file name with an hhmmss time. Each
					// article appends its index, so CategorySet "n" at 03:04:05 gives "n0304050",
					// "n0304051" and so on.
					Filename=CategorySet+System.Convert.ToDateTime(DateandTime).ToString("hhmmss");
				}
				else
				{
					Filename=System.Convert.ToDateTime(DateandTime).ToString("hhmmss")+CategorySet;
				}
				ProCreate PG_SubPage=new ProCreate();
				PG_SubPage.CreateDir(CategoryDir,path,DatePath);		
				
				
				for(int i=0;i<curl.Length;i++)
				{	
					string fname=Filename+i;
					string url=curl[i];				
					string newstitle="";		
					string newscontent="";		
					string newsauthor="";		
					string newssource="";	

					//标题
					string Source=inc.GetSource(url);
					Regex regtitle=new Regex(g_title,RegexOptions.IgnoreCase|RegexOptions.Compiled);
					// Every match overwrites newstitle, so the last match wins; the author, source
					// and content loops behave the same.
					for(Match mattitle=regtitle.Match(Source);mattitle.Success;mattitle=mattitle.NextMatch())
						newstitle=mattitle.Groups["title"].ToString();
					// Flushing around the script sends progress to the browser while the import
					// runs. The title is escaped for a JavaScript string and followed by a counter
					// such as "(2/5)".
					Response.Flush();
					Response.Write("<script>gettitle.innerText = \""+System.Web.HttpUtility.JavaScriptStringEncode(newstitle)+"  ("+(i+1)+"/"+curl.Length+")\";</script>");
					Response.Flush();
					//标题结束					


					//作者
					Regex regauthor=new Regex(g_author,RegexOptions.IgnoreCase|RegexOptions.Compiled);
					for(Match matauthor=regauthor.Match(Source);matauthor.Success;matauthor=matauthor.NextMatch())
						newsauthor=matauthor.Groups["Author"].ToString(); 
					//作者结束


					//来源
					Regex regsrouce=new Regex(g_source,RegexOptions.IgnoreCase|RegexOptions.Compiled);
					for(Match matsrouce=regsrouce.Match(Source);matsrouce.Success;matsrouce=matsrouce.NextMatch())
						newssource=matsrouce.Groups["Source"].ToString();
					//来源结束


					//检查标题重复
					OleDbCommand comm =new OleDbCommand("select count(newsid) from JF_News where Title=@Title",this.conn.dbconn);
					comm.Parameters.Add("@Title",newstitle);
					// A title already in JF_News is saved only when isover is true; a new title is
					// always saved.
					bool cansave=isover;
					if((int)comm.ExecuteScalar()==0)
					{
						cansave=true;
					}
					//检查标题重复


					if(newstitle.Length>0)
					{
						//检查复盖开始else结束
						if(cansave==true)
						{
							//内容
							Regex regcontent=new Regex(g_content,RegexOptions.IgnoreCase|RegexOptions.Compiled);
							// Content is passed through inc.SaveRemoteImg with the folder path,
							// web URL and the article index.
							for(Match matcontent=regcontent.Match(Source);matcontent.Success;matcontent=matcontent.NextMatch())
								newscontent=inc.SaveRemoteImg(matcontent.Groups["content"].ToString(),FolderPath,WebUrl,i.ToString());
							//内容结束		
					
							//提交录入
							try
							{
								// Keyword, editor and short title are empty, clicks start at "0",
								// Recommend is false and the template is "0". Auditing takes the
								// rule's g_Audit, and the input user is a fixed label.
								OleDbCommand com=new OleDbCommand("insert into JF_News(title,content,filename,datepath,CategoryID,KeyWord,Author,Editer,Click,Auditing,sTitle,Recommend,Source,TempletID,InputUser)values(@title,@content,@filename,@datepath,@CategoryID,@KeyWord,@Author,@Editer,@Click,@Auditing,@sTitle,@Recommend,@Source,@TempletID,@InputUser)",this.conn.dbconn);

								com.Parameters.Add("@title",newstitle);
								com.Parameters.Add("@content",newscontent);
								com.Parameters.Add("@filename",fname);
								com.Parameters.Add("@datepath",DatePath);
								com.Parameters.Add("@CategoryID",cid);
								com.Parameters.Add("@KeyWord","");
								com.Parameters.Add("@Author",newsauthor);
								com.Parameters.Add("@Editer","");
								com.Parameters.Add("@Click","0");
								com.Parameters.Add("@Auditing",g_audit);
								com.Parameters.Add("@sTitle","");								
								com.Parameters.Add("@Recommend",false);								
								com.Parameters.Add("@Source",newssource);
								com.Parameters.Add("@TempletID","0");	
								com.Parameters.Add("@InputUser","采集程序");
								com.ExecuteNonQuery();	
								
								//生成单页
								OleDbCommand back_id=new OleDbCommand("select max(NewsID) from JF_News where CategoryID=@CategoryID",this.conn.dbconn);
								back_id.Parameters.Add("@CategoryID",cid);
								string newsid=back_id.ExecuteScalar().ToString();
								PG_SubPage.CreateNews(newsid);
							}
							catch(Exception ex)
							{
								inc.Err(ex);
							}
							//提交录入结束
						}
					}
				}
				PG_SubPage.Dispose();
				conn.close();
				inc.PlasesWait(false,"");	
				Response.Write("<script>alert('新闻采集录入成功!\\n点击确定返回');window.location.href='JF_GetListNews.aspx?gid="+this.gid+"';</script>");
			}
		}

		public string chkurl(string txt,string DomainUrla,string DomainUrlb)
		{
			if(txt.IndexOf("http://")==0||txt.IndexOf("https://")==0)
			{
				txt=txt;
			}
			else if(txt.IndexOf("/")==0)
			{
				txt=DomainUrlb+txt;
			}
			else
			{
				txt=DomainUrla+"/"+txt;
			}
			return txt;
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
			this.n_input.Click += new System.EventHandler(this.n_input_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
