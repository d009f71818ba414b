using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using FredCK.FCKeditorV2;
namespace PrideRix.Net
{
	/// <summary>
	/// Deriving from Page gives the class Server, Request and Response, which CreateNews and
	/// GetCategoryPro use to build the error-page redirect; elsewhere the request is reached
	/// through HttpContext.Current, so these methods expect to run inside a web request.
	/// </summary>
	public class ProCreate:Page 
	{
		//连接数据库
		inc conn=new inc();
		
		//执行批量操作
		//ExeID:id ExeType:操作运行类型 oCategoryID:需要操作到的新栏目ID
		public void Execute(string ExeType,string ExeID,string oCategoryID)
		{
			//初始化新闻内容获取，并分隔成数组
			//接受传进来的id值
			string Exes=ExeID;
			//如果本身为空，则不执行任何信息
			 if( Exes ==null) return;
			//对id值进行分隔
			string[] exe_ids=Regex.Split(Exes,",");
			//数据库连接打开
			conn.open();


			// The operation name is matched case-insensitively, so ExeType must be non-null; an
			// unknown name matches no case, and the method then just closes the connection.
			string exet = ExeType.ToLower();
			switch (exet)
			{
				//发布以后进入执行语句
				case "recrnews"://重新发布新闻
					//权限检查，如果具有权限进入选择语句，不然直接跳出错误提示
				
					//如果拥有权限，进入执行选择语句
					inc.ChkPermission("news|rewrite");
					//重新发布
					Rewrite(Exes);
					break;
				// Comment pages are rebuilt one ID at a time; AddReview opens the connection on
				// entry, so each call works even after the previous one closed it.
				case "recrreview"://重新生成评论
					inc.ChkPermission("review|rewrite");
					for(int i=0;i<exe_ids.Length;i++)
						AddReview(exe_ids[i]);
					break;
				case "del"://删除新闻
					// Deletion removes the published files and also sets isDel on each record; del
					// checks permission per record.
					del(Exes,true);
					break;
				case "delfile"://只删除新闻文件
					// Only the files go; the record stays untouched, so a later republish can
					// write them again.
					del(Exes,false);
					break;
				// Each ID is checked, flagged as audited and given its comment pages before any
				// article file is written; Rewrite then publishes the whole list in one pass.
				case "audit"://审核
					for(int i=0;i<exe_ids.Length;i++)
					{
						// The record's InputUser decides which permission is checked: another
						// user's article needs the news|he|... variant and the caller's own needs
						// the plain one. The ID must exist, because ExecuteScalar returns null for
						// no row and ToString would then throw.
						OleDbCommand cmdUser=new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID",conn.dbconn);
						cmdUser.Parameters.Add("@NewsID",exe_ids[i]);
						if(cmdUser.ExecuteScalar().ToString()!=inc.GetUserCookies("UserName","/ManageNews/News/JF_TodayNews.aspx"))
							inc.ChkPermission("news|he|auditing");
						else
							inc.ChkPermission("news|auditing");
						OleDbCommand cmdAudit=new OleDbCommand("update JF_News set auditing=true where NewsID=@NewsID",conn.dbconn);
						cmdAudit.Parameters.Add("@NewsID",exe_ids[i]);
						cmdAudit.ExecuteNonQuery();
						// The comment pages are regenerated right after the flag changes, so the
						// comment_ files that the article links to exist before Rewrite writes the
						// article.
						AddReview(exe_ids[i]);
						// AddReview closes the shared connection when it finishes, so it is
						// reopened here before the next ID's queries.
						conn.open();
					}
					Rewrite(Exes);
					break;
				case "deaudit"://取消审核
					for(int i=0;i<exe_ids.Length;i++)
					{
						OleDbCommand cmdUser=new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID",conn.dbconn);
						cmdUser.Parameters.Add("@NewsID",exe_ids[i]);
						if(cmdUser.ExecuteScalar().ToString()!=inc.GetUserCookies("UserName",HttpContext.Current.Request.RawUrl))
							inc.ChkPermission("news|he|auditing");
						else
							inc.ChkPermission("news|auditing");
						OleDbCommand cmdAudit=new OleDbCommand("update JF_News set auditing=false where NewsID=@NewsID",conn.dbconn);
						cmdAudit.Parameters.Add("@NewsID",exe_ids[i]);
						cmdAudit.ExecuteNonQuery();
					}
					// After the flag is cleared for every ID, the published files are deleted and
					// the records kept, so the article leaves the site until it is audited again.
					del(Exes,false);
					break;
				// Recommend and unrecommend only toggle the flag; nothing is republished here, so
				// lists built from NewsType aunews in JFTag change only when those pages are
				// regenerated.
				case "recommend"://推荐
					for(int i=0;i<exe_ids.Length;i++)
					{
						OleDbCommand cmdUser=new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID",conn.dbconn);
						cmdUser.Parameters.Add("@NewsID",exe_ids[i]);
						if(cmdUser.ExecuteScalar().ToString()!=inc.GetUserCookies("UserName",HttpContext.Current.Request.RawUrl))
							inc.ChkPermission("news|he|modify");
						else
							inc.ChkPermission("news|modify");
						OleDbCommand cmdRec=new OleDbCommand("update JF_News set recommend=true where NewsID=@NewsID",conn.dbconn);
						cmdRec.Parameters.Add("@NewsID",exe_ids[i]);
						cmdRec.ExecuteNonQuery();
					}
					break;
				case "unrecommend"://取消推荐
					for(int i=0;i<exe_ids.Length;i++)
					{
						OleDbCommand cmdUser=new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID",conn.dbconn);
						cmdUser.Parameters.Add("@NewsID",exe_ids[i]);
						if(cmdUser.ExecuteScalar().ToString()!=inc.GetUserCookies("UserName",HttpContext.Current.Request.RawUrl))
							inc.ChkPermission("news|he|modify");
						else
							inc.ChkPermission("news|modify");
						OleDbCommand cmdRec=new OleDbCommand("update JF_News set recommend=false where NewsID=@NewsID",conn.dbconn);
						cmdRec.Parameters.Add("@NewsID",exe_ids[i]);
						cmdRec.ExecuteNonQuery();
					}
					break;
				case "move"://移动到新栏目
					// Files are removed first, while each record still holds its old CategoryID,
					// because del derives the folder from the current category; updating first
					// would make del search the new folder and leave the old files in place.
					del(Exes,false);
					for(int i=0;i<exe_ids.Length;i++)
					{
						OleDbCommand cmdUser=new OleDbCommand("select InputUser From JF_News where NewsID=@NewsID",conn.dbconn);
						cmdUser.Parameters.Add("@NewsID",exe_ids[i]);
						if(cmdUser.ExecuteScalar().ToString()!=inc.GetUserCookies("UserName",HttpContext.Current.Request.RawUrl))
							inc.ChkPermission("news|he|move");
						else
							inc.ChkPermission("news|move");
						// Every ID receives the same target value, stored exactly as given in
						// oCategoryID; elsewhere the last comma segment of CategoryID is used as
						// the category row key.
						OleDbCommand cmdMove=new OleDbCommand("update JF_News set CategoryID=@CategoryID where NewsID=@NewsID",conn.dbconn);
						cmdMove.Parameters.Add("@CategoryID",oCategoryID);
						cmdMove.Parameters.Add("@NewsID",exe_ids[i]);
						cmdMove.ExecuteNonQuery();
					}
					// Republishing after the update writes the files under the new category's
					// folder and extension.
					Rewrite(Exes);
					break;
			}


			//关闭数据库
			conn.close();
		}	
		//对用户操作部分，增加相关操作 Start

        /// <summary>
        /// 重新发布
        /// </summary>
        /// <param name="delid"></param>
        private void Rewrite(string delid)
		{
			//初始化删除项，并解析出数组
			string[] dels = Regex.Split(delid,",");
			// Each ID is published separately; an empty piece, such as the one after a trailing
			// comma in 3,5, reaches CreateNews and is ignored by its length check.
			for(int i=0;i<dels.Length;i++)
			{
				CreateNews(dels[i]);
			}
		}

		/// <summary>
		/// 删除新闻文件，isdel为真时同时把新闻标记为删除
		/// </summary>
		private void del(string delid,bool isdel)
		{
			// delid is split the same way as in Execute; each ID is looked up twice, once for its
			// category and once for its file data.
			string[] dels = Regex.Split(delid,",");
			for(int i=0;i<dels.Length;i++)
			{
				OleDbCommand cmdCate=new OleDbCommand("select CategoryID from JF_News where NewsID=@NewsID",conn.dbconn);
				cmdCate.Parameters.Add("@NewsID",dels[i]);
				// CategoryID can hold a comma path, and the last segment is the category row to
				// read: 2,7 gives 7. A missing news row makes ExecuteScalar return null, and
				// ToString would then throw.
				string[] oCat=Regex.Split(cmdCate.ExecuteScalar().ToString(),",");
				string DirPath="";
				string FileExt="";
				OleDbCommand cmdPath=new OleDbCommand("select CategoryPath,FileExt,CategoryDir from JF_Category where CategoryID=@CategoryID",conn.dbconn);
				cmdPath.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
				OleDbDataReader drPath=cmdPath.ExecuteReader();
				if(drPath.Read())
				{
					// The folder is CategoryDir + CategoryPath plus a separator, joined by plain
					// concatenation, so CategoryDir must already end with a separator.
					DirPath=drPath[2].ToString() + drPath[0].ToString() + "\\";
					FileExt=drPath[1].ToString();
				}
				drPath.Close();
				OleDbCommand cmdNews=new OleDbCommand("select DatePath,FileName,InputUser from JF_News where NewsID=@NewsID",conn.dbconn);
				cmdNews.Parameters.Add("@NewsID",dels[i]);
				OleDbDataReader drNews=cmdNews.ExecuteReader();
				if(drNews.Read())
				{
					// Permission is checked per record before any file is touched, with the he
					// variant for another user's article.
					if(drNews["InputUser"].ToString()!=inc.GetUserCookies("UserName",HttpContext.Current.Request.RawUrl))
						inc.ChkPermission("news|he|del");
					else
						inc.ChkPermission("news|del");
					// Errors such as a missing date folder are swallowed, so the remaining IDs are
					// still processed.
					try
					{
						DirectoryInfo di=new DirectoryInfo(DirPath + drNews["DatePath"] + "\\");
						// The wildcard catches the main file, its extra pages and the comment
						// pages together: for FileName n15 and FileExt htm the pattern *n15*.htm
						// matches n15.htm, n15_2.htm and comment_n15_1.htm.
						FileInfo[] fi=di.GetFiles("*" + drNews["FileName"] + "*." + FileExt);
						foreach(FileInfo f in fi)
						{
							if (f.Exists)
							{
								f.Delete();
							}
						}
					}
					catch
					{}
				}
				drNews.Close();
				// With isdel the record is only flagged, not removed; JFTag, Correlation and the
				// category counts filter on isDel=false, so the article drops out of those lists.
				if(isdel)
				{
					OleDbCommand cmdDel=new OleDbCommand("update JF_News set isDel=true where NewsID=@NewsID",conn.dbconn);
					cmdDel.Parameters.Add("@NewsID",dels[i]);
					cmdDel.ExecuteNonQuery();
				}
			}
		}

        //对用户操作进行增加操作 End		
        //返回加密字符串
        string key="REGISTER_KEY_PLACEHOLDER";
		/// <summary>
		/// 加密函数
		/// </summary>
		/// <param name="strText">要加密的字符串</param>
		/// <returns>返回加密后的字符串</returns>
		public string GetRegisterCode(string strText)
		{
			byte[] IVKey = new byte[] {0,0,0,0,0,0,0,0}; 

			try
			{
				// Only the first eight characters of key are used, and their UTF-8 bytes must make
				// up the eight bytes that DES needs; if Substring or the key size fails, the catch
				// returns the exception message instead of a code.
				byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(key.Substring(0,8));
				System.Security.Cryptography.DESCryptoServiceProvider dcsp = new System.Security.Cryptography.DESCryptoServiceProvider();
				byte[] inputByteArray = Encoding.UTF8.GetBytes(strText);
				MemoryStream ms = new MemoryStream();
				// The UTF-8 bytes of strText are pushed through a CryptoStream, which encrypts
				// them into the MemoryStream.
				CryptoStream cs = new CryptoStream(ms, dcsp.CreateEncryptor(rgbKey, IVKey), CryptoStreamMode.Write);
				cs.Write(inputByteArray, 0, inputByteArray.Length);
				// FlushFinalBlock writes the padded last block; without it the final bytes would
				// be missing from the buffer.
				cs.FlushFinalBlock();
				// MemoryStream.ToArray still works after Close, so the buffer can be read below.
				ms.Close();
				cs.Close();
				string temp = System.Convert.ToBase64String(ms.ToArray());
				// The last two Base64 characters are dropped, whatever they are: 8 encrypted bytes
				// give 12 characters ending in one =, leaving 10; 16 bytes give 24 characters
				// ending in ==, leaving 22.
				temp = temp.Substring(0,temp.Length-2);
				// The trimmed text is hashed with MD5 into 32 uppercase hex digits, of which only
				// the first 25 are used.
				temp = FormsAuthentication.HashPasswordForStoringInConfigFile(temp,"md5").ToUpper();
				// The 25 digits are cut into five groups of five joined by hyphens, giving a
				// 29-character code of the form XXXXX-XXXXX-XXXXX-XXXXX-XXXXX, which IsRegistered
				// compares with RegisterNO.
				string temp1 = temp.Substring(0,5) + "-";
				string temp2 = temp.Substring(5,5) + "-";
				string temp3 = temp.Substring(10,5) + "-";
				string temp4 = temp.Substring(15,5) + "-";
				string temp5 = temp.Substring(20,5);
				return temp1 + temp2 + temp3 + temp4 + temp5;
			}
			catch (Exception ex)
			{return ex.Message;}
		}
		//创建目录
		public void CreateDir(string CategoryDir,string CategoryPath,string datepath)
		{
			// If the category folder cannot be created, the error goes to inc.Err and the method
			// returns without trying the date folder.
			if(!Directory.Exists(CategoryDir + CategoryPath))
			{
				try
				{Directory.CreateDirectory(CategoryDir + CategoryPath);}
				catch (Exception err)
				{inc.Err(err);return;}
			}
			// The date subfolder is created only when datepath is longer than one character, so
			// callers pass an empty string to create only the category folder, as GetCategoryPro
			// and CreateSpecialty do.
			if(!Directory.Exists(CategoryDir + CategoryPath + "\\" + datepath) && datepath.Length>1)
			{
				try
				{Directory.CreateDirectory(CategoryDir + CategoryPath + "\\" + datepath);}
				catch (Exception err)
				{inc.Err(err);}
			}
		}
		
