/*
 * Drives the admin pages for template word replacement, private scripts, statistics, polls, users
 * and the section menu through a Browser on the shared site fixture. It checks both the alert each
 * action shows and the rows or files it leaves behind. Test data goes straight into the database
 * through site.Db, whose result joins columns with "|" and rows with a newline, as the asserts
 * read it. Names carry a random suffix from Unique so that tests sharing one database do not pick
 * up each other's rows. Each test first makes its own categories, news, polls or users and only
 * then opens the page under test.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

/// <summary>
/// The "site" collection gives these tests one shared SiteFixture, so rows made here stay in the
/// database seen by other tests of that collection.
/// </summary>
[Collection("site")]
public class OtherTests(SiteFixture site)
{
	/// <summary>
	/// Eight hex digits of a new Guid follow the prefix, so "old" becomes "old" plus eight hex
	/// characters and repeated runs still insert distinct names.
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>
	/// Inserts a top-level category (parent "0") whose directory comes from site.PathOf(name), then
	/// reads its id back by name, which relies on the name being unique; newsTemplet defaults to an
	/// empty template.
	/// </summary>
	string Category(string name, string newsTemplet = "")
	{
		site.Db($"insert into JF_Category(CategoryName,CategoryParent,CategoryDir,CategoryPath,FileExt,NewsTemplet) values('{name}','0','{site.PathOf(name)}','{name}','html','{newsTemplet}')");
		return site.Db($"select CategoryID from JF_Category where CategoryName='{name}'");
	}

	/// <summary>
	/// Adds an audited news row (Auditing 1) with DatePath "2021" and the title reused as file
	/// name; date sets InputDate, which the statistics tests filter on.
	/// </summary>
	void News(string cid, string title, string author, string date) =>
		site.Db($"insert into JF_News(Title,CategoryID,Author,InputDate,Auditing,DatePath,FileName) values('{title}','{cid}','{author}','{date}',1,'2021','{title}')");

	[Fact]
	public void ReplacesAWordInTheNewsTemplateOfTickedCategories()
	{
		// Three categories get templates holding the same random word, but only a and b are ticked
		// in the post, so c must keep its template unchanged.
		string word = Unique("old"), n = Unique("tpl");
		string a = Category(n + "a", "<p>" + word + "</p>"), b = Category(n + "b", "<i>" + word + "</i>"), c = Category(n + "c", word);
		var br = Browser.Admin(site);
		br.Get("/manageNews/Other/JF_ModifyTemplet.aspx");
		// The two repeated categoryid pairs are two ticked checkboxes; souText is the word
		// searched for and objText its replacement, applied to the column named by TempletType.
		br.Post(new() { ["TempletType"] = "NewsTemplet", ["souText"] = word, ["objText"] = "新词" }, "t_submit", ("categoryid", a), ("categoryid", b));
		Assert.Equal("修改成功,点击确定返回!", br.Alert);
		// Only the word is replaced, so the tags around it in each template survive.
		Assert.Equal("<p>新词</p>", site.Db($"select NewsTemplet from JF_Category where CategoryID={a}"));
		Assert.Equal("<i>新词</i>", site.Db($"select NewsTemplet from JF_Category where CategoryID={b}"));
		Assert.Equal(word, site.Db($"select NewsTemplet from JF_Category where CategoryID={c}"));
	}

	[Fact]
	public void PrivateScriptIsSavedAndWrittenWithTheLoopsNews()
	{
		// dir is the folder the script file is written to, and "/js9/" is the web path that the
		// list later puts in its script tag.
		string cid = Category(Unique("js")), file = Unique("pjs"), dir = site.PathOf("js9");
		News(cid, "PjsNewsA", "x", "2021-01-02 10:00:00");
		News(cid, "PjsNewsB", "x", "2021-01-03 10:00:00");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_PrivateJS.aspx");
		// Saving the setup stores directory and web path together in JF_Setup, read back as
		// "dir|/js9/".
		b.Post(new() { ["PrivateJSDirPath"] = dir, ["PrivateJSWebUrl"] = "/js9/" }, "p_btn_setup");
		Assert.Equal(dir + "|/js9/", site.Db("select PrivateJSDirPath,PrivateJSWebUrl from JF_Setup"));
		// Following the redirect shows the setup form filled with the saved directory.
		b.Follow();
		Assert.Contains("value=\"" + dir + "\"", b.Html);
		// The content has three lines, and the middle one is a loop over up to 5 news of this
		// category.
		b.Post(new() { ["PrivateJSDirPath"] = dir, ["JSTitle"] = "最新新闻", ["JSFileName"] = file,
			["JSContent"] = $"<ul>\n[JF:loop NewsCount=5,CategoryID={cid}]<li>[JF:Title]</li>[/JF:loop]\n</ul>" }, "p_add");
		Assert.Equal("自定义JS添加成功，点击确定键返回!", b.Alert);
		Assert.Equal("最新新闻", site.Db($"select JSTitle from JF_PrivateJS where JSFileName='{file}'"));
		// The script is written to dir, under the file name plus ".js".
		string js = File.ReadAllText(Path.Combine(dir, file + ".js"));
		// Each content line becomes one document.writeln call with "</" written as "<\/"; the
		// later news PjsNewsB is listed before PjsNewsA.
		Assert.Contains("document.writeln(\"<li>PjsNewsB<\\/li><li>PjsNewsA<\\/li>\");", js);
		Assert.Contains("document.writeln(\"<ul>\");", js);
		b.Follow();
		// The list page shows the embed tag HTML-encoded, pointing at the saved web path plus the
		// file name.
		Assert.Contains($"&lt;script src=&#39;/js9/{file}.js&#39;>", b.Html);
	}

	[Fact]
	public void StatisticsByAuthorCountTheNewsOfACategoryInADateRange()
	{
		// Worked case: author a has s1 and s2 in March in cid, s4 in May, and s5 in the other
		// category, while author c has s3 in March. For March the table shows a with 2 and c with
		// 1. With AllDate, a counts 3 because s4 is no longer cut off, while s5 stays outside the
		// category.
		string cid = Category(Unique("st")), other = Category(Unique("st")), a = Unique("au"), c = Unique("au");
		News(cid, "s1", a, "2021-03-05 09:00:00");
		News(cid, "s2", a, "2021-03-20 09:00:00");
		News(cid, "s3", c, "2021-03-10 09:00:00");
		News(cid, "s4", a, "2021-05-01 09:00:00");
		News(other, "s5", a, "2021-03-06 09:00:00");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_Stat.aspx");
		// The category select must offer the new category before it can be posted.
		Assert.Contains($"<option value=\"{cid}\">", b.Html);
		b.Post(new() { ["Otype"] = "Author", ["Category"] = cid, ["stime"] = "2021-03-01", ["etime"] = "2021-03-31" }, "s_submit");
		Assert.Contains($"<td>{a}</td><td>2</td>", b.Html);
		Assert.Contains($"<td>{c}</td><td>1</td>", b.Html);
		// AllDate "on" is sent without stime and etime, so no date range applies.
		b.Post(new() { ["Otype"] = "Author", ["Category"] = cid, ["AllDate"] = "on" }, "s_submit");
		Assert.Contains($"<td>{a}</td><td>3</td>", b.Html);
	}

	[Fact]
	public void StatisticsCountTheNewsOfTheRangesLastDay()
	{
		string cid = Category(Unique("st")), a = Unique("au");
		// e1 is on the evening of the end date and e2 at midnight of the next day. A range ending
		// on that date must count the whole last day (e1) but not the next one (e2), giving 1.
		News(cid, "e1", a, "2021-04-30 18:00:00");
		News(cid, "e2", a, "2021-05-01 00:00:00");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_Stat.aspx");
		b.Post(new() { ["Otype"] = "Author", ["Category"] = cid, ["stime"] = "2021-04-01", ["etime"] = "2021-04-30" }, "s_submit");
		Assert.Contains($"<td>{a}</td><td>1</td>", b.Html);
	}

	[Fact]
	public void PollIsAddedEditedEmbeddedAndVotedOn()
	{
		string title = Unique("poll");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_Vote.aspx");
		// VoteOper and StatCount go as parallel repeated fields, one pair per form row. As the
		// assertion shows, the blank count of 蓝 is stored as 0 and the fully blank last row adds
		// no option.
		b.Post(new() { ["VoteTitle"] = title, ["Votetype"] = "radio" }, "v_add",
			("VoteOper", "红"), ("StatCount", "1"), ("VoteOper", "绿"), ("StatCount", "2"), ("VoteOper", "蓝"), ("StatCount", ""), ("VoteOper", ""), ("StatCount", ""));
		Assert.Equal("投票增加成功，点击确定键返回!", b.Alert);
		string id = site.Db($"select VoteClassID from JF_VoteClass where Title='{title}'");
		// Rows come back in ID order, so the options keep their posted order.
		Assert.Equal("红|1\n绿|2\n蓝|0", site.Db($"select VoteOper,StatCount from JF_Vote where VoteClassID={id} order by ID"));

		b.Get($"/manageNews/Other/JF_Vote.aspx?action=modify&VoteClassID={id}");
		Assert.Contains($"value=\"{title}\"", b.Html);
		// The Old* pairs rewrite the existing options in ID order, renaming 绿 to 黄 and setting 蓝's
		// count to 1, and the trailing VoteOper pair appends 紫; Votetype switches the poll to
		// checkboxes.
		b.Post(new() { ["VoteTitle"] = title + "改", ["Votetype"] = "checkbox" }, "v_modify",
			("OldVoteOper", "红"), ("OldStatCount", "1"), ("OldVoteOper", "黄"), ("OldStatCount", "2"), ("OldVoteOper", "蓝"), ("OldStatCount", "1"), ("VoteOper", "紫"), ("StatCount", "1"));
		Assert.Equal("投票修改成功，点击确定键返回!", b.Alert);
		Assert.Equal(title + "改|checkbox", site.Db($"select Title,Type from JF_VoteClass where VoteClassID={id}"));
		Assert.Equal("红|1\n黄|2\n蓝|1\n紫|1", site.Db($"select VoteOper,StatCount from JF_Vote where VoteClassID={id} order by ID"));

		b.Follow();
		// The poll list offers each poll as an option whose value is an HTML-encoded script tag
		// pointing at vote.aspx for that VoteClassID.
		Assert.Contains($"vote.aspx?VoteClassID={id}&#39;>&lt;/script>\">{title}改</option>", b.Html);
		// opts holds the option ids in ID order: 红, 黄, 蓝, 紫.
		string[] opts = site.Db($"select ID from JF_Vote where VoteClassID={id} order by ID").Split('\n');
		// vote.aspx answers with script that writes the voting form, one checkbox per option,
		// posting to showvote.aspx.
		b.Get($"/vote.aspx?VoteClassID={id}");
		Assert.Contains($"action='showvote.aspx?VoteClassID={id}'", b.Html);
		Assert.Contains($"<input type='checkbox' name='id' value='{opts[1]}'>黄<BR>", b.Html);
		Assert.Contains("document.write(javastr);", b.Html);

		b.Get($"/showvote.aspx?VoteClassID={id}");
		// Before voting the counts are 1, 2, 1 and 1, a total of 5, so 黄 shows 2 of 5, 40%.
		Assert.Contains("<tr><td>黄</td><td>2</td><td>40%</td></tr>", b.Html);
		// An empty field dictionary and no button name post just the two ticked ids, voting for 黄
		// and 紫 in one request.
		b.Post(new(), null, ("id", opts[1]), ("id", opts[3]));
		// 黄 rises from 2 to 3 while the unticked 红 stays at 1.
		Assert.Equal("3", site.Db($"select StatCount from JF_Vote where ID={opts[1]}"));
		Assert.Equal("1", site.Db($"select StatCount from JF_Vote where ID={opts[0]}"));
		// The total is now 7, so 黄 is 3/7 = 42.86% and 紫 2/7 = 28.57%, shown to two decimals.
		Assert.Contains("<tr><td>黄</td><td>3</td><td>42.86%</td></tr>", b.Html);
		Assert.Contains("<tr><td>紫</td><td>2</td><td>28.57%</td></tr>", b.Html);
	}

	[Fact]
	public void PollOptionsMayContainACommaWhenAddedAndEdited()
	{
		string title = Unique("poll");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_Vote.aspx");
		// Option texts holding commas go as separate repeated fields, and the stored rows must
		// keep "1,000元以上" whole rather than split at the comma.
		b.Post(new() { ["VoteTitle"] = title, ["Votetype"] = "radio" }, "v_add", ("VoteOper", "1,000元以上"), ("StatCount", "3"), ("VoteOper", "其他"), ("StatCount", "1"));
		string id = site.Db($"select VoteClassID from JF_VoteClass where Title='{title}'");
		Assert.Equal("1,000元以上|3\n其他|1", site.Db($"select VoteOper,StatCount from JF_Vote where VoteClassID={id} order by ID"));
		b.Get($"/manageNews/Other/JF_Vote.aspx?action=modify&VoteClassID={id}");
		// Renaming an old option to "2,000元以上" and appending "A, B" check the same for edited and
		// added options.
		b.Post(new() { ["VoteTitle"] = title, ["Votetype"] = "radio" }, "v_modify",
			("OldVoteOper", "1,000元以上"), ("OldStatCount", "3"), ("OldVoteOper", "2,000元以上"), ("OldStatCount", "2"), ("VoteOper", "A, B"), ("StatCount", "0"));
		Assert.Equal("1,000元以上|3\n2,000元以上|2\nA, B|0", site.Db($"select VoteOper,StatCount from JF_Vote where VoteClassID={id} order by ID"));
	}

	[Fact]
	public void PollListShowsPageTwo()
	{
		string title = Unique("pg");
		// Eleven polls are inserted in order, with two-digit suffixes 00 to 10.
		for (int i = 0; i < 11; i++) site.Db($"insert into JF_VoteClass(Title,Type) values('{title}{i:00}','radio')");
		var b = Browser.Admin(site);
		b.Get("/manageNews/Other/JF_Vote.aspx");
		// The list shows the newest poll first, so 10 is on page one and 00, with ten later rows
		// ahead of it, is on page two.
		Assert.Contains($"<td>{title}10</td>", b.Html);
		Assert.DoesNotContain($"<td>{title}00</td>", b.Html);
		b.Get("/manageNews/Other/JF_Vote.aspx?page=2");
		Assert.Contains($"<td>{title}00</td>", b.Html);
		Assert.DoesNotContain($"<td>{title}10</td>", b.Html);
	}

	[Fact]
	public void UserAddedWithTwoTokensMayDoOnlyWhatTheyAllow()
	{
		string name = Unique("u9"), poll = Unique("up");
		string cid = Category(Unique("uc"));
		var admin = Browser.Admin(site);
		admin.Get("/manageNews/User/JF_EditUser.aspx");
		// The SystemSet pairs are ticked rights and CategoryID is the ticked category; IsAdmin
		// "False" is stored as 0.
		admin.Post(new() { ["UserName"] = name, ["NickName"] = "editor9", ["UserPwd"] = "pw9", ["con_UserPwd"] = "pw9", ["IsAdmin"] = "False" }, "u_add",
			("SystemSet", "system|stat"), ("SystemSet", "vote|addvote"), ("CategoryID", cid));
		Assert.Equal("用户添加成功，点击确定返回!", admin.Alert);
		// The ticked rights are stored comma-joined in one SystemSet column, here
		// "system|stat,vote|addvote".
		Assert.Equal($"editor9|0|system|stat,vote|addvote|{cid}", site.Db($"select NickName,IsAdmin,SystemSet,CategoryID from JF_User where UserName='{name}'"));
		admin.Follow();
		string uid = site.Db($"select UserID from JF_User where UserName='{name}'");
		Assert.Contains($"<td>{name}</td><td>editor9</td>", admin.Html);
		Assert.Contains($"href=\"JF_EditUser.aspx?UserID={uid}\"", admin.Html);
		admin.Get($"/manageNews/User/JF_EditUser.aspx?UserID={uid}");
		// The edit form re-ticks the stored rights and leaves unticked ones, such as vote|delvote,
		// plain.
		Assert.Contains("value=\"vote|addvote\" checked", admin.Html);
		Assert.Contains("value=\"vote|delvote\" >", admin.Html);

		const string refused = "权限不足，当前操作需要更高的权限请与管理员联系!";
		var u = new Browser(site).Login(name, "pw9");
		u.Get("/manageNews/Other/JF_Stat.aspx");
		// system|stat lets the user reach the statistics form, and vote|addvote lets them add a
		// poll.
		Assert.Contains("name=\"s_submit\"", u.Html);
		u.Get("/manageNews/Other/JF_Vote.aspx");
		u.Post(new() { ["VoteTitle"] = poll, ["Votetype"] = "radio" }, "v_add", ("VoteOper", "是"), ("StatCount", ""));
		Assert.Equal("投票增加成功，点击确定键返回!", u.Alert);
		string id = site.Db($"select VoteClassID from JF_VoteClass where Title='{poll}'");
		// Deleting needs vote|delvote, which was not ticked, so the request is refused and the
		// poll row remains.
		u.Get($"/manageNews/Other/JF_Vote.aspx?action=del&VoteClassID={id}");
		Assert.Equal(refused, u.Alert);
		Assert.Equal(id, site.Db($"select VoteClassID from JF_VoteClass where Title='{poll}'"));
		u.Get("/manageNews/Other/JF_ModifyTemplet.aspx");
		Assert.Equal(refused, u.Alert);
		u.Get("/manageNews/Other/JF_PrivateJS.aspx");
		Assert.Equal(refused, u.Alert);
		// A non-admin opening the user manager is sent by script to the own-profile page.
		u.Get("/manageNews/User/JF_EditUser.aspx");
		Assert.Contains("window.location.href='JF_EditMyinfo.aspx'", u.Html);
	}

	[Fact]
	public void NonAdminWithTheAddRightIsSentAwayFromTheUserForm()
	{
		string name = Unique("ua");
		// The row has the user|add right but IsAdmin 0.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{name}','uVIHcjrU1Is=',0,'user|add')");
		var u = new Browser(site).Login(name, "admin");
		u.Get("/manageNews/User/JF_EditUser.aspx");
		Assert.Contains("window.location.href='JF_EditMyinfo.aspx'", u.Html);
		// Posting the add form directly must still create no user, so the refusal holds on
		// postback and not only through the redirect script.
		u.Post(new() { ["UserName"] = name + "x", ["NickName"] = "x", ["UserPwd"] = "x", ["con_UserPwd"] = "x", ["IsAdmin"] = "True" }, "u_add");
		Assert.Equal("0", site.Db($"select count(*) from JF_User where UserName='{name}x'"));
	}

	[Fact]
	public void MyInfoChangesPasswordAndNickName()
	{
		string name = Unique("me");
		site.Db($"insert into JF_User(UserName,NickName,UserPwd,IsAdmin,SystemSet) values('{name}','oldnick','uVIHcjrU1Is=',0,'')");
		var b = new Browser(site).Login(name, "admin");
		b.Get("/manageNews/User/JF_EditMyinfo.aspx");
		Assert.Contains("value=\"oldnick\"", b.Html);
		// The submit button runs CheckUser, whose script refuses mismatched passwords before
		// anything is posted.
		Assert.Matches("name=\"u_modify\"[^>]*onclick=\"return CheckUser\\(\\);", b.Html);
		Assert.Contains("if(f.UserPwd.value!=f.con_UserPwd.value){alert('两次输入的密码不一致!');return false;}", b.Html);
		b.Post(new() { ["NickName"] = "newnick", ["UserPwd"] = "new9", ["con_UserPwd"] = "new9" }, "u_modify");
		Assert.Equal("修改成功，点击确定返回!", b.Alert);
		Assert.Equal("newnick", site.Db($"select NickName from JF_User where UserName='{name}'"));
		// After the change the new password logs in to the news list and the old one is refused.
		Assert.EndsWith("/manageNews/News/JF_News.aspx", new Browser(site).Login(name, "new9").Url);
		Assert.Equal("用户名或密码错误!", new Browser(site).Login(name, "admin").Alert);

		// A session opened before the row is deleted is sent to JF_User.aspx afterwards, so the
		// page looks the user up again on that request.
		var gone = new Browser(site).Login(name, "new9");
		site.Db($"delete from JF_User where UserName='{name}'");
		gone.Get("/manageNews/User/JF_EditMyinfo.aspx");
		Assert.Contains("window.location.href='JF_User.aspx'", gone.Html);
	}

	[Fact]
	public void SectionMenuIsOnEachSectionPageAndItsLinksOpen()
	{
		var b = Browser.Admin(site);
		// Each section page must carry the same menu header.
		foreach (string page in new[] { "Other/JF_ModifyTemplet", "Other/JF_PrivateJS", "Other/JF_Stat", "Other/JF_Vote", "User/JF_User", "User/JF_EditMyinfo" })
		{
			b.Get($"/manageNews/{page}.aspx");
			Assert.Contains("<b>星河网站管理系统</b>", b.Html);
		}
		// The links are read from the last page visited, the profile page: relative "../" links
		// aimed at the top frame, exactly 10 of them.
		var links = Regex.Matches(b.Html, "<a href=\"(\\.\\./[^\"]+)\" target=\"_top\">");
		Assert.Equal(10, links.Count);
		// Each menu link must open a page that has a title.
		foreach (Match m in links)
			Assert.Contains("<title>", b.Get(m.Groups[1].Value));
	}
}
