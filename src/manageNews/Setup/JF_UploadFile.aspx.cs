/*
 * Saves one or more posted files into a folder chosen from JF_FileManage, or into the
 * images/watermark folder when otype is "watermark". It applies the size limit, extension list and
 * watermark setting read from JF_Setup. Page_Load fills the folder list and, through the script
 * field, hides parts of the form for the picpath and watermark modes. f_upfile_Click then stores
 * each file in one of three ways: as a thumbnail built by GetThumbNail in a format picked by
 * GetImageType, with a text or image watermark, or unchanged. The saved names are appended to the
 * folder's web URL, and a closing script either hands that URL to the opener window or reloads the
 * opener.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PrideRix.Net.manageNews.Setup
{
	public class JF_UploadFile : System.Web.UI.Page
	{
	
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.Label chkmsg;
		protected System.Web.UI.WebControls.DropDownList FolderID;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button f_upfile;
		/// <summary>
		/// fid and otype are read on every request, so the click handler runs in the same mode as
		/// the first load; script is set only on the first load, and only for the picpath and
		/// watermark modes.
		/// </summary>
		public string fid,otype,script;
		protected System.Web.UI.WebControls.CheckBox CreateSmallImg;
		protected System.Web.UI.WebControls.TextBox ThumbWidth;
		protected System.Web.UI.WebControls.TextBox ThumbHeight;
		protected System.Web.UI.WebControls.TextBox upcount;

		private void Page_Load(object sender, System.EventArgs e)
		{
			CreateSmallImg.Attributes["onclick"]="javascript:chkCreateSmallImg();";

			fid = inc.FilterSql(Request.QueryString["Fid"],true,false);
			otype = Request["otype"];
			if (!Page.IsPostBack)
			{
				// picpath mode forces thumbnail creation and a single upload box; the resulting
				// URL is later written into the opener's picpath field.
				if (otype=="picpath")
				{
					CreateSmallImg.Checked=true;
					script="<script>td_txt.style.display=\"none\";CreateImg.style.display=\"\";td_input.style.display=\"none\";</script>";
					upcount.Text="1";					
				}
				else if (otype=="watermark")
				{
					// watermark mode also hides the thumbnail size rows and the current path rows,
					// since the target folder is fixed.
					script="<script>tr_thumb1.style.display=\"none\";tr_thumb2.style.display=\"none\";tr_currentpath.style.display=\"none\";tr_currentpath1.style.display=\"none\";td_txt.style.display=\"none\";CreateImg.style.display=\"\";td_input.style.display=\"none\";</script>";
					upcount.Text="1";
				}
				// When these request values are absent the boxes stay empty, and the click handler
				// then falls back to 120 x 120.
				ThumbWidth.Text=Request["ThumbWidth"];
				ThumbHeight.Text=Request["ThumbHeight"];
				conn.open();    
				string sql = "select Fid,CompriseCount,FolderTitle,FolderPath from JF_FileManage order by Root desc,orders";
				OleDbDataAdapter adaFolder = new OleDbDataAdapter(sql,conn.dbconn);
				DataSet ds = new DataSet();
				adaFolder.Fill(ds);
				int j = ds.Tables[0].Rows.Count;
				for (int i = 0; i < j; i++)
				{
					string strClass = "";
					// Each level of CompriseCount adds "--" as indentation, so a folder with
					// CompriseCount 2 is listed as "----" followed by its title.
					for(int k = 0; k < Convert.ToInt16(ds.Tables[0].Rows[i]["CompriseCount"]); k++)
						strClass = strClass + "--";
					FolderID.Items.Add(new ListItem(strClass + ds.Tables[0].Rows[i]["FolderTitle"], ds.Tables[0].Rows[i]["Fid"].ToString()));
				}
				// Preselects the folder passed as Fid; if no item has that value, FindByValue
				// gives null, IndexOf returns -1 and no folder is selected.
				FolderID.SelectedIndex = FolderID.Items.IndexOf(FolderID.Items.FindByValue("" + fid + ""));
				conn.close();
			}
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
			this.f_upfile.Click += new System.EventHandler(this.f_upfile_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_upfile_Click(object sender, System.EventArgs e)
		{
			string fileurl="";
			// This local fid hides the field of the same name; it is filled from the drop-down,
			// not from the query string.
			string fid="",AttachmentDIR="";
			string FileType="",WorkWatermark="",WatermarkType="0";
			
			int FArrayIndex;
			// Limit in kilobytes, compared below against ContentLength / 1024: the default 10240
			// allows files under 10,485,760 bytes until JF_Setup supplies its own value.
			int TotalFileSize=10240;
			int thumbwidth=120,thumbheight=120;

			// A blank or non-numeric size leaves the 120 x 120 defaults in place, because the
			// parse exception is swallowed.
			try
			{
				thumbwidth = int.Parse(ThumbWidth.Text);
				thumbheight = int.Parse(ThumbHeight.Text);
			}
			catch
			{}
			try
			{
				conn.open();
				if (otype=="watermark")
				{
					// Goes one directory up from the page's own folder: for a page in
					// ...\manageNews\Setup the target becomes ...\manageNews\images\watermark\.
					AttachmentDIR = System.IO.Path.GetDirectoryName(Request.PhysicalPath);
					AttachmentDIR = AttachmentDIR.Substring(0,AttachmentDIR.LastIndexOf(System.IO.Path.DirectorySeparatorChar)) + "\\images\\watermark\\";
				}
                
				else
				{
					fid= FolderID.SelectedValue;
					OleDbCommand rsFile = new OleDbCommand("select FolderPath,WebUrl from JF_FileManage where Fid=@Fid",conn.dbconn);    
					rsFile.Parameters.Add("@Fid",fid);
					OleDbDataReader rsFileObj = rsFile.ExecuteReader();
					if (rsFileObj.Read())
					{
						AttachmentDIR = rsFileObj[0].ToString();
						fileurl = rsFileObj[1].ToString();
					}
					rsFileObj.Close();
				}
				// Stored paths use backslashes; they are converted to the platform's separator
				// before the folder is checked and created.
				AttachmentDIR = AttachmentDIR.Replace('\\',System.IO.Path.DirectorySeparatorChar);
				DirectoryInfo objFolder = new DirectoryInfo(AttachmentDIR);
				if(objFolder.Exists==false)
					objFolder.Create();
				OleDbCommand oRs = new OleDbCommand("select FileSize,FileType,WordWatermark,WatermarkType from JF_Setup",conn.dbconn);
				OleDbDataReader oRsObj = oRs.ExecuteReader();
				if (oRsObj.Read())
				{
					// The cast needs FileSize to come back as a 32-bit integer; any other type
					// throws and ends the upload in the outer catch.
					TotalFileSize = (int)oRsObj[0];
					FileType = oRsObj[1].ToString();
					WorkWatermark=oRsObj[2].ToString();
					WatermarkType = oRsObj[3].ToString();
				}
				// Allowed extensions are a comma list; each entry is compared as-is, so entries
				// must be lowercase, without a dot and without spaces.
				string[] FArray= FileType.Split(',');
				oRsObj.Close();
				HttpFileCollection FilesCol = System.Web.HttpContext.Current.Request.Files;
				
				// Walks every file in the request, not only the one bound to a single control;
				// empty inputs are skipped by the length check.
				for(int intI=0;intI<FilesCol.Count;intI++)
				{
					HttpPostedFile s_upfile2 = FilesCol[intI];
					if (s_upfile2.ContentLength > 0 )
					{
						// The check is strict: a file of exactly TotalFileSize * 1024 bytes is
						// rejected.
						if (s_upfile2.ContentLength < TotalFileSize*1024)
						{
							bool AllowUpFile=false;
							string FileExtName=System.IO.Path.GetExtension(s_upfile2.FileName).ToLower();
							// Timestamp to the second plus the file's index, so two files in the
							// same request still get different names.
							string strNote=DateTime.Now.ToString("yyyyMMddHHmmss") + intI +FileExtName;
							if (otype=="watermark")
							{
								Response.Write(FileExtName);
								// Any other extension stops the whole request here, and the
								// closing script at the end of the method is not written.
								if (FileExtName!=".gif" && FileExtName!=".jpg")
								{
									Response.Write("<script>alert(\"水印文件请上传GIF、JPG格式的文件\")</script>");
									conn.close();
									return;
								}
								// The fixed name overwrites the earlier watermark of the same
								// extension; the image watermark branch below picks between
								// watermark.gif and watermark.jpg.
								strNote="watermark" + FileExtName;
								WatermarkType="0";	//水印图片本身不加水印
							}
							for (FArrayIndex=0;FArrayIndex<FArray.Length;FArrayIndex++)
							{  
								// For example an upload named PHOTO.JPG becomes "jpg" here and
								// must equal one list entry exactly.
								if(FileExtName.Replace(".","")==FArray[FArrayIndex])
								{
									AllowUpFile=true;
									break;
								}
						
							}
							if (AllowUpFile)
							{
								if (CreateSmallImg.Checked)
								{
									try
									{
										// If GetThumbNail throws, for example on a file that is
										// not an image, the original bytes are saved under the
										// same Thumb_ name instead; thumbnails never get a
										// watermark.
										strNote="Thumb_" + strNote;
										GetThumbNail(AttachmentDIR + strNote,s_upfile2.FileName,thumbwidth,thumbheight,s_upfile2.ContentType.ToString(),s_upfile2.InputStream);
									}
									catch
									{
										s_upfile2.SaveAs(AttachmentDIR + strNote);
									}
								}
								else
								{
									if (WatermarkType=="1")
									{								
										try
										{
											System.Drawing.Image tImage= System.Drawing.Image.FromStream(s_upfile2.InputStream);
											System.Drawing.Graphics gx=System.Drawing.Graphics.FromImage(tImage);
											gx.DrawImage(tImage,0,0,tImage.Width,tImage.Height);
											Font fontx = new Font("Verdana",12);
											Brush bx = new SolidBrush(System.Drawing.Color.White);
											// Writes the JF_Setup watermark text in white 12-point
											// Verdana, 10 pixels in from the top-left corner.
											gx.DrawString(WorkWatermark,fontx,bx,10,10);    
											gx.Dispose();
											tImage.Save(AttachmentDIR + strNote);
										}
										catch
										{
											s_upfile2.SaveAs(AttachmentDIR + strNote);
										}
									}
									else if (WatermarkType=="2")
									{
                                        string ImgPath = System.IO.Path.GetDirectoryName(Request.PhysicalPath);
                                        ImgPath = ImgPath.Substring(0, ImgPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar))+"\\images\\watermark\\watermark.gif";
										// A missing file reports the earliest possible write time,
										// so the .jpg is used only when it exists and was written
										// more recently than the .gif.
										if (File.GetLastWriteTime(System.IO.Path.ChangeExtension(ImgPath,".jpg"))>File.GetLastWriteTime(ImgPath))
											ImgPath=System.IO.Path.ChangeExtension(ImgPath,".jpg");
										try
										{
											System.Drawing.Image tImage= System.Drawing.Image.FromStream(s_upfile2.InputStream);
											// Images 50 pixels wide or narrower are saved
											// unchanged.
											if (tImage.Width>50)
											{
												System.Drawing.Image wi=System.Drawing.Image.FromFile(ImgPath.Replace('\\',System.IO.Path.DirectorySeparatorChar));
												System.Drawing.Graphics gp=System.Drawing.Graphics.FromImage(tImage);
												// Places the watermark 5 pixels in from the
												// bottom-right corner: on an 800 x 600 image a 100 x
												// 40 mark is drawn at (695, 555).
												gp.DrawImage(wi,new Rectangle(tImage.Width-wi.Width-5,tImage.Height-wi.Height-5,wi.Width,wi.Height),0,0,wi.Width,wi.Height,GraphicsUnit.Pixel);
                                                gp.Dispose();
												wi.Dispose();
												tImage.Save(AttachmentDIR + strNote);
											}
											else
											{
												s_upfile2.SaveAs(AttachmentDIR + strNote);
											}
											tImage.Dispose();
										}
										catch
										{
											s_upfile2.SaveAs(AttachmentDIR+strNote);
										}
									}
									else
									{
										s_upfile2.SaveAs(AttachmentDIR+strNote);
									}
									
								}						
							}
							else
							{
								Response.Write("<script>alert(\"当前文件格式拒绝上传，点击确定上传下一个文件\")</script>");
							}
							// Each accepted name is appended straight onto the folder's WebUrl;
							// with picpath's single box this yields one full URL.
							if (AllowUpFile)
								fileurl=fileurl+strNote;
						}
						else
						{
							Response.Write("<script>alert(\"抱歉！当前上传文件大于系统设定值拒绝上传，点击确定上传下一个文件\")</script>");
						}
					}
				}

				conn.close();
			}
			catch (Exception error)
			{
				// Errors go to inc.Err, after which the closing script below is still written.
				inc.Err(error);
			}

			
			if ( otype=="picpath")
			{
				// Hands the uploaded URL back to the opener's picpath field, then closes this
				// window.
				Response.Write("<script>alert('上传成功　点击确定关闭窗口');opener.frames.document.Form1.picpath.value='"+fileurl+"';window.close();</script>");
				return;
			}
			else if (otype=="watermark")
			{
				Response.Write("<script type=\"text/javascript\">");
				Response.Write("opener.location.reload();window.close();");
				Response.Write("</script>");
			}
			else
			{
				Response.Write("<script type=\"text/javascript\">");
				Response.Write("alert('文件上传成功!');opener.location.reload();");
				Response.Write("</script>");
			}
		}

		//生成缩略图函数
		private void GetThumbNail(string strFilePath, string strFileName, int ThumbWidth, int ThumbHeight, string strContentType, Stream ImgStream) 
		{
			// Radio is the divisor applied to both sides, so the aspect ratio is kept; it stays 1
			// for images that already fit, which are not enlarged.
			System.Drawing.Image ImgOriginal = System.Drawing.Image.FromStream(ImgStream);
			float Radio = (float)1;
			// When both sides are too large, the longer side sets the ratio: 800 x 600 into 120 x
			// 120 gives 800 / 120, about 6.67, so the result is 120 x 90.
			if (ImgOriginal.Width > ThumbWidth && ImgOriginal.Height > ThumbHeight) 
			{
				if (ImgOriginal.Width > ImgOriginal.Height) 
				{
					Radio = (float)ImgOriginal.Width / (float)ThumbWidth;
				}
				else if(ImgOriginal.Width < ImgOriginal.Height)
				{
					Radio = (float)ImgOriginal.Height / (float)ThumbHeight;
				}
			}
			// Catches what the first step misses, such as square images or one side only too
			// large: 1000 x 100 into 120 x 120 gives 1000 / 120 and a 120 x 12 result.
			if ((ImgOriginal.Height / Radio) > ThumbHeight) 
			{
				Radio = (float)ImgOriginal.Height / (float)ThumbHeight;  
			}
			else if((ImgOriginal.Width / Radio) > ThumbWidth)
			{
				Radio = (float)ImgOriginal.Width / (float)ThumbWidth;
			}
			// Truncating to int can make a side one pixel smaller than the exact quotient.
			int j = (int)(ImgOriginal.Width / Radio);
			int i = (int)(ImgOriginal.Height / Radio);
			System.Drawing.Image ImgNew = new Bitmap(j, i);
			Graphics grap = Graphics.FromImage(ImgNew);
			grap.InterpolationMode = InterpolationMode.High;
			grap.SmoothingMode = SmoothingMode.HighQuality;
			// Blue fills any part of the new bitmap the scaled image does not cover.
			grap.Clear(System.Drawing.Color.Blue);
			grap.DrawImage(ImgOriginal, new Rectangle(-1, -1, ImgNew.Width + 1, ImgNew.Height + 1), new Rectangle(-1, -1, ImgOriginal.Width, ImgOriginal.Height), GraphicsUnit.Pixel); 
			ImgNew.Save(strFilePath, GetImageType(strContentType));
			ImgOriginal.Dispose();
		}

		/// <summary>
		/// Maps the upload's MIME type, ignoring case, to the format the thumbnail is saved in;
		/// both the "pjpeg" and "x-png" variants are accepted.
		/// </summary>
		private ImageFormat GetImageType(object strContentType)
		{
			//缩略图格式
			if (strContentType.ToString().ToLower() == "image/pjpeg" || strContentType.ToString().ToLower() == "image/jpeg")
			{
				return ImageFormat.Jpeg;
			}
			else if (strContentType.ToString().ToLower() == "image/gif")
			{
				return ImageFormat.Gif;
			}
			else if (strContentType.ToString().ToLower() == "image/bmp")
			{
				return ImageFormat.Bmp;
			}
			else if (strContentType.ToString().ToLower() == "image/tiff")
			{
				return ImageFormat.Tiff;
			}
			else if (strContentType.ToString().ToLower() == "image/x-icon")
			{
				return ImageFormat.Icon;
			}
			else if (strContentType.ToString().ToLower() == "image/x-png" || strContentType.ToString().ToLower() == "image/png")
			{
				return ImageFormat.Png;
			}
			else if (strContentType.ToString().ToLower() == "image/x-emf")
			{
				return ImageFormat.Emf;
			}
			else if (strContentType.ToString().ToLower() == "image/x-exif")
			{
				return ImageFormat.Exif;
			}
			else if (strContentType.ToString().ToLower() == "image/x-wmf")
			{
				return ImageFormat.Wmf;
			}
			else
			{
				// Any type not listed above falls back to MemoryBmp.
				return ImageFormat.MemoryBmp;
			}
		}
	}
}