		//新闻发布程序,String NewsID--新闻ID
		public void CreateNews(string NewsID)
		{
			// An empty ID, for example one from a trailing comma in the batch list, returns before
			// any database work; the ID must not be null, since Length is read.
			if(NewsID.Length<1) return;
			//打开数据库
			conn.open();
			// These locals stay null when the news row is missing; NotPage defaults to true, which
			// means a single output file.
			string CategoryDir=null;
			string CategoryPath=null;
			string DatePath=null;
			string FileName=null;
			string Title=null;
			string Content=null;
			string CategoryID=null;
			string NewsTempletPath=null;	
			string FileExt=null;
			string NewsNavigation=null;
			string sTitle=null;
			string KeyWord=null;
			string Author=null;
			string Editer=null;
			string Source=null;
			string NewsTemplet=null;
			bool NotPage=true;
			DateTime InputDate=DateTime.Now;

			
			//开始获得新闻内容
			OleDbCommand cmd=new OleDbCommand("select Title,Content,FileName,DatePath,InputDate,KeyWord,Author,Editer,sTitle,Source,TempletID,NotPage,CategoryID from JF_News where NewsID=@NewsID",conn.dbconn);
			cmd.Parameters.Add("@NewsID",NewsID);
			OleDbDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				Title=dr["Title"].ToString();
				Content=dr["Content"].ToString();
				FileName=dr["FileName"].ToString();
				DatePath=dr["DatePath"].ToString();
				// InputDate is converted through its string form, so Convert.ToDateTime parses it
				// with the server's current culture.
				InputDate=Convert.ToDateTime(dr["InputDate"].ToString());
				KeyWord=dr["KeyWord"].ToString();
				Author=dr["Author"].ToString();
				Editer=dr["Editer"].ToString();
				sTitle=dr["sTitle"].ToString();
				Source=dr["Source"].ToString();
				// When NotPage is false, the content may be split into several pages at [JF:Page]
				// markers.
				NotPage=Convert.ToBoolean(dr["NotPage"].ToString());
				// The TempletID column is kept in NewsTempletPath; the value 0 means the
				// category's own NewsTemplet is used.
				NewsTempletPath=dr["TempletID"].ToString();
				CategoryID=dr["CategoryID"].ToString();
			}
			dr.Close();
			//获得新闻出处
			OleDbCommand cmdfrom=new OleDbCommand("select FromPath from JF_FromManage where FromName=@FromName",conn.dbconn);
			// Source is also the lookup key in JF_FromManage: when a FromPath exists, the shown
			// source becomes a link opening in a new window; otherwise the plain name stays.
			cmdfrom.Parameters.Add("@FromName",Source);
			OleDbDataReader drfrom=cmdfrom.ExecuteReader();
		 	if(drfrom.Read())
			{
				Source="<a href='" + drfrom[0].ToString() + "' target=_blank>" + Source + "</a>";
			}
			drfrom.Close();
			OleDbCommand cmdurl=new OleDbCommand("select UrlPath,UrlName from JF_UrlManage",conn.dbconn);
			OleDbDataReader drd=cmdurl.ExecuteReader();
			while(drd.Read())
			{
				// Each JF_UrlManage row turns every exact, case-sensitive occurrence of its
				// UrlName in the content into a link to its UrlPath; the rows are applied in read
				// order to text already changed by earlier rows.
				Content=Content.Replace(drd[1].ToString(),"<a href='" + drd[0].ToString() + "' target=_blank>" + drd[1].ToString() + "</a>");
			}
			drd.Close();
			// As in del, the last comma segment of CategoryID selects the category row.
			string[] oCat=Regex.Split(CategoryID,",");
			try
			{
				string sql="select CategoryPath,CategoryDir,NewsTemplet,FileExt,NewsNavigation from JF_Category where CategoryID=@CategoryID";
				OleDbCommand cmdcate=new OleDbCommand(sql,conn.dbconn);
				cmdcate.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
			
				OleDbDataReader drCate=cmdcate.ExecuteReader();
				if(drCate.Read())
				{
					CategoryPath=drCate["CategoryPath"].ToString();
					CategoryDir=drCate["CategoryDir"].ToString();
					NewsTemplet=drCate["NewsTemplet"].ToString();
					FileExt=drCate["FileExt"].ToString();
					NewsNavigation=drCate["NewsNavigation"].ToString();
				}
				else
				{
					//如果没有读取到，输出错误信息
					drCate.Close();
					conn.close();
					// A missing category sends the browser to the error page with the current URL
					// encoded as err_url; the reader and connection are closed first, since the
					// method stops here.
					HttpContext.Current.Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
					return;
				}
				drCate.Close(); //关闭
			}
			catch(Exception err)
			{inc.Err(err);}

			string oldNewsTemplet;
			// Template choice: ID 0 keeps the category template, and any other ID goes to
			// GetTemplet, which keeps the category template when its lookup fails.
			if(NewsTempletPath=="0")
			{
				oldNewsTemplet=NewsTemplet;
			}
			else
			{
				//如果获取到内容，转换NewsTemplet
				oldNewsTemplet=GetTemplet(NewsTempletPath,NewsTemplet,Title);
			}
			NewsTemplet=oldNewsTemplet;
			// The folders must exist before any page is written.
			CreateDir(CategoryDir,CategoryPath,DatePath);
			// fp is the path of the first page: CategoryDir C:\web\, CategoryPath sports, DatePath
			// a1, FileName n15 and FileExt htm give C:\web\sports\a1\n15.htm.
			string fp=CategoryDir + CategoryPath + "\\" + DatePath + "\\" + FileName + "." + FileExt;

			
			// Related items are expanded before CreateNewsFile fills [JF:Title] and the date
			// tokens, so the tokens inside the Correlation block get each related article's
			// values, not this article's.
			NewsTemplet=Correlation(NewsTemplet,KeyWord,Title);

			//添加相关评论信息
			NewsTemplet=Review(NewsTemplet,NewsID);

