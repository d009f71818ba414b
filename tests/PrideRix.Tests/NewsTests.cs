/*
 * Tests the category list page JF_News_Main and the editor JF_EditNews by driving them as the
 * admin or as a restricted user, then checking rows with site.Db and reading published files as
 * gb2312. Add mimics a browser: Form rebuilds the editor's fields from the returned HTML,
 * btn_RateAdd moves a rating into the selected list, and n_add saves. The Browser it returns still
 * holds the resulting alert. Seeded news use DatePath "dd", so files land at {category
 * path}/dd/{title}.html, and FileOf rebuilds that path from the joined rows.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

// JF_News_Main (list, search, batch actions, delete) and JF_EditNews (add, edit), publishing through ProCreate.
[Collection("site")]
public class NewsTests(SiteFixture site)
{
	const string Main = "/manageNews/News/JF_News_Main.aspx", Edit = "/manageNews/News/JF_EditNews.aspx";
	/// <summary>
	/// A new value for each test instance: "nw" plus six hex digits.
	/// </summary>
	readonly string tag = "nw" + Guid.NewGuid().ToString("N")[..6];

	// A category whose folder (CategoryDir + CategoryPath) is in the site copy, with templates using the tags.
	string Category(string name, string indexTemplet = "", int autoUpdate = 0)
	{
		// CategoryDir is the site copy's folder and CategoryPath is the name, so files land in
		// site.Dir/name. indexTemplet and autoUpdate let a test make publishing also rewrite the
		// category index. The sub-page and navigation templates stay empty.
		site.Db($"insert into JF_Category(CategoryName,CategoryPath,CategoryDir,CategoryDomain,FileExt,AutoUpdate,NewsTemplet,CategoryIndexTemplet,CategorySubPageTemplet,CategoryNavigation,NewsNavigation) values('{name}','{name}','{site.Dir}/','/{name}/','html',{autoUpdate},'<title>[JF:Title]</title>[JF:Content]','{indexTemplet}','','','')");
		return site.Db($"select CategoryID from JF_Category where CategoryName='{name}'");
	}

	string News(string cat, string title, bool audited = false, string user = "admin")
	{
		// No InputDate is given, and DatePath is fixed to "dd".
		site.Db($"insert into JF_News(Title,Content,CategoryID,FileName,DatePath,Auditing,InputUser) values('{title}','body {title}','{cat}','{title}','dd',{(audited ? 1 : 0)},'{user}')");
		return site.Db($"select NewsID from JF_News where Title='{title}'");
	}

	/// <summary>
	/// In the SQL, || concatenates, giving e.g. "nwabc123/dd/nwabc123a.html", which site.PathOf
	/// turns into a path under the site copy.
	/// </summary>
	string FileOf(string id) => site.PathOf(site.Db($"select c.CategoryPath||'/'||n.DatePath||'/'||n.FileName||'.html' from JF_News n join JF_Category c on c.CategoryID=n.CategoryID where n.NewsID={id}"));

	static string Read(string path)
	{
		// .NET only supports a few encodings until the code-pages provider is registered, so
		// GetEncoding("gb2312") needs this first.
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		return System.IO.File.ReadAllText(path, Encoding.GetEncoding("gb2312"));
	}

	// What a browser posts from the editor page: its text fields, checked boxes, single selects and the editor.
	static Dictionary<string, string> Form(string html, Dictionary<string, string> set)
	{
		var f = new Dictionary<string, string>();
		// Returns an attribute's HtmlDecoded value, or null when the attribute is absent. \b keeps
		// "name" from matching inside a longer attribute such as rename=.
		static string A(string tag, string n) { var m = Regex.Match(tag, "\\b" + n + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }
		foreach (Match m in Regex.Matches(html, "<input[^>]*>"))
		{
			string name = A(m.Value, "name"), type = A(m.Value, "type") ?? "text";
			// An input without a type counts as text and sends its value, or "" if it has none. A
			// checkbox sends "on" only when its tag contains "checked". Hidden, submit and other
			// inputs are left out, so each test supplies button names itself.
			if (name != null && (type == "text" || type == "checkbox" && m.Value.Contains("checked"))) f[name] = type == "text" ? A(m.Value, "value") ?? "" : "on";
		}
		// Only selects written as name="…" followed by id are read, keyed by that name.
		foreach (Match m in Regex.Matches(html, "<select name=\"(\\w+)\" id[^>]*>([\\s\\S]*?)</select>"))
			f[m.Groups[1].Value] = A(Regex.Match(m.Groups[2].Value, "<option selected[^>]*>|<option[^>]*>").Value, "value");
		// The optional line break right after the opening textarea tag is skipped, as browsers do,
		// and the body is HtmlDecoded.
		foreach (Match m in Regex.Matches(html, "<textarea name=\"(\\w+)\"[^>]*>\r?\n?([\\s\\S]*?)</textarea>"))
			f[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
		// Overrides are applied last, so they win over the scraped values.
		foreach (var kv in set) f[kv.Key] = kv.Value;
		return f;
	}

	Browser Add(string cat, string title, string content)
	{
		var b = Browser.Admin(site);
		b.Get($"{Edit}?CategoryID={cat}&CategoryName={tag}");
		// Posting btn_RateAdd with ",3" in the unselected list moves that rating into
		// list_NewsRateSelect. The next assert checks that it is then the only option there.
		b.Post(Form(b.Html, new() { ["list_NewsRateNot"] = ",3" }), "btn_RateAdd");
		Assert.Equal("<option value=\",3\">指标3</option>", Regex.Match(b.Html, "id=\"list_NewsRateSelect\">\\s*(.*?)\\s*</select>").Groups[1].Value);
		// The second post starts from the page btn_RateAdd returned, so the chosen rating is
		// carried into n_add.
		b.Post(Form(b.Html, new() { ["title"] = title, ["Content"] = content, ["audit"] = "on", ["TitleColor"] = "red" }), "n_add");
		return b;
	}

	static void Run(Browser b, string exe, params string[] ids) =>
		b.Post(new(), "n_exe", ids.Select(id => ("delid", id)).Prepend(("exe", exe)).ToArray());

	[Fact]
	public void AddingNewsStoresItAndPublishesItsFile()
	{
		string cat = Category(tag);
		var b = Add(cat, tag + "first", "<p>hello " + tag + "</p>");
		Assert.StartsWith("新闻添加成功!", b.Alert);
		// Columns are joined with |: audited 1, colour red, rating ",3", the admin as author, and
		// today's yyyyMMdd as DatePath.
		Assert.Equal($"{tag}first|<p>hello {tag}</p>|1|red|,3|admin|{DateTime.Now:yyyyMMdd}", site.Db($"select Title,Content,Auditing,TitleColor,NewsRate,InputUser,DatePath from JF_News where CategoryID='{cat}'"));
		string file = Read(FileOf(site.Db($"select NewsID from JF_News where CategoryID='{cat}'")));
		Assert.StartsWith("<!--Published Date:", file);
		// The first line of the file is a comment that begins with the publish date and ends with
		// the footer marker.
		Assert.Contains("Power by SitePress-->", file.Split('\n')[0]);
		Assert.Contains($"<title>{tag}first</title><!--Content Start--><p>hello {tag}</p><!--Content End-->", file);
		b.Follow();
		Assert.Contains($">{tag}first</font></a>", b.Html);
	}

	[Fact]
	public void EditingNewsRewritesTheFile()
	{
		string cat = Category(tag);
		Add(cat, tag + "old", "old body");
		string id = site.Db($"select NewsID from JF_News where CategoryID='{cat}'");
		var b = Browser.Admin(site);
		// Adding NewsID opens the editor in edit mode, which is why n_add is absent.
		b.Get($"{Edit}?CategoryID={cat}&CategoryName={tag}&NewsID={id}");
		Assert.Contains($"value=\"{tag}old\"", b.Html);
		Assert.Contains("<input name=\"TitleColor\" size=\"8\" value=\"red\">", b.Html);
		Assert.Equal("<option value=\",3\">指标3</option>", Regex.Match(b.Html, "id=\"list_NewsRateSelect\">\\s*(.*?)\\s*</select>").Groups[1].Value);
		Assert.DoesNotContain("name=\"n_add\"", b.Html);
		// Form carries the stored colour and rating through, so only the title and content change.
		b.Post(Form(b.Html, new() { ["title"] = tag + "new", ["Content"] = "new body" }), "n_modify");
		Assert.StartsWith("新闻修改成功!", b.Alert);
		Assert.Equal($"{tag}new|new body|red|,3", site.Db($"select Title,Content,TitleColor,NewsRate from JF_News where NewsID={id}"));
		Assert.Contains($"<title>{tag}new</title><!--Content Start-->new body<!--Content End-->", Read(FileOf(id)));
	}

	[Fact]
	public void TodaysListsAndRecycleBinOpenTheEditorWhichReturnsOrRestores()
	{
		// today is audited, open is unaudited, and bin is then soft-deleted, one item for each
		// entry point.
		string cat = Category(tag), today = News(cat, tag + "t", audited: true), open = News(cat, tag + "u"), bin = News(cat, tag + "r", audited: true);
		site.Db($"update JF_News set isDel=1 where NewsID={bin}");
		var b = Browser.Admin(site);
		foreach (var (list, id) in new[] { ("JF_TodayNews.aspx", today), ("JF_TodayNotAuditNews.aspx", open) })
		{
			b.Get("/manageNews/News/" + list);
			b.Post(new() { ["key"] = tag, ["Field"] = "Title" }, "p_search");
			b.Follow();
			// The edit link carries FromUrl=list, and after saving the redirect must come back to
			// that list.
			b.Get(Regex.Match(b.Html, $"href=\"(JF_EditNews.aspx\\?CategoryID={cat}&CategoryName={tag}&NewsID={id}&FromUrl={list})\">修改</a>").Groups[1].Value);
			b.Post(Form(b.Html, new() { ["title"] = tag + id }), "n_modify");
			Assert.Equal("新闻修改成功! 点击确定返回", b.Alert);
			Assert.Equal(tag + id, site.Db($"select Title from JF_News where NewsID={id}"));
			b.Follow();
			Assert.EndsWith("/" + list, b.Url);
		}
		b.Get("/manageNews/News/JF_Recycle.aspx");
		// The recycle bin opens the editor in a new window, and its save button reads as a
		// restore.
		b.Get(Regex.Match(b.Html, $"href=\"(JF_EditNews.aspx\\?CategoryID={cat}&NewsID={bin}&FromUrl=JF_Recycle.aspx)\" target=\"_blank\">修改</a>").Groups[1].Value);
		Assert.Contains("value=\"还原新闻\"", b.Html);
		b.Post(Form(b.Html, new()), "n_modify");
		// Saving from the bin clears isDel, answers with a close-window alert, and republishes the
		// file.
		Assert.Equal("还原新闻成功! 点击确定关闭窗口", b.Alert);
		Assert.Equal("0", site.Db($"select isDel from JF_News where NewsID={bin}"));
		Assert.Contains($"<title>{tag}r</title>", Read(FileOf(bin)));
	}

	[Fact]
	public void SearchByTitleFindsTheItemOnTheSecondPage()
	{
		string cat = Category(tag);
		// 25 unaudited items s00 to s24, plus one audited item that the unauditing filter and the
		// title search must both exclude.
		for (int i = 0; i < 25; i++) News(cat, $"{tag}s{i:00}");
		News(cat, tag + "other", audited: true);
		var b = Browser.Admin(site);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}&otype=unauditing");
		Assert.Contains("总数：<font color=\"blue\"><b>25</b></font>", b.Html);
		Assert.DoesNotContain($">{tag}other</font></a>", b.Html);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		Assert.Contains($">{tag}other</font></a>", b.Html);
		Assert.Contains("总数：<font color=\"blue\"><b>26</b></font>", b.Html);
		// Searching "s" leaves 25 hits: s24, the newest, is on page one and s00 is on page two.
		b.Post(new() { ["key"] = tag + "s", ["Field"] = "Title" }, "p_search");
		b.Follow();
		Assert.Contains("总数：<font color=\"blue\"><b>25</b></font>", b.Html);
		Assert.Contains($">{tag}s24</font>", b.Html);
		Assert.DoesNotContain($">{tag}s00</font>", b.Html);
		Assert.DoesNotContain($">{tag}other</font>", b.Html);
		b.Get(WebUtility.HtmlDecode(Regex.Match(b.Html, "href=\"([^\"]*page=2)\"").Groups[1].Value));
		Assert.Contains($">{tag}s00</font>", b.Html);
		Assert.Contains("当前页：<font color=\"red\"><b>2</b></font>", b.Html);
	}

	[Fact]
	public void AuditAndDeauditOfTwoItemsWriteAndRemoveTheirFiles()
	{
		string cat = Category(tag), one = News(cat, tag + "a"), two = News(cat, tag + "b");
		var b = Browser.Admin(site);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		// The review template is set only around the audit post and cleared in finally, so only
		// this batch writes comment pages.
		site.Db("update JF_Setup set ReviewTemplet='<h2>[JF:Title]</h2>[JF:loop ReviewCount=5][JF:ReviewName][/JF:loop]'");
		try { Run(b, "audit", one, two); }
		finally { site.Db("update JF_Setup set ReviewTemplet=''"); }
		Assert.Equal("新闻审核成功! 点击确定返回", b.Alert);
		Assert.Equal("1\n1", site.Db($"select Auditing from JF_News where NewsID in ({one},{two})"));
		foreach (string t in new[] { "a", "b" })
		{
			Assert.Contains($"<title>{tag}{t}</title>", Read(site.PathOf($"{tag}/dd/{tag}{t}.html")));
			// Each audited item also gets its comment_{FileName}_1.html page.
			Assert.True(System.IO.File.Exists(site.PathOf($"{tag}/dd/comment_{tag}{t}_1.html")));
		}
		b.Follow();
		Run(b, "deaudit", one, two);
		Assert.Equal("新闻取消审核成功! 点击确定返回", b.Alert);
		Assert.Equal("0\n0", site.Db($"select Auditing from JF_News where NewsID in ({one},{two})"));
		// Deauditing removes both news files and both comment pages, leaving the dd folder empty.
		Assert.Empty(Directory.GetFiles(site.PathOf($"{tag}/dd")));
	}

	[Fact]
	public void RecommendAndUnrecommendSayWhatTheyDid()
	{
		string cat = Category(tag), id = News(cat, tag + "r", audited: true);
		var b = Browser.Admin(site);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		Run(b, "recommend", id);
		Assert.Equal("新闻推荐成功! 点击确定返回", b.Alert);
		Assert.Equal("1", site.Db($"select Recommend from JF_News where NewsID={id}"));
		b.Follow();
		Run(b, "unrecommend", id);
		Assert.Equal("新闻取消推荐成功! 点击确定返回", b.Alert);
		Assert.Equal("0", site.Db($"select Recommend from JF_News where NewsID={id}"));
	}

	[Fact]
	public void MoveChangesTheCategoryAndRepublishes()
	{
		string from = Category(tag), to = Category(tag + "to"), id = News(from, tag + "m", audited: true);
		var b = Browser.Admin(site);
		b.Get($"{Main}?CategoryID={from}&CategoryName={tag}");
		// A move posts the target category along with exe=move and the id.
		b.Post(new() { ["category"] = to }, "n_exe", ("exe", "move"), ("delid", id));
		Assert.Equal("新闻转移成功! 点击确定返回", b.Alert);
		Assert.Equal(to, site.Db($"select CategoryID from JF_News where NewsID={id}"));
		Assert.True(System.IO.File.Exists(site.PathOf($"{tag}to/dd/{tag}m.html")));
	}

	[Fact]
	public void DeleteSendsTheNewsToTheRecycleBin()
	{
		string cat = Category(tag);
		Add(cat, tag + "d", "gone");
		string id = site.Db($"select NewsID from JF_News where CategoryID='{cat}'"), file = FileOf(id);
		Assert.True(System.IO.File.Exists(file));
		var b = Browser.Admin(site);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		// The per-row delete link is scraped from the list and HtmlDecoded before the GET.
		b.Get(WebUtility.HtmlDecode(Regex.Match(b.Html, "href=\"(JF_News_Main.aspx\\?Action=DelNews[^\"]*)\"").Groups[1].Value));
		Assert.Equal("新闻删除成功! 点击确定返回", b.Alert);
		Assert.Equal("1", site.Db($"select isDel from JF_News where NewsID={id}"));
		// The published file is removed along with the soft delete.
		Assert.False(System.IO.File.Exists(file));
		b.Follow();
		Assert.DoesNotContain(tag + "d</font>", b.Html);
	}

	[Fact]
	public void UserWithoutOthersDeleteRightCannotDeleteOthersNews()
	{
		// A non-admin granted only news|add and news|del; Login below uses the password "admin".
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{tag}','uVIHcjrU1Is=',0,'news|add,news|del')");
		string cat = Category(tag), theirs = News(cat, tag + "admins"), mine = News(cat, tag + "mine", user: tag);
		var b = new Browser(site).Login(tag, "admin");
		// Both the direct DelNews link and the batch del are refused for the admin's item.
		b.Get($"{Main}?Action=DelNews&NewsID={theirs}&CategoryID={cat}&CategoryName={tag}");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		b.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		Run(b, "del", theirs);
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.Equal("0", site.Db($"select isDel from JF_News where NewsID={theirs}"));
		// The user's own item can be deleted through the same link.
		b.Get($"{Main}?Action=DelNews&NewsID={mine}&CategoryID={cat}&CategoryName={tag}");
		Assert.Equal("新闻删除成功! 点击确定返回", b.Alert);
		Assert.Equal("1", site.Db($"select isDel from JF_News where NewsID={mine}"));
	}

	[Fact]
	public void AngleBracketLoopKeepsTheFirstCharacterOfItsBody()
	{
		// The loop uses the angle-bracket form <JF:loop …>. autoUpdate 1 makes adding news rewrite
		// the category index, and Add's red TitleColor shows in the output.
		string cat = Category(tag, "<ul><JF:loop NewsCount=5><li>[JF:Title]</li></JF:loop></ul>", autoUpdate: 1);
		var b = Add(cat, tag + "loop", "x");
		Assert.Contains("栏目首页更新成功!", b.Alert);
		// The loop body must start with <li>, its first character intact.
		Assert.Contains($"<ul><li><font color='red'>{tag}loop</font></li></ul>", Read(site.PathOf($"{tag}/index.html")));
	}

	[Fact]
	public void ApostropheInCategoryNameOrSearchKeyKeepsTheWayBackToTheList()
	{
		// '' stores one apostrophe, in both the title and the category name.
		string cat = Category(tag), id = News(cat, $"O''Neil{tag}");
		site.Db($"update JF_Category set CategoryName='O''Neil{tag}' where CategoryID={cat}");
		var b = Browser.Admin(site);
		b.Get($"{Edit}?CategoryID={cat}&CategoryName=O%27Neil{tag}");
		b.Post(Form(b.Html, new() { ["title"] = tag + "added", ["Content"] = "x" }), "n_add");
		// After saving, the script's return URL keeps the apostrophe as %27, so the JavaScript
		// string is not cut short.
		Assert.Contains($"JF_News_Main.aspx?CategoryID={cat}&CategoryName=O%27Neil{tag}';", b.Html);
		b.Get($"{Edit}?CategoryID={cat}&CategoryName=O%27Neil{tag}&NewsID={id}");
		b.Post(Form(b.Html, new() { ["Content"] = "y" }), "n_modify");
		Assert.Contains($"JF_News_Main.aspx?CategoryID={cat}&CategoryName=O%27Neil{tag}';", b.Html);
		b.Follow();
		// The key "O'Neil" must match the apostrophe title but not the item added with "added".
		b.Post(new() { ["key"] = "O'Neil", ["Field"] = "Title" }, "p_search");
		b.Follow();
		Assert.Contains($"<b>O'Neil{tag}</b>", b.Html);
		Assert.Contains($">O'Neil{tag}</font></a>", b.Html);
		Assert.DoesNotContain($">{tag}added</font>", b.Html);
	}

	[Fact]
	public void UserWithoutTheModifyRightCannotRecommendOrPostTheEditorForms()
	{
		const string denied = "权限不足，当前操作需要更高的权限请与管理员联系!";
		// A non-admin with only news|modify, who may recommend only their own items.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{tag}','uVIHcjrU1Is=',0,'news|modify')");
		string cat = Category(tag), theirs = News(cat, tag + "admins", audited: true), mine = News(cat, tag + "mine", audited: true, user: tag);
		var u = new Browser(site).Login(tag, "admin");
		u.Get($"{Main}?CategoryID={cat}&CategoryName={tag}");
		Run(u, "recommend", mine);
		Assert.Equal("新闻推荐成功! 点击确定返回", u.Alert);
		u.Follow();
		Run(u, "recommend", theirs);
		Assert.Equal(denied, u.Alert);
		// Recommend is 1 on the user's own item and 0 on the admin's.
		Assert.Equal("1|0", site.Db($"select (select Recommend from JF_News where NewsID={mine}),Recommend from JF_News where NewsID={theirs}"));

		// the editor's forms as the admin's browser got them, posted by the user
		var a = Browser.Admin(site);
		// The admin's browser loads the edit and add forms. The user's browser takes over that URL
		// and HTML, then posts them, and both posts are refused.
		foreach (var (query, button) in new[] { ($"&NewsID={theirs}", "n_modify"), ("", "n_add") })
		{
			a.Get($"{Edit}?CategoryID={cat}&CategoryName={tag}{query}");
			(u.Url, u.Html) = (a.Url, a.Html);
			u.Post(Form(a.Html, new() { ["title"] = tag + button, ["Content"] = "x" }), button);
			Assert.Equal(denied, u.Alert);
		}
		// No row was saved under either refused title.
		Assert.Equal("0", site.Db($"select count(*) from JF_News where Title in ('{tag}n_modify','{tag}n_add')"));
	}
}
