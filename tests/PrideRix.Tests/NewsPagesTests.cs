/*
 * Drives the admin pages for today's news, the not-yet-audited list, the recycle bin, the
 * index-template editor and JF_UpdatePage through a logged-in Browser on the shared site fixture.
 * Each test checks the resulting rows with site.Db and the generated HTML files under site.PathOf.
 * Every test seeds its own category and news rows named after the per-instance tag, so tests in
 * the shared "site" collection only ever match their own data. Batch actions go through Run. Tests
 * that change shared settings, such as the review template or the index AutoUpdate flag, put them
 * back in a finally block.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

// Today's lists and their batch actions (ProCreate.Execute), the recycle bin, the index template, JF_UpdatePage.
[Collection("site")]
public class NewsPagesTests(SiteFixture site)
{
	const string Today = "/manageNews/News/JF_TodayNews.aspx", NotAudited = "/manageNews/News/JF_TodayNotAuditNews.aspx";
	/// <summary>
	/// xUnit builds a new instance per test, so tag is fresh for each test: "np" plus six hex
	/// digits of a new Guid. day is today's date as yyyyMMdd and is stored as DatePath, which
	/// places news files at {category path}/{day}/{title}.html.
	/// </summary>
	readonly string tag = "np" + Guid.NewGuid().ToString("N")[..6], day = DateTime.Now.ToString("yyyyMMdd");

	// A category whose folder is in the site copy and whose templates use the tags.
	string Category(string name, int pageSize = 30)
	{
		// CategoryDir is the site copy's folder and CategoryPath is the name, so pages land in
		// site.Dir/name. The index template lists up to five titles. The sub-page template lists
		// the category's news and then prints CurrentPage/PageCount, which the paging checks in
		// UpdatePageWritesCategoryPagesAndTheIndex read.
		site.Db($"insert into JF_Category(CategoryName,CategoryPath,CategoryDir,CategoryDomain,FileExt,PageSize,NewsTemplet,CategoryIndexTemplet,CategorySubPageTemplet) values('{name}','{name}','{site.Dir}/','http://127.0.0.1/{name}/','html',{pageSize},'<h1>[JF:Title]</h1>[JF:Content]','idx[JF:loop NewsCount=5]<li>[JF:Title]</li>[/JF:loop]','list[JF:loop CatNews=true]<li>[JF:Title]</li>[/JF:loop] [JF:CurrentPage]/[JF:PageCount]')");
		// Looks the new row up by name, so the name must be unique in JF_Category; the tag
		// guarantees that.
		return site.Db($"select CategoryID from JF_Category where CategoryName='{name}'");
	}

	/// <summary>
	/// InputDate is set daysAgo days before now, which lets a test put an item outside today's
	/// lists. FileName equals the title, so the file name is predictable; audited maps to Auditing
	/// 1 or 0.
	/// </summary>
	string News(string cat, string title, bool audited = false, int daysAgo = 0, string user = "admin")
	{
		string date = DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss");
		site.Db($"insert into JF_News(Title,Content,CategoryID,FileName,DatePath,InputDate,Auditing,InputUser) values('{title}','body {title}','{cat}','{title}','{day}','{date}',{(audited ? 1 : 0)},'{user}')");
		return site.Db($"select NewsID from JF_News where Title='{title}'");
	}

	/// <summary>
	/// The folder defaults to tag because a category created as Category(tag) has tag as its path;
	/// a moved item passes the target category's path instead.
	/// </summary>
	string NewsFile(string title, string path = null) => site.PathOf($"{path ?? tag}/{day}/{title}.html");

	static string Read(string path) => System.IO.File.ReadAllText(path);

	/// <summary>
	/// Posts the n_exe button with no other form fields: exe comes first, then one delid pair per
	/// id, e.g. Run(b, "audit", "5", "7") sends exe=audit, delid=5, delid=7.
	/// </summary>
	static void Run(Browser b, string exe, params string[] ids) =>
		b.Post(new(), "n_exe", ids.Select(id => ("delid", id)).Prepend(("exe", exe)).ToArray());

	[Fact]
	public void TodaysListsShowOnlyTodaysNews()
	{
		string cat = Category(tag);
		// Three items in one category: audited today, unaudited today, and unaudited from two days
		// ago, which neither list may show.
		News(cat, tag + "audited", audited: true);
		News(cat, tag + "open");
		News(cat, tag + "older", daysAgo: 2);
		var b = Browser.Admin(site);
		b.Get(Today);
		Assert.Contains(tag + "audited</font>", b.Html);
		Assert.Contains(tag + "open</font>", b.Html);
		// The view link is built from CategoryDomain, the DatePath folder and FileName.
		Assert.Contains($"http://127.0.0.1/{tag}/{day}/{tag}open.html", b.Html);
		Assert.DoesNotContain(tag + "older", b.Html);
		b.Get(NotAudited);
		Assert.Contains(tag + "open</font>", b.Html);
		Assert.DoesNotContain(tag + "audited", b.Html);
		Assert.DoesNotContain(tag + "older", b.Html);
	}

	[Fact]
	public void TodaysSearchCountsAndReachesPageTwo()
	{
		string cat = Category(tag);
		// Twelve unaudited titles with suffixes 00 to 11, in insertion order.
		for (int i = 0; i < 12; i++) News(cat, tag + i.ToString("00"));
		var b = Browser.Admin(site);
		foreach (string page in new[] { Today, NotAudited })
		{
			b.Get(page);
			b.Post(new() { ["key"] = tag, ["Field"] = "Title" }, "p_search");
			b.Follow();
			// The search yields 12 hits spread over 2 pages. The lists are newest first, so 11
			// shows on page one and 01 and 00 only on page two.
			Assert.Contains("总数：<font color=\"blue\"><b>12</b></font> 总页数：<font color=\"blue\"><b>2</b>", b.Html);
			Assert.Contains(tag + "11</font>", b.Html);
			Assert.DoesNotContain(tag + "01</font>", b.Html);
			// The page-2 link is taken from the pager; HtmlDecode turns &amp; back into & before
			// the request.
			b.Get(WebUtility.HtmlDecode(Regex.Match(b.Html, "href=\"([^\"]*page=2)\"").Groups[1].Value));
			Assert.Contains("当前页：<font color=\"red\"><b>2</b>", b.Html);
			Assert.Contains(tag + "01</font>", b.Html);
			Assert.Contains(tag + "00</font>", b.Html);
			Assert.DoesNotContain(tag + "11</font>", b.Html);
		}
	}

	[Fact]
	public void BatchAuditAndDeauditOfTwoWriteAndRemoveTheFiles()
	{
		string cat = Category(tag);
		string a = News(cat, tag + "a"), c = News(cat, tag + "c");
		// With a review template set, auditing also writes a comment page named
		// comment_{FileName}_1.html. The finally block clears the template again.
		site.Db("update JF_Setup set ReviewTemplet='reviews [JF:loop ReviewCount=5][JF:ReviewName][/JF:loop]'");
		try
		{
			var b = Browser.Admin(site);
			b.Get(NotAudited);
			Run(b, "audit", a, c);
			Assert.Equal("执行成功，点击确定返回!", b.Alert);
			// site.Db joins the rows of a result with \n.
			Assert.Equal("1\n1", site.Db($"select Auditing from JF_News where NewsID in ({a},{c})"));
			string file = Read(NewsFile(tag + "c"));
			Assert.Contains("Power by SitePress", file);
			Assert.Contains($"<h1>{tag}c</h1><!--Content Start-->body {tag}c<!--Content End-->", file);
			Assert.True(System.IO.File.Exists(site.PathOf($"{tag}/{day}/comment_{tag}a_1.html")));
			// Following the alert reloads the not-audited list, which no longer shows the now
			// audited item.
			b.Follow();
			Assert.DoesNotContain(tag + "a</font>", b.Html);

			b.Get(Today);
			// Deaudit is run from the Today list, and it removes both published files.
			Run(b, "deaudit", a, c);
			Assert.Equal("0\n0", site.Db($"select Auditing from JF_News where NewsID in ({a},{c})"));
			Assert.False(System.IO.File.Exists(NewsFile(tag + "a")));
			Assert.False(System.IO.File.Exists(NewsFile(tag + "c")));
		}
		finally { site.Db("update JF_Setup set ReviewTemplet=''"); }
	}

	[Fact]
	public void BatchRecommendAndMoveFromTodaysList()
	{
		string from = Category(tag), to = Category(tag + "to");
		string id = News(from, tag + "m", audited: true);
		var b = Browser.Admin(site);
		b.Get(Today);
		// recrnews writes the item's file, so the later move can be shown to delete it from the
		// old folder.
		Run(b, "recrnews", id);
		Assert.True(System.IO.File.Exists(NewsFile(tag + "m")));
		b.Get(Today);
		Run(b, "recommend", id);
		Assert.Equal("1", site.Db($"select Recommend from JF_News where NewsID={id}"));
		b.Get(Today);
		Run(b, "unrecommend", id);
		Assert.Equal("0", site.Db($"select Recommend from JF_News where NewsID={id}"));
		b.Get(Today);
		// A move needs the target category field in addition to the exe and delid pairs.
		b.Post(new() { ["category"] = to }, "n_exe", ("exe", "move"), ("delid", id));
		Assert.Equal(to, site.Db($"select CategoryID from JF_News where NewsID={id}"));
		Assert.False(System.IO.File.Exists(NewsFile(tag + "m")));
		// After the move, the file is republished under the target category's folder.
		Assert.Contains($"<h1>{tag}m</h1>", Read(NewsFile(tag + "m", tag + "to")));
	}

	[Fact]
	public void DeleteGoesToRecycleBinThenRestoreAndPurge()
	{
		string cat = Category(tag);
		string id = News(cat, tag + "r", audited: true);
		// A review row is added so that the final purge can be shown to delete reviews too.
		site.Db($"insert into JF_Review(NewsID,ReviewName,ReviewContent) values({id},'{tag}','x')");
		var b = Browser.Admin(site);
		b.Get(Today);
		Run(b, "recrnews", id);
		b.Get(Today);
		// Deleting is soft: the item's isDel becomes 1 and its file is removed.
		Run(b, "del", id);
		Assert.Equal("1", site.Db($"select isDel from JF_News where NewsID={id}"));
		Assert.False(System.IO.File.Exists(NewsFile(tag + "r")));
		b.Follow();
		Assert.DoesNotContain(tag + "r</font>", b.Html);

		b.Get("/manageNews/News/JF_Recycle.aspx");
		Assert.Contains(tag + "r</font>", b.Html);
		// Restoring from the bin clears isDel and publishes the file again.
		Run(b, "resume", id);
		Assert.Equal("还原新闻成功! 点击确定返回", b.Alert);
		Assert.Equal("0", site.Db($"select isDel from JF_News where NewsID={id}"));
		Assert.Contains($"<h1>{tag}r</h1>", Read(NewsFile(tag + "r")));
		b.Follow();
		Assert.DoesNotContain(tag + "r</font>", b.Html);

		b.Get(Today);
		Run(b, "del", id);
		b.Get("/manageNews/News/JF_Recycle.aspx");
		// Deleting from the recycle bin removes the row itself.
		Run(b, "del", id);
		Assert.Equal("新闻删除成功! 点击确定返回", b.Alert);
		// Columns of one row are joined with |; both counts must be 0.
		Assert.Equal("0|0", site.Db($"select (select count(*) from JF_News where NewsID={id}),(select count(*) from JF_Review where NewsID={id})"));
	}

	[Fact]
	public void UserWithoutRightsOnOthersNewsDeletesOnlyOwnAndRecommendsNone()
	{
		string cat = Category(tag);
		// A non-admin whose SystemSet grants only news|add and news|del. The Login call below
		// signs in with the password "admin" against this row.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{tag}','uVIHcjrU1Is=',0,'news|add,news|del')");
		string others = News(cat, tag + "adm"), own = News(cat, tag + "own", user: tag);
		var b = new Browser(site).Login(tag, "admin");
		b.Get(Today);
		// The item belongs to admin, so the delete is refused and isDel stays 0.
		Run(b, "del", others);
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.Equal("0", site.Db($"select isDel from JF_News where NewsID={others}"));
		b.Get(Today);
		// The user's own item is deleted.
		Run(b, "del", own);
		Assert.Equal("1", site.Db($"select isDel from JF_News where NewsID={own}"));
		b.Get(Today);
		// Recommending the other user's item is refused, and Recommend stays 0.
		Run(b, "recommend", others);
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.Equal("0", site.Db($"select Recommend from JF_News where NewsID={others}"));
	}

	[Fact]
	public void LinkedCategoryTagNamingAMissingCategoryStillWritesTheIndex()
	{
		string cat = Category(tag);
		News(cat, tag + "u", audited: true);
		// The udlnews loop lists categories as cat|999999, where the second id names no category
		// row; the index must still render the existing one.
		site.Db($"update JF_Index set IndexTemplet='[JF:loop NewsCount=1,NewsType=udlnews,CategoryID={cat}|999999]u:[JF:Title][/JF:loop]',IndexPath='{site.Dir}/{tag}u.html'");
		var b = Browser.Admin(site);
		// CategoryID=0 with Action=Index rebuilds only the home page.
		b.Get("/manageNews/News/JF_UpdatePage.aspx?Action=Index&CategoryID=0");
		Assert.Equal("首页更新成功! 点击确定返回", b.Alert);
		Assert.Contains($"u:{tag}u", Read(site.PathOf(tag + "u.html")));
	}

	[Fact]
	public void SavingTheIndexTemplateWritesTheIndexWithLatestNews()
	{
		string cat = Category(tag);
		// Four audited items plus one draft. NewsCount=3 gives titles 4, 3 and 2, newest first;
		// the unaudited draft never appears.
		for (int i = 1; i <= 4; i++) News(cat, tag + i, audited: true);
		News(cat, tag + "draft");
		string path = site.Dir + "/" + tag + ".html";
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_Index.aspx");
		Assert.Contains(site.Dir + "/index.html", b.Html);
		// AutoUpdate "on" makes saving the template also write the index file to IndexPath.
		b.Post(new() { ["IndexTemplet"] = "<html><title>Home</title>[JF:loop NewsCount=3]<li>[JF:Title]</li>[/JF:loop]</html>", ["IndexPath"] = path, ["AutoUpdate"] = "on" }, "i_modify");
		try
		{
			Assert.StartsWith("首页模板修改成功!", b.Alert);
			// The saved path and the AutoUpdate flag stored as 1; the finally block resets the
			// flag.
			Assert.Equal(path + "|1", site.Db("select IndexPath,AutoUpdate from JF_Index"));
			string file = Read(site.PathOf(tag + ".html"));
			Assert.Contains("Power by SitePress", file);
			// The footer marker text is appended inside <title>, and a newline precedes the loop
			// output.
			Assert.Contains($"<title>HomePower by www.sitepress.example</title>\n<li>{tag}4</li><li>{tag}3</li><li>{tag}2</li></html>", file);
			b.Follow();
			// After the redirect, the editor shows the saved template HTML-escaped.
			Assert.Contains("[JF:loop NewsCount=3]&lt;li&gt;", b.Html);
		}
		finally { site.Db("update JF_Index set AutoUpdate=0"); }
	}

	[Fact]
	public void IndexPathMustBeInAnExistingFolder()
	{
		string before = site.Db("select IndexPath from JF_Index");
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_Index.aspx");
		// The folder named by tag does not exist, so the page shows the chkmsg error. IndexPath
		// keeps its old value and no folder is created.
		b.Post(new() { ["IndexTemplet"] = "x", ["IndexPath"] = site.Dir + "/" + tag + "/index.html" }, "i_modify");
		Assert.Contains("<span id=\"chkmsg\">路径不存在，请重新填写</span>", b.Html);
		Assert.Equal(before, site.Db("select IndexPath from JF_Index"));
		Assert.False(System.IO.Directory.Exists(site.PathOf(tag)));
	}

	[Fact]
	public void UpdatePageWritesCategoryPagesAndTheIndex()
	{
		// pageSize 2 with three audited items gives two sub-pages, {cat}_1.html and {cat}_2.html.
		string cat = Category(tag, pageSize: 2);
		for (int i = 1; i <= 3; i++) News(cat, tag + i, audited: true);
		News(cat, tag + "draft");
		var b = Browser.Admin(site);
		string main = $"/manageNews/News/JF_News_Main.aspx?CategoryID={cat}&CategoryName={tag}";
		// Opens the category's main page, follows its update link for the given action, checks the
		// alert, and checks that the redirect returns to that main page.
		void Update(string action)
		{
			b.Get(main);
			b.Get(Regex.Match(b.Html, $"href=\"(JF_UpdatePage.aspx\\?Action={action}&CategoryID={cat}&CategoryName={tag})\">").Groups[1].Value);
			Assert.Equal("栏目更新成功! 点击确定返回", b.Alert);
			b.Follow();
			Assert.EndsWith(main, b.Url);
		}
		Update("UpCatIndex");
		// UpCatIndex writes only index.html, not the sub-pages.
		Assert.Contains($"idx<li>{tag}3</li><li>{tag}2</li><li>{tag}1</li>", Read(site.PathOf($"{tag}/index.html")));
		Assert.False(System.IO.File.Exists(site.PathOf($"{tag}/{cat}_1.html")));

		Update("UpCatSub");
		// Newest first: page one holds 3 and 2 and shows 1/2; page two holds 1 and shows 2/2.
		Assert.Contains($"list<li>{tag}3</li><li>{tag}2</li> 1/2", Read(site.PathOf($"{tag}/{cat}_1.html")));
		Assert.Contains($"list<li>{tag}1</li> 2/2", Read(site.PathOf($"{tag}/{cat}_2.html")));

		News(cat, tag + "4", audited: true);
		// With a fourth item, UpCatAll rewrites both: the index leads with 4, and page two shifts
		// to 2 and 1.
		Update("UpCatAll");
		Assert.Contains($"idx<li>{tag}4</li>", Read(site.PathOf($"{tag}/index.html")));
		Assert.Contains($"list<li>{tag}2</li><li>{tag}1</li> 2/2", Read(site.PathOf($"{tag}/{cat}_2.html")));

		// Here IndexPath uses a backslash before the file name, and the menu's update link must
		// still write the file.
		site.Db($"update JF_Index set IndexTemplet='[JF:loop NewsCount=1]top:[JF:Title][/JF:loop]',IndexPath='{site.Dir}\\{tag}i.html'");
		b.Get("/manageNews/News/JF_News_Menu.aspx");
		b.Get(WebUtility.HtmlDecode(Regex.Match(b.Html, "href=\"([^\"]*)\" target=\"main\">更新首页").Groups[1].Value));
		Assert.Equal("首页更新成功! 点击确定返回", b.Alert);
		Assert.Contains($"top:{tag}4", Read(site.PathOf(tag + "i.html")));
	}

	[Fact]
	public void ApostropheInCategoryNameOrSearchKeyKeepsMenuAndRedirectsWhole()
	{
		string cat = Category(tag);
		// '' in the SQL literal stores a single apostrophe, giving O'Neil plus tag.
		site.Db($"update JF_Category set CategoryName='O''Neil{tag}' where CategoryID={cat}");
		News(cat, $"O''Neil{tag}n");
		News(cat, tag + "other");
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_News_Menu.aspx");
		Assert.Contains($"'O\\u0027Neil{tag}', 'JF_News_Main.aspx?CategoryID={cat}&CategoryName=O\\u0027Neil{tag}',", b.Html);
		// %27 is the apostrophe, URL-encoded.
		b.Get($"/manageNews/News/JF_UpdatePage.aspx?Action=UpCatIndex&CategoryID={cat}&CategoryName=O%27Neil{tag}");
		b.Follow();
		Assert.Contains($"<b>O'Neil{tag}</b> 新闻管理", b.Html);
		b.Get(Today);
		// A search key containing an apostrophe must still match only the O'Neil item.
		b.Post(new() { ["key"] = "O'Neil" + tag, ["Field"] = "Title" }, "p_search");
		b.Follow();
		Assert.Contains($"O'Neil{tag}n</font>", b.Html);
		Assert.DoesNotContain(tag + "other</font>", b.Html);
	}
}
