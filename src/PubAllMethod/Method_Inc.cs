/*
 * A page class whose instances open a Jet OLE DB connection to the file named by the dbpath app
 * setting, plus static helpers for request input filtering, string truncation, category list
 * markup, error redirection, remote page and image fetching with watermarks, DES encryption, login
 * and permission checks, and random codes. Helpers that need the database create a new inc, call
 * open, query through dbconn and then call close. Many helpers answer bad input by writing script
 * into the current response and then calling Response.End or Response.Redirect, so the calling
 * page may not run to its end.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;

namespace PrideRix.Net
{
	/// <summary>
	/// Method_Inc 的摘要说明。
	/// </summary>
	public class inc : System.Web.UI.Page
	{
		
		/// <summary>
		/// Null until open is called; close uses it, so close must only follow a successful open.
		/// </summary>
		public System.Data.OleDb.OleDbConnection dbconn;
		
		//连接数据库
		public void open()
		{						
				string dbpath="";	
				dbpath = ConfigurationSettings.AppSettings["dbpath"];
				// The setting holds a virtual path that Server.MapPath turns into a physical file
				// path, so the database file is resolved against the web application.
				string connStr="provider=microsoft.jet.oledb.4.0;data source="+Server.MapPath(dbpath);			
				dbconn=new System.Data.OleDb.OleDbConnection(connStr);
				dbconn.Open();
		}

		//关闭数据库
		public void close()
		{
			dbconn.Close();
			//释放 Connection 对象。
			dbconn.Dispose();
		}
		
		//关键字过滤
		public static string FilterSql(string  inputString,bool chknum,bool chkexist)
		{				
			string output =inputString;

			// Convert.ToInt16 throws for non-numeric text and for values outside -32768..32767, so
			// "12" passes and "40000" is rejected. A null input converts to 0 and passes this
			// check.
			if (chknum)
			{
				try
				{
					System.Convert.ToInt16(inputString);
				}
				catch
				{
					System.Web.HttpContext.Current.Response.Write("<script>alert(\"参数有误\");history.back()</script>");	
					System.Web.HttpContext.Current.Response.End();					
				}					
			}
			
			// An empty or null value is rejected when chkexist is set; otherwise it becomes "0",
			// so "" with chkexist false returns "0".
			if (output==null||output =="")
			{
				if (chkexist)
				{
					System.Web.HttpContext.Current.Response.Write("<script>alert(\"参数有误\");history.back()</script>");	
					System.Web.HttpContext.Current.Response.End();					
				} 
				output ="0";
			}					

			string errstring= "',;,//,--,@,_,exec,declare,create";
			// Splitting on commas gives nine tokens: ', ;, //, --, @, _, exec, declare and create.
			// IndexOf is case-sensitive, so only these exact forms are matched, and any value
			// containing an underscore is rejected as well.
			string[] errchar =System.Text.RegularExpressions.Regex.Split(errstring,",");
			for (int i = 0 ; i < errchar.Length ; i++)
			{	
				if (output.ToString().IndexOf(errchar[i].ToString()) != -1)
				{
					output="0";	
					System.Web.HttpContext.Current.Response.Write("<script>alert(\"参数有误\");history.back()</script>");	
					System.Web.HttpContext.Current.Response.End();
					break;												
				}			
			}
			return output;	
		}

		//关键字过滤
		public static string FilterKeyWord(string  inputString)
		{				
			string output =inputString;

			// Unlike FilterSql there is no numeric check, and an empty string is returned as is;
			// only null becomes "0".
			if (output==null)			 			
				output ="0";					
					

			string errstring= "',;,//,--,@,_,exec,declare,create";
			string[] errchar =System.Text.RegularExpressions.Regex.Split(errstring,",");
			for (int i = 0 ; i < errchar.Length ; i++)
			{	
				if (output.ToString().IndexOf(errchar[i].ToString()) != -1)
				{
					output="0";					
					// Response.Redirect ends the response by default, so a match sends the browser
					// to error.aspx instead of returning.
					System.Web.HttpContext.Current.Response.Redirect("error.aspx?errmsg=包含有非法字符，请返回");												
					break;												
				}			
			}
			return output;	
		}

		//截取指定长度的字符串
		public static string FilterString(string filterStr,int limitLen,bool isActual,string addstr)
		{	
			
			if (isActual)
			{
				// Byte mode counts each character by its size in the system default encoding, so a
				// character that encodes to more than one byte counts as 2. addstr is only
				// appended when this mode truncates.
				int CutLen = System.Text.Encoding.Default.GetByteCount(filterStr);
				if (CutLen > limitLen)
				{
					string resultStr = "";
					int charLen = 0;
					for( int i = 0; i < filterStr.Length; i++ )
					{
						charLen ++;
						string oneChar = filterStr.Substring(i, 1);
						if (System.Text.Encoding.Default.GetByteCount(oneChar) > 1)
						{
							charLen ++;
							// A wide character is kept only if the count stays below the limit.
							// Example, with two-byte Chinese characters: "ab中文" with limit 4 gives
							// a=1, b=2, then 中 raises the count to 4, is dropped, and the loop
							// breaks, so the result is "ab" plus addstr.
							if (charLen<limitLen) resultStr = resultStr + oneChar;
						}
						else
							resultStr = resultStr + oneChar;
						
						if ( charLen >= limitLen )
							break;
					}
					filterStr = resultStr + addstr;
				}
			}
			else
				if (filterStr.Length > limitLen)
					filterStr = filterStr.Substring(0, limitLen);				
			return filterStr;
		}
		
		//栏目缩进
		public static string list_category_space(string sint)
		{			
			// One 10-pixel-wide spacer image is added per level, so "3" gives three spacers and
			// "0" gives none. Non-numeric text makes Convert.ToInt32 throw.
			int a=Convert.ToInt32(sint);
			string strout="";
			for (int i=0; i<a; i++)			
				strout+="<img src='' width='10' height='0'>";
			return strout;
		}
		
		//背景色彩
		public static string list_category_first(string categoryname,string sint)
		{
			int a=Convert.ToInt32(sint);
			string myout="";
			// Only top-level categories (level 0) are shown in bold red.
			if (a==0)
				myout="<font color=red><b>"+categoryname+"</b></font>";
			else
				myout=categoryname;
			return myout;			
		}
		
		//是否删除
		public static string del_category(string subcategorycount,string categoryid,string CategoryParent)
		{				
			int a=Convert.ToInt32(subcategorycount);
			int b=Convert.ToInt32(categoryid);
			string myout="";
			// A delete link is only offered when the category has no subcategories; otherwise the
			// word is shown in grey with no link. categoryid must parse as an integer, while
			// CategoryParent goes into the URL as given.
			if (a==0)	
			{
				myout="<a href='?action=del&CategoryID="+b+"&CategoryParent="+CategoryParent+"' onclick=\"return Del()\">删除</a>";
			}				
			else 
				myout="<font color=#c0c0c0>删除</a>";
			
			return myout;
		}	
		
		//审核颜色
		public static string audit_class(string audit)
		{
			string myout="";
			// Compares against "True", the text that bool.ToString gives; any other value,
			// including "true", yields the unaudited checkbox attributes.
			if (audit!="True")					
				myout="checkboxClass checked title=\"未审核\"";
			else
				myout="";			
			return myout;			
		}
		//获取异常信息
		public static string Err(Exception err)
		{
			// Single quotes are removed and the values are URL-encoded so they cannot end the
			// script string. The top window is sent to the error page with err_depict and
			// err_code, and err_url is left empty. The response is not ended, so the caller goes
			// on running.
			System.Web.HttpContext.Current.Response.Write("<script>top.window.location.href='../include/error.aspx?err_depict="+System.Web.HttpContext.Current.Server.UrlEncode(err.Message.Replace("'",""))+"&err_code="+System.Web.HttpContext.Current.Server.UrlEncode(err.StackTrace.Replace("'",""))+"&err_url='</script>");
			return "err";			
		}	
		
		//获取版式模板
		public static string GetTemplet_bak(string tid,string NewsTemplet,string Title)
		{
			string myout=NewsTemplet;
			// A tid of "0" returns the passed template without touching the database.
			if (tid!="0")
			{
				inc ic = new inc();
				ic.open();
		
				System.Data.OleDb.OleDbCommand cmdd ;
				cmdd = new System.Data.OleDb.OleDbCommand("select Templet from JF_Templet where tid=@tid",ic.dbconn);
				cmdd.Parameters.Add("@tid",tid);					

				try
				{
					// When no row matches, ExecuteScalar gives null and ToString throws; that and
					// any other error are swallowed, leaving the passed template as the result.
					myout=cmdd.ExecuteScalar().ToString();					
				}
				catch
				{
				}
				ic.close();
			}
			return myout;			
		}
		
		//抓取远程页面
		public static string GetSource(string Url)
		{
			string Source="";
			try
			{
				System.Net.HttpWebRequest request=(System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
				System.Net.HttpWebResponse response=(System.Net.HttpWebResponse)request.GetResponse();
				System.IO.Stream stream = response.GetResponseStream();	

				// The body is always decoded as gb2312, whatever charset the server reports.
				System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding("gb2312"));
				Source = reader.ReadToEnd();
				stream.Close();
				response.Close();
			}
			catch(Exception ers)
			{
				// On any failure the browser is sent to the error page through Err and an empty
				// string is returned.
				inc.Err(ers);
			}				
			return Source;
		}
		
		//采集等待
		public static void  PlasesWait(bool otype,string txt)
		{						
				// Flushing before and after lets the browser show the message while the page keeps
				// working. A call with true writes the div with id pw, and a later call with false
				// hides it by that id, so the calls must come in that order.
				System.Web.HttpContext.Current.Response.Flush();
				if (otype)
					System.Web.HttpContext.Current.Response.Write("<style>.plaesewait {font-size: 12px;PADDING-RIGHT: 3px;\tPADDING-LEFT: 10px;\tPADDING-BOTTOM: 3px;\tCOLOR: #999999;PADDING-TOP: 3px;border: 1px dashed #cccccc;}</style><div id=\"pw\" style=\"position:absolute; top:160; left:20; z-index:10; DISPLAY: ; width: 100%;\"><div align=center><table width=50% height=50 border=0 cellspacing=2 cellpadding=0><tr><td align=center class=\"plaesewait\">"+txt+"<div id=\"gettitle\"></div></td></tr></table></div></div>");				
				else
					System.Web.HttpContext.Current.Response.Write("<script>pw.style.display = \"none\";</script>");
				System.Web.HttpContext.Current.Response.Flush();	
		}		
		
		//图片本地化，savepath 本地文件夹/newspic/  weburl 网站地址
		public static string SaveRemoteImg(string txt,string savepath,string weburl,string x)
		{			
			// An empty savepath disables localisation and returns the text unchanged. savepath is
			// concatenated directly with file names, so it must end with a separator.
			if (savepath.Length<1) return txt;				
			savepath=savepath.Replace('\\',System.IO.Path.DirectorySeparatorChar);
			if (!System.IO.Directory.Exists(savepath)) System.IO.Directory.CreateDirectory(savepath);
			
			string soldstr,extname,serverurl,newurl,strname;
			System.Net.WebClient wc =new System.Net.WebClient();
			int i=1;
			serverurl=System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"];
			//定义图片正则表达式
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<img[^>]+src=\s*(?:'(?<src>[^']+)'|""(?<src>[^>\s]+)""|(?<src>[^>\s]+))\s*[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
			
			//水印设置
			string strText="";
			string ytype="0";			
			string fileType="";
			inc ic = new inc();
			ic.open();
		
			System.Data.OleDb.OleDbCommand cmd ;
			cmd = new System.Data.OleDb.OleDbCommand("select WordWatermark,WatermarkType,FileType from JF_Setup",ic.dbconn);
			System.Data.OleDb.OleDbDataReader mydata ;
			mydata = cmd.ExecuteReader();
			// Reads the first JF_Setup row: watermark text, watermark type and a comma-separated
			// list of allowed extensions. Without a row, the type stays "0" and the list is empty,
			// so no image passes the extension check.
			if(mydata.Read())
			{			
				strText=mydata[0].ToString();
				ytype=mydata[1].ToString();
				fileType=mydata[2].ToString();
			}			
			ic.close();
			mydata.Close();
						
			// The regex takes src from single-quoted, double-quoted or unquoted attributes. i
			// counts every match, skipped ones included, so temporary and final names stay
			// distinct within one call.
			for (System.Text.RegularExpressions.Match match = reg.Match(txt); match.Success; match = match.NextMatch())
			{	
				// The name is a timestamp from two-digit year down to seconds, followed by x; the
				// counter and extension are added after it.
				strname =DateTime.Now.ToString("yyMMddHHmmss") + x;				
				soldstr= match.Groups["src"].ToString();
				System.Drawing.Graphics graphics;
				System.Drawing.Image image=null;
				System.Drawing.Font f ;
				System.Drawing.Brush b;
				string drawString;

				// Only absolute http sources whose text does not contain this server's name
				// (searched from index 1) are fetched.
				if (soldstr.IndexOf("http") !=-1  &&  soldstr.IndexOf(serverurl,1)==-1)
				{
					extname = soldstr.Split('.')[soldstr.Split('.').Length-1];
					// The extension is the text after the last dot, lowercased and wrapped in
					// commas. Example: fileType "jpg,gif" and src ending ".JPG" looks for ",jpg,"
					// in ",jpg,gif," and passes.
					if ((","+fileType+",").IndexOf(","+extname.ToLower()+",")==-1) continue;
					newurl = strname + i +"."+ extname;
					// The download goes to a temporary file named only by the counter, e.g.
					// savepath+"1". Each branch below renames it or deletes it.
					wc.DownloadFile(soldstr,savepath+i);
					
					// Replace changes every occurrence of this src in the text to the new local
					// URL.
					txt=txt.Replace(soldstr,weburl+newurl);
					
					if (ytype=="1")
					{							
						try
						{
							image=System.Drawing.Image.FromFile(savepath+i);																				
							graphics=System.Drawing.Graphics.FromImage(image);
							graphics.DrawImage(image,0,0,image.Width,image.Height);
							f = new System.Drawing.Font("Verdana",12);				
							b = new System.Drawing.SolidBrush(System.Drawing.Color.White);
							drawString=strText;
							// Draws the configured text in white 12-point Verdana at (10,10),
							// saves under the final name and removes the temporary file. On any
							// error, the unmarked file is moved to the final name instead.
							graphics.DrawString(drawString,f,b,10,10);
							graphics.Dispose();
							image.Save(savepath+newurl);
							image.Dispose();
							System.IO.File.Delete(savepath+i);
						}				
						catch
						{
							if (image!=null) image.Dispose();
							System.IO.File.Move(savepath+i,savepath+newurl);
						}
					}
					else if(ytype=="2")
					{						
						string wmpath=System.IO.Path.GetDirectoryName(System.Web.HttpContext.Current.Request.PhysicalPath);
						wmpath=wmpath.Substring(0,wmpath.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
						wmpath=System.IO.Path.Combine(wmpath,"images","watermark","watermark.gif");
						// The watermark is images/watermark/watermark.gif one folder above the
						// current page's folder. A .jpg beside it is used instead only when its
						// last write time is later.
						if (System.IO.File.GetLastWriteTime(System.IO.Path.ChangeExtension(wmpath,".jpg"))>System.IO.File.GetLastWriteTime(wmpath))
							wmpath=System.IO.Path.ChangeExtension(wmpath,".jpg");

						System.Drawing.Image img=null;
						try
						{											
							img = System.Drawing.Image.FromFile(savepath+i);					
							// Images 50 pixels wide or less are kept unmarked. Larger ones get the
							// watermark in the bottom-right corner with a 5-pixel margin.
							if (img.Width>50)
							{							
								System.Drawing.Image copyImage = System.Drawing.Image.FromFile(wmpath);
								System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
								g.DrawImage(copyImage,new System.Drawing.Rectangle(img.Width-copyImage.Width-5,img.Height-copyImage.Height-5,copyImage.Width,copyImage.Height),0,0,copyImage.Width,copyImage.Height,System.Drawing.GraphicsUnit.Pixel);					
								g.Dispose();
								copyImage.Dispose();
								img.Save(savepath+newurl);				
								img.Dispose();
								System.IO.File.Delete(savepath+i);	
							}
							else
							{
								img.Dispose();
								System.IO.File.Move(savepath+i,savepath+newurl);
							}
						}
						catch
						{
							if (img!=null) img.Dispose();
							System.IO.File.Move(savepath+i,savepath+newurl);
						}
					}
					else
					{
						// With no watermark, an existing file of the same name is kept, and the
						// new one is stored with an "o_" prefix.
						if (System.IO.File.Exists(savepath+newurl))								
							System.IO.File.Move(savepath+i,savepath+"o_"+newurl);				
						else					
							System.IO.File.Move(savepath+i,savepath+newurl);					
					}						
				}
				i++;			
			}			
			wc.Dispose();
			return txt;			
		}		
		
		//简单加密
		public static string Encrypt(string strText)
		{					
			string strEncrKey="ENCRYPTION_KEY_PLACEHOLDER";
			byte[] byKey=null;
			byte[] IV = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
			try
			{
				// DES takes an 8-byte key, so only the first 8 characters of the key string are
				// used, as UTF-8 bytes. The key and IV are the same on every call, so equal input
				// always gives equal output.
				byKey = System.Text.Encoding.UTF8.GetBytes(strEncrKey.Substring(0,8));
				System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
				byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(strText);
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms,des.CreateEncryptor(byKey, IV), System.Security.Cryptography.CryptoStreamMode.Write);
				cs.Write(inputByteArray, 0, inputByteArray.Length);
				cs.FlushFinalBlock();
				// The result is the Base64 of the cipher bytes. On failure the exception message
				// is returned instead, in the same string form.
				return Convert.ToBase64String(ms.ToArray());
			}
			catch (System.Exception error)
			{
				return error.Message;
			}
		}
		
		//用户cookies检测
		public static string GetUserCookies(string itype,string CurUrl)
		{
			string itype_out="";
			// The user counts as logged in only when the JF_UserName cookie exists and equals the
			// JF_UserName session value.
			if (System.Web.HttpContext.Current.Request.Cookies["JF_UserName"]==null || (string)System.Web.HttpContext.Current.Session["JF_UserName"]!=System.Web.HttpContext.Current.Request.Cookies["JF_UserName"].Value)
			{				
				if (CurUrl=="")
				{
					System.Web.HttpContext.Current.Response.Write("<script>top.window.location.href='../Login/JF_Login.aspx'</script>");					
					System.Web.HttpContext.Current.Response.End();
				}
				else
				{
					// The return URL is URL-decoded, then JavaScript-encoded so it cannot break
					// the quoted script string. Response.End then stops the request.
					CurUrl=System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Server.UrlDecode(CurUrl));
					System.Web.HttpContext.Current.Response.Write("<script>top.window.location.href='../Login/JF_Login.aspx?ReturnUrl="+CurUrl+"'</script>");					
					System.Web.HttpContext.Current.Response.End();	
				}
			}
			else 
			{
				// Any itype other than "UserName" returns the JF_NickName cookie.
				if (itype=="UserName")
					itype_out=System.Web.HttpContext.Current.Request.Cookies["JF_UserName"].Value;
				else
					itype_out=System.Web.HttpContext.Current.Request.Cookies["JF_NickName"].Value;
			}
			return itype_out;
		}
		
		
		//用户权限检测
		public static bool ChkPermission(string PermissionStr)
		{			
			inc ic = new inc();
			ic.open();

			string sql;
			System.Data.OleDb.OleDbCommand cmd ;
		
			sql ="select IsAdmin,CategoryID,SystemSet From JF_User where UserName=@UserName";			
			cmd=new System.Data.OleDb.OleDbCommand(sql,ic.dbconn);
			// The user name comes from GetUserCookies with the raw URL as return address, so an
			// unauthenticated request is sent to login and comes back here afterwards.
			cmd.Parameters.Add("@UserName",GetUserCookies("UserName",System.Web.HttpContext.Current.Request.RawUrl));
	
			System.Data.OleDb.OleDbDataReader dr;
			dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				string mysetstr=dr["SystemSet"].ToString();
				string mycategoryid=dr["CategoryID"].ToString();

				// Admins skip the check. For other users it is a substring test on SystemSet, so a
				// permission whose text appears inside a longer granted entry also passes.
				if (dr.GetBoolean(0)==false)
				{							
					if (mysetstr.IndexOf(PermissionStr)==-1)
					{
						System.Web.HttpContext.Current.Response.Write("<script>alert('权限不足，当前操作需要更高的权限请与管理员联系!');history.back();</script>");
						dr.Close();
						ic.close();
						System.Web.HttpContext.Current.Response.End();
						return false;						
					}					
				}			
			}
			else
			{
				// A missing user row returns false without ending the response, so callers must
				// check the result.
				System.Web.HttpContext.Current.Response.Write("<script>alert('您未登录或登录超时');top.window.location.href='../Login/JF_Login.aspx'</script>");
				dr.Close();
				ic.close();
				return false;
			}
			dr.Close();
			ic.close();			

			return true;
		}

		//随机数
		public static string RndNum(int VcodeNum)
		{ 
			string Vchar = "0,1,2,3,4,5,6,7,8,9,A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,W,X,Y,Z";
			string[] VcArray = Vchar.Split(new Char[]{','});
			string VNum="";
			int temp =-1;
			// The list has 35 entries and the modulo uses 35, so every index is in range; a
			// VcodeNum of 0 or less returns "".
			System.Security.Cryptography.RNGCryptoServiceProvider rng=new System.Security.Cryptography.RNGCryptoServiceProvider();
			byte[] rndBytes=new byte[4];
			for(int i=1;i<VcodeNum+1;i++)
			{
				rng.GetBytes(rndBytes);
				int t=(int)(BitConverter.ToUInt32(rndBytes,0)%35);
				// When a character would equal the one just before it, the whole code is generated
				// again, so no two adjacent characters repeat.
				if(temp!=-1&&temp==t)
					return RndNum(VcodeNum); 
				temp=t;
				VNum+=VcArray[t];
			}
			return VNum;
		}	
	}
}