			// Navigation is the category's NewsNavigation text, replaced in both the bracket and
			// the angle form, like every token in this file.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Navigation\]",NewsNavigation,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Navigation>",NewsNavigation,RegexOptions.IgnoreCase);
			// The previous and next links go to readnews.aspx on the host and application path of
			// the request doing the publishing, so the written pages embed that host name.
			string PrevUrl="http://" + HttpContext.Current.Request.Url.Host + HttpContext.Current.Request.ApplicationPath + "/readnews.aspx?CategoryID=" + CategoryID + "&NewsID=" + NewsID + "&OType=prev";
			string NextUrl="http://" + HttpContext.Current.Request.Url.Host + HttpContext.Current.Request.ApplicationPath + "/readnews.aspx?CategoryID=" + CategoryID + "&NewsID=" + NewsID + "&OType=next";
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PrevNews\]",PrevUrl,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PrevNews>",PrevUrl,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NextNews\]",NextUrl,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NextNews>",NextUrl,RegexOptions.IgnoreCase);

			// The title tokens become script tags that load the same URLs with ShowTitle=true
			// added.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PrevTitle\]","<script src='" + PrevUrl + "&ShowTitle=true'></script>",RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PrevTitle>","<script src='" + PrevUrl + "&ShowTitle=true'></script>",RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NextTitle\]","<script src='" + NextUrl + "&ShowTitle=true'></script>",RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NextTitle>","<script src='" + NextUrl + "&ShowTitle=true'></script>",RegexOptions.IgnoreCase);
			
			//调用外部js格式前台评论
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:LastReview\]","<script src='comment_" + FileName + ".js'></script>",RegexOptions.IgnoreCase);
			// The script name matches the comment_<FileName>.js that AddReviewJS writes into the
			// same folder, so the relative src resolves beside the article.
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:LastReview>","<script src='comment_" + FileName + ".js'></script>",RegexOptions.IgnoreCase);
			
			// With NotPage set, the whole content goes to one file with PageCount 0, which keeps
			// CreateNewsFile from building page links.
			if(NotPage)
			{
				//生成新闻文件
				CreateNewsFile(NewsID,FileName,FileExt,Title,Content,InputDate,KeyWord,Author,Editer,sTitle,Source,fp,NewsTemplet,0,0);
			}
			else
			{
				// The marker is found case-insensitively here and split case-insensitively below,
				// so [jf:page] and [JF:Page] both work.
				if(Content.ToLower().IndexOf("[jf:page]")!=-1)
				{
					// For example, content A[JF:Page]B[JF:Page]C gives three pieces, so PageCount
					// is 3.
					string[] Contents=Regex.Split(Content,@"\[JF:Page\]",RegexOptions.IgnoreCase);
					int PageCount=Contents.Length;
					for(int ii=1;ii<=PageCount;ii++)
					{
						if(ii!=1)
						{
							// Page 1 keeps the plain name and later pages get _n: the three pages
							// above go to n15.htm, n15_2.htm and n15_3.htm, the same names that
							// CreateNewsFile links to.
							fp=CategoryDir + CategoryPath + "\\" + DatePath + "\\" + FileName + "_" + ii.ToString() + "." + FileExt;
						}
						// The template passed in still holds the page tokens; each call fills its
						// own copy, so every page starts from the same text.
						CreateNewsFile(NewsID,FileName,FileExt,Title,Contents[ii-1],InputDate,KeyWord,Author,Editer,sTitle,Source,fp,NewsTemplet,PageCount,ii);
					}
			
				}
				else
				{
					// An article allowed to page but without a marker is written as a single page.
					CreateNewsFile(NewsID,FileName,FileExt,Title,Content,InputDate,KeyWord,Author,Editer,sTitle,Source,fp,NewsTemplet,0,0);
				}
			}

			//处理完毕关闭数据库
			conn.close();
		}

		/// <summary>
		/// Fills one page of an article into NewsTemplet and writes it to fp. PageCount and
		/// CurrentPage are 0 for single-file articles; the link names follow CreateNews, with
		/// FileName.ext for page 1 and FileName_n.ext after it.
		/// </summary>
		private void CreateNewsFile(string NewsID,string FileName,string FileExt,string Title,string Content,DateTime InputDate,string Keyword,string Author,string Editer,string sTitle,string Source,string fp,string NewsTemplet,int PageCount,int CurrentPage)
		{
			string PageText="";
			// Page links are built only when there is more than one page.
			if(PageCount>1)
			{
				string ListPage="";
				string PrevPage="";
				string NextPage="";
				for(int ii=1;ii<=PageCount;ii++)
				{
					// The current page shows as plain [n]; page 1 links to the base name and later
					// pages to their _n names.
					if(ii==CurrentPage)
						ListPage=ListPage + "&nbsp;[" + ii + "]";
					else if(ii==1)
						ListPage=ListPage + "&nbsp;<a href='" + FileName + "." + FileExt + "'>[" + ii + "]</a>";
					else
						ListPage=ListPage + "&nbsp;<a href='" + FileName + "_" + ii + "." + FileExt + "'>[" + ii + "]</a>";
					// Previous and next depend only on CurrentPage, so each pass gives them the
					// same values, and the ones left after the loop are used.
					PrevPage="";
					NextPage="";
					// First page: no previous link, and next goes to _2.
					if(CurrentPage==1)
					{
						PrevPage="";
						NextPage="&nbsp;<a href='" + FileName + "_" + (CurrentPage + 1).ToString() + "." + FileExt + "'>下一页</a>&nbsp;";
					}
					else if(CurrentPage==PageCount)
					{
						// Last page: previous goes to _n-1, except that page 2's previous is the
						// base file, because page 1 has no suffix; there is no next link.
						PrevPage="&nbsp;<a href='" + FileName + "_" + (CurrentPage - 1).ToString() + "." + FileExt + "'>上一页</a>";
						if(CurrentPage-1==1)
						{
							PrevPage="&nbsp;<a href='" + FileName + "." + FileExt + "'>上一页</a>&nbsp;";
						}
						NextPage="&nbsp;";
					}
					else
					{
						// Middle page: both links, with the same page-1 rule for previous.
						PrevPage="&nbsp;<a href='" + FileName + "_" + (CurrentPage - 1).ToString() + "." + FileExt + "'>上一页</a>";
						if(CurrentPage-1==1)
						{
							PrevPage="&nbsp;<a href='" + FileName + "." + FileExt + "'>上一页</a>&nbsp;";
						}
						NextPage="&nbsp;<a href='" + FileName + "_" + (CurrentPage + 1).ToString() + "." + FileExt + "'>下一页</a>&nbsp;"; 
					}
				}
				// For PageCount 3 and CurrentPage 2 this gives a red 3, a previous link to
				// n15.htm, the list [1] (linked) [2] [3] (linked to n15_3.htm) and a next link to
				// n15_3.htm, all between Page Start and Page End markers.
				PageText="<!--Page Start-->共<font color=red><b>" + PageCount + "</b></font>页" + PrevPage + ListPage + NextPage + "<!--Page End-->";	
			}
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Title>",Title,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Title\]",Title,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:sTitle>",sTitle,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:sTitle\]",sTitle,RegexOptions.IgnoreCase);
			// Only the bracket form [JF:SubPage] is tested. When it is present, the page links
			// replace the SubPage tokens and the content is inserted alone; otherwise the links
			// follow the content in a left-aligned paragraph, which stays empty for single-page
			// articles.
			if(NewsTemplet.ToLower().IndexOf("[jf:subpage]")!=-1)
			{
				// The content is wrapped in Content Start and Content End comment markers.
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Content>","<!--Content Start-->" + Content + "<!--Content End-->",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Content\]","<!--Content Start-->" + Content + "<!--Content End-->",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:SubPage>",PageText,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:SubPage\]",PageText,RegexOptions.IgnoreCase);
			}
			else
			{
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Content>","<!--Content Start-->" + Content + "<!--Content End--><p align=left>" + PageText+"</p>",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Content\]","<!--Content Start-->" + Content + "<!--Content End--><p align=left>" + PageText+"</p>",RegexOptions.IgnoreCase);
			}
			// The year is not padded, month, day and hour are padded to two digits, and minutes
			// and seconds are not: a time of 9:05:07 gives Hour 09, Minute 5, Second 7, and month
			// 3 gives 03.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Year\]",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Year>",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Month\]",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Month>",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Day\]",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Day>",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Hour\]",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Hour>",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Minute\]",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Minute>",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Second\]",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Second>",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
			// Source may already be the link built in CreateNews.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Source\]",Source,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Source>",Source,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Author\]",Author,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Author>",Author,RegexOptions.IgnoreCase);
			// Two counter scripts are built for Click.aspx on the publishing host: [JF:Click] and
			// [JF:ViewClick] both get the one with otype=show, while [JF:NVClick] gets the one
			// without it.
			string NVClick="<script src='http://" + HttpContext.Current.Request.Url.Host + HttpContext.Current.Request.ApplicationPath + "/Click.aspx?NewsID=" + NewsID + "'></script>";
			string ViewClick="<script src='http://" + HttpContext.Current.Request.Url.Host + HttpContext.Current.Request.ApplicationPath + "/Click.aspx?NewsID=" + NewsID + "&otype=show'></script>";
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Click\]",ViewClick,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Click>",ViewClick,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:ViewClick\]",ViewClick,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:ViewClick>",ViewClick,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NVClick>",NVClick,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NVClick\]",NVClick,RegexOptions.IgnoreCase);
			// The review path is the first comment page, comment_<FileName>_1.<ext>, which
			// AddReview writes even when there are no comments.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:ReviewPath\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:ReviewPath>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Editer\]",Editer,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Editer>",Editer,RegexOptions.IgnoreCase);
			// Both spellings, Editer and Editor, map to the same value.
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Editor\]",Editer,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Editor>",Editer,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:KeyWord\]",Keyword,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:KeyWord>",Keyword);
			
			//获得评论数
			OleDbCommand cmdReview=new OleDbCommand("select count(NewsID) from JF_Review where NewsID=@NewsID",conn.dbconn);
			cmdReview.Parameters.Add("@NewsID",NewsID);
			// The comment count is read at publish time and written into the page as a fixed
			// number, so it changes only when the article is republished.
			string ReCount=cmdReview.ExecuteScalar().ToString();
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:ReCount\]",ReCount,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:ReCount>",ReCount,RegexOptions.IgnoreCase);
			
			
			//生成新闻
			CreateFile(fp,NewsTemplet);
		}
		//相关信息处理
		public string Correlation(string NewsTemplet,string Keyword,string Title)
		{
			// An empty template is returned as it is, with no query.
			if(NewsTemplet=="") return NewsTemplet;
			//匹配相关文章标签
			Regex RegTag=new Regex(@"\[JF:Correlation\s(?<tg>[^\]]*?)=(?<str>.*?)\](?<text>[\s\S]*?)\[/JF:Correlation\]",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
			// The pattern matches [JF:Correlation name=value]sub-template[/JF:Correlation]; the
			// attribute name is ignored and the value is the item count. For [JF:Correlation
			// NewsCount=5]<li>[JF:Title]</li>[/JF:Correlation] the count is 5 and the sub-template
			// is <li>[JF:Title]</li>.
			Match MatchTag;
			string NewsCount="0";
			string Tag="";
			string SubTemplet="";
			// When several blocks exist, the values of the last one are kept, and only that
			// block's text is replaced below.
			for(MatchTag=RegTag.Match(NewsTemplet);MatchTag.Success;MatchTag=MatchTag.NextMatch())
			{
				//取得标签内容

				//取得标签属性
				NewsCount=MatchTag.Groups["str"].ToString();
				Tag=MatchTag.Groups[0].Value.ToString();
				SubTemplet=MatchTag.Groups["text"].ToString();	//取得子模板
			}
			int RCount;
			// A value that is not a number gives 10 items; with no block at all, NewsCount stays
			// 0, so no query runs and the template comes back unchanged.
			try
			{RCount=Convert.ToInt32(NewsCount);}
			catch
			{RCount=10;}
			
			//相关信息处理语句
			string gKeyWord=Keyword;
			//初始化关键词
			string[] keys=gKeyWord.Split('|');
			// Only audited, undeleted articles with a different title are candidates; quotes in
			// the values are doubled for the SQL literal.
			string Filter="where auditing=true and isDel=false and Title<>'" + Title.Replace("'","''") + "'";
			//拼接SQL处理条件
			for(int iii=0;iii<keys.Length;iii++)
			{
				// Keywords separated by | must all appear in the title: KeyWord rain|city adds
				// Title like '%rain%' and Title like '%city%'.
				Filter=Filter + " and Title like '%" + keys[iii].Replace("'","''") + "%'";
			}
			//一下是符合条件的新闻获取SQL语句
			string cNews="";
			string temp;
			// A keyword shorter than two characters, including an empty one, skips the search, and
			// the block is then replaced with nothing.
			if(Keyword.Length>1 && RCount>0)
			{
				//初始化数据表和数据集
				OleDbDataAdapter cmdp=new OleDbDataAdapter("select top " + RCount + " Title,InputDate,CategoryID,NewsID,sTitle,DatePath,FileName,TitleNews,ObjUrl from JF_News " + Filter + " order by InputDate desc",conn.dbconn);
				// The newest RCount matches are loaded into a DataSet and each row is rendered
				// separately.
				DataSet dsp=new DataSet();
				//将数据集放于适配器
				cmdp.Fill(dsp);
				//处理获得数据库内容
				for(int i=0;i<dsp.Tables[0].Rows.Count;i++)
				{
					DateTime InputDate=Convert.ToDateTime(dsp.Tables[0].Rows[i]["InputDate"].ToString());
					//获得虚拟路径
					string Path=dsp.Tables[0].Rows[i]["DatePath"] + "/" + dsp.Tables[0].Rows[i]["FileName"] + "";
					//初始化栏目路径
					string CatePath="";
					string CateName="";
					string FileExtName="";
					// The category row (the last comma segment of the row's CategoryID) gives the
					// domain, name and extension; the link is CategoryDomain + DatePath/FileName +
					// . + FileExt.
					string[] oCat=dsp.Tables[0].Rows[i]["CategoryID"].ToString().Split(',');
					OleDbCommand cmdFilePath=new OleDbCommand("select CategoryDomain,CategoryName,FileExt from JF_Category where CategoryID=@CategoryID",conn.dbconn);
					cmdFilePath.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
					OleDbDataReader drFilePath=cmdFilePath.ExecuteReader();
					if(drFilePath.Read())
					{
						CatePath=drFilePath[0].ToString();
						CateName=drFilePath[1].ToString();
						FileExtName=drFilePath[2].ToString();
					}
					drFilePath.Close();
					//初始化路径
					string TrueUrl=CatePath + Path + "." + FileExtName;
					// Articles flagged TitleNews link to their ObjUrl instead of a generated file.
					if(Convert.ToBoolean(dsp.Tables[0].Rows[i]["TitleNews"].ToString()))
						TrueUrl=dsp.Tables[0].Rows[i]["ObjUrl"].ToString();
					// Each row starts from a fresh copy of the sub-template, and the filled copies
					// are joined in query order.
					temp=SubTemplet;
					//初始化其他信息
					//替换信息
					temp=Regex.Replace(temp, @"<JF:Title>",dsp.Tables[0].Rows[i]["Title"].ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Title\]",dsp.Tables[0].Rows[i]["Title"].ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:sTitle>",dsp.Tables[0].Rows[i]["sTitle"].ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:sTitle\]",dsp.Tables[0].Rows[i]["sTitle"].ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:NewsPath>",TrueUrl,RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:NewsPath\]",TrueUrl,RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Year\]",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Year>",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Month\]",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Month>",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Day\]",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Day>",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Hour\]",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Hour>",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Minute\]",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Minute>",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:Second\]",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:Second>",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:CategoryPath\]",CatePath,RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:CategoryPath>",CatePath,RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"\[JF:CategoryName\]",CateName,RegexOptions.IgnoreCase);
					temp=Regex.Replace(temp, @"<JF:CategoryName>",CateName,RegexOptions.IgnoreCase);
					cNews=cNews + temp + "";
				}	
				
				dsp.Dispose();
			}
			
			//替换相关文章标签为符合条件新闻
			if(Tag!="")
			NewsTemplet=NewsTemplet.Replace(Tag,cNews);

			return NewsTemplet;
		}
		//添加留言连接
		public string AddReviewJS(string NewsID)
		{
			// Writes comment_<FileName>.js next to the article: the setup's NewsReviewTemplet with
			// its loop block filled with the newest comments, turned into document.writeln calls.
			// Returns the raw setup template, or an empty string when the news row is missing.
			conn.open();
			string JFTemplet="";
			string CategoryDir="";
			string CategoryPath="";
			string FileExt="";
			string DatePath="";
			string FileName="";
			string CateID="";
			string NewsTitle="";
			string DomainPath="";
			OleDbCommand cmdPath=new OleDbCommand("select NewsReviewTemplet from JF_Setup",conn.dbconn);
			// NewsReviewTemplet comes from the first JF_Setup row.
			JFTemplet=cmdPath.ExecuteScalar().ToString();
			
			OleDbCommand cmdNews=new OleDbCommand("select DatePath,FileName,CategoryID,Title from JF_News where NewsID=@NewsID",conn.dbconn);
			cmdNews.Parameters.Add("@NewsID",NewsID);
			OleDbDataReader drNews=cmdNews.ExecuteReader();
			if(drNews.Read())
			{
				DatePath=drNews["DatePath"].ToString();
				FileName=drNews["FileName"].ToString();
				CateID=drNews["CategoryID"].ToString();
				NewsTitle=drNews["Title"].ToString();
			}
			else
			{drNews.Close();conn.close();return "";}
			drNews.Close();
			// The last comma segment of CategoryID selects the category, whose CategoryDomain is
			// the public base of the article URL.
			string[] oCat=CateID.Split(',');
			OleDbCommand cmd=new OleDbCommand("select CategoryDir,CategoryPath,FileExt,CategoryDomain from JF_Category where CategoryID=@CategoryID",conn.dbconn);
			cmd.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
			OleDbDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				CategoryDir=dr[0].ToString();
				CategoryPath=dr[1].ToString();
				FileExt=dr[2].ToString();
				DomainPath=dr[3].ToString();
			}
			dr.Close();
			// Url is the public address of the article, e.g. the domain followed by a1/n15.htm.
			string Url=DomainPath + DatePath + "/" + FileName + "." + FileExt;
			// An empty setup template writes no file.
			if(JFTemplet.Length==0) return JFTemplet;
			//匹配最新留言
			Regex RegTag=new Regex(@"\[JF:loop\s(?<tag>.*?)\](?<str>[\s\S]*?)\[/JF:loop\]",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
			Match MatchTag;
			string ReviewCount="0";
			string ReviewTemplet="";
			string Tag="";
			for(MatchTag=RegTag.Match(JFTemplet);MatchTag.Success;MatchTag=MatchTag.NextMatch())
			{
				// ReviewCount comes from the loop tag's attributes through TagVal; when it is
				// missing, TagVal returns null and Convert.ToInt32(null) gives 0.
				ReviewCount=TagVal(MatchTag.Groups["tag"].ToString(),"ReviewCount");
				ReviewTemplet=MatchTag.Groups["str"].ToString();
				Tag=MatchTag.Groups[0].Value.ToString();
			}
			int reCount;
			// A count that is not a number falls back to 10. A count of 0 reaches ReviewTag as
			// PageSize 0, and Fill with maxRecords 0 returns every row after the start, so the
			// script then lists all comments.
			try
			{reCount=Convert.ToInt32(ReviewCount);}
			catch
			{reCount=10;}
			
			CreateDir(CategoryDir,CategoryPath,DatePath);
			//替换
			string NewsTemplet=JFTemplet;
			// This name must match the script src that CreateNews writes for [JF:LastReview].
			string PageFile=CategoryDir + CategoryPath + "\\" + DatePath + "\\comment_" + FileName + ".js";
			if(Tag!="")
				NewsTemplet=NewsTemplet.Replace(Tag,ReviewTag(NewsID,NewsTitle,Url,ReviewTemplet,reCount,1));
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NewsPath\]",Url,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NewsPath>",Url,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Title\]",NewsTitle,RegexOptions.IgnoreCase);
			NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Title>",NewsTitle,RegexOptions.IgnoreCase);
			// Each template line becomes one document.writeln statement; splitting on \n and then
			// removing \r handles both line-ending styles.
			string[] strLine=Regex.Split(NewsTemplet,"\n");
			string Content="";
			for(int ii=0;ii<strLine.Length;ii++)
			{
				Content=Content + html2js(strLine[ii].Replace("\n","").Replace("\r","")) + "\n";
			}
			CreateFile(PageFile,Content);
			
			conn.close();
			return JFTemplet;
		}

		//生成新闻评论的分页文件
		public string AddReview(string NewsID)
		{
			
			// Builds the paged comment files comment_<FileName>_<n>.<ext> in the article's folder
			// from the setup's ReviewTemplet. Returns the template after Review and the
			// RecordCount replacement, or an empty string when the news row is missing.
			conn.open();
			string JFTemplet="";
			string CategoryDir="";
			string CategoryPath="";
			string FileExt="";
			string DatePath="";
			string FileName="";
			string CateID="";
			string NewsTitle="";
			string DomainPath="";
			OleDbCommand cmdPath=new OleDbCommand("select ReviewTemplet from JF_Setup",conn.dbconn);
			// The template first goes through Review, so its [JF:Review] block becomes the posting
			// form carrying this NewsID before any page is built.
			JFTemplet=Review(cmdPath.ExecuteScalar().ToString(),NewsID);
			
			OleDbCommand cmdNews=new OleDbCommand("select DatePath,FileName,CategoryID,Title from JF_News where NewsID=@NewsID",conn.dbconn);
			cmdNews.Parameters.Add("@NewsID",NewsID);
			OleDbDataReader drNews=cmdNews.ExecuteReader();
			if(drNews.Read())
			{
				DatePath=drNews["DatePath"].ToString();
				FileName=drNews["FileName"].ToString();
				CateID=drNews["CategoryID"].ToString();
				NewsTitle=drNews["Title"].ToString();
			}
			else
			{drNews.Close();conn.close();return "";}
			drNews.Close();
			
			string[] oCat=CateID.Split(',');
			OleDbCommand cmd=new OleDbCommand("select CategoryDir,CategoryPath,FileExt,CategoryDomain from JF_Category where CategoryID=@CategoryID",conn.dbconn);
			cmd.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
			OleDbDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				CategoryDir=dr[0].ToString();
				CategoryPath=dr[1].ToString();
				FileExt=dr[2].ToString();
				DomainPath=dr[3].ToString();
			}
			dr.Close();
			//20070323 防止取消留言功能时删除错误，需加此斜线
			DirectoryInfo di=null;
			try
			{
				di=new DirectoryInfo(CategoryDir + "\\" + CategoryPath + "\\" + DatePath + "\\");
				// Existing comment pages are deleted first, so pages beyond the new count
				// disappear: going from 3 pages to 2 removes comment_n15_3.htm. Errors here are
				// ignored.
				FileInfo[] fi=di.GetFiles("comment_" + FileName + "*." + FileExt );
				foreach(FileInfo f in fi)
				{
					if (f.Exists)
					{
						f.Delete();
					}
				}
			}
			catch
			{}
			
			string Url=DomainPath + DatePath + "/" + FileName + "." + FileExt;
			// An empty template stops here, after the old pages have been deleted.
			if(JFTemplet.Length==0) return JFTemplet;
			//匹配最新留言
			Regex RegTag=new Regex(@"\[JF:loop\s(?<tag>.*?)\](?<str>[\s\S]*?)\[/JF:loop\]",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
			Match MatchTag;
			string ReviewCount="0";
			string ReviewTemplet="";
			string Tag="";
			for(MatchTag=RegTag.Match(JFTemplet);MatchTag.Success;MatchTag=MatchTag.NextMatch())
			{
				ReviewCount=TagVal(MatchTag.Groups["tag"].ToString(),"ReviewCount");
				ReviewTemplet=MatchTag.Groups["str"].ToString();
				Tag=MatchTag.Groups[0].Value.ToString();
			}
			int reCount;
			try
			{reCount=Convert.ToInt32(ReviewCount);}
			catch
			{reCount=10;}
			// Unlike AddReviewJS, a count below 1 is forced to 10, so a missing ReviewCount (0)
			// means ten comments per page.
			if(reCount<1) reCount=10;
			
			int PageCount=0;
			int RecordCount=0;
			OleDbCommand cmdCount=new OleDbCommand("select count(NewsID) from JF_Review where NewsID=@NewsID",conn.dbconn);
			cmdCount.Parameters.Add("@NewsID",NewsID);
			RecordCount=(int)cmdCount.ExecuteScalar();
			// The page count is the ceiling of RecordCount / reCount: 23 comments at 10 per page
			// give 2 full pages plus 1 for the remainder, 3 in all; 0 comments give 0 pages, and
			// the loop below does not run.
			PageCount=RecordCount/reCount;
			
			if((RecordCount % reCount) != 0)
			{PageCount=PageCount + 1;}
			// The total is filled once into the shared template, so every page shows the same
			// number.
			JFTemplet=Regex.Replace(JFTemplet, @"<JF:RecordCount>",RecordCount.ToString(),RegexOptions.IgnoreCase);
			JFTemplet=Regex.Replace(JFTemplet, @"\[JF:RecordCount\]",RecordCount.ToString(),RegexOptions.IgnoreCase);
			
			//生成多页
			for(int PageNum=1 ;PageNum<=PageCount;PageNum++)
			{
				CreateDir(CategoryDir,CategoryPath,DatePath);
				// Each page starts from a fresh copy of the template, and its tokens are replaced
				// for that page only.
				string NewsTemplet=JFTemplet;
				string PageFile=CategoryDir + CategoryPath + "\\" + DatePath + "\\comment_" + FileName + "_" +PageNum+"."+FileExt;
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PageCount>",PageCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PageCount\]",PageCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PageSize>",reCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PageSize\]",reCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:FirstPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:FirstPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:LastPage>","comment_" + FileName + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:LastPage\]","comment_" + FileName + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				// On page 1 the previous link points to page 1 itself, and on the last page the
				// next link points to the last page, so these links stay within 1..PageCount.
				if(PageNum>1)
				{
					NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PrevPage>","comment_" + FileName + "_" + Convert.ToString(PageNum-1) + "." + FileExt,RegexOptions.IgnoreCase);
					NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PrevPage\]","comment_" + FileName + "_" + Convert.ToString(PageNum-1) + "." + FileExt,RegexOptions.IgnoreCase);
				}
				else
				{
					NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PrevPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
					NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PrevPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				}
				if(PageNum!=PageCount)
				{
					NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NextPage>","comment_" + FileName + "_" + Convert.ToString(PageNum+1) + "." + FileExt,RegexOptions.IgnoreCase);
					NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NextPage\]","comment_" + FileName + "_" + Convert.ToString(PageNum+1) + "." + FileExt,RegexOptions.IgnoreCase);
				}
				else
				{
					NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NextPage>","comment_" + FileName + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
					NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NextPage\]","comment_" + FileName + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				}
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:CurrentPage>",PageNum.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:CurrentPage\]",PageNum.ToString(),RegexOptions.IgnoreCase);
				// The drop-down navigates on change to the chosen option's file, with the current
				// page preselected.
				string DropDownList="<select onchange=\"if(this.options[this.selectedIndex].value!=''){location=this.options[this.selectedIndex].value;}\">";
				for(int ii=1;ii<=PageCount;ii++)
				{
					if(PageNum==ii)
					{DropDownList=DropDownList + "<option value=\"comment_" + FileName + "_" + ii + "." + FileExt + "\" selected>第" + ii + "页</option>";}
					else
					{DropDownList=DropDownList + "<option value=\"comment_" + FileName + "_" + ii + "." + FileExt + "\">第" + ii + "页</option>";}
				}
				DropDownList=DropDownList + "</select>";
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:DropDownList>",DropDownList.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:DropDownList\]",DropDownList.ToString(),RegexOptions.IgnoreCase);
				//ListPageString
				string ListPage="";
				// Page links are shown ten at a time, and PageGroup is the zero-based group: page
				// 15 gives 1 (pages 11-20), page 20 gives 2, corrected to 1 below because it ends
				// its group, and pages 1-10 give 0.
				int PageGroup=PageNum/10;
				if(PageNum % 10==0) PageGroup=PageGroup-1;
				if(PageNum<11) PageGroup=0;
				// Past the first group, a leading ... link goes to the last page of the previous
				// group, e.g. page 10 when viewing page 15.
				if(PageNum>10) ListPage=ListPage + "<a href='comment_" + FileName + "_" + (PageGroup*10) + "." + FileExt + "'>...</a>";
				for(int ii=PageGroup*10+1;ii<=PageGroup*10+10;ii++)	
				{
					// The group is cut off at PageCount, so with 13 pages the second group lists
					// 11 to 13.
					if(ii>PageCount) 
					{
						break;
					}
					if(PageNum==ii)
					{ListPage=ListPage + "[" + ii + "]";}
					else
					{ListPage=ListPage + "<a href='comment_" + FileName + "_" + ii + "." + FileExt + "'>[" + ii + "]</a>";}
					// After the tenth link of a group, a trailing ... link goes to the first page
					// of the next group.
					if(ii % 10==0) ListPage=ListPage + "<a href='comment_" + FileName + "_" + (ii+1) + "." + FileExt + "'>...</a>";
				}
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:ListPage>",ListPage.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:ListPage\]",ListPage.ToString(),RegexOptions.IgnoreCase);
				//根据栏目重新替换
				if(Tag!="")
					NewsTemplet=NewsTemplet.Replace(Tag,ReviewTag(NewsID,NewsTitle,Url,ReviewTemplet,reCount,PageNum));
				// The article path and title are filled after the loop block, for any tokens
				// outside it.
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NewsPath\]",Url,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NewsPath>",Url,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Title\]",NewsTitle,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Title>",NewsTitle,RegexOptions.IgnoreCase);
				CreateFile(PageFile,NewsTemplet);
			}
			//若没有评论也要生成空评论页
			if(RecordCount==0)
			{
				// With no comments the loop above wrote nothing, so a single page
				// comment_<FileName>_1 is written here with every navigation link on page 1; this
				// keeps the article's [JF:ReviewPath] link pointing at a file.
				CreateDir(CategoryDir,CategoryPath,DatePath);
				string NewsTemplet=JFTemplet;
				string PageFile=CategoryDir + CategoryPath + "\\" + DatePath + "\\comment_" + FileName + "_1."+FileExt;
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PageCount>","1",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PageCount\]","1",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PageSize>",reCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PageSize\]",reCount.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:FirstPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:FirstPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:LastPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:LastPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:PrevPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:PrevPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NextPage>","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NextPage\]","comment_" + FileName + "_1." + FileExt,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:CurrentPage>","1",RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:CurrentPage\]","1",RegexOptions.IgnoreCase);
				string DropDownList="<select onchange=\"if(this.options[this.selectedIndex].value!=''){location=this.options[this.selectedIndex].value;}\">";
				DropDownList=DropDownList + "<option value=\"comment_" + FileName + "_1." + FileExt + "\">第1页</option>";
				DropDownList=DropDownList + "</select>";
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:DropDownList>",DropDownList.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:DropDownList\]",DropDownList.ToString(),RegexOptions.IgnoreCase);
				// In this case the list is a plain 1 link rather than the bracketed form.
				string ListPage="<a href='comment_" + FileName + "_1." + FileExt + "'>1</a>";
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:ListPage>",ListPage.ToString(),RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:ListPage\]",ListPage.ToString(),RegexOptions.IgnoreCase);
				// ReviewTag returns null when there are no rows, and string.Replace with a null
				// replacement removes the loop block from the page.
				if(Tag!="")
					NewsTemplet=NewsTemplet.Replace(Tag,ReviewTag(NewsID,NewsTitle,Url,ReviewTemplet,reCount,1));
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:NewsPath\]",Url,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:NewsPath>",Url,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"\[JF:Title\]",NewsTitle,RegexOptions.IgnoreCase);
				NewsTemplet=Regex.Replace(NewsTemplet, @"<JF:Title>",NewsTitle,RegexOptions.IgnoreCase);
				CreateFile(PageFile,NewsTemplet);
			}
			conn.close();
			return JFTemplet;
		}

		//加载嵌入标签数据库进行处理
		public string ReviewTag(string NewsID,string Title,string NewsPath,string ProTxt,int PageSize,int CurrentPage)
		{
			//初始化语句
			string cmdReview="select * from JF_Review where NewsID=@NewsID order by ReviewID desc";
			// Reviews starts as null; adding a string to null yields that string, so the result is
			// null only when no row is rendered.
			string Reviews=null;
			OleDbDataAdapter cmdp=new OleDbDataAdapter(cmdReview,conn.dbconn);
			cmdp.SelectCommand.Parameters.Add("@NewsID",NewsID);
			DataSet dsp=new DataSet();
			// Rows come newest first, and Fill keeps one page of them: PageSize 10 with
			// CurrentPage 3 keeps rows 20 to 29 of the result, and PageSize 0 keeps all rows from
			// the start record.
			cmdp.Fill(dsp,PageSize * (CurrentPage - 1),PageSize,"Review");
			for(int i=0;i<dsp.Tables[0].Rows.Count;i++)
			{
				// Unlike the rest of the file, these replacements use string.Replace, so tokens in
				// the loop sub-template must match their case exactly.
				string temp=ProTxt.ToString();
				//初始化评论数据库
				DateTime InputDate=Convert.ToDateTime(dsp.Tables[0].Rows[i]["InputDate"].ToString());
				temp=temp.Replace("[JF:Year]",InputDate.Year.ToString());
				temp=temp.Replace("<JF:Year>",InputDate.Year.ToString());
				temp=temp.Replace("[JF:Month]",InputDate.Month.ToString("00"));
				temp=temp.Replace("<JF:Month>",InputDate.Month.ToString("00"));
				temp=temp.Replace("[JF:Day]",InputDate.Day.ToString("00"));
				temp=temp.Replace("<JF:Day>",InputDate.Day.ToString("00"));
				temp=temp.Replace("[JF:Hour]",InputDate.Hour.ToString("00"));
				temp=temp.Replace("<JF:Hour>",InputDate.Hour.ToString("00"));
				temp=temp.Replace("[JF:Minute]",InputDate.Minute.ToString());
				temp=temp.Replace("<JF:Minute>",InputDate.Minute.ToString());
				temp=temp.Replace("[JF:Second]",InputDate.Second.ToString());
				temp=temp.Replace("<JF:Second>",InputDate.Second.ToString());
				temp=temp.Replace("<JF:Second>",InputDate.Second.ToString());
				temp=temp.Replace("<JF:ReviewName>",dsp.Tables[0].Rows[i]["ReviewName"].ToString());
				temp=temp.Replace("[JF:ReviewName]",dsp.Tables[0].Rows[i]["ReviewName"].ToString());
				temp=temp.Replace("<JF:Content>",dsp.Tables[0].Rows[i]["ReviewContent"].ToString());
				temp=temp.Replace("[JF:Content]",dsp.Tables[0].Rows[i]["ReviewContent"].ToString());
				string ReviewIP=dsp.Tables[0].Rows[i]["FromIP"].ToString();
				if(ReviewIP.LastIndexOf(".")!=-1)
					ReviewIP=ReviewIP.Substring(0,ReviewIP.LastIndexOf(".")) + ".*";
				temp=temp.Replace("<JF:ReviewIP>",ReviewIP);
				temp=temp.Replace("[JF:ReviewIP]",ReviewIP);
				
				//替换			
				temp=temp.Replace("<JF:Title>",Title);
				temp=temp.Replace("[JF:Title]",Title);
				temp=temp.Replace("<JF:NewsPath>",NewsPath);
				temp=temp.Replace("[JF:NewsPath]",NewsPath);
				Reviews=Reviews + temp;
			}
			return Reviews;
		}

		//过滤留言
		public string FilterReview(string inputString)
		{
			string returnString=inputString;
			// Null input returns null without touching the database.
			if(returnString==null) return returnString;
			conn.open();
			OleDbCommand cmdFiltr=new OleDbCommand("select FiltrationWord from JF_Setup",conn.dbconn);
			string FiltrationWord=cmdFiltr.ExecuteScalar().ToString();
			conn.close();
			// FiltrationWord is a comma-separated list; empty entries, e.g. from a doubled comma,
			// are skipped by the length check below.
			string[] wd=Regex.Split(FiltrationWord,",");
			for(int i=0;i<wd.Length;i++)
			{
				// The test is a substring search, so a listed word also matches inside longer
				// words.
				if(wd[i].Length>0 && returnString.ToString().IndexOf(wd[i].ToString())!=-1)
				{
					HttpContext.Current.Response.Write("<script>alert('包含有非法字符，请返回');history.back();</script>");
					// On the first hit the browser gets an alert and is sent back, and
					// Response.End stops the request, so the return below is reached only when no
					// word matched.
					HttpContext.Current.Response.End();
					break;
				}
			}
			// Text that passes is returned unchanged.
			return returnString;
		}
		//
		//替换文章相关留言地址
		//NewsTemplet:输出的模板内容；
		public string Review(string NewsTemplet,string NewsID)
		{
			if(NewsTemplet.Length==0) return NewsTemplet;
			Regex RegTag=new Regex(@"\[JF:Review\](?<text>[\s\S]*?)\[/JF:Review\]",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
			Match MatchTag;
			string Tag="";
			string SubTemplet="";
			// Only the last [JF:Review]...[/JF:Review] block found is used.
			for(MatchTag=RegTag.Match(NewsTemplet);MatchTag.Success;MatchTag=MatchTag.NextMatch())
			{
				//取得标签内容
				Tag=MatchTag.Groups[0].Value.ToString();
				SubTemplet=MatchTag.Groups["text"].ToString();
			}
			// The form posts to add_review.aspx under the publishing request's host and
			// application path, with the article ID in a hidden NewsID field; the block's inner
			// markup supplies the visible fields.
			string Url="http://" + HttpContext.Current.Request.Url.Host + HttpContext.Current.Request.ApplicationPath + "/add_review.aspx";
			string ReviewValue="<!--Review Start-->\n"+
				"<form name='PostReview' method='post' action='" + Url+ "'>\n"+
				"<input type=hidden Name=NewsID value='" + NewsID + "'>\n" + 
				SubTemplet +
				"\n</form><!--Review End-->";


			// Without a block the template is returned unchanged.
			if(Tag!="")
				NewsTemplet=NewsTemplet.Replace(Tag,ReviewValue);
			return NewsTemplet;
		}


		//生成栏目首页
		public void CreateCategoryIndex(string CategoryDir,string CategoryPath,string FileExt,string CategoryIndexTemplet,string CategoryNavigation,string CategoryID)
		{
			conn.open();
			// Writes index.<ext> in the category folder.
			string fp=CategoryDir + CategoryPath + "\\index." + FileExt;
			// JFTag runs with PageSize 0 and page 0; a CatNews loop then fills from record 0 with
			// maxRecords 0, so it lists all of the category's audited, undeleted articles.
			CategoryIndexTemplet=JFTag(CategoryIndexTemplet,CategoryID,0,0,0);
			CategoryIndexTemplet=Regex.Replace(CategoryIndexTemplet, @"\[JF:Navigation\]",CategoryNavigation,RegexOptions.IgnoreCase);
			CategoryIndexTemplet=Regex.Replace(CategoryIndexTemplet, @"<JF:Navigation>",CategoryNavigation,RegexOptions.IgnoreCase);
			// [JF:More] links to the first list page, <CategoryID>_1.<ext>, which
			// CreateSubCategory writes.
			CategoryIndexTemplet=Regex.Replace(CategoryIndexTemplet, @"\[JF:More\]",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
			CategoryIndexTemplet=Regex.Replace(CategoryIndexTemplet, @"<JF:More>",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
			CreateFile(fp,CategoryIndexTemplet);
			conn.close();
		}
		//生成栏目分页
		public void CreateSubCategory(string CategoryDir,string CategoryPath,string FileExt,string CategorySubPageTemplet,string CategoryNavigation,int PageSize,int PageCount,int NewsCount,string CategoryID)
		{
			conn.open();
			// Navigation is filled once before the loop, since it is the same on every page.
			CategorySubPageTemplet=Regex.Replace(CategorySubPageTemplet, @"\[JF:Navigation\]",CategoryNavigation,RegexOptions.IgnoreCase);
			CategorySubPageTemplet=Regex.Replace(CategorySubPageTemplet, @"<JF:Navigation>",CategoryNavigation,RegexOptions.IgnoreCase);
			for(int PageNum=1;PageNum<=PageCount;PageNum++)
			{
				// One file per page, named <CategoryID>_<n>.<ext>; with PageCount 0 nothing is
				// written.
				string fp=CategoryDir + CategoryPath + "\\" + CategoryID + "_" + PageNum + "." + FileExt;
				// JFTag gets this page's size and number, so a CatNews loop shows rows
				// PageSize*(n-1) onward: rows 30 to 59 for page 2 at 30 per page.
				string CategorySubTemplet=JFTag(CategorySubPageTemplet,CategoryID,PageSize,PageNum,0);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:PageCount>",PageCount.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:PageCount\]",PageCount.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:PageSize>",PageSize.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:PageSize\]",PageSize.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:FirstPage>",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:FirstPage\]",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:LastPage>",CategoryID + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:LastPage\]",CategoryID + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				// The links are clamped as on the comment pages: page 1's previous link and the
				// last page's next link point to those pages themselves.
				if(PageNum>1)
				{
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:PrevPage>",CategoryID + "_" + Convert.ToString(PageNum-1) + "." + FileExt,RegexOptions.IgnoreCase);
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:PrevPage\]",CategoryID + "_" + Convert.ToString(PageNum-1) + "." + FileExt,RegexOptions.IgnoreCase);
				}
				else
				{
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:PrevPage>",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:PrevPage\]",CategoryID + "_1." + FileExt,RegexOptions.IgnoreCase);
				}
				if(PageNum!=PageCount)
				{
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:NextPage>",CategoryID + "_" + Convert.ToString(PageNum+1) + "." + FileExt,RegexOptions.IgnoreCase);
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:NextPage\]",CategoryID + "_" + Convert.ToString(PageNum+1) + "." + FileExt,RegexOptions.IgnoreCase);
				}
				else
				{
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:NextPage>",CategoryID + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
					CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:NextPage\]",CategoryID + "_" + PageCount + "." + FileExt,RegexOptions.IgnoreCase);
				}
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:CurrentPage>",PageNum.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:CurrentPage\]",PageNum.ToString(),RegexOptions.IgnoreCase);
				string DropDownList="<select onchange=\"if(this.options[this.selectedIndex].value!=''){location=this.options[this.selectedIndex].value;}\">";
				for(int ii=1;ii<=PageCount;ii++)
				{
					if(PageNum==ii)
					{DropDownList=DropDownList + "<option value=\"" + CategoryID + "_" + ii + "." + FileExt + "\" selected>第" + ii + "页</option>";}
					else
					{DropDownList=DropDownList + "<option value=\"" + CategoryID + "_" + ii + "." + FileExt + "\">第" + ii + "页</option>";}
				}
				DropDownList=DropDownList + "</select>";
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:DropDownList>",DropDownList.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:DropDownList\]",DropDownList.ToString(),RegexOptions.IgnoreCase);
				string ListPage="";
				// Page links are grouped by tens exactly as in AddReview.
				int PageGroup=PageNum/10;
				if(PageNum % 10==0) PageGroup=PageGroup-1;
				if(PageNum<11) PageGroup=0;
				if(PageNum>10)
					ListPage=ListPage + "<a href='" + CategoryID + "_" + (PageGroup*10) + "." + FileExt + "'>...</a>";
				for(int ii=PageGroup*10+1;ii<=PageGroup*10+10;ii++)	
				{
					if(ii>PageCount) 
					{
						break;
					}
					if(PageNum==ii)
					{ListPage=ListPage + "[" + ii + "]";}
					else
					{ListPage=ListPage + "<a href='" + CategoryID + "_" + ii + "." + FileExt + "'>[" + ii + "]</a>";}
					if(ii % 10==0) ListPage=ListPage + "<a href='" + CategoryID + "_" + (ii+1) + "." + FileExt + "'>...</a>";
				}
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"<JF:ListPage>",ListPage.ToString(),RegexOptions.IgnoreCase);
				CategorySubTemplet=Regex.Replace(CategorySubTemplet, @"\[JF:ListPage\]",ListPage.ToString(),RegexOptions.IgnoreCase);
				CreateFile(fp,CategorySubTemplet);
			}
			conn.close();
		}


		//验证网站Host注册是否能正确使用
		private bool IsRegistered()
		{
			bool _bv=false;
			OleDbCommand cmdREG=new OleDbCommand("Select RegisterNO from JF_Setup",conn.dbconn);
			// The host name is lowercased before any comparison.
			string ServerHost=HttpContext.Current.Request.Url.Host.ToLower();
			if(ServerHost.IndexOf(".")!=-1)
			{
				string nServerHost=ServerHost.Substring(ServerHost.LastIndexOf(".")+1,ServerHost.Length-ServerHost.LastIndexOf(".")-1);
				string HwHost=ServerHost.Substring(0,ServerHost.IndexOf("."));
				string RootHost=ServerHost.Replace(HwHost+".","");
				try
				{
					Convert.ToInt16(nServerHost);
					// CompareTo returns 0 only for equal text, so RegisterNO must hold the
					// hyphenated code that GetRegisterCode produces.
					if(GetRegisterCode(ServerHost).CompareTo(cmdREG.ExecuteScalar())==0) _bv=true;
				}
				catch
				{
					if(GetRegisterCode(RootHost).CompareTo(cmdREG.ExecuteScalar())==0) _bv=true;
				}
			}
			else
			{
				// A host without a dot, such as localhost, is checked as it is.
				if(GetRegisterCode(ServerHost).CompareTo(cmdREG.ExecuteScalar())==0) _bv=true;
			}
			return _bv;
		}


		//2004-06-19栏目发布
		public void GetCategoryPro(string CategoryID,int otype)
		{
			conn.open();
			// 30 is a default that the category row's PageSize replaces; that column must hold a
			// 32-bit integer for the cast below.
			int PageSize=30;
			string CategoryPath=null;
			string CategoryDir=null;
			string FileExt=null;
			string CategoryNavigation=null;
			string CategoryIndexTemplet=null;
			string CategorySubPageTemplet=null;
			string[] Cate=Regex.Split(CategoryID,",");
			string strSQL="select CategoryPath,CategoryDir,FileExt,CategoryIndexTemplet,CategoryNavigation,CategorySubPageTemplet,PageSize from JF_Category where CategoryID=@CategoryID";
			OleDbCommand cmdCate=new OleDbCommand(strSQL,conn.dbconn);
			// The last comma segment selects the category row.
			cmdCate.Parameters.Add("@CategoryID",Cate[Cate.Length-1]);
			OleDbDataReader dr=cmdCate.ExecuteReader();
			if(dr.Read())
			{
				CategoryPath=dr[0].ToString();
				CategoryDir=dr["CategoryDir"].ToString();
				FileExt=dr["FileExt"].ToString();
				CategoryNavigation=dr["CategoryNavigation"].ToString();
				CategoryIndexTemplet=dr["CategoryIndexTemplet"].ToString();
				CategorySubPageTemplet=dr["CategorySubPageTemplet"].ToString();
				PageSize=(int)dr["PageSize"];
			}
			else
			{
				// A missing category sends the browser to the error page, and nothing is
				// generated.
				Response.Redirect("../include/error.aspx?err_depict=栏目不存在&err_code=&err_url=" + Server.UrlEncode(Request.RawUrl) + "");
				return;
			}
			dr.Close();
			// Only the category folder is created, because the empty date path skips the date
			// folder.
			CreateDir(CategoryDir,CategoryPath,"");
			int PageCount=0;
			int NewsCount=0;
			if(otype!=1)
			{
				// The paging count matches the full CategoryID string, as JFTag's CatNews query
				// does, so the total agrees with what the pages list.
				OleDbCommand cmdCount=new OleDbCommand("select count(NewsID) from JF_News where isdel=false and auditing=true and CategoryID=@CategoryID",conn.dbconn);
				cmdCount.Parameters.Add("@CategoryID",CategoryID);
				NewsCount=(int)cmdCount.ExecuteScalar();
				// Ceiling division: 65 articles at 30 per page give 3 pages.
				PageCount=NewsCount / PageSize;
				
				if((NewsCount % PageSize) != 0)
				{PageCount=PageCount + 1;}
			}
			// otype 1 writes the index, 2 the list pages, and 3 both; any other value writes
			// nothing beyond the folder.
			if(otype==1)
				CreateCategoryIndex(CategoryDir,CategoryPath,FileExt,CategoryIndexTemplet,CategoryNavigation,CategoryID);
			else if(otype==2)
			{
				CreateSubCategory(CategoryDir,CategoryPath,FileExt,CategorySubPageTemplet,CategoryNavigation,PageSize,PageCount,NewsCount,CategoryID);
				
			}
			else if(otype==3)
			{
				CreateCategoryIndex(CategoryDir,CategoryPath,FileExt,CategoryIndexTemplet,CategoryNavigation,CategoryID);
				CreateSubCategory(CategoryDir,CategoryPath,FileExt,CategorySubPageTemplet,CategoryNavigation,PageSize,PageCount,NewsCount,CategoryID);
			}
			
			conn.close();
		}


		//生成首页index.shtm格式
		public void CreateIndex(string IndexPath,string IndexTemplet)
		{
			conn.open();
			// JFTag gets an empty CategoryID, so loops without a CategoryID attribute are not
			// limited to any category.
			IndexTemplet=JFTag(IndexTemplet,"",0,0,0);
			// A page without </title> gets a whole title element prepended; otherwise a fixed
			// credit text is inserted before every </title>, in any case.
			if(IndexTemplet.ToLower().IndexOf("</title>")==-1)
				IndexTemplet="<title> Power by www.sitepress.example</title>\n" + IndexTemplet;
			else
			{
				IndexTemplet=IndexTemplet.Replace("<title>","<title>");
				IndexTemplet=Regex.Replace(IndexTemplet, @"</title>","Power by www.sitepress.example</title>\n",RegexOptions.IgnoreCase);
			}
			//生成首页
			CreateFile(IndexPath,IndexTemplet);
			conn.close();
		}
		/// <summary>
		/// Expands the template's loop blocks and writes the result as a script of document.writeln
		/// lines; for example, a line &lt;b&gt;a&lt;/b&gt; becomes
		/// document.writeln("&lt;b&gt;a&lt;\/b&gt;");.
		/// </summary>
		public void CreatePrivateJS(string Path,string Templet)
		{
			conn.open();
			Templet=JFTag(Templet,"",0,0,0);
			//会员JS格式
			string[] strLine=Regex.Split(Templet,"\n");
			string Content="";
			for(int ii=0;ii<strLine.Length;ii++)
			{
				Content=Content + html2js(strLine[ii].Replace("\n","").Replace("\r","")) + "\n";
			}
			CreateFile(Path,Content);
			conn.close();
		}
		//
		//把文章转换成JS格式
		private string html2js(string oTxt)
		{
			// Backslashes are doubled first so that the backslashes added next are not doubled
			// again; then / becomes \/ and both quote kinds are escaped, keeping the text inside
			// the double-quoted string literal.
			oTxt="document.writeln(\"" + oTxt.Replace("\\","\\\\").Replace("/","\\/").Replace("\'","\\\'").Replace("\"","\\\"") + "\");";
			return oTxt;
		}
		
		//生成专题内容页
		public void CreateSpecialty(string snid)
		{
			conn.open();
			// The specialty article and its specialty category come from one join, and the
			// article's Content serves as the template.
			string strSQL="select a.Title,a.FileName,a.Editer,a.Content,b.FileExt,b.WebPath,b.DirPath,b.DirName from JF_SNews a inner join JF_SCategory b on a.SpecialtyID=b.SpecialtyID where a.SpecialtyNewsID=@SpecialtyNewsID";
			string Title,Content,Editer,FileName,FileExt,WebPath,DirPath,DirName;
			OleDbCommand cmdN=new OleDbCommand(strSQL,conn.dbconn);
			cmdN.Parameters.Add("@SpecialtyNewsID",snid);
			OleDbDataReader dr=cmdN.ExecuteReader();
			// A missing article closes the connection and writes nothing.
			if(dr.Read())
			{
				Title=dr["Title"].ToString();
				Editer=dr["Editer"].ToString();
				Content=dr["Content"].ToString();
				FileName=dr["FileName"].ToString();
				FileExt=dr["FileExt"].ToString();
				WebPath=dr["WebPath"].ToString();
				DirPath=dr["DirPath"].ToString();
				DirName=dr["DirName"].ToString();
			}
			else
			{dr.Close();conn.close();return;}
			dr.Close();
			// snid is also passed as SubjectID for ztnews loops, so it must parse as a 16-bit
			// integer; a value such as 40000 throws OverflowException.
			string CreateContent=JFTag(Content,"",0,0,Convert.ToInt16(snid));
			// The target folder is DirPath + DirName; the empty path arguments make CreateDir
			// create only that folder.
			CreateDir(DirPath+DirName,"","");
			string CreatePath=DirPath + DirName + "\\" + FileName + "." + FileExt;
			//进行替换
			CreateFile(CreatePath,CreateContent);
			conn.close();

		}
		/// <summary>
		/// 自定义系统标签
		/// </summary>
		/// <param name="Templet"></param>
		/// <param name="CategoryID"></param>
		/// <param name="PageSize"></param>
		/// <param name="CurrentPage"></param>
		/// <param name="SubjectID"></param>
		/// <returns></returns>
		public string JFTag(string Templet,string CategoryID,int PageSize,int CurrentPage,int SubjectID)
		{
			// Expands every loop block in Templet into rendered article items and returns the
			// result. CategoryID, PageSize and CurrentPage describe the page being built, and
			// SubjectID is used only by NewsType ztnews.
			if(Templet.Length==0) return Templet;
			//初始化jf系统新闻调用标签特征
			Regex RegTag=new Regex(@"(\[|<)JF:loop\s(?<tag>.*?)(\]|(>(?=[^>,\]])))(?<text>[\s\S]*?)(\[|<)/JF:loop(>|\])",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
			// The pattern accepts an opening [JF:loop attrs] or <JF:loop attrs> and a closing
			// [/JF:loop] or </JF:loop>, in any mix. A > ends the attributes only when the next
			// character is not >, a comma or ], and the lazy groups stop at the first closing tag.
			Match MatchTag;
			// newsTemp holds one rendered item, and NewsPath collects the output of the current
			// block.
			string newsTemp=null;
			string NewsPath="";
			//新闻数量
			int RCount=10;
			//是否栏目分页
			int SubPage=1;
			string Tag=null;
			//对匹配正则开始进入循环验证
			for(MatchTag=RegTag.Match(Templet);MatchTag.Success;MatchTag=MatchTag.NextMatch())
			{
				//写sql语句
				string Filter="where auditing=true and isDel=false";
				//取得标签内容
				Tag=MatchTag.Groups["tag"].ToString();
				// TagText is the whole block as matched. Matches come from the string as it was
				// when Match ran, and the final Replace locates the block by its text, not its
				// position, so later matches still apply after Templet changes.
				string TagText=MatchTag.Groups[0].Value.ToString();
				string gSubTemp=MatchTag.Groups["text"].ToString();

				//初始化取得标签数量
				try
				{RCount=Convert.ToInt32(TagVal(Tag,"NewsCount"));}
				catch
				{RCount=10;}
				// A missing NewsCount makes TagVal return null and Convert.ToInt32(null) return 0,
				// which is turned into 10 here; a value that is not a number also gives 10.
				if(RCount==0) RCount=10;
				//是否栏目分页
				string CatNews=TagVal(Tag,"CatNews");
				if(CatNews=="true")
				{
					// With CatNews=true the block becomes a paged category list: the item count is
					// the caller's PageSize, and the query below ignores NewsType, KeyWord,
					// NewsDate and the CategoryID attribute.
					RCount=PageSize;
				}
				//初始化getNewsType取得标签类型
				string NewsType=TagVal(Tag,"NewsType");
				//following判断新闻种类
				string Whitfilter=null;
				bool UdlNews=false;
				if(NewsType!=null)
				{

					// NewsType is a |-separated list, already lowercased by TagVal; each known
					// word adds one AND condition and unknown words add nothing, so pic|aunews
					// adds PicPath<>'' and Recommend=true.
					string[] strType=NewsType.ToLower().Split('|');
					for(int ii=0;ii<strType.Length;ii++)
					{
						if(strType[ii]=="pic") Whitfilter=Whitfilter + " and PicPath<>''";
						if(strType[ii]=="depict") Whitfilter=Whitfilter + " and PicDepict<>''";
						if(strType[ii]=="aunews") Whitfilter=Whitfilter + " and Recommend=true";
						//增加照片新闻标题为对像转向新闻筛选条件
						if(strType[ii]=="titlenews") Whitfilter=Whitfilter + " and TitleNews=true";
						// rateN keeps the articles whose NewsRate text contains ,N.
						if(strType[ii]=="rate1") Whitfilter=Whitfilter + " and NewsRate like '%,1%'";
						if(strType[ii]=="rate2") Whitfilter=Whitfilter + " and NewsRate like '%,2%'";
						if(strType[ii]=="rate3") Whitfilter=Whitfilter + " and NewsRate like '%,3%'";
						if(strType[ii]=="rate4") Whitfilter=Whitfilter + " and NewsRate like '%,4%'";
						if(strType[ii]=="rate5") Whitfilter=Whitfilter + " and NewsRate like '%,5%'";
						if(strType[ii]=="rate6") Whitfilter=Whitfilter + " and NewsRate like '%,6%'";
						if(strType[ii]=="rate7") Whitfilter=Whitfilter + " and NewsRate like '%,7%'";
						if(strType[ii]=="rate8") Whitfilter=Whitfilter + " and NewsRate like '%,8%'";
						if(strType[ii]=="rate9") Whitfilter=Whitfilter + " and NewsRate like '%,9%'";
						//二级联动判断条件
						if(strType[ii]=="udlnews") UdlNews=true;
						//专题条件标签增加，解决专题调用问题
						if(strType[ii]=="ztnews") Whitfilter=Whitfilter + " and (SpecialtyNewsID like '%," + SubjectID + ",%' or SpecialtyNewsID like '%," + SubjectID + "')";
					}
				}	
				// With ztnews, SpecialtyNewsID must contain ,5, or end in ,5 for SubjectID 5.
				// Whitfilter stays null when no word applies, and appending null adds nothing.
				Filter=Filter + Whitfilter;
				//取得新闻内容
				string gCategoryID=TagVal(Tag,"CategoryID");
				// GetCategoryIDSql adds the category condition; with udlnews it also takes in
				// child categories.
				Filter=GetCategoryIDSql(gCategoryID,CategoryID,UdlNews,Filter);
				// Sort input, or any other value, orders by NewsID, click orders by Click and
				// datetime by InputDate; Order=undesc drops the ORDER BY clause, and otherwise the
				// order is descending.
				string gSort=TagVal(Tag,"Sort");
				if(gSort=="input")
				{gSort="NewsID";}
				else if(gSort=="click")
				{gSort="Click";}
				else if(gSort=="datetime")
				{gSort="InputDate";}
				else { gSort="NewsID";}
				string TmpOrder=TagVal(Tag,"Order");
				if(TmpOrder=="undesc")
				{TmpOrder=null;}
				else { TmpOrder="order by " + gSort +  " desc";}
				//取得新闻日期
				string NewsDate=TagVal(Tag,"NewsDate");
				if(NewsDate!=null)
					if(NewsDate=="today")
					{
						// NewsDate today covers today from midnight to 23:59:59 (86399 seconds
						// later), a|b covers the range from a to b, and a single date covers that
						// day. The bounds are written as #...# date literals in the server's
						// culture format.
						string BeginDate="#" + DateTime.Today.ToString() + "#";
						string EndDate="#" +  DateTime.Today.AddSeconds(86399).ToString() + "#";
						NewsDate=" and InputDate>=" + BeginDate + " and InputDate<=" + EndDate +"";
					}
					else
					{
						string[] strDate=NewsDate.Split('|');
						if(strDate.Length >1)
						{
							string BeginDate="#" +  Convert.ToDateTime(strDate[0]) + "#";
							string EndDate="#" +  Convert.ToDateTime(strDate[1]) + "#";
							NewsDate=" and InputDate>=" + BeginDate + " and InputDate<=" + EndDate +"";
						}
						else
						{
							string BeginDate="#" +  Convert.ToDateTime(strDate[0]) + "#";
							string EndDate="#" +  Convert.ToDateTime(strDate[0]).AddSeconds(86399).ToString() + "#";
							NewsDate=" and InputDate>=" + BeginDate + " and InputDate<=" + EndDate + "";
						}
					}
				Filter=Filter + NewsDate;
				string gKeyWord=TagVal(Tag,"KeyWord");
				// KeyWord adds a title search through GetKeyWordSql.
				Filter=GetKeyWordSql(gKeyWord,Filter);
				//初始化cols
				try
				{SubPage=Convert.ToInt32(TagVal(Tag,"Cols"));}
				catch
				{SubPage=1;}
				//初始化Align
				string Align=TagVal(Tag,"Align");
				// Cols, Align and Width shape the table used when Cols is above 1; a missing Cols
				// becomes 0 through Convert.ToInt32(null), which selects the plain list.
				if(Align==null) Align="Left";
				//初始化width
				string gWidth=TagVal(Tag,"Width");
				if(gWidth==null) gWidth="100%";
				//初始化TitleNum
				int TitleNum=-1;
				// A TitleNum above 0 sends each title through inc.FilterString with twice that
				// number and AddStr; 0 or a missing value leaves titles as they are.
				try
				{TitleNum=Convert.ToInt32(TagVal(Tag,"TitleNum"));}
				catch
				{TitleNum=-1;}
				string AddStr=TagVal(Tag,"AddStr");
				//初始化Condition
				int Condition=-1;
				try
				{Condition=Convert.ToInt32(TagVal(Tag,"Condition"));}
				catch
				{Condition=-1;}
				// After every Condition-th item the Role text is inserted, so Condition 5 inserts
				// it after items 5, 10 and 15; like every TagVal value, it arrives lowercased.
				string strRole=TagVal(Tag,"Role");
				// These columns are read for each item, and the item tokens below are filled from
				// them.
				string strL="Title,sTitle,Author,Editer,KeyWord,Source,Click,PicDepict,PicPath,DatePath,FileName,CategoryID,NewsID,InputDate,TitleColor,sTitleColor,Content,Author,Editer,Keyword,TitleNews,ObjUrl,PicDepict,PicPath";
				//初始化sql数据库
				string cmdnews;
				//处理新闻
				if(CatNews=="true")
				{
					string SafeCategoryID=CategoryID==null ? "" : CategoryID.Replace("'","''");
					// In CatNews mode the caller's CategoryID is matched in full against the
					// column, with quotes doubled.
					cmdnews= "select " + strL + " from JF_News where isdel=false and auditing=true and CategoryID='" + SafeCategoryID + "' " + TmpOrder + ""; OleDbCommand cmdRCount=new OleDbCommand("select count(NewsID) from JF_News where isdel=false and auditing=true and CategoryID='" + SafeCategoryID + "'",conn.dbconn);
					// [JF:RecordCount] anywhere in the template gets the category's total number
					// of audited, undeleted articles.
					int NewsCount=(int)cmdRCount.ExecuteScalar();
					Templet=Regex.Replace(Templet, @"<JF:RecordCount>",NewsCount.ToString(),RegexOptions.IgnoreCase);
					Templet=Regex.Replace(Templet, @"\[JF:RecordCount\]",NewsCount.ToString(),RegexOptions.IgnoreCase);}
				else 
				{cmdnews= "select top " + RCount + " " + strL + " from JF_News " + Filter + " " + TmpOrder + "";}
				//获得照片角标标志
				OleDbCommand cmdPicP=new OleDbCommand("select PhotoNews from JF_Setup",conn.dbconn);
				// The PhotoNews setting fills [JF:PicSign] in each item.
				string PicSign=cmdPicP.ExecuteScalar().ToString();
				//初始化数据表和数据集
				OleDbDataAdapter cmdp= new OleDbDataAdapter(cmdnews,conn.dbconn);
				// In CatNews mode Fill keeps one page, starting at PageSize*(CurrentPage-1) with
				// at most PageSize rows; other blocks already limit their rows with TOP.
				DataSet dsp=new DataSet();
				//将数据集放于适配器
				//判断是否栏目分页
				if(CatNews=="true")
					cmdp.Fill(dsp,PageSize*(CurrentPage-1),PageSize,"News");
				else
					cmdp.Fill(dsp);

				//开始根据字段处理SQL查询获得数据内容

				//进入判断中
				if (SubPage>1) 
				{
					// Table mode: the items are laid out Cols to a row.
					for(int i=0;i<dsp.Tables[0].Rows.Count;i++)
					{
						DateTime InputDate=Convert.ToDateTime(dsp.Tables[0].Rows[i]["InputDate"].ToString());
						string Path=dsp.Tables[0].Rows[i]["DatePath"] + "/" + dsp.Tables[0].Rows[i]["FileName"] +"";
						string CatePath="";
						string CateName="";
						string FileExtName="";
						// Each item's link comes from its category row, found by the last comma
						// segment: CategoryDomain + DatePath/FileName + . + FileExt, or ObjUrl for
						// TitleNews items.
						string[] oCat=dsp.Tables[0].Rows[i]["CategoryID"].ToString().Split(',');
						OleDbCommand cmdFilePath=new OleDbCommand("select CategoryDomain,FileExt,CategoryName from JF_Category where CategoryID=@CategoryID",conn.dbconn);
						cmdFilePath.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
						OleDbDataReader drFilePath=cmdFilePath.ExecuteReader();
						if(drFilePath.Read())
						{
							CatePath=drFilePath[0].ToString();
							FileExtName=drFilePath[1].ToString();
							CateName=drFilePath[2].ToString();
						}
						drFilePath.Close();
						string TrueUrl=CatePath + Path + "." + FileExtName;
						if(Convert.ToBoolean(dsp.Tables[0].Rows[i]["TitleNews"].ToString()))
							TrueUrl=dsp.Tables[0].Rows[i]["ObjUrl"].ToString();

						newsTemp=gSubTemp;
						string Title=dsp.Tables[0].Rows[i]["Title"].ToString();
						string sTitle=dsp.Tables[0].Rows[i]["sTitle"].ToString();
						// FilterString runs before the colour wrapping, so it sees the bare title,
						// without the font tag.
						if(TitleNum>0)
							Title=inc.FilterString(Title,TitleNum*2,true,AddStr);
						if(dsp.Tables[0].Rows[i]["TitleColor"].ToString()!="")
							Title="<font color='" + dsp.Tables[0].Rows[i]["TitleColor"].ToString() + "'>" + Title + "</font>";
						if(dsp.Tables[0].Rows[i]["sTitleColor"].ToString()!="")
							sTitle="<font color='" + dsp.Tables[0].Rows[i]["sTitleColor"].ToString() + "'>" + sTitle + "</font>";
						newsTemp=Regex.Replace(newsTemp, @"<JF:Title>",Title,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Title\]",Title,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:sTitle>",sTitle,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:sTitle\]",sTitle,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Content>",dsp.Tables[0].Rows[i]["Content"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Content\]",dsp.Tables[0].Rows[i]["Content"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:NewsPath>",TrueUrl,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:NewsPath\]",TrueUrl,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Year\]",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Year>",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Month\]",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Month>",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Day\]",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Day>",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Hour\]",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Hour>",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Minute\]",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Minute>",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Second\]",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Second>",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Author\]",dsp.Tables[0].Rows[i]["Author"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Author>",dsp.Tables[0].Rows[i]["Author"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:KeyWord\]",dsp.Tables[0].Rows[i]["KeyWord"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:KeyWord>",dsp.Tables[0].Rows[i]["KeyWord"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Editer\]",dsp.Tables[0].Rows[i]["Editer"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Editer>",dsp.Tables[0].Rows[i]["Editer"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:CategoryName\]",CateName,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:CategoryName>",CateName,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:CategoryPath\]",CatePath,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:CategoryPath>",CatePath,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Depict\]",dsp.Tables[0].Rows[i]["PicDepict"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Depict>",dsp.Tables[0].Rows[i]["PicDepict"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:PicPath\]",dsp.Tables[0].Rows[i]["PicPath"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:PicPath>",dsp.Tables[0].Rows[i]["PicPath"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:PicSign\]",PicSign,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:PicSign>",PicSign,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Click\]",dsp.Tables[0].Rows[i]["Click"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Click>",dsp.Tables[0].Rows[i]["Click"].ToString(),RegexOptions.IgnoreCase);

						
						// Row breaks: item 0 opens the first row, and each later item whose index
						// is a multiple of Cols closes the row and opens a new one; with Cols 3
						// and 7 items the rows hold items 0-2, 3-5 and 6.
						if(i%SubPage==0 && i!=0) NewsPath=NewsPath + "</tr>\n<tr><td>" + newsTemp + "</td>";
						else if (i==0) NewsPath=NewsPath + "<tr><td>" + newsTemp + "</td>";
						else NewsPath= NewsPath + "<td>" + newsTemp + "</td>";
						if(Condition>0 && (i + 1)%Condition==0)
							NewsPath=NewsPath + strRole;

					}
					// The rows are wrapped in a borderless table with the tag's Align and Width,
					// which default to Left and 100%.
					NewsPath="<TABLE border=0 cellPadding=0 cellSpacing=0 align='" + Align + "' width='" + gWidth + "'>" + NewsPath + "</tr></table>";
				}
				else
				{
					// List mode: the items are joined with no wrapper.
					for(int i=0;i<dsp.Tables[0].Rows.Count;i++)
					{
						DateTime InputDate=Convert.ToDateTime(dsp.Tables[0].Rows[i]["InputDate"].ToString());
						string Path=dsp.Tables[0].Rows[i]["DatePath"] + "/" +  dsp.Tables[0].Rows[i]["FileName"] +"";
						string CatePath="";
						string CateName="";
						string FileExtName="";
						string[] oCat=dsp.Tables[0].Rows[i]["CategoryID"].ToString().Split(',');
						OleDbCommand cmdFilePath=new OleDbCommand("select CategoryDomain,FileExt,CategoryName from JF_Category where CategoryID=@CategoryID",conn.dbconn);
						cmdFilePath.Parameters.Add("@CategoryID",oCat[oCat.Length-1]);
						OleDbDataReader drFilePath=cmdFilePath.ExecuteReader();
						if(drFilePath.Read())
						{
							CatePath=drFilePath[0].ToString();
							FileExtName=drFilePath[1].ToString();
							CateName=drFilePath[2].ToString();
						}
						drFilePath.Close();
						string TrueUrl=CatePath + Path + "." + FileExtName;
						if(Convert.ToBoolean(dsp.Tables[0].Rows[i]["TitleNews"].ToString()))
							TrueUrl=dsp.Tables[0].Rows[i]["ObjUrl"].ToString();
						newsTemp=gSubTemp;
						string Title=dsp.Tables[0].Rows[i]["Title"].ToString();
						string sTitle=dsp.Tables[0].Rows[i]["sTitle"].ToString();
						if(TitleNum>0)
							Title=inc.FilterString(Title,TitleNum*2,true,AddStr);
						if(dsp.Tables[0].Rows[i]["TitleColor"].ToString()!="")
							Title="<font color='" + dsp.Tables[0].Rows[i]["TitleColor"].ToString() + "'>" + Title + "</font>";
						if(dsp.Tables[0].Rows[i]["sTitleColor"].ToString()!="")
							sTitle="<font color='" + dsp.Tables[0].Rows[i]["sTitleColor"].ToString() + "'>" + sTitle + "</font>";
						newsTemp=Regex.Replace(newsTemp, @"<JF:Title>",Title,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Title\]",Title,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:sTitle>",sTitle,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:sTitle\]",sTitle,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Content>",dsp.Tables[0].Rows[i]["Content"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Content\]",dsp.Tables[0].Rows[i]["Content"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:NewsPath>",TrueUrl,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:NewsPath\]",TrueUrl,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Year\]",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Year>",InputDate.Year.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Month\]",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Month>",InputDate.Month.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Day\]",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Day>",InputDate.Day.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Hour\]",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Hour>",InputDate.Hour.ToString("00"),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Minute\]",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Minute>",InputDate.Minute.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Second\]",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Second>",InputDate.Second.ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Author\]",dsp.Tables[0].Rows[i]["Author"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Author>",dsp.Tables[0].Rows[i]["Author"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:KeyWord\]",dsp.Tables[0].Rows[i]["KeyWord"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:KeyWord>",dsp.Tables[0].Rows[i]["KeyWord"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Editer\]",dsp.Tables[0].Rows[i]["Editer"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Editer>",dsp.Tables[0].Rows[i]["Editer"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:CategoryName\]",CateName,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:CategoryName>",CateName,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:CategoryPath\]",CatePath,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:CategoryPath>",CatePath,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Depict\]",dsp.Tables[0].Rows[i]["PicDepict"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Depict>",dsp.Tables[0].Rows[i]["PicDepict"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:PicPath\]",dsp.Tables[0].Rows[i]["PicPath"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:PicPath>",dsp.Tables[0].Rows[i]["PicPath"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:PicSign\]",PicSign,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:PicSign>",PicSign,RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"\[JF:Click\]",dsp.Tables[0].Rows[i]["Click"].ToString(),RegexOptions.IgnoreCase);
						newsTemp=Regex.Replace(newsTemp, @"<JF:Click>",dsp.Tables[0].Rows[i]["Click"].ToString(),RegexOptions.IgnoreCase);
						NewsPath=NewsPath + newsTemp;
						if(Condition>0 && (i + 1)%Condition==0)
							NewsPath=NewsPath + strRole;
					}
				}
				// The whole block, tags included, is replaced by the rendered items.
				Templet=Templet.Replace(TagText,NewsPath);
				// NewsPath is reset so the next block starts empty.
				NewsPath=null;
			}	
			return Templet;
		}
		//关键词处理
		public string GetKeyWordSql(string KeyWord,string Filter)
		{
			// A missing KeyWord attribute leaves the filter unchanged.
			if(KeyWord!=null)
			{
				//初始化sql语句
				string SubKeyFilter=null;
				string[] Keyword=KeyWord.Split('|');
				string[] and_Keyword=KeyWord.Split('&');
				// The separator that gives more pieces decides the logic: rain|snow gives title
				// like '%rain%' or title like '%snow%', rain&snow joins with and, a single word
				// goes to the and branch, and a|b&c has two pieces either way, so it becomes a|b
				// and c.
				if(Keyword.Length>and_Keyword.Length)
				{
					for(int ii=0;ii<Keyword.Length;ii++)
					{
						if(ii!=Keyword.Length-1) SubKeyFilter=SubKeyFilter + "title like '%" + Keyword[ii].Replace("'","''") + "%' or ";  else SubKeyFilter=SubKeyFilter + "title like '%" + Keyword[ii].Replace("'","''") + "%'";
					}

				}
				else
				{
					for(int ii=0;ii<and_Keyword.Length;ii++)
					{
						if(ii!=and_Keyword.Length-1) SubKeyFilter=SubKeyFilter + "title like '%" + and_Keyword[ii].Replace("'","''") + "%' and ";  else SubKeyFilter=SubKeyFilter + "title like '%" + and_Keyword[ii].Replace("'","''") + "%'";
					}
				}
				// The terms are bracketed so that an OR list does not bind with the conditions
				// before it.
				Filter=Filter + " and (" + SubKeyFilter + ")";
			}
			return Filter;
		}
		//栏目处理
		public string GetCategoryIDSql(string gCategoryID,string CategoryID,bool UdlNews,string Filter)
		{
			// Appends a CategoryID condition to Filter. News rows store CategoryID as parent,child
			// when the category has a parent, so each ID is expanded to that stored form.
			if(UdlNews)
			{
				if(gCategoryID!=null && gCategoryID!="all")
				{
					string SubCateFilter=null;
					string[] CateIDS=gCategoryID.Split('|');
					for(int ii=0;ii<CateIDS.Length;ii++)
					{
						// With udlnews, each |-separated ID brings in itself, its children
						// (CategoryParent equal to the ID) and deeper descendants (CategoryParent
						// starting with ID,).
						string strCatec1="select CategoryID,CategoryParent from JF_Category where CategoryID=@cid or CategoryParent=@cparent or CategoryParent like @clike";
						OleDbDataAdapter cmdCate=new OleDbDataAdapter(strCatec1,conn.dbconn);
						cmdCate.SelectCommand.Parameters.Add("@cid",CateIDS[ii]);
						cmdCate.SelectCommand.Parameters.Add("@cparent",CateIDS[ii]);
						cmdCate.SelectCommand.Parameters.Add("@clike",CateIDS[ii] + ",%");
						DataSet dsCate=new DataSet();
						cmdCate.Fill(dsCate);
						for(int i=0;i<dsCate.Tables[0].Rows.Count;i++)
						{
							// Rows with a parent match as CategoryParent,CategoryID: for ID 3 with
							// child 8 and grandchild 12 under the parent path 3,8, the filter is
							// CategoryID='3' or CategoryID='3,8' or CategoryID='3,8,12'.
							if(dsCate.Tables[0].Rows[i][1].ToString()!="0")
								if(i!=dsCate.Tables[0].Rows.Count-1)
									SubCateFilter=SubCateFilter + "CategoryID='" + dsCate.Tables[0].Rows[i][1].ToString() + "," + dsCate.Tables[0].Rows[i][0].ToString() + "' or ";   
								else
									SubCateFilter=SubCateFilter + "CategoryID='" + dsCate.Tables[0].Rows[i][1].ToString() + "," + dsCate.Tables[0].Rows[i][0].ToString() + "'";   
							else
								if(i!=dsCate.Tables[0].Rows.Count-1) 
									SubCateFilter=SubCateFilter + "CategoryID='" + dsCate.Tables[0].Rows[i][0].ToString() + "' or ";  
								else 
									SubCateFilter=SubCateFilter + "CategoryID='" + dsCate.Tables[0].Rows[i][0].ToString() + "'";
						}
						// An ID with no category rows returns the filter as received, without any
						// category condition.
						if(dsCate.Tables[0].Rows.Count==0)
						{return Filter;}
						// The conditions for separate IDs are joined with or.
						if(ii!=CateIDS.Length-1) SubCateFilter=SubCateFilter + " or ";
					}
					if(SubCateFilter!=null)		
						Filter=Filter + " and (" + SubCateFilter + ")";
				}
				//修改20050323处理
				else if(gCategoryID=="all")
				{Filter=Filter;}
				else
				{
					// Without the attribute, the caller's CategoryID is matched in full, unless it
					// is empty, as on the home page.
					if(CategoryID.Length!=0)
						Filter=Filter + " and CategoryID='" + CategoryID.Replace("'","''") + "'";
				}
			}
			else
			{
				if(gCategoryID!=null && gCategoryID!="all")
				{
					string SubCateFilter=null;
					string[] CateIDS=gCategoryID.Split('|');
					for(int ii=0;ii<CateIDS.Length;ii++)
					{
						// Without udlnews, each ID matches only its own articles: ID 8 with parent
						// 3 becomes CategoryID='3,8', and a top-level ID stays as it is.
						OleDbCommand cmdParent=new OleDbCommand("select CategoryParent from JF_Category where CategoryID=@cid",conn.dbconn);
						cmdParent.Parameters.Add("@cid",CateIDS[ii]);
						try
						{
							if(cmdParent.ExecuteScalar().ToString()!="0")
								gCategoryID=cmdParent.ExecuteScalar().ToString() + "," + CateIDS[ii];
							else
								gCategoryID=CateIDS[ii];
						}
						catch
						{
							// An unknown ID makes ExecuteScalar return null and ToString throw;
							// the filter then comes back without a category condition.
							return Filter;
						}
						if(ii!=CateIDS.Length-1) SubCateFilter=SubCateFilter + "CategoryID='" + gCategoryID.Replace("'","''") + "' or ";  else SubCateFilter=SubCateFilter + "CategoryID='" + gCategoryID.Replace("'","''") + "'";
					}
					//修改20050322处理
					Filter=Filter + " and (" + SubCateFilter + ")";
				}
					//修改20050323处理
				else if(gCategoryID=="all")
				{Filter=Filter;}
				else
				{
					if(CategoryID.Length!=0)
						Filter=Filter + " and CategoryID='" + CategoryID.Replace("'","''") + "'";
				}
			}
			return Filter;
		}


		//转换语句取单个标记实现
		public string TagVal(string Tag,string TagName)
		{
			// Returns the lowercased value of the first comma-separated name=value piece whose
			// name contains TagName, ignoring case, or null when none matches; for
			// NewsCount=8,Sort=Click and TagName sort it returns click.
			string ReturnValue=null;
			// Values cannot contain commas, since the split happens before parsing.
			string[] TagValue=Tag.Split(',');
			for(int i=0;i<TagValue.Length;i++)
			{
				// The value is everything after = up to the end of the piece, trailing spaces
				// included.
				Regex RegTag=new Regex("(?<Keyword>\\w+)\\s*=\\s*(?<Value>.*)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);//初始化相关信息
				Match MatchTag;
				for(MatchTag=RegTag.Match(TagValue[i]);MatchTag.Success;MatchTag=MatchTag.NextMatch())
				{
					// The name test is a substring test, so a name such as NewsCountMax would also
					// answer for NewsCount.
					if(MatchTag.Groups["Keyword"].ToString().ToLower().IndexOf(TagName.ToLower())!=-1)
						return MatchTag.Groups["Value"].ToString().ToLower();
				}
			}
			return ReturnValue;
		}
		
		//读取模板
		public string GetTemplet(string tid,string NewsTemplet,string Title)
		{
			// ID 0 returns the given template; otherwise the JF_Templet row replaces it, and a
			// missing row keeps the given one, because the null from ExecuteScalar makes ToString
			// throw into the empty catch.
			if(tid!="0")
			{
				//模板自动识别
				OleDbCommand cmdTmp=new OleDbCommand("select Templet from JF_Templet where tid=@tid",conn.dbconn);
				cmdTmp.Parameters.Add("@tid",tid);
				try
				{
					NewsTemplet=cmdTmp.ExecuteScalar().ToString();
				}
				catch
				{}
			}
			return NewsTemplet;
		}

		//Char字符输出函数，用于改写文件,FilePath--文件路径,Text--输入文本
		private void CreateFile(string FilePath,string Text)
		{
			// Failures, including the charset query, are passed to inc.Err.
			try
			{
				//获取当前页面编码
				string charset="gb2312";
				OleDbCommand cmdch=new OleDbCommand("Select charset from JF_Setup",conn.dbconn);
				// The charset column of JF_Setup replaces the gb2312 default and names the
				// encoding the file is written in.
				charset=cmdch.ExecuteScalar().ToString();
				 

				//初始化输出文件
				StreamWriter streamWriter=new StreamWriter(FilePath,false,Encoding.GetEncoding(charset));
				//写文件信息
				if(!IsRegistered())
				{
					// Unregistered hosts get five credit comment lines at the top of each file,
					// and registered ones get a single line naming the current host; both start
					// with the publish time.
					streamWriter.WriteLine("<!--Published Date:" + DateTime.Now + "   Power by SitePress-->");
					streamWriter.WriteLine("<!--此新闻使用《SitePress 3.0》制做-->");
					streamWriter.WriteLine("<!--注册程序后，可以去掉此信息，并可享受更多更好的服务-->");
					streamWriter.WriteLine("<!--帮助主题：help.sitepress.example 服务论坛：bbs.sitepress.example-->");
					streamWriter.WriteLine("<!--要了解更多信息，请访问我们的官方网站 www.sitepress.example-->");
				}
				else
				{
					streamWriter.WriteLine("<!--Published Date:" + DateTime.Now + "   Power by " + HttpContext.Current.Request.Url.Host + "-->");
				}
				// [JF:LastUpdate] is filled here, so every generated file carries the time it was
				// written.
				Text=Regex.Replace(Text, @"\[JF:LastUpdate\]",DateTime.Now.ToString(),RegexOptions.IgnoreCase);
				Text=Regex.Replace(Text, @"<JF:LastUpdate>",DateTime.Now.ToString(),RegexOptions.IgnoreCase);
				// The writer was opened with append false, so the file is replaced, not extended.
				streamWriter.Write(Text);
				streamWriter.Close();//关闭
			}
			catch(Exception err)
			{inc.Err(err);}
		}
		/// <summary>
		/// Appends Text to FilePath in GB2312, with no header and no token replacement; errors go
		/// to inc.Err.
		/// </summary>
		public void CreateLogFile(string FilePath,string Text)
		{
			try
			{
				StreamWriter streamWriter=new StreamWriter(FilePath,true,Encoding.GetEncoding("GB2312"));
				streamWriter.Write(Text);
				streamWriter.Close();//关闭
			}
			catch(Exception err)
			{inc.Err(err);}
		}

	}
}
