/*
 * Covers the setup pages: site settings, scheduled tasks, editor names, source and keyword links
 * with news refresh, folders and the file manager, picture uploads with thumbnails and watermarks,
 * the login log and a permission check. Forms are read from the page itself with Fields, changed
 * and posted back through Browser. Upload builds multipart requests by hand with the browser's
 * cookie container, so the admin session carries over. Categories and News make publishable rows
 * whose output Published reads back in the site charset. Tests that change WatermarkType set it
 * back to "0" before their asserts.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

[Collection("site")]
public class SetupTests(SiteFixture site)
{
	// A 160x120 grey JPEG (baseline, one component, one-code Huffman tables).
	static readonly byte[] Jpeg = Convert.FromBase64String("/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAB4AKABAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA/9k=");

	/// <summary>
	/// Eight hex digits of a new Guid, used as a suffix for names, folders and titles.
	/// </summary>
	static string Uid() => Guid.NewGuid().ToString("N")[..8];

	// The values a browser would send back: text inputs, textareas and the selected options.
	static Dictionary<string, string> Fields(string html)
	{
		// A later match with the same name overwrites an earlier one, and a select with no
		// selected option maps to "".
		var f = new Dictionary<string, string>();
		foreach (Match m in Regex.Matches(html, @"<input[^>]*type=""text""[^>]*>"))
			f[Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
		// The pattern drops one leading line break after the tag; a textarea whose text holds "<"
		// is not matched and gets no entry.
		foreach (Match m in Regex.Matches(html, @"<textarea[^>]*name=""([^""]*)""[^>]*>\r?\n?([^<]*)</textarea>"))
			f[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
		// An option counts only when selected="selected" comes right before its value; the lazy
		// match stops at the first "</select>".
		foreach (Match m in Regex.Matches(html, @"<select name=""([^""]*)""[\s\S]*?</select>"))
			f[m.Groups[1].Value] = Regex.Match(m.Value, @"selected=""selected"" value=""([^""]*)""").Groups[1].Value;
		return f;
	}

	// Posts the popup's multipart form (hidden fields, the given fields, one file) as the browser does.
	static string Upload(Browser b, string url, Dictionary<string, string> fields, string fileName, byte[] data, string type)
	{
		// The page is fetched first so its hidden fields, such as the ASP.NET view state, can be
		// sent back and b.Url becomes the post target.
		b.Get(url);
		var form = new MultipartFormDataContent();
		foreach (Match m in Regex.Matches(b.Html, @"<input[^>]*type=""hidden""[^>]*>"))
			form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value)), Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value);
		foreach (var f in fields) form.Add(new StringContent(f.Value), f.Key);
		var file = new ByteArrayContent(data);
		file.Headers.ContentType = new MediaTypeHeaderValue(type);
		// The file always goes in the part named "file0", with the given file name and content
		// type.
		form.Add(file, "file0", fileName);
		// A separate HttpClient shares b.Cookies, so the upload runs in the browser's logged-in
		// session; the response is returned, not loaded into b.
		using var http = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies });
		var response = http.PostAsync(b.Url, form).Result;
		string html = response.Content.ReadAsStringAsync().Result;
		// A failed status fails the test with the body as the message.
		Assert.True(response.IsSuccessStatusCode, html);
		return html;
	}

	// A published file, in the site's output charset.
	string Published(string path)
	{
		// Registers the code-pages provider so Encoding.GetEncoding can resolve the charset name
		// stored in JF_Setup.
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		return File.ReadAllText(path, Encoding.GetEncoding(site.Db("select CharSet from JF_Setup")));
	}

	// Two categories (parent, child) under the site copy with simple templates; returns their ids.
	(string parent, string child) Categories(string n)
	{
		// ids starts with "0", so the first category gets parent 0 and each later one the id just
		// read, ids[^1]; the returned pair skips that seed.
		var ids = new List<string> { "0" };
		foreach (string c in new[] { "pa", "ch" })
		{
			// Both use the site directory and "htm". The index template lists up to 100 titles,
			// the sub page lists the category's news, and the news template writes title, source
			// and content split by "|".
			site.Db($"insert into JF_Category(CategoryName,CategoryParent,CategoryDir,CategoryPath,FileExt,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet) values('{c}{n}','{ids[^1]}','{site.Dir}/','{c}{n}','htm','idx[JF:loop NewsCount=100][JF:Title];[/JF:loop]','sub[JF:loop CatNews=true][JF:Title];[/JF:loop]','[JF:Title]|[JF:Source]|[JF:Content]')");
			ids.Add(site.Db($"select CategoryID from JF_Category where CategoryName='{c}{n}'"));
		}
		return (ids[1], ids[2]);
	}

	/// <summary>
	/// Adds an audited news row with DatePath "dd" and the title as file name, so its page lands
	/// under the category path, then "dd", then the title with the category's extension.
	/// </summary>
	void News(string title, string category, string source = "", string content = "")
		=> site.Db($"insert into JF_News(Title,Content,CategoryID,FileName,DatePath,Auditing,Source) values('{title}','{content}','{category}','{title}','dd',1,'{source}')");

	[Fact]
	public void SettingsAreSavedAndReadBack()
	{
		string n = Uid()[..4];
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_Setup.aspx");
		var f = Fields(b.Html);
		// Only three fields change and the rest go back as read, so FileType must come back
		// unchanged.
		f["PageWordCount"] = "2500";
		f["SearchTime"] = "45";
		f["WatermarkWord"] = "水印" + n;
		// The WatermarkType radio is sent as an extra pair because Fields reads no radio buttons.
		b.Post(f, "s_modify", ("WatermarkType", "WordWatermark"));
		Assert.Equal("修改成功! 点击确定返回", b.Alert);
		b.Follow();
		var back = Fields(b.Html);
		// The stored values are read before WatermarkType is reset to "0", and the asserts run
		// after the reset, so the reset happens even when one of them fails.
		string saved = site.Db("select PageWordCount,WatermarkType from JF_Setup");
		site.Db("update JF_Setup set WatermarkType='0'");
		Assert.Equal("2500", back["PageWordCount"]);
		Assert.Equal("45", back["SearchTime"]);
		Assert.Equal("水印" + n, back["WatermarkWord"]);
		Assert.Equal(f["FileType"], back["FileType"]);
		Assert.Contains("id=\"WordWatermark\" type=\"radio\" name=\"WatermarkType\" value=\"WordWatermark\" checked=\"checked\"", b.Html);
		Assert.Contains("tr_WordWatermark.style.display=\"\"", b.Html);
		// The word watermark choice is stored as WatermarkType 1.
		Assert.Equal("2500|1", saved);
	}

	[Fact]
	public void TaskForThisHourIsListedAndRunRewritesCategoryPagesAndIndex()
	{
		string n = Uid();
		// The news goes into both categories at once, with CategoryID "parent,child".
		var (parent, child) = Categories(n);
		News("任务" + n, parent + "," + child);
		// Points the site index at a file named with n and gives it a loop template, so the task
		// run shows in that file.
		site.Db($"update JF_Index set IndexPath='{site.Dir}/index{n}.htm', IndexTemplet='site[JF:loop NewsCount=100][JF:Title];[/JF:loop]'");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_EditTask.aspx");
		// TaskTime is the current hour, so the task is due when JF_Task runs below; the three
		// TaskType pairs tick site index, category index and sub pages.
		b.Post(new() { ["TaskTime"] = DateTime.Now.ToString("HH"), ["CategoryID"] = child }, "btn_TaskAdd",
			("TaskType", "SiteIndex"), ("TaskType", "IndexCategory"), ("TaskType", "SubCategory"));
		Assert.Equal("添加成功!点击确定返回", b.Alert);
		b.Follow();
		string tid = site.Db($"select Tid from JF_Task where TaskCategoryID='{child}'");
		// The list names the three ticked types comma-joined and shows the child category.
		Assert.Contains("网站首页,栏目首页,栏目分页", b.Html);
		Assert.Contains("ch" + n, b.Html);
		Assert.Contains("记录总数：<font color=\"blue\"><b>" + site.Db("select count(*) from JF_Task") + "</b>", b.Html);
		// The relative URL resolves against the current page in the Setup folder.
		b.Get("JF_EditTask.aspx?tid=" + tid);
		Assert.Contains($"value=\"IndexCategory\" checked", b.Html);
		Assert.Contains($"value=\"{child}\" checked", b.Html);

		// JF_Task is requested by a fresh browser that is not logged in, and it runs the due
		// tasks.
		new Browser(site).Get("/manageNews/Setup/JF_Task.aspx");
		Assert.Contains("任务" + n, Published(site.PathOf($"ch{n}/index.htm")));
		// The sub page is named after the news' full CategoryID "parent,child" plus "_1", and no
		// file named after the child id alone is written.
		Assert.Contains("任务" + n, Published(site.PathOf($"ch{n}/{parent},{child}_1.htm")));
		Assert.False(File.Exists(site.PathOf($"ch{n}/{child}_1.htm")));
		Assert.Contains("任务" + n, Published(site.PathOf($"index{n}.htm")));

		b.Get("/manageNews/Setup/JF_TaskManage.aspx");
		b.Post(new(), "btn_TaskDel", ("delid", tid));
		Assert.Equal("删除成功!点击确定返回", b.Alert);
		// A missing row reads as "".
		Assert.Equal("", site.Db($"select Tid from JF_Task where Tid={tid}"));
	}

	[Fact]
	public void EditorNameIsAddedChangedAndDeleted()
	{
		string n = Uid();
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_Editor.aspx");
		b.Post(new() { ["EditorName"] = "编辑" + n }, "e_add");
		Assert.Equal("添加成功!点击确定返回", b.Alert);
		string id = site.Db($"select id from JF_Editor where EditorName='编辑{n}'");
		b.Follow();
		Assert.Contains("编辑" + n, b.Html);
		// The same name a second time is refused with the duplicate alert.
		b.Post(new() { ["EditorName"] = "编辑" + n }, "e_add");
		Assert.Equal("编辑名称已经存在，请更换", b.Alert);
		b.Get("/manageNews/Setup/JF_Editor.aspx?id=" + id);
		// The edit form uses m_ field names.
		Assert.Equal("编辑" + n, Fields(b.Html)["m_EditorName"]);
		b.Post(new() { ["m_EditorName"] = "改名" + n }, "e_modify");
		Assert.Equal("修改成功!点击确定返回", b.Alert);
		Assert.Equal("改名" + n, site.Db($"select EditorName from JF_Editor where id={id}"));
		b.Get("/manageNews/Setup/JF_Editor.aspx");
		b.Post(new(), "e_del", ("delid", id));
		Assert.Equal("删除成功!点击确定返回", b.Alert);
		Assert.Equal("", site.Db($"select id from JF_Editor where id={id}"));
	}

	[Fact]
	public void SourceAndKeywordLinksAreManagedAndRefreshPublishesChosenCategoryWithThem()
	{
		string n = Uid();
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_FromManage.aspx");
		// Source and keyword link are added with one path and then changed, so the refresh below
		// shows the changed paths are the ones used.
		b.Post(new() { ["FromName"] = "来源" + n, ["FromPath"] = "http://old.example/" }, "f_add");
		Assert.Equal("添加成功!点击确定返回", b.Alert);
		b.Follow();
		b.Post(new() { ["FromName"] = "来源" + n, ["FromPath"] = "http://x.example/" }, "f_add");
		Assert.Equal("来源名称已经存在，请更换", b.Alert);
		string from = site.Db($"select FromID from JF_FromManage where FromName='来源{n}'");
		// Loading with FromID fills the f_ edit fields with the stored path.
		b.Get("/manageNews/Setup/JF_FromManage.aspx?FromID=" + from);
		Assert.Equal("http://old.example/", Fields(b.Html)["f_FromPath"]);
		b.Post(new() { ["f_FromName"] = "来源" + n, ["f_FromPath"] = $"http://from{n}.example/" }, "f_modify");
		Assert.Equal("修改成功!点击确定返回", b.Alert);

		b.Get("/manageNews/Setup/JF_UrlManage.aspx");
		b.Post(new() { ["UrlName"] = "关键" + n, ["UrlPath"] = "http://old.example/" }, "u_add");
		Assert.Equal("添加成功!点击确定返回", b.Alert);
		string url = site.Db($"select Urlid from JF_UrlManage where UrlName='关键{n}'");
		b.Get("/manageNews/Setup/JF_UrlManage.aspx?urlid=" + url);
		b.Post(new() { ["u_UrlName"] = "关键" + n, ["u_UrlPath"] = $"http://url{n}.example/" }, "u_modify");
		Assert.Equal("修改成功!点击确定返回", b.Alert);

		var (parent, child) = Categories(n);
		// The content contains the keyword, so the refresh turns it into a link; the "未选" news is
		// only in the parent category.
		News("刷新" + n, parent + "," + child, "来源" + n, $"正文 关键{n} 结束");
		News("未选" + n, parent);
		b.Get("/manageNews/Setup/JF_RefurNews.aspx");
		// Only the child is ticked, with retype "1" and no date range.
		b.Post(new() { ["categoryid"] = child, ["retype"] = "1", ["stime"] = "", ["etime"] = "" }, "s_refurnews");
		Assert.Equal("刷新新闻完成，点击确定返回！", b.Alert);
		string page = Published(site.PathOf($"ch{n}/dd/刷新{n}.htm"));
		// The source is written as a link to its path, and the keyword in the content is replaced
		// by a link.
		Assert.Contains($"<a href='http://from{n}.example/' target=_blank>来源{n}</a>", page);
		Assert.Contains($"正文 <a href='http://url{n}.example/' target=_blank>关键{n}</a> 结束", page);
		// News only in the unticked parent category get no page.
		Assert.False(File.Exists(site.PathOf($"pa{n}/dd/未选{n}.htm")));

		b.Get("/manageNews/Setup/JF_FromManage.aspx");
		b.Post(new(), "f_del", ("delid", from));
		Assert.Equal("删除成功!点击确定返回", b.Alert);
		b.Get("/manageNews/Setup/JF_UrlManage.aspx");
		b.Post(new(), "u_del", ("delid", url));
		Assert.Equal("删除成功!点击确定返回", b.Alert);
		Assert.Equal("", site.Db($"select FromName from JF_FromManage where FromID={from}") + site.Db($"select UrlName from JF_UrlManage where Urlid={url}"));
	}

	[Fact]
	public void FolderIsAddedAndItsFilesAreUploadedListedRenamedCopiedAndDeleted()
	{
		string n = Uid();
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_EditFolder.aspx");
		var f = Fields(b.Html);
		f["FolderTitle"] = "目录" + n;
		f["FolderName"] = "up" + n;
		// f_add creates a directory named FolderName under the site directory and a JF_FileManage
		// row.
		b.Post(f, "f_add");
		Assert.Equal("文件夹添加成功! 点击确定返回", b.Alert);
		Assert.True(Directory.Exists(site.PathOf("up" + n)));
		string fid = site.Db($"select Fid from JF_FileManage where FolderName='up{n}'");
		b.Get("/manageNews/Setup/JF_EditFolder.aspx");
		// Posting the same fields again is refused because the directory exists.
		b.Post(f, "f_add");
		Assert.Contains("目录已经存在，请更换文件夹名称", b.Html);

		// ParentID makes the new folder a child of fid, created inside its directory.
		b.Get($"/manageNews/Setup/JF_EditFolder.aspx?ParentID={fid}&path=x");
		f = Fields(b.Html);
		f["FolderTitle"] = "子目录" + n;
		f["FolderName"] = "sub";
		b.Post(f, "f_add");
		Assert.True(Directory.Exists(site.PathOf($"up{n}/sub")));
		string sub = site.Db($"select Fid from JF_FileManage where ParentID='{fid}'");

		string html = Upload(b, $"/manageNews/Setup/JF_UploadFile.aspx?Fid={fid}", new() { ["FolderID"] = fid, ["upcount"] = "1", ["ThumbWidth"] = "", ["ThumbHeight"] = "", ["f_upfile"] = "上传" }, "a.txt", Encoding.ASCII.GetBytes("hello"), "text/plain");
		Assert.Contains("alert('文件上传成功!')", html);
		// The folder holds only the uploaded file; its stored name is read from disk and only its
		// extension is checked here.
		string file = Path.GetFileName(Assert.Single(Directory.GetFiles(site.PathOf("up" + n))));
		Assert.EndsWith(".txt", file);
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fid);
		Assert.Contains($"name=\"DelFileName\" value=\"{file}\"", b.Html);
		Assert.Contains("子目录" + n, b.Html);
		// CurrentPath is built from folder titles, not folder names.
		Assert.Equal($"/目录{n}/", Fields(b.Html)["CurrentPath"]);

		// Renaming is a GET with action=rename and the old and new names.
		b.Get($"/manageNews/Setup/JF_FileManage.aspx?fid={fid}&action=rename&FileName={file}&NewFileName=new{n}.txt");
		Assert.Equal("改名成功! 点击确定返回", b.Alert);
		Assert.Equal("hello", File.ReadAllText(site.PathOf($"up{n}/new{n}.txt")));
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fid);
		// Image buttons post .x and .y coordinates. copy with a ticked DelFileName marks the file,
		// and the paste on sub's page writes it there.
		b.Post(new(), null, ("copy.x", "1"), ("copy.y", "1"), ("DelFileName", $"new{n}.txt"));
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + sub);
		b.Post(new(), null, ("pas.x", "1"), ("pas.y", "1"));
		Assert.Equal("hello", File.ReadAllText(site.PathOf($"up{n}/sub/new{n}.txt")));

		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fid);
		b.Post(new(), null, ("del.x", "1"), ("del.y", "1"), ("DelFileName", $"new{n}.txt"));
		Assert.Equal("删除成功! 点击确定返回", b.Alert);
		Assert.False(File.Exists(site.PathOf($"up{n}/new{n}.txt")));
		// Deleting fid also removes the sub folder on disk and both rows.
		b.Get($"/manageNews/Setup/JF_FileManage.aspx?fid=0&action=del&FolderID={fid}");
		Assert.False(Directory.Exists(site.PathOf("up" + n)));
		Assert.Equal("", site.Db($"select Fid from JF_FileManage where Fid in ({fid},{sub})"));
	}

	[Fact]
	public void JpegForTheNewsPictureGetsASmallerThumbnailAndWatermarkImageIsReplaced()
	{
		string n = Uid();
		// The folder's WebUrl is what the response writes into the opener's picpath field.
		site.Db($"insert into JF_FileManage(FolderTitle,FolderName,FolderPath,WebUrl,Root) values('图片{n}','pic{n}','{site.Dir}/pic{n}\\','http://pics.example/pic{n}/',99)");
		string fid = site.Db($"select Fid from JF_FileManage where FolderName='pic{n}'");
		var b = Browser.Admin(site);
		// otype=picpath with CreateSmallImg on and a 120x120 box asks for a thumbnail whose URL is
		// set in the opener's picpath field.
		string html = Upload(b, $"/manageNews/Setup/JF_UploadFile.aspx?Fid={fid}&otype=picpath", new() { ["FolderID"] = fid, ["CreateSmallImg"] = "on", ["upcount"] = "1", ["ThumbWidth"] = "120", ["ThumbHeight"] = "120", ["f_upfile"] = "上传" }, "p.jpg", Jpeg, "image/jpeg");
		// The thumbnail is "Thumb_" plus digits and ".jpg" under the folder's WebUrl.
		string thumb = Regex.Match(html, $@"Form1\.picpath\.value='http://pics\.example/pic{n}/(Thumb_\d+\.jpg)'").Groups[1].Value;
		Assert.NotEqual("", thumb);
		byte[] data = File.ReadAllBytes(site.PathOf($"pic{n}/{thumb}"));
		// Walks the JPEG segments from offset 2, just past the start-of-image marker. data[sof+1]
		// is the marker byte, and C0 to C2 are the baseline, extended and progressive
		// start-of-frame markers. For any other segment, the big-endian length at sof+2 and sof+3
		// covers the segment without its two marker bytes, so adding 2 plus that length reaches
		// the next marker.
		int sof = 2;
		while (data[sof + 1] < 0xC0 || data[sof + 1] > 0xC2) sof += 2 + data[sof + 2] * 256 + data[sof + 3];
		// The frame header holds the height at sof+5..6 and the width at sof+7..8. A 160x120 image
		// fitted into 120x120 keeps its shape at scale 0.75, giving width 120 and height 90.
		Assert.Equal((90, 120), (data[sof + 5] * 256 + data[sof + 6], data[sof + 7] * 256 + data[sof + 8]));

		// otype=watermark replaces the watermark image, and the page reloads its opener and closes
		// itself.
		html = Upload(b, "/manageNews/Setup/JF_UploadFile.aspx?otype=watermark", new() { ["upcount"] = "1", ["f_upfile"] = "上传" }, "w.jpg", Jpeg, "image/jpeg");
		Assert.Contains("opener.location.reload();window.close();", html);
		// The uploaded JPEG is stored byte for byte as watermark.jpg.
		Assert.Equal(Jpeg, File.ReadAllBytes(site.PathOf("manageNews/images/watermark/watermark.jpg")));
	}

	// A folder row for the upload and file manager cases; returns its Fid.
	string Folder(string name) => site.Db($"insert into JF_FileManage(FolderTitle,FolderName,FolderPath,WebUrl,Root) values('{name}','{name}','{site.Dir}/{name}\\','http://pics.example/{name}/',98); select last_insert_rowid()");

	/// <summary>
	/// The fields of a plain upload with no thumbnail size.
	/// </summary>
	static Dictionary<string, string> PicFields(string fid) => new() { ["FolderID"] = fid, ["upcount"] = "1", ["ThumbWidth"] = "", ["ThumbHeight"] = "", ["f_upfile"] = "上传" };

	[Fact]
	public void UploadIsNamedByItsDateAndTimeAndARefusedTypeGivesNoFileName()
	{
		string name = "nm" + Uid(), fid = Folder(name);
		var b = Browser.Admin(site);
		// before and the time after the upload bracket the request, so the name may carry either
		// hour if the clock crosses one.
		DateTime before = DateTime.Now;
		string html = Upload(b, $"/manageNews/Setup/JF_UploadFile.aspx?Fid={fid}&otype=picpath", PicFields(fid), "p.jpg", Jpeg, "image/jpeg");
		string file = Regex.Match(html, $@"picpath\.value='http://pics\.example/{name}/([^']*)'").Groups[1].Value;
		// The name is year, month, day and hour, then four more digits, a "0" and the ".jpg" of
		// the sent file.
		Assert.Matches($@"^({before:yyyyMMddHH}|{DateTime.Now:yyyyMMddHH})\d{{4}}0\.jpg$", file);
		// A ".xyz" upload is refused with the format alert, and picpath gets the bare folder URL
		// with no file name.
		html = Upload(b, $"/manageNews/Setup/JF_UploadFile.aspx?Fid={fid}&otype=picpath", PicFields(fid), "notes.xyz", Encoding.ASCII.GetBytes("abc"), "application/octet-stream");
		Assert.Contains("当前文件格式拒绝上传", html);
		Assert.Contains($"picpath.value='http://pics.example/{name}/';", html);
	}

	[Fact]
	public void ImageWatermarkUploadedAsJpegIsSavedAsSentAndApplied()
	{
		string name = "wm" + Uid(), fid = Folder(name);
		byte[] blackGif = Convert.FromBase64String("R0lGODdhFAAUAIAAAAAAAAAAACwAAAAAFAAUAIAAAAAAAAACEYSPqcvtD6OctNqLs968+68VADs="); // 20x20 black
		// A 64x64 grey JPEG with three components, so it loads as RGB and can be drawn on.
		byte[] rgbJpeg = Convert.FromBase64String("/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAARCABAAEADAREAAhEAAxEA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAMAwEAAgADAAA/AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAP/Z");
		var b = Browser.Admin(site);
		// WatermarkType is set to "2" for these uploads and reset to "0" before the asserts.
		site.Db("update JF_Setup set WatermarkType='2'");
		// Uploads the RGB JPEG as a news picture and returns the bytes of the stored file, whose
		// name comes from the picpath URL in the response.
		byte[] Marked() => File.ReadAllBytes(site.PathOf(name + "/" + Regex.Match(Upload(b, $"/manageNews/Setup/JF_UploadFile.aspx?Fid={fid}&otype=picpath", PicFields(fid), "p.jpg", rgbJpeg, "image/jpeg"), $@"/{name}/([^']+)'").Groups[1].Value));
		// Marked runs once with the GIF as watermark and once after the same RGB JPEG is uploaded
		// as watermark.
		Upload(b, "/manageNews/Setup/JF_UploadFile.aspx?otype=watermark", new() { ["upcount"] = "1", ["f_upfile"] = "上传" }, "w.gif", blackGif, "image/gif");
		byte[] withGif = Marked();
		Upload(b, "/manageNews/Setup/JF_UploadFile.aspx?otype=watermark", new() { ["upcount"] = "1", ["f_upfile"] = "上传" }, "w.jpg", rgbJpeg, "image/jpeg");
		byte[] withJpeg = Marked();
		site.Db("update JF_Setup set WatermarkType='0'");
		// The JPEG watermark is kept exactly as sent, and the two marked pictures differ, so the
		// watermark in use changed the output.
		Assert.Equal(rgbJpeg, File.ReadAllBytes(site.PathOf("manageNews/images/watermark/watermark.jpg")));
		Assert.NotEqual(withGif, withJpeg);
	}

	[Fact]
	public void PasteWithNothingCopiedOrAgainAfterACutKeepsThePage()
	{
		string from = "pa" + Uid(), to = "pb" + Uid(), fa = Folder(from), fb = Folder(to);
		Directory.CreateDirectory(site.PathOf(from));
		File.WriteAllText(site.PathOf(from + "/f.txt"), "x");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fa);
		// A paste before anything is copied must leave the page working.
		b.Post(new(), null, ("pas.x", "1"), ("pas.y", "1"));
		// cut marks f.txt in the first folder, and the paste in the second one moves it there.
		b.Post(new(), null, ("cut.x", "1"), ("cut.y", "1"), ("DelFileName", "f.txt"));
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fb);
		b.Post(new(), null, ("pas.x", "1"), ("pas.y", "1"));
		// A second paste back in the first folder after the cut must not fail or bring the file
		// back, so f.txt stays only in the second folder.
		b.Get("/manageNews/Setup/JF_FileManage.aspx?fid=" + fa);
		b.Post(new(), null, ("pas.x", "1"), ("pas.y", "1"));
		Assert.Equal("x", File.ReadAllText(site.PathOf(to + "/f.txt")));
		Assert.False(File.Exists(site.PathOf(from + "/f.txt")));
	}

	[Fact]
	public void DeletingASubfolderKeepsTheSubfolderAddedAfterIt()
	{
		string n = Uid();
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_EditFolder.aspx");
		var f = Fields(b.Html);
		f["FolderTitle"] = f["FolderName"] = "top" + n;
		b.Post(f, "f_add");
		string fid = site.Db($"select Fid from JF_FileManage where FolderName='top{n}'");
		foreach (string sub in new[] { "s1", "s2" })
		{
			b.Get($"/manageNews/Setup/JF_EditFolder.aspx?ParentID={fid}&path=x");
			f = Fields(b.Html);
			f["FolderTitle"] = f["FolderName"] = sub + n;
			b.Post(f, "f_add");
		}
		// Deleting s1 from fid's listing must remove only s1's row, leaving s2, added after it, as
		// the only child.
		b.Get($"/manageNews/Setup/JF_FileManage.aspx?fid={fid}&action=del&FolderID=" + site.Db($"select Fid from JF_FileManage where FolderName='s1{n}'"));
		Assert.Equal("删除成功! 点击确定返回", b.Alert);
		Assert.Equal("s2" + n, site.Db($"select FolderName from JF_FileManage where ParentID='{fid}'"));
	}

	[Fact]
	public void LoginLogIsListedByUserAndDeleted()
	{
		string user = "log" + Uid();
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin) values('{user}','uVIHcjrU1Is=',0)");
		// Each login adds one JF_Log row, so the user ends with two.
		new Browser(site).Login(user, "admin");
		new Browser(site).Login(user, "admin");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_LogManage.aspx");
		// l_sel sets the user filter, and following the redirect shows that user's rows.
		b.Post(new() { ["list_user"] = user }, "l_sel");
		b.Follow();
		Assert.Equal(2, Regex.Matches(b.Html, $"<td>{user}</td>").Count);
		Assert.Contains("记录总数：<font color=\"blue\"><b>2</b>", b.Html);
		// The newer of the two rows is deleted, leaving 1.
		string lid = site.Db($"select max(lid) from JF_Log where UserName='{user}'");
		b.Post(new(), "l_del", ("delid", lid));
		Assert.Equal("日志删除成功!点击确定返回", b.Alert);
		Assert.Equal("1", site.Db($"select count(*) from JF_Log where UserName='{user}'"));
		b.Get("/manageNews/Setup/JF_LogManage.aspx");
		// l_delall empties the whole JF_Log table, rows of other users included.
		b.Post(new(), "l_delall");
		Assert.Equal("日志全部删除成功!点击确定返回", b.Alert);
		Assert.Equal("0", site.Db("select count(*) from JF_Log"));
	}

	[Fact]
	public void LoginLogIsListedForAUserWithAnAmpersandInTheName()
	{
		// The name holds "&", and the filter must keep it whole for the one inserted row to be
		// found.
		string user = "R&D" + Uid();
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin) values('{user}','uVIHcjrU1Is=',0)");
		site.Db($"insert into JF_Log(UserName,DateAndTime) values('{user}','2024-05-10 10:00:00')");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_LogManage.aspx");
		b.Post(new() { ["list_user"] = user }, "l_sel");
		b.Follow();
		Assert.Contains("记录总数：<font color=\"blue\"><b>1</b>", b.Html);
	}

	[Fact]
	public void RefreshShowsATitleWithQuotesAndFinishesWithNoContentTicked()
	{
		string n = Uid(), title = $"他说\"好\"{n}";
		var (parent, child) = Categories(n);
		News(title, parent + "," + child);
		var b = Browser.Admin(site);
		b.Get("/manageNews/Setup/JF_RefurNews.aspx");
		b.Post(new() { ["categoryid"] = child, ["retype"] = "1", ["stime"] = "", ["etime"] = "" }, "s_refurnews");
		// The progress script sets gettitle.innerText to a double-quoted literal. The pattern
		// accepts backslash escapes inside it, and the literal is parsed as a JSON string so the
		// title is compared with its quotes.
		Match shown = Regex.Match(b.Html, @"gettitle\.innerText = (""(?:[^""\\]|\\.)*"");</script>");
		Assert.True(shown.Success, b.Html);
		// The shown text is the title followed by a space and more.
		Assert.StartsWith(title + " ", System.Text.Json.JsonSerializer.Deserialize<string>(shown.Groups[1].Value));
		b.Get("/manageNews/Setup/JF_RefurNews.aspx");
		// Without retype, the refresh must still finish with the done alert.
		b.Post(new() { ["categoryid"] = child, ["stime"] = "", ["etime"] = "" }, "s_refurnews");
		Assert.Equal("刷新新闻完成，点击确定返回！", b.Alert);
	}

	[Fact]
	public void UserWithoutFilePermissionIsRefusedTheFileManager()
	{
		string user = "nofile" + Uid();
		// The user holds only system|editor.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{user}','uVIHcjrU1Is=',0,'system|editor')");
		var b = new Browser(site).Login(user, "admin");
		b.Get("/manageNews/Setup/JF_FileManage.aspx");
		// The file manager is refused, while the editor page, covered by that right, opens with
		// its add button.
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		b.Get("/manageNews/Setup/JF_Editor.aspx");
		Assert.Contains("id=\"e_add\"", b.Html);
	}
}
