/*
 * Exercises the category add, edit, delete and list pages as a browser would, building each post
 * from the fields parsed out of the page just fetched, then checks the stored JF_Category rows
 * with SQL. Adding takes the same two posts the page needs: a postback on the directory name, then
 * the add button. The tests follow the ancestor chain, the depth and the descendant counts through
 * three levels, then check paging and the per-action rights, including rights withdrawn while a
 * form is open.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

[Collection("site")]
public class CategoryTests(SiteFixture site)
{
	const string Edit = "/manageNews/Category/JF_EditCategory.aspx", List = "/manageNews/Category/JF_Category.aspx";

	// What a browser posts from the current page: its text inputs, ticked boxes, selects and textareas
	// (disabled ones left out), changed by `set` (null = untick / leave out).
	static Dictionary<string, string> Fields(Browser b, Dictionary<string, string> set)
	{
		var f = new Dictionary<string, string>();
		// The attribute pattern steps over quoted values, so a '>' inside a value does not end the
		// tag early. Text inputs post their value, or "" if it has none; a ticked checkbox posts
		// "on".
		foreach (Match m in Regex.Matches(b.Html, @"<input(?:[^>""]|""[^""]*"")*type=""(text|checkbox)""(?:[^>""]|""[^""]*"")*>"))
			if (!m.Value.Contains("disabled") && (m.Groups[1].Value == "text" || m.Value.Contains("checked")))
				f[Attr(m.Value, "name")] = m.Groups[1].Value == "text" ? Attr(m.Value, "value") ?? "" : "on";
		// A browser drops the one newline right after <textarea>, so it is skipped here as well
		// and the rest is HTML-decoded.
		foreach (Match m in Regex.Matches(b.Html, @"<textarea[^>]*name=""([^""]+)""[^>]*>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
			f[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
		foreach (Match m in Regex.Matches(b.Html, @"<select[^>]*name=""([^""]+)""[^>]*>(.*?)</select>", RegexOptions.Singleline))
			if (!m.Value.Contains("disabled=\"disabled\""))
			{
				Match o = Regex.Match(m.Groups[2].Value, @"<option selected=""selected"" value=""([^""]*)""");
				// With no option marked selected, the first option's value is posted, as a browser
				// would post it.
				f[m.Groups[1].Value] = o.Success ? o.Groups[1].Value : Regex.Match(m.Groups[2].Value, @"value=""([^""]*)""").Groups[1].Value;
			}
		foreach (var kv in set)
			if (kv.Value == null) f.Remove(kv.Key); else f[kv.Key] = kv.Value;
		return f;
	}

	static string Attr(string tag, string name)
	{
		// Returns the HTML-decoded value of the attribute, or null when the tag lacks it; \b keeps
		// "name" from matching inside a longer attribute name.
		Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
		return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
	}

	// Adds a category through the add page (typing the directory name posts back and fills directory, domain and navigation); returns its id.
	string Add(Browser b, string name, string parent = "0")
	{
		b.Get(Edit);
		// This postback, raised by CategoryPath, is what fills directory, domain and navigation,
		// and the add post below is built from the refreshed page.
		b.Post(Fields(b, new() { ["ParentID"] = parent, ["CategoryName"] = name, ["CategoryPath"] = name, ["__EVENTTARGET"] = "CategoryPath" }));
		b.Post(Fields(b, new()
		{
			["FileExt"] = "html", ["PageSize"] = "20",
			["CategoryIndexTemplet"] = "<html>index</html>", ["NewsTemplet"] = "<html>news</html>", ["AutoUpdate"] = "on"
		}), "add");
		Assert.Equal("栏目添加成功! 点击确定返回", b.Alert);
		return site.Db($"select CategoryID from JF_Category where CategoryName='{name}'");
	}

	/// <summary>
	/// Tick-based names differ between calls, so repeated runs against the same database do not
	/// collide.
	/// </summary>
	static string Unique(string prefix) => prefix + DateTime.Now.Ticks;

	string Row(string id, string columns) => site.Db($"select {columns} from JF_Category where CategoryID={id}");

	[Fact]
	public void AddTopLevelChildAndGrandchild()
	{
		var b = Browser.Admin(site);
		string p = Unique("top"), c = p + "c", g = p + "g";
		string pid = Add(b, p);
		// A top-level category has parent 0, depth 0 and no descendants, its directory is the site
		// root and its domain is base/name/. CategorySet packs several settings joined by '|',
		// followed by AutoUpdate 1.
		Assert.Equal($"0|0|0|{site.Dir}/|{site.Base}/{p}/|html|20|120|90|0|0|||1|1||1|<html>index</html>|<html>news</html>",
			Row(pid, "CategoryParent,CompriseCategoryCount,SubCategoryCount,CategoryDir,CategoryDomain,FileExt,PageSize,CategorySet,AutoUpdate,CategoryIndexTemplet,NewsTemplet"));
		string cid = Add(b, c, pid);
		// The child's parent chain is just pid at depth 1, and its directory ends with a backslash
		// under the parent's path.
		Assert.Equal($"{pid}|1|0|1|{site.Dir}/{p}\\|{site.Base}/{p}/{c}/", Row(cid, "CategoryParent,CompriseCategoryCount,SubCategoryCount,AutoUpdate,CategoryDir,CategoryDomain"));
		Assert.Equal("1", Row(pid, "SubCategoryCount"));
		Assert.Contains($">{p}</a> >> {c}", Row(cid, "CategoryNavigation"));

		string gid = Add(b, g, cid);
		// The grandchild stores the whole chain "pid,cid" at depth 2. SubCategoryCount counts
		// every descendant, so pid reaches 2 and cid 1.
		Assert.Equal($"{pid},{cid}|2|1", Row(gid, "CategoryParent,CompriseCategoryCount,AutoUpdate"));
		Assert.Equal("2|1", Row(pid, "SubCategoryCount") + "|" + Row(cid, "SubCategoryCount"));

		b.Get(List);
		Assert.Contains($"<font color=red><b>{p}</b></font>", b.Html);
		// A category that still has children shows its delete as grey text, while a leaf's delete
		// link carries its parent chain.
		Assert.Contains($"JF_EditCategory.aspx?CategoryID={cid}\">修改</a> <font color=#c0c0c0>删除", b.Html);
		Assert.Contains($"<a href='?action=del&CategoryID={gid}&CategoryParent={pid},{cid}' onclick=\"return Del()\">删除</a>", b.Html);
	}

	[Fact]
	public void EditChangesNameAndTempletsAndKeepsTheRest()
	{
		var b = Browser.Admin(site);
		string name = Unique("edit"), id = Add(b, name, Add(b, name + "p"));
		string before = Row(id, "CategoryPath,CategoryDir,CategoryDomain,CategorySet,CategoryParent,AutoUpdate");
		b.Get(Edit + "?CategoryID=" + id);
		// On edit the parent select is disabled, so Fields leaves it out and CategoryParent cannot
		// change.
		Assert.Matches("<select name=\"ParentID\"[^>]*disabled=\"disabled\"", b.Html);
		Assert.Matches("id=\"AutoUpdate\"[^>]*checked", b.Html);
		Assert.DoesNotContain("name=\"add\"", b.Html);
		b.Post(Fields(b, new() { ["CategoryName"] = name + "x", ["CategoryIndexTemplet"] = "<p>i2</p>", ["CategorySubPageTemplet"] = "<p>s2</p>", ["NewsTemplet"] = "<p>n2</p>" }), "modify");
		Assert.Equal("栏目修改成功! 点击确定返回", b.Alert);
		Assert.Equal($"{name}x|<p>i2</p>|<p>s2</p>|<p>n2</p>", Row(id, "CategoryName,CategoryIndexTemplet,CategorySubPageTemplet,NewsTemplet"));
		Assert.Equal(before, Row(id, "CategoryPath,CategoryDir,CategoryDomain,CategorySet,CategoryParent,AutoUpdate"));

		b.Get(Edit + "?CategoryID=" + id);
		b.Post(Fields(b, new() { ["AutoUpdate"] = null, ["MarkReview"] = "on", ["ThumbWidth"] = "200", ["DateNameInd"] = "d|x", ["DateNameInd_Pos"] = "2" }), "modify");
		// AutoUpdate is unticked to 0. ThumbWidth 200 becomes the first CategorySet field,
		// MarkReview sets the third, and DateNameInd "d|x" is stored without its '|' at position
		// 2.
		Assert.Equal("0|200|90|1|0|dx||2|1|", Row(id, "AutoUpdate,CategorySet"));
	}

	[Fact]
	public void DeleteLeafLowersTheAncestorsCounts()
	{
		var b = Browser.Admin(site);
		string p = Unique("del"), pid = Add(b, p), cid = Add(b, p + "c", pid), gid = Add(b, p + "g", cid);
		// This news row belongs to the grandchild through the full chain, and deleting the leaf
		// removes it.
		site.Db($"insert into JF_News(Title,CategoryID) values('{p}','{pid},{cid},{gid}')");
		b.Get($"{List}?action=del&CategoryID={gid}&CategoryParent={pid},{cid}");
		Assert.Equal("栏目删除成功! 点击确定返回", b.Alert);
		Assert.Equal("", Row(gid, "CategoryID"));
		// Deleting the leaf lowers each ancestor by one: pid 2→1, cid 1→0.
		Assert.Equal("1|0", Row(pid, "SubCategoryCount") + "|" + Row(cid, "SubCategoryCount"));
		Assert.Equal("0", site.Db($"select count(*) from JF_News where Title='{p}'"));
		b.Follow();
		// With no children left, cid now shows a real delete link, which also brings pid to 0.
		b.Get(Regex.Match(b.Html, $@"<a href='(\?action=del&CategoryID={cid}&CategoryParent={pid})'").Groups[1].Value);
		Assert.Equal("|0", Row(cid, "CategoryID") + "|" + Row(pid, "SubCategoryCount"));
	}

	[Fact]
	public void PagerShowsTheLastPage()
	{
		string p = Unique("pg");
		// The recursive CTE inserts 21 top-level rows named p0..p20 with Orders 0..20.
		site.Db($"with recursive n(i) as (select 0 union all select i+1 from n where i<20) insert into JF_Category(CategoryName,CategoryRoot,Orders) select '{p}'||i,-1,i from n");
		// Ceiling of the whole table's row count over 20 rows a page.
		int pages = (int.Parse(site.Db("select count(*) from JF_Category")) + 19) / 20;
		var b = Browser.Admin(site);
		b.Get(List);
		Assert.DoesNotContain(p + "20", b.Html);
		// The pager is a postback control: __EVENTTARGET names it and __EVENTARGUMENT carries the
		// page number.
		b.Post(new() { ["__EVENTTARGET"] = "pager", ["__EVENTARGUMENT"] = pages.ToString() });
		Assert.Contains($"当前页：<font color=\"red\"><b>{pages}</b>", b.Html);
		Assert.Contains(p + "20", b.Html);
	}

	[Fact]
	public void UserWithoutRightsIsRefused()
	{
		string user = Unique("catuser");
		// Only the category modify right is held: the add page and delete are refused, while the
		// edit form still opens.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{user}','uVIHcjrU1Is=',0,'category|modify')");
		string id = Add(Browser.Admin(site), Unique("perm"));
		var b = new Browser(site).Login(user, "admin");
		b.Get(Edit);
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.DoesNotContain("name=\"CategoryName\"", b.Html);
		b.Get($"{List}?action=del&CategoryID={id}&CategoryParent=0");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.Equal(id, Row(id, "CategoryID"));
		b.Get(Edit + "?CategoryID=" + id);
		Assert.Contains("name=\"modify\"", b.Html);

		// rights taken away while the form is open: its post is refused too
		site.Db($"update JF_User set SystemSet='' where UserName='{user}'");
		b.Post(Fields(b, new() { ["CategoryName"] = "revoked" }), "modify");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		site.Db($"update JF_User set SystemSet='category|add' where UserName='{user}'");
		string name = Unique("revoked");
		b.Get(Edit);
		// The add right is held for the directory postback and withdrawn before the add post,
		// which is then refused, and no row with either name is stored.
		b.Post(Fields(b, new() { ["ParentID"] = "0", ["CategoryName"] = name, ["CategoryPath"] = name, ["__EVENTTARGET"] = "CategoryPath" }));
		site.Db($"update JF_User set SystemSet='' where UserName='{user}'");
		b.Post(Fields(b, new() { ["FileExt"] = "html", ["PageSize"] = "20" }), "add");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", b.Alert);
		Assert.Equal("0|0", site.Db($"select count(*),(select count(*) from JF_Category where CategoryName='revoked') from JF_Category where CategoryName='{name}'"));
	}
}
