/*
 * End-to-end tests drive the admin site through one shared fixture. Each test opens a Browser,
 * seeds or reads the database through site.Db, and checks the resulting URL, page HTML, alerts,
 * cookies or row counts. Counts and generated IDs are read from the database at run time rather
 * than fixed in advance.
 */
using Xunit;

namespace PrideRix.Tests;

[Collection("site")]
public class StartTests(SiteFixture site)
{
	[Fact]
	public void AdminLogsInToTheDashboard()
	{
		// The count is taken before logging in, so the final check can require exactly one new log
		// row from this login.
		string logs = site.Db("select count(*) from JF_Log");
		var b = Browser.Admin(site);
		Assert.EndsWith("/manageNews/News/JF_News.aspx", b.Url);
		b.Get("/manageNews/News/JF_Main.aspx");
		Assert.Contains("<span id=\"NewsCount\">" + site.Db("select count(*) from JF_News") + "</span>", b.Html);
		Assert.Contains("<span id=\"CatCount\">" + site.Db("select count(*) from JF_Category") + "</span>", b.Html);
		Assert.Equal(int.Parse(logs) + 1, int.Parse(site.Db("select count(*) from JF_Log")));
		Assert.Contains("admin " + DateTime.Now.ToString("yyyy/M/d"), b.Html);
	}

	[Fact]
	public void WrongPasswordIsRefused()
	{
		site.Db("insert into JF_User(UserName,UserPwd) values('wrongpw','uVIHcjrU1Is=')");
		var b = new Browser(site).Login("wrongpw", "nope");
		Assert.Equal("用户名或密码错误!", b.Alert);
		Assert.DoesNotContain(b.Cookies.GetCookies(new Uri(site.Base)), c => c.Name == "JF_UserName");
		Assert.Equal("1", site.Db("select ErrLogCount from JF_User where UserName='wrongpw'"));
	}

	[Fact]
	public void PageWithoutCookieSendsToLogin()
	{
		var b = new Browser(site);
		b.Get("/manageNews/News/JF_Main.aspx");
		b.Follow();
		Assert.Contains("/manageNews/Login/JF_Login.aspx?ReturnUrl=/manageNews/News/JF_Main.aspx", b.Url);
		b.Post(new() { ["UserName"] = "admin", ["UserPwd"] = "admin" }, "Login");
		Assert.EndsWith("/manageNews/News/JF_Main.aspx", b.Url);
		var named = new Browser(site);
		named.Get("/manageNews/News/JF_Main.aspx?CategoryName=O'Neil");
		Assert.Contains("ReturnUrl=/manageNews/News/JF_Main.aspx?CategoryName=O\\u0027Neil'</script>", named.Html);
	}

	[Fact]
	public void ErrorPageShowsTheDescription()
	{
		var b = new Browser(site);
		b.Get("/manageNews/include/error.aspx?err_depict=" + Uri.EscapeDataString("<b>数据库出错</b>"));
		// The description must appear HTML-encoded, not rendered as markup.
		Assert.Contains("&lt;b&gt;数据库出错&lt;/b&gt;", b.Html);
	}

	[Fact]
	public void NewsMenuListsCategories()
	{
		site.Db("insert into JF_Category(CategoryName,CategoryParent) values('菜单栏目','0')");
		string id = site.Db("select CategoryID from JF_Category where CategoryName='菜单栏目'");
		var b = Browser.Admin(site);
		b.Get("/manageNews/News/JF_News_Menu.aspx");
		// The menu entry is matched using the category ID read back after the insert.
		Assert.Contains($"'菜单栏目', 'JF_News_Main.aspx?CategoryID={id}&CategoryName=菜单栏目','','main'", b.Html);
	}
}
