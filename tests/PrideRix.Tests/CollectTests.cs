/*
 * Tests the news collection rules, both through the admin forms and by inserting rules directly,
 * then reads back JF_GetNews and JF_News and the published article files. Each test instance draws
 * a fresh k, so its pages, category, rule, titles and picture folder stay apart from every other
 * test. Collected pages are written just before a test asks the site to fetch them. The category
 * template places each field, so the published files can be checked for title, author and source.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

// Collection rules (JF_GetNews, JF_EditGetNews, JF_GetListNews, JF_EditGetTxt): the pages to collect are
// gb2312 files under the site copy's collect/ folder, served by the test's own site.
[Collection("site")]
public class CollectTests(SiteFixture site)
{
	/// <summary>
	/// Each pattern names the group the collector reads: href and title for list links, nextpage
	/// for the following list page, then title, content, Author and Source on an article.
	/// </summary>
	const string LinkRx = "<a href=\"(?<href>[^\"]+)\" class=\"n\">(?<title>[^<]+)</a>", NextRx = "<a href=\"(?<nextpage>[^\"]+)\">下一页</a>",
		TitleRx = "<h1>(?<title>[^<]+)</h1>", ContentRx = "<div id=\"c\">(?<content>[\\s\\S]*?)</div>",
		AuthorRx = "作者：(?<Author>[^<]+)</span>", SourceRx = "来源：(?<Source>[^<]+)</span>";
	/// <summary>
	/// gb2312 is only reachable through the code-pages provider in .NET.
	/// </summary>
	static readonly Encoding Gb = CodePagesEncodingProvider.Instance.GetEncoding("gb2312");
	readonly string k = Guid.NewGuid().ToString("N")[..8];

	string Url(string file) => $"{site.Base}/collect/{k}/{file}";

	/// <summary>
	/// The directory is created on every call, so the first file of a test also makes its folder.
	/// </summary>
	void Page(string file, string body) { Directory.CreateDirectory(site.PathOf("collect/" + k)); File.WriteAllText(site.PathOf($"collect/{k}/{file}"), "<html><body>" + body + "</body></html>", Gb); }

	void Article(string file, string title, string content) =>
		Page(file, $"<h1>{title}</h1><span>作者：张三{k}</span><span>来源：新华社{k}</span>\r\n<div id=\"c\">{content}</div>");

	// Two list pages: page 1 links a1 (relative) and a2 (site-absolute path) and the next page; page 2 links a3.
	void Lists()
	{
		Page("list1.html", $"<a href=\"a1.html\" class=\"n\">一号{k}</a><a href=\"/collect/{k}/a2.html\" class=\"n\">二号{k}</a><a href=\"list2.html\">下一页</a>");
		Page("list2.html", $"<a href=\"a3.html\" class=\"n\">三号{k}</a>");
	}

	string Category()
	{
		// [JF:...] markers in NewsTemplet mark where the template puts each collected field.
		site.Db($"insert into JF_Category(CategoryName,CategoryPath,CategoryDir,FileExt,NewsTemplet) values('采集{k}','c{k}','{site.Dir}/','html','<h1>[JF:Title]</h1>[JF:Content]<i>[JF:Author]</i><u>[JF:Source]</u>')");
		return site.Db($"select CategoryID from JF_Category where CategoryName='采集{k}'");
	}

	string Rule(string listUrl, string cid, int fid = 0)
	{
		// s_ad and o_ad are newline-separated lists paired line by line: each s_ad line found in
		// content is replaced by the o_ad line at the same position. GetCount 10 and g_Audit 1 are
		// fixed here.
		site.Db($"insert into JF_GetNews(Title,ListUrl,g_Url,NextPage,g_Title,g_Content,g_Author,g_Source,s_ad,o_ad,CategoryID,FolderID,GetCount,g_Audit) values('规则{k}','{listUrl}','{LinkRx}','{NextRx}','{TitleRx}','{ContentRx}','{AuthorRx}','{SourceRx}','<b>广告一</b>\n<b>广告二</b>','[一]\n[二]','{cid}',{fid},10,1)");
		return site.Db($"select gid from JF_GetNews where Title='规则{k}'");
	}

	// The values a browser would post from the current page: text inputs, ticked checkboxes, textareas, selected options.
	static Dictionary<string, string> Form(string html)
	{
		var f = new Dictionary<string, string>();
		foreach (Match m in Regex.Matches(html, @"<input[^>]*type=""(text|checkbox)""[^>]*>"))
			if (m.Groups[1].Value == "text" || m.Value.Contains("checked")) f[Attr(m.Value, "name")] = Attr(m.Value, "value") ?? "on";
		foreach (Match m in Regex.Matches(html, @"<textarea[^>]*name=""([^""]+)""[^>]*>\r?\n?([\s\S]*?)</textarea>"))
			f[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
		foreach (Match m in Regex.Matches(html, @"<select[^>]*name=""([^""]+)""[\s\S]*?</select>"))
		{
			Match o = Regex.Match(m.Value, @"<option selected=""selected"" value=""([^""]*)""");
			if (o.Success || !m.Value.Contains("multiple")) f[m.Groups[1].Value] = o.Success ? o.Groups[1].Value : Regex.Match(m.Value, @"value=""([^""]*)""").Groups[1].Value;
		}
		return f;
	}

	// Opens an article's collect link (it opens in a new window) from the rule's collected list.
	void OpenFromList(Browser b, string gid, string link)
	{
		Lists();
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + gid);
		// The link target is matched by its NewsUrl ending in a1.html and by its text, then
		// HTML-decoded so the &amp; separators become real query separators.
		b.Get(WebUtility.HtmlDecode(Regex.Match(b.Html, $"<a href=\"([^\"]*NewsUrl=[^\"]*a1\\.html)\" target=\"_blank\">{link}</a>").Groups[1].Value));
	}

	static string Attr(string tag, string name)
	{
		Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
		return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
	}

	[Fact]
	public void RuleIsAddedListedAndEdited()
	{
		string cid = Category();
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_EditGetNews.aspx");
		var f = Form(b.Html);
		f["Title"] = "规则" + k; f["ListUrl"] = Url("list1.html"); f["n_Url"] = LinkRx; f["NextPage"] = NextRx; f["n_Title"] = TitleRx;
		f["n_Content"] = ContentRx; f["n_Author"] = AuthorRx; f["n_Source"] = SourceRx; f["category"] = cid; f["GetCount"] = "5"; f["n_audit"] = "on";
		f["s_ad"] = "<b>广告一</b>\r\n<b>广告二</b>"; f["o_ad"] = "[一]\r\n[二]";   // a browser posts textarea lines with CRLF
		b.Post(f, "g_add");
		Assert.Equal("采集规则添加成功! 点击确定返回", b.Alert);
		string gid = site.Db($"select gid from JF_GetNews where Title='规则{k}'");
		Assert.Equal($"{Url("list1.html")}|{cid}|5|1|0", site.Db($"select ListUrl,CategoryID,GetCount,g_Audit,isover from JF_GetNews where gid={gid}"));
		// The CRLF-posted lists are stored with LF line breaks only.
		Assert.Equal("<b>广告一</b>\n<b>广告二</b>|[一]\n[二]", site.Db($"select s_ad,o_ad from JF_GetNews where gid={gid}"));
		b.Follow();
		Assert.Contains($"JF_EditGetNews.aspx?gid={gid}\"", b.Html);
		Assert.Contains($"JF_GetListNews.aspx?gid={gid}\"", b.Html);
		Assert.Contains($"JF_GetNews.aspx?gid={gid}\" onclick=\"return confirm(", b.Html);

		b.Get($"/manageNews/News/JF_EditGetNews.aspx?gid={gid}");
		f = Form(b.Html);
		Assert.Equal(ContentRx, f["n_Content"]);
		Assert.Equal(cid, f["category"]);
		Assert.Equal("<b>广告一</b>\n<b>广告二</b>", f["s_ad"]);
		// Dropping n_audit stores g_Audit 0, and ticking isover stores 1.
		f["Title"] = "改名" + k; f.Remove("n_audit"); f["isover"] = "on";
		b.Post(f, "g_modify");
		Assert.Equal("采集规则修改成功! 点击确定返回", b.Alert);
		Assert.Equal($"改名{k}|{ContentRx}|{cid}|0|1|<b>广告一</b>\n<b>广告二</b>|[一]\n[二]", site.Db($"select Title,g_Content,CategoryID,g_Audit,isover,s_ad,o_ad from JF_GetNews where gid={gid}"));
	}

	[Fact]
	public void DeletingARuleRemovesIt()
	{
		string gid = Rule(Url("list1.html"), Category());
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetNews.aspx");
		b.Get(Regex.Match(b.Html, $"href=\"(JF_GetNews.aspx\\?gid={gid})\" onclick=\"return confirm").Groups[1].Value);
		Assert.Equal("模板删除成功! 点击确定返回", b.Alert);
		Assert.Equal("0", site.Db($"select count(*) from JF_GetNews where gid={gid}"));
		b.Follow();
		Assert.DoesNotContain($"gid={gid}\"", b.Html);
	}

	[Fact]
	public void ListCollectsTheLinksOfBothPages()
	{
		Lists();
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + Rule(Url("list1.html"), Category()));
		foreach (string a in new[] { "a1", "a2", "a3" })
			Assert.Contains($"name=\"url\" value=\"{Url(a + ".html")}\"", b.Html);
		Assert.Contains("三号" + k, b.Html);
		Assert.DoesNotContain("error.aspx", b.Html);
		Assert.Contains("正在获取数据, 请稍等...", b.Html);
	}

	[Fact]
	public void DeletedRuleOrCategoryGoesToTheErrorPage()
	{
		string cid = Category(), gid = Rule(Url("list1.html"), cid), article = Uri.EscapeDataString(Url("a1.html"));
		Lists();
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + gid);
		// The category is deleted after the list was fetched, so the import post lands on the
		// error page naming the missing category.
		site.Db($"delete from JF_Category where CategoryID={cid}");
		b.Post(new(), "n_input", ("url", Url("a1.html")));
		Assert.Contains("/manageNews/include/error.aspx", b.Url);
		Assert.Contains("栏目不存在", b.Html);
		site.Db($"delete from JF_GetNews where gid={gid}");
		// With the rule gone, each of the three collect entry points redirects to the error page.
		foreach (string page in new[] { "JF_GetListNews.aspx?", "JF_EditGetTxt.aspx?", $"JF_EditNews.aspx?CategoryID={cid}&" })
		{
			b.Get($"/manageNews/News/{page}gid={gid}&NewsUrl={article}");
			Assert.Contains("/manageNews/include/error.aspx", b.Url);
			Assert.Contains("新闻采集规则不存在", b.Html);
		}
	}

	[Fact]
	public void MissingListPageShowsAnErrorInsteadOfLinks()
	{
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + Rule(Url("none.html"), Category()));
		Assert.DoesNotContain("name=\"url\"", b.Html);
		b.Follow();
		Assert.Contains("/manageNews/include/error.aspx", b.Url);
		// The failed fetch leaves no links to tick, and the error page shows the 404.
		Assert.Contains("404", b.Html);
	}

	[Fact]
	public void ImportingTickedLinksStoresAndPublishesThem()
	{
		// FolderPath is the disk folder where collected pictures are saved, and WebUrl is the
		// prefix their new src gets in the stored content.
		site.Db($"insert into JF_FileManage(FolderTitle,FolderPath,WebUrl) values('图片{k}','{site.PathOf("pic" + k)}/','/pic{k}/')");
		string fid = site.Db($"select Fid from JF_FileManage where FolderTitle='图片{k}'"), cid = Category();
		Lists();
		File.WriteAllBytes(site.PathOf($"collect/{k}/p.gif"), Convert.FromBase64String("R0lGODlhAQABAAAAACw="));
		// The image is named by another host name of this machine, so the site counts it as remote.
		Article("a1.html", "一号新闻" + k, $"第一篇正文<img src=\"{Url("p.gif").Replace("127.0.0.1", "localhost")}\">");
		Article("a2.html", "二号新闻" + k, "第二篇正文");
		string gid = Rule(Url("list1.html"), cid, int.Parse(fid));
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + gid);
		// Each url value is one ticked link, so both articles are imported in one post.
		b.Post(new(), "n_input", ("url", Url("a1.html")), ("url", Url("a2.html")));
		Assert.StartsWith("新闻采集录入成功!", b.Alert);
		string[] rows = site.Db($"select Title,Author,Source,Auditing,InputUser,Content,DatePath,FileName from JF_News where CategoryID='{cid}' order by NewsID").Split('\n');
		Assert.Equal(2, rows.Length);
		// Auditing is 1 from the rule's g_Audit, and the remote image's src now points into
		// /pic{k}/.
		Assert.StartsWith($"一号新闻{k}|张三{k}|新华社{k}|1|采集程序|第一篇正文<img src=\"/pic{k}/", rows[0]);
		Assert.StartsWith($"二号新闻{k}|张三{k}|新华社{k}|1|采集程序|第二篇正文|", rows[1]);
		string pic = Regex.Match(rows[0], $"/pic{k}/([^\"]+)\"").Groups[1].Value;
		// The saved picture holds exactly the bytes written as p.gif.
		Assert.Equal(Convert.FromBase64String("R0lGODlhAQABAAAAACw="), File.ReadAllBytes(site.PathOf($"pic{k}/{pic}")));
		foreach (string row in rows)
		{
			string[] c = row.Split('|');
			// DatePath and FileName give the published file under the category path c{k}, written
			// in gb2312.
			string file = File.ReadAllText(site.PathOf($"c{k}/{c[6]}/{c[7]}.html"), Gb);
			Assert.Contains($"<h1>{c[0]}</h1>", file);
			Assert.Contains($"<i>张三{k}</i><u>新华社{k}</u>", file);
		}

		// A title that is already stored is not collected again while the rule does not allow repeats.
		b.Follow();
		b.Post(new(), "n_input", ("url", Url("a2.html")));
		// a2's title is already stored, so the second import adds nothing and the count stays at
		// 2.
		Assert.Equal("2", site.Db($"select count(*) from JF_News where CategoryID='{cid}'"));
	}

	[Fact]
	public void CollectedSmallGifIsSavedUnderEitherWatermark()
	{
		site.Db($"insert into JF_FileManage(FolderTitle,FolderPath,WebUrl) values('水印{k}','{site.PathOf("pic" + k)}/','/pic{k}/')");
		string fid = site.Db($"select Fid from JF_FileManage where FolderTitle='水印{k}'"), cid = Category();
		Lists();
		Article("a1.html", "文字水印" + k, $"<img src=\"{Url("p.gif").Replace("127.0.0.1", "localhost")}\">");
		Article("a2.html", "图片水印" + k, $"<img src=\"{Url("p.gif").Replace("127.0.0.1", "localhost")}\">");
		File.WriteAllBytes(site.PathOf($"collect/{k}/p.gif"), Convert.FromBase64String("R0lGODlhAQABAAAAACw="));
		string gid = Rule(Url("list1.html"), cid, int.Parse(fid));
		var b = Browser.Admin(site);
		try
		{
			foreach (var (type, file) in new[] { ("1", "a1.html"), ("2", "a2.html") })
			{
				// Type 1 is tried with the word watermark and type 2 with the image watermark.
				// JF_Setup is shared, so the finally block puts WatermarkType back to 0.
				site.Db($"update JF_Setup set WatermarkType='{type}', WordWatermark='星河'");
				b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + gid);
				b.Post(new(), "n_input", ("url", Url(file)));
				string pic = Regex.Match(site.Db($"select Content from JF_News where CategoryID='{cid}' order by NewsID desc limit 1"), $"/pic{k}/([^\"]+)\"").Groups[1].Value;
				Assert.True(File.Exists(site.PathOf($"pic{k}/{pic}")), "watermark " + type);
			}
		}
		finally { site.Db("update JF_Setup set WatermarkType='0'"); }
	}

	[Fact]
	public void EditGetTxtCollectsOneArticleAndSavesIt()
	{
		string cid = Category();
		Article("a1.html", "单篇" + k, "正文<b>广告一</b>中间<b>广告二</b>结束");
		var b = Browser.Admin(site);
		OpenFromList(b, Rule(Url("list1.html"), cid), "采集编辑");
		var f = Form(b.Html);
		Assert.Equal("单篇" + k, f["title"]);
		Assert.Equal("张三" + k, f["author"]);
		Assert.Equal("新华社" + k, f["source"]);
		// Both s_ad lines in the content were swapped for their o_ad partners.
		Assert.Equal("正文[一]中间[二]结束", f["content"]);
		Assert.Equal(cid, f["category"]);
		f["keyword"] = "采集";
		b.Post(f, "n_add");
		Assert.Equal("录入成功，点击确定关闭窗口", b.Alert);
		string[] c = site.Db($"select Title,Content,Author,Source,KeyWord,Auditing,DatePath,FileName from JF_News where CategoryID='{cid}'").Split('|');
		Assert.Equal(new[] { "单篇" + k, "正文[一]中间[二]结束", "张三" + k, "新华社" + k, "采集", "1" }, c[..6]);
		Assert.Contains("正文[一]中间[二]结束", File.ReadAllText(site.PathOf($"c{k}/{c[6]}/{c[7]}.html"), Gb));
	}

	[Fact]
	public void NewsEditorCollectModeFillsTheFormFromTheArticle()
	{
		string cid = Category();
		Article("a1.html", "编辑器采集" + k, "正文<b>广告二</b>结束");
		var b = Browser.Admin(site);
		OpenFromList(b, Rule(Url("list1.html"), cid), "编辑器采集");
		var f = Form(b.Html);
		// The news editor names its fields Content and rCategory, unlike the single-article page's
		// content and category.
		Assert.Equal(new[] { "编辑器采集" + k, "张三" + k, "新华社" + k, "正文[二]结束", cid }, new[] { f["title"], f["author"], f["source"], f["Content"], f["rCategory"] });
		b.Post(f, "n_add");
		Assert.Equal("录入成功，点击确定关闭窗口", b.Alert);
		Assert.Equal($"编辑器采集{k}|正文[二]结束|张三{k}|新华社{k}", site.Db($"select Title,Content,Author,Source from JF_News where CategoryID='{cid}'"));
	}

	[Fact]
	public void SecureLinksAndQuotedTitlesStayWhole()
	{
		// An https link to another page is kept whole in the collected list, scheme included.
		Page("list1.html", $"<a href=\"a1.html\" class=\"n\">一号{k}</a><a href=\"https://127.0.0.1/collect/{k}/s.html\" class=\"n\">安全{k}</a>");
		Article("a1.html", $"他说\"好\"{k}", "正文");
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_GetListNews.aspx?gid=" + Rule(Url("list1.html"), Category()));
		Assert.Contains($"name=\"url\" value=\"https://127.0.0.1/collect/{k}/s.html\"", b.Html);
		b.Post(new(), "n_input", ("url", Url("a1.html")));
		// The quotes in the title are backslash-escaped inside the JavaScript string, and "(1/1)"
		// marks the first of one article.
		Assert.Contains($"gettitle.innerText = \"他说\\\"好\\\"{k}  (1/1)\";", b.Html);
	}
}
