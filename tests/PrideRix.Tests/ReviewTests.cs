/*
 * Covers posting, filtering, moderating and republishing comments, the previous/next redirects,
 * the click counter and subject pages. It checks the rows stored, the alerts and the files written
 * under the site directory. Categories and news come from SQL inserts that return the new id
 * through last_insert_rowid, and all of them are named with the per-test k so rows and files of
 * other tests do not match. Published files are read back in the charset stored in JF_Setup, the
 * same one Review encodes its posts with, so Chinese text compares equal. Tests that read comment
 * pages first set the templates through Templets or their own update.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

// Reviews (add_review.aspx, JF_Review, JF_ReviewManage), readnews.aspx, Click.aspx and subjects
// (JF_SCategory, JF_EditSNews, JF_SNewsMain, JF_SubjectNews). News rows are made in the database.
[Collection("site")]
public class ReviewTests(SiteFixture site)
{
	/// <summary>
	/// xUnit builds a new instance for each test, so k is a fresh "rv" plus six hex digits every
	/// time and serves as category name, directory and title prefix.
	/// </summary>
	readonly string k = "rv" + Guid.NewGuid().ToString("N")[..6];

	/// <summary>
	/// The charset name is read from JF_Setup on each use and resolved through the code-pages
	/// provider, which also covers Windows code pages that .NET does not include by default.
	/// </summary>
	Encoding CharSet => CodePagesEncodingProvider.Instance.GetEncoding(site.Db("select CharSet from JF_Setup"));

	/// <summary>
	/// Reads a file relative to the site directory, decoded with that charset.
	/// </summary>
	string Read(string rel) => File.ReadAllText(site.PathOf(rel), CharSet);

	/// <summary>
	/// Finds the first input tag with the given name and returns its HTML-decoded value; a missing
	/// tag or value gives "".
	/// </summary>
	static string Val(string html, string name) =>
		WebUtility.HtmlDecode(Regex.Match(Regex.Match(html, $"<input[^>]*name=\"{name}\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value);

	/// <summary>
	/// The category's directory is the site directory and its domain the site base URL plus k, so
	/// its news are published under k/ and linked from there.
	/// </summary>
	string Category() => site.Db($"insert into JF_Category(CategoryName,CategoryPath,CategoryDir,CategoryDomain,FileExt) values('{k}','{k}','{site.Dir}/','{site.Base}/{k}/','html'); select last_insert_rowid();");

	/// <summary>
	/// more and moreVals are appended verbatim to the column and value lists, so each must start
	/// with a comma, e.g. ",isDel" with ",1". audit defaults to 1, and every row uses DatePath
	/// "day" and the title as file name, giving pages at k/day/title.
	/// </summary>
	string News(string cat, string title, int audit = 1, string more = "", string moreVals = "") =>
		site.Db($"insert into JF_News(Title,CategoryID,DatePath,FileName,Auditing{more}) values('{title}','{cat}','day','{title}',{audit}{moreVals}); select last_insert_rowid();");

	// What the [JF:Review] form of a published page posts.
	Browser Review(string news, string name, string content)
	{
		// Setting Url and a bare "<form>" as Html lets Post send only the three fields below to
		// add_review.aspx without loading a page, encoded in the site charset.
		var b = new Browser(site) { Url = site.Base + "/add_review.aspx", Html = "<form>", FormEncoding = CharSet };
		b.Post(new() { ["NewsID"] = news, ["ReviewName"] = name, ["ReviewContent"] = content });
		return b;
	}

	/// <summary>
	/// Sets two filter words and two templates. The review page has a [JF:Review] form block and
	/// lists up to 10 reviews as name:content, while the news-side script lists up to 5 contents.
	/// </summary>
	void Templets() => site.Db("update JF_Setup set FiltrationWord='禁词甲,禁词乙', ReviewTemplet='[JF:Review]<input name=ReviewName><textarea name=ReviewContent></textarea>[/JF:Review][JF:loop ReviewCount=10]<p>[JF:ReviewName]:[JF:Content]</p>[/JF:loop]', NewsReviewTemplet='[JF:loop ReviewCount=5]<p>[JF:Content]</p>[/JF:loop]'");

	[Fact]
	public void PostedReviewIsStoredPublishedAndListed()
	{
		Templets();
		string cat = Category(), a = News(cat, k + "a"), c = News(cat, k + "c");
		// Only the first review's alert is checked; the two later posts set up data.
		Assert.Equal("评论发表成功! 点击确定返回", Review(a, "张三", k + "好文").Alert);
		Review(a, "李四", k + "同意");
		Review(c, "王五", k + "一般");
		// Only a's two reviews come back, in posting order, each stamped with the loopback address
		// the test posts from.
		Assert.Equal($"张三|{k}好文|127.0.0.1\n李四|{k}同意|127.0.0.1", site.Db($"select ReviewName,ReviewContent,FromIP from JF_Review where NewsID={a} order by ReviewID"));
		// a's review page sits under the news' DatePath folder and is named "comment_", the news
		// file name and "_1".
		string page = Read($"{k}/day/comment_{k}a_1.html");
		// The page lists newest first, so 李四 comes before 张三.
		Assert.Contains($"<p>李四:{k}同意</p><p>张三:{k}好文</p>", page);
		// The [JF:Review] block becomes a form posting to add_review.aspx with a hidden NewsID.
		Assert.Contains($"/add_review.aspx'>\n<input type=hidden Name=NewsID value='{a}'>", page);
		// The script version holds only the contents and escapes "</" as "<\/".
		Assert.Contains($"<p>{k}同意<\\/p><p>{k}好文<\\/p>", Read($"{k}/day/comment_{k}a.js"));

		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_Review.aspx");
		// The review list links each news to its published page and shows its review count, 2 for
		// a and 1 for c, as a link to its manage page.
		Assert.Contains($"href=\"{site.Base}/{k}/day/{k}a.html\" target=\"_blank\">{k}a</a>", b.Html);
		Assert.Contains($"JF_ReviewManage.aspx?NewsID={a}\">2</a>", b.Html);
		Assert.Contains($"JF_ReviewManage.aspx?NewsID={c}\">1</a>", b.Html);
		b.Get($"/manageNews/News/JF_ReviewManage.aspx?NewsID={a}");
		Assert.Contains($"<td>李四</td><td>{k}同意</td>", b.Html);
		Assert.Contains("总数：<font color=\"blue\"><b>2</b>", b.Html);
		// a's manage page lists only a's reviews, not c's.
		Assert.DoesNotContain(k + "一般", b.Html);
	}

	[Fact]
	public void ReviewTemplateWithoutLoopStillPublishesItsPage()
	{
		// A review template with only [JF:RecordCount] and no loop, plus an empty news review
		// template, must still yield a page showing the count.
		site.Db("update JF_Setup set ReviewTemplet='<b>[JF:RecordCount]</b>', NewsReviewTemplet=''");
		string a = News(Category(), k + "a");
		Assert.Equal("评论发表成功! 点击确定返回", Review(a, "张三", "好").Alert);
		Assert.Contains("<b>1</b>", Read($"{k}/day/comment_{k}a_1.html"));
	}

	[Fact]
	public void ReviewWithFilteredWordIsRefused()
	{
		Templets();
		string a = News(Category(), k + "a");
		// A filter word is refused alike in the content and in the name, and neither review is
		// stored.
		Assert.Equal("包含有非法字符，请返回", Review(a, "张三", "这是禁词乙呀").Alert);
		Assert.Equal("包含有非法字符，请返回", Review(a, "禁词甲", "好").Alert);
		Assert.Equal("0", site.Db($"select count(*) from JF_Review where NewsID={a}"));
	}

	[Fact]
	public void DeletingReviewsRemovesThemAndRewritesThePages()
	{
		Templets();
		string cat = Category(), a = News(cat, k + "a"), c = News(cat, k + "c");
		Review(a, "甲", k + "留");
		Review(a, "乙", k + "删");
		Review(c, "丙", k + "丙评");
		var b = Browser.Admin(site);
		b.Get($"/manageNews/News/JF_ReviewManage.aspx?NewsID={a}");
		// On the manage page delid carries review ids, so only the review with content k删 is
		// removed.
		b.Post(new(), "delall", ("delid", site.Db($"select ReviewID from JF_Review where ReviewContent='{k}删'")));
		Assert.Equal("评论删除成功! 点击确定返回", b.Alert);
		Assert.Equal(k + "留", site.Db($"select ReviewContent from JF_Review where NewsID={a}"));
		// Both of a's files are rewritten, still listing the kept review and no longer the deleted
		// one.
		Assert.Contains($"<p>甲:{k}留</p>", Read($"{k}/day/comment_{k}a_1.html"));
		Assert.DoesNotContain(k + "删", Read($"{k}/day/comment_{k}a_1.html") + Read($"{k}/day/comment_{k}a.js"));

		b.Get("/manageNews/News/JF_Review.aspx");
		// On the list page delid carries news ids, so every review of a and c goes and both news
		// get rewritten pages.
		b.Post(new(), "delall", ("delid", a), ("delid", c));
		Assert.Equal("评论删除成功! 点击确定返回", b.Alert);
		Assert.Equal("0", site.Db($"select count(*) from JF_Review where NewsID in ({a},{c})"));
		Assert.DoesNotContain(k + "留", Read($"{k}/day/comment_{k}a_1.html") + Read($"{k}/day/comment_{k}a.js"));
		Assert.DoesNotContain(k + "丙评", Read($"{k}/day/comment_{k}c_1.html") + Read($"{k}/day/comment_{k}c.js"));
		// After the redirect the list no longer links a's manage page.
		Assert.DoesNotContain($"NewsID={a}\"", b.Follow());
	}

	[Fact]
	public void ReadNewsSendsToThePublishedNeighbours()
	{
		// The news share the CategoryID string "1," plus the new id. The later news in plain "1"
		// is not reached from n5, so neighbours are only looked up among news with this same
		// value.
		string cat = "1," + Category();
		// n2 is unaudited and n4 has isDel 1, so both are skipped; n5 is a title news whose ObjUrl
		// replaces its page link.
		string n1 = News(cat, k + "1"), n2 = News(cat, k + "2", 0), n3 = News(cat, k + "3"), n4 = News(cat, k + "4", 1, ",isDel", ",1");
		string n5 = News(cat, k + "5", 1, ",TitleNews,ObjUrl", $",1,'{site.Base}/obj{k}.html'");
		News("1", k + "x");
		var b = new Browser(site);
		string Go(string id, string type, string more = "") => b.Get($"/readnews.aspx?CategoryID={cat}&NewsID={id}&OType={type}{more}");
		// Previous of n3 skips n2 and lands on n1; next of n3 skips n4 and goes to n5's ObjUrl.
		Assert.Equal($"<script>window.location.href='{site.Base}/{k}/day/{k}1.html'</script>", Go(n3, "prev"));
		Assert.Equal($"<script>window.location.href='{site.Base}/obj{k}.html'</script>", Go(n3, "next"));
		Assert.Equal($"<script>window.location.href='{site.Base}/{k}/day/{k}3.html'</script>", Go(n1, "next"));
		// n5 has no later neighbour and n1 no earlier one, so each gets an alert instead of a
		// redirect.
		Go(n5, "next");
		Assert.Equal("已经是最后一篇了", b.Alert);
		Go(n1, "prev");
		Assert.Equal("已经是第一篇了", b.Alert);
		// With ShowTitle the answer is a document.write of a link titled with the neighbour, or of
		// the end text, instead of a redirect; Regex.Unescape removes the escaping inside the
		// written string.
		Assert.Equal($"document.write('<a href='{site.Base}/{k}/day/{k}1.html'>{k}1</a>');", Regex.Unescape(Go(n3, "prev", "&ShowTitle=true")));
		Assert.Equal("document.write('已经是第一篇了');", Go(n1, "prev", "&ShowTitle=true"));
	}

	[Fact]
	public void ClickCountsViewsAndShowsTheCount()
	{
		string n = News(Category(), k + "1");
		var b = new Browser(site);
		// A counting request answers with empty content.
		b.Get($"/Click.aspx?NewsID={n}");
		Assert.Equal("", b.Html);
		b.Get($"/Click.aspx?NewsID={n}");
		// The show request returns the same 3 that is stored after three requests, so it counts
		// the view as well as reporting it.
		Assert.Equal("document.write('3');", b.Get($"/Click.aspx?NewsID={n}&otype=show"));
		Assert.Equal("3", site.Db($"select Click from JF_News where NewsID={n}"));
	}

	[Fact]
	public void SubjectCategoryIsAddedEditedAndDeleted()
	{
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_SCategory.aspx");
		// The add form prefills DirPath with the site directory plus "/".
		string dirPath = Val(b.Html, "DirPath");
		Assert.Equal(site.Dir + "/", dirPath);
		// Posting with __EVENTTARGET "DirName" runs the directory-name postback, which refills
		// WebPath from the name.
		b.Post(new() { ["__EVENTTARGET"] = "DirName", ["DirName"] = k, ["DirPath"] = dirPath, ["WebPath"] = Val(b.Html, "WebPath") });
		Assert.Equal($"http://127.0.0.1/{k}/", Val(b.Html, "WebPath"));
		b.Post(new() { ["CategoryName"] = "专题" + k, ["DirName"] = k, ["DirPath"] = dirPath, ["WebPath"] = Val(b.Html, "WebPath"), ["FileExt"] = "htm", ["Remark"] = "备注" }, "s_add");
		// Adding reloads the menu frame by script.
		Assert.Contains("top.menu.window.location.reload()", b.Html);
		string id = site.Db($"select SpecialtyID from JF_SCategory where DirName='{k}'");
		Assert.Equal($"专题{k}|{dirPath}|http://127.0.0.1/{k}/|备注|htm", site.Db($"select SpecialtyName,DirPath,WebPath,Remark,FileExt from JF_SCategory where SpecialtyID={id}"));
		b.Follow();
		Assert.Contains($"JF_SNewsMain.aspx?SpecialtyID={id}\">专题{k}</a>", b.Html);
		// The list total must equal the count of the whole JF_SCategory table, since other tests
		// add subjects too.
		Assert.Contains($"记录总数：<font color=\"blue\"><b>{site.Db("select count(*) from JF_SCategory")}</b>", b.Html);

		b.Get($"/manageNews/News/JF_SCategory.aspx?action=modify&SpecialtyID={id}");
		Assert.Equal("专题" + k, Val(b.Html, "CategoryName"));
		// The edit posts no DirName, and the stored one stays k.
		b.Post(new() { ["CategoryName"] = "改" + k, ["WebPath"] = "http://127.0.0.1/x/", ["Remark"] = "" }, "s_modify");
		Assert.Equal($"改{k}|http://127.0.0.1/x/|{k}", site.Db($"select SpecialtyName,WebPath,DirName from JF_SCategory where SpecialtyID={id}"));

		// A subject page is attached so that the delete can be seen to remove the subject's
		// JF_SNews rows too.
		site.Db($"insert into JF_SNews(SpecialtyID,Title,FileName) values({id},'{k}','{k}')");
		b.Get($"/manageNews/News/JF_SCategory.aspx?action=del&SpecialtyID={id}");
		// Both counts are 0: the category row and its subject pages are gone.
		Assert.Equal("0|0", site.Db($"select count(*),(select count(*) from JF_SNews where SpecialtyID={id}) from JF_SCategory where SpecialtyID={id}"));
	}

	/// <summary>
	/// Inserts a subject whose directory is the site directory and whose web path is the base URL
	/// plus k, and returns its id.
	/// </summary>
	string Subject() => site.Db($"insert into JF_SCategory(SpecialtyName,DirName,DirPath,WebPath,FileExt) values('{k}','{k}','{site.Dir}/','{site.Base}/{k}/','html'); select last_insert_rowid();");

	[Fact]
	public void SubjectPageListsAttachedNewsAndDetachingRemovesThem()
	{
		string sid = Subject(), cat = Category();
		var b = Browser.Admin(site);
		b.Get($"/manageNews/News/JF_EditSNews.aspx?SpecialtyID={sid}");
		// The suggested file name is "zt@" followed by six digits.
		Assert.Matches(@"^zt@\d{6}$", Val(b.Html, "SubjectFileName"));
		b.Post(new() { ["title"] = "专题" + k, ["editer"] = "编", ["SubjectFileName"] = "p" + k, ["Content"] = "<ul>[JF:loop NewsType=ztnews]<li>[JF:Title]</li>[/JF:loop]</ul>" }, "n_add");
		Assert.Equal("专题添加成功，点击确定键返回!", b.Alert);
		string snid = site.Db($"select SpecialtyNewsID from JF_SNews where SpecialtyID={sid}");
		// No news is attached yet, so the loop renders nothing and the page holds "<ul></ul>".
		Assert.Contains("<ul></ul>", Read($"{k}/p{k}.html"));

		// as JF_EditNews stores the subjects a news item is attached to: ",id,id"
		string n1 = News(cat, k + "1", 1, ",SpecialtyNewsID", $",',{snid}'"), n2 = News(cat, k + "2", 1, ",SpecialtyNewsID", $",',0,{snid}'");
		News(cat, k + "3", 1, ",SpecialtyNewsID", ",',0'");
		b.Get($"/manageNews/News/JF_EditSNews.aspx?SpecialtyID={sid}&action=modify&SpecialtyNewsID={snid}");
		Assert.Equal("专题" + k, Val(b.Html, "title"));
		// Saving the edit rewrites the page, with the loop listing n2 before n1, newest first.
		b.Post(new() { ["title"] = "改" + k, ["editer"] = "编", ["Content"] = "<ol>[JF:loop NewsType=ztnews]<li>[JF:Title]</li>[/JF:loop]</ol>" }, "n_modify");
		Assert.Equal("专题修改成功，点击确定键返回!", b.Alert);
		Assert.Contains($"<ol><li>{k}2</li><li>{k}1</li>", Read($"{k}/p{k}.html"));

		b.Get($"/manageNews/News/JF_SubjectNews.aspx?SpecialtyNewsID={snid}");
		Assert.Contains(k + "1<", b.Html);
		Assert.DoesNotContain(k + "3<", b.Html);
		// The expected total counts rows whose list contains snid as a whole entry. Appending ","
		// and matching ",snid," keeps a longer id with the same leading digits from matching, e.g.
		// ",57," does not match ",5,".
		Assert.Contains($"记录总数：<font color=\"blue\"><b>{site.Db($"select count(*) from JF_News where SpecialtyNewsID||',' like '%,{snid},%'")}</b>", b.Html);
		// n_exe with n2 ticked detaches it, removing snid from its list and leaving ",0", and
		// rewrites the subject page.
		b.Post(new(), "n_exe", ("delid", n2));
		Assert.Equal(",0", site.Db($"select SpecialtyNewsID from JF_News where NewsID={n2}"));
		Assert.Contains($"<ol><li>{k}1</li>", Read($"{k}/p{k}.html"));
		// Follow returns the list after the redirect, which must not show n2 either.
		Assert.DoesNotContain(k + "2<", Read($"{k}/p{k}.html") + b.Follow());
	}

	[Fact]
	public void SubjectListsPageAndRewriteOrDeleteTickedPages()
	{
		string sid = Subject();
		// The first page holds 首 and a loop over its news, so its rewrite shows in its file.
		site.Db($"insert into JF_SNews(SpecialtyID,Title,FileName,Content) values({sid},'{k}first','{k}first','首[JF:loop NewsType=ztnews][JF:Title][/JF:loop]')");
		string first = site.Db($"select SpecialtyNewsID from JF_SNews where Title='{k}first'");
		// The recursive CTE counts i from 1 to 20 and adds that many further subject pages, 21
		// together with first.
		site.Db($"with recursive n(i) as (select 1 union all select i+1 from n where i<20) insert into JF_SNews(SpecialtyID,Title,FileName) select {sid},'{k}p'||i,'{k}p'||i from n");
		// Likewise adds 21 unaudited news attached to first as ",first", all in one new category.
		site.Db($"with recursive n(i) as (select 1 union all select i+1 from n where i<21) insert into JF_News(Title,CategoryID,Auditing,SpecialtyNewsID) select '{k}n'||i,'{Category()}',0,',{first}' from n");
		var b = Browser.Admin(site);
		b.Get($"/manageNews/News/JF_SNewsMain.aspx?SpecialtyID={sid}");
		// first is the oldest of the 21 and is not on page one; the pager postback with argument 2
		// reaches it.
		Assert.Contains("记录总数：<font color=\"blue\"><b>21</b>", b.Html);
		Assert.DoesNotContain(k + "first<", b.Html);
		b.Post(new() { ["__EVENTTARGET"] = "pager", ["__EVENTARGUMENT"] = "2" });
		Assert.Contains($"{site.Base}/{k}/{k}first.html\" target=\"_blank\">{k}first</a>", b.Html);

		// Ticking first with exe "rewrite" republishes its file.
		b.Post(new() { ["exe"] = "rewrite" }, "s_exe", ("delid", first));
		Assert.Equal("专题重写成功! 点击确定返回", b.Alert);
		Assert.Contains("首", Read($"{k}/{k}first.html"));
		b.Get($"/manageNews/News/JF_SubjectNews.aspx?SpecialtyNewsID={first}");
		// The subject's news list shows the same total as the query, with n1, the oldest, only on
		// page two.
		Assert.Contains($"记录总数：<font color=\"blue\"><b>{site.Db($"select count(*) from JF_News where SpecialtyNewsID||',' like '%,{first},%'")}</b>", b.Html);
		Assert.DoesNotContain(k + "n1<", b.Html);
		b.Post(new() { ["__EVENTTARGET"] = "pager", ["__EVENTARGUMENT"] = "2" });
		Assert.Contains(k + "n1<", b.Html);

		b.Get($"/manageNews/News/JF_SNewsMain.aspx?SpecialtyID={sid}");
		// exe "del" removes the file and the row, leaving the other 20.
		b.Post(new() { ["exe"] = "del" }, "s_exe", ("delid", first));
		Assert.Equal("专题删除成功! 点击确定返回", b.Alert);
		Assert.False(File.Exists(site.PathOf($"{k}/{k}first.html")));
		Assert.Equal("20", site.Db($"select count(*) from JF_SNews where SpecialtyID={sid}"));
	}

	[Fact]
	public void SubjectRightsHoldOnPostbacksAndSubjectListsOnlyItsOwnNews()
	{
		const string denied = "权限不足，当前操作需要更高的权限请与管理员联系!";
		string sid = Subject(), cat = Category();
		// The loop ends each title with ";", so the rewritten file can be checked for whole
		// titles.
		site.Db($"insert into JF_SNews(SpecialtyID,Title,FileName,Content) values({sid},'{k}','{k}','[JF:loop NewsType=ztnews][JF:Title];[/JF:loop]')");
		string snid = site.Db($"select SpecialtyNewsID from JF_SNews where SpecialtyID={sid}");
		News(cat, k + "own", 1, ",SpecialtyNewsID", $",',0,{snid}'");
		News(cat, k + "other", 1, ",SpecialtyNewsID", $",',{snid}7'");   // attached to another subject whose id starts alike
		// The user holds only subject|update and subject|news.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{k}','uVIHcjrU1Is=',0,'subject|update,subject|news')");
		var u = new Browser(site).Login(k, "admin");
		// The subject's news list shows "own" and leaves out "other", whose id only starts with
		// snid, for a total of 1.
		u.Get($"/manageNews/News/JF_SubjectNews.aspx?SpecialtyNewsID={snid}");
		Assert.Contains(k + "own<", u.Html);
		Assert.DoesNotContain(k + "other<", u.Html);
		Assert.Contains("记录总数：<font color=\"blue\"><b>1</b>", u.Html);

		var a = Browser.Admin(site);
		// The user's browser then takes over the admin's loaded edit form, so the post below tests
		// the right check on postback rather than on opening the page.
		a.Get($"/manageNews/News/JF_EditSNews.aspx?SpecialtyID={sid}&action=modify&SpecialtyNewsID={snid}");
		(u.Url, u.Html) = (a.Url, a.Html);
		u.Post(new() { ["title"] = "改" + k, ["editer"] = "", ["Content"] = "" }, "n_modify");
		// Both the edit and the delete are refused, and the title stays unchanged.
		Assert.Equal(denied, u.Alert);
		u.Get($"/manageNews/News/JF_SNewsMain.aspx?SpecialtyID={sid}");
		u.Post(new() { ["exe"] = "del" }, "s_exe", ("delid", snid));
		Assert.Equal(denied, u.Alert);
		Assert.Equal(k, site.Db($"select Title from JF_SNews where SpecialtyNewsID={snid}"));
		u.Get($"/manageNews/News/JF_SNewsMain.aspx?SpecialtyID={sid}");
		// Rewriting is allowed, and the rewritten page lists "own;" but not "other".
		u.Post(new() { ["exe"] = "rewrite" }, "s_exe", ("delid", snid));
		Assert.Equal("专题重写成功! 点击确定返回", u.Alert);
		Assert.Contains(k + "own;", Read($"{k}/{k}.html"));
		Assert.DoesNotContain(k + "other", Read($"{k}/{k}.html"));
	}
}
