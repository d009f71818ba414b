/*
 * Drives the advertising admin pages and the public showad.aspx and url.aspx pages through a
 * Browser against the shared site, and checks the results with SQL through site.Db. As the
 * assertions read it, site.Db returns rows joined by newline and columns by '|'. The helpers
 * insert slots, ads and log rows straight into the tables, so each test builds its own data under
 * its own names. The tests cover slot and ad editing, weight and limit settings, embed code, which
 * ads get shown and logged, repeat filtering, the statistics reports and permission refusal.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

/// <summary>
/// Places the class in the xUnit "site" collection, so it shares the SiteFixture and does not run
/// in parallel with the other classes there.
/// </summary>
[Collection("site")]
public class AdsTests(SiteFixture site)
{
	const string A = "/manageNews/Ads/";
	/// <summary>
	/// Every time written into JF_AdsLog and JF_Ads.Arranged here uses this second-precision text
	/// form.
	/// </summary>
	static string Stamp(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss");

	/// <summary>
	/// Every slot is 300x100; last_insert_rowid in the same batch returns the new id. The name is
	/// pasted into SQL, so a quote must come already doubled, as at the "O''Neil" call.
	/// </summary>
	string Slot(string name) =>
		site.Db($"insert into JF_AdsCategory(CategoryName,Width,Height) values('{name}','300','100'); select last_insert_rowid();");

	string Ad(string slot, string name, string set)
	{
		// Every ad links to the login page as its ObjUrl, which the click test follows. `set` is
		// pasted in as a raw SET clause, e.g. "AdsState=1,SProportion=0", to change the defaults.
		string id = site.Db($"insert into JF_Ads(AdsCategoryID,AdsName,AdsType,MediaUrl,ObjUrl,Width,Height) values({slot},'{name}','image','/m/{name}.gif','/manageNews/Login/JF_Login.aspx','300','100'); select last_insert_rowid();");
		site.Db($"update JF_Ads set {set} where AdsID={id}");
		return id;
	}

	void Log(string ad, string type, DateTime at, string ip, int times = 1)
	{
		// "access" rows fill AccessTime/AccessIP; any other type fills ClickTime/ClickIP. The slot
		// id is copied from the ad's own row.
		string col = type == "access" ? "Access" : "Click";
		for (int i = 0; i < times; i++)
			site.Db($"insert into JF_AdsLog(AdsID,AdsCategoryID,OpType,{col}Time,{col}IP) values({ad},(select AdsCategoryID from JF_Ads where AdsID={ad}),'{type}','{Stamp(at)}','{ip}')");
	}

	string Count(string ad, string type) => site.Db($"select count(*) from JF_AdsLog where AdsID={ad} and OpType='{type}'");

	[Fact]
	public void SlotsAreAddedModifiedPagedAndDeletedWithTheirAdsAndLog()
	{
		var b = Browser.Admin(site);
		// The GUID suffix keeps this slot name apart from the slots of earlier runs and other
		// tests in the shared database.
		string name = "位" + Guid.NewGuid().ToString("N")[..8];
		b.Get(A + "JF_Category.aspx");
		b.Post(new() { ["CategoryName"] = name, ["Width"] = "468", ["Height"] = "60", ["Remark"] = "顶部" }, "a_add");
		Assert.Equal("广告类别增加成功，点击确定键返回!", b.Alert);
		string id = site.Db($"select AdsCategoryID from JF_AdsCategory where CategoryName='{name}'");
		b.Get(A + $"JF_Category.aspx?action=modify&AdsCategoryID={id}");
		Assert.Contains($"value=\"{name}\"", b.Html);
		b.Post(new() { ["CategoryName"] = name, ["Width"] = "728", ["Height"] = "90", ["Remark"] = "改" }, "a_modify");
		Assert.Equal("728|90|改", site.Db($"select Width,Height,Remark from JF_AdsCategory where AdsCategoryID={id}"));

		// Eleven more, newer slots push the edited one off page 1. The assertion shows 10 per
		// page, newest id first, so the row at offset 10 is the first on page 2.
		for (int i = 0; i < 11; i++) Slot(name + "-" + i);
		b.Get(A + "JF_Category.aspx?page=2");
		Assert.Contains(site.Db("select CategoryName from JF_AdsCategory order by AdsCategoryID desc limit 1 offset 10") + "</a>", b.Html);
		// name-10 is the newest slot, so it stays on page 1.
		Assert.DoesNotContain(name + "-10<", b.Html);

		string ad = Ad(id, "删位", "AdsState=1");
		Log(ad, "click", DateTime.Now, "10.0.0.1");
		b.Get(A + $"JF_Category.aspx?action=del&AdsCategoryID={id}");
		Assert.Equal("广告类别删除成功，点击确定键返回!", b.Alert);
		// Deleting the slot also removes its ads, and (next line) their log rows.
		Assert.Equal("0|0", site.Db($"select (select count(*) from JF_AdsCategory where AdsCategoryID={id}),(select count(*) from JF_Ads where AdsID={ad})"));
		Assert.Equal("0", Count(ad, "click"));
	}

	[Fact]
	public void AdsAreAddedStartedEditedAndGivenAnEndDate()
	{
		var b = Browser.Admin(site);
		string slot = Slot("加位"), manage = A + $"JF_AdsManage.aspx?AdsCategoryID={slot}";
		b.Get(manage);
		foreach (var (name, type) in new[] { ("加甲", "text"), ("加乙", "image") })
		{
			b.Post(new() { ["AdsName"] = name, ["AdsType"] = type, ["Width"] = "300", ["Height"] = "100", ["MediaUrl"] = "/m.gif", ["ObjUrl"] = "/o", ["Remark"] = "r" }, "Ads_add");
			Assert.Equal("广告增加成功，点击确定键返回!", b.Alert);
			// Returns to the manage page after the alert so the second ad is posted from a fresh
			// form.
			b.Follow();
		}
		// New ads start stopped (AdsState 0).
		Assert.Equal("加甲|text|0\n加乙|image|0", site.Db($"select AdsName,AdsType,AdsState from JF_Ads where AdsCategoryID={slot} order by AdsID"));
		string[] ids = site.Db($"select AdsID from JF_Ads where AdsCategoryID={slot} order by AdsID").Split('\n');
		foreach (string id in ids) b.Get(manage + $"&AdsID={id}&action=start");
		b.Get(manage + $"&AdsID={ids[1]}&action=stop");
		// Both were started, then only the second stopped, which leaves 1 then 0 in id order.
		Assert.Equal("1\n0", site.Db($"select AdsState from JF_Ads where AdsCategoryID={slot} order by AdsID"));

		b.Get(A + $"JF_EditAds.aspx?AdsID={ids[0]}");
		Assert.Contains("value=\"text\" checked=\"checked\"", b.Html);
		b.Post(new() { ["AdsName"] = "加丙", ["AdsType"] = "flash", ["Width"] = "120", ["Height"] = "60", ["MediaUrl"] = "/f.swf", ["ObjUrl"] = "/o2", ["Remark"] = "r2" }, "Ads_modify");
		Assert.Equal("加丙|flash|120|60|/f.swf|/o2", site.Db($"select AdsName,AdsType,Width,Height,MediaUrl,ObjUrl from JF_Ads where AdsID={ids[0]}"));

		b.Get(A + $"JF_AdsCovert.aspx?AdsID={ids[0]}");
		b.Post(new() { ["etime"] = "2031-5-6" }, "a_ok");
		// The loose date "2031-5-6" is stored padded and with a midnight time; an empty etime
		// (below) stores NULL.
		Assert.Equal("2031-05-06 00:00:00", site.Db($"select Arranged from JF_Ads where AdsID={ids[0]}"));
		b.Get(A + $"JF_AdsCovert.aspx?AdsID={ids[0]}");
		b.Post(new() { ["etime"] = "" }, "a_ok");
		Assert.Equal("1", site.Db($"select Arranged is null from JF_Ads where AdsID={ids[0]}"));
	}

	[Fact]
	public void WeightsLimitsAndFiltersAreStored()
	{
		var b = Browser.Admin(site);
		string slot = Slot("设位"), manage = A + $"JF_AdsManage.aspx?AdsCategoryID={slot}";
		string a = Ad(slot, "设甲", "AdsState=1"), c = Ad(slot, "设乙", "AdsState=1");
		b.Get(manage);
		// Repeated SProportion values pair with the ads in id order: 3 for a, 1 for c.
		b.Post(new(), "setok", ("SProportion", "3"), ("SProportion", "1"));
		b.Get(manage);
		b.Post(new(), "Condition_OK", ($"ShowState-{a}", "true"), ($"ShowCount-{a}", "50"), ($"ClickCount-{a}", "9"), ($"ClickState-{c}", "true"), ($"ClickCount-{c}", "7"));
		b.Get(manage);
		b.Post(new(), "Count_OK", ($"ShowFiltrationIP-{a}", "true"), ($"ShowTime-{a}", "30"), ($"ClickFiltrationIP-{c}", "true"), ($"ClickTime-{c}", "15"));
		// a's ClickCount 9 was posted without ClickState ticked and is stored as 0, while c's 7
		// with ClickState is kept. The filter settings land the same way: a gets ShowFiltrationIP
		// 1 with ShowTime 30, c gets ClickFiltrationIP 1 with ClickTime 15.
		Assert.Equal($"3|1|50|0|0|1|30|0|0\n1|0|0|1|7|0|0|1|15",
			site.Db($"select SProportion,ShowState,ShowCount,ClickState,ClickCount,ShowFiltrationIP,ShowTime,ClickFiltrationIP,ClickTime from JF_Ads where AdsCategoryID={slot} order by AdsID"));
		b.Get(manage);
		Assert.Contains($"name=\"ShowState-{a}\" value=\"true\" checked>", b.Html);
		Assert.Contains($"name=\"ClickTime-{c}\" value=\"15\"", b.Html);
	}

	[Fact]
	public void EmbedCodeAndMenuNameTheSlot()
	{
		var b = Browser.Admin(site);
		string slot = Slot("码位");
		b.Get(A + "JF_GetAdsCode.aspx");
		// The pattern accepts one or more slashes after the host before showad.aspx.
		Assert.Matches($"src='http://127\\.0\\.0\\.1/+showad\\.aspx\\?AdsCategoryID={slot}' width=300 height=100>", WebUtility.HtmlDecode(b.Html));
		string quoted = Slot("O''Neil");
		b.Get(A + "JF_Ads_Menu.aspx");
		Assert.Contains($"'码位','JF_AdsManage.aspx?AdsCategoryID={slot}',''", b.Html);
		Assert.Contains($"'O\\u0027Neil','JF_AdsManage.aspx?AdsCategoryID={quoted}',''", b.Html);
		b.Get(A + "JF_Ads.aspx");
		Assert.Contains("name=\"main\" src=\"JF_Main.aspx\"", b.Html);
	}

	[Fact]
	public void ShowadShowsOnlyStartedUnexpiredWeightedAdsAndLogsAccess()
	{
		string slot = Slot("显位");
		// Only a is eligible: stopped has state 0, expired has a past Arranged date, zero has
		// weight 0. later also has weight 0 for now, but its Arranged date is tomorrow.
		string a = Ad(slot, "显甲", "AdsState=1,AdsType='text'"), stopped = Ad(slot, "显停", "AdsState=0"),
			expired = Ad(slot, "显过", "AdsState=1,Arranged='2001-01-01 00:00:00'"), zero = Ad(slot, "显零", "AdsState=1,SProportion=0"),
			later = Ad(slot, "显后", $"AdsState=1,SProportion=0,Arranged='{Stamp(DateTime.Now.AddDays(1))}'");
		var b = new Browser(site);
		// All five requests show the text ad a, and each request logs one access with the client
		// IP.
		for (int i = 0; i < 5; i++)
			Assert.Contains($"<a href=\"url.aspx?AdsID={a}\" target=\"_blank\">显甲</a>", b.Get($"/showad.aspx?AdsCategoryID={slot}"));
		Assert.Equal("5|127.0.0.1", site.Db($"select count(*),max(AccessIP) from JF_AdsLog where AdsID={a} and OpType='access'"));
		foreach (string x in new[] { stopped, expired, zero }) Assert.Equal("0", Count(x, "access"));
		// With a stopped and later given weight 1, later becomes the only eligible ad; its image
		// output carries the 300x100 size.
		site.Db($"update JF_Ads set SProportion=1 where AdsID={later}; update JF_Ads set AdsState=0 where AdsID={a}");
		Assert.Contains($"url.aspx?AdsID={later}\"", b.Get($"/showad.aspx?AdsCategoryID={slot}"));
		Assert.Contains("width=\"300\" height=\"100\"", b.Html);
	}

	[Fact]
	public void ShowLimitStopsTheAdAndShowFilterSkipsRepeats()
	{
		// ShowCount=2 with ShowState on: after two shows the ad is stopped (AdsState 0), the third
		// request shows nothing, and the log stays at two.
		string slot = Slot("限位"), a = Ad(slot, "限甲", "AdsState=1,ShowState=1,ShowCount=2");
		var b = new Browser(site);
		for (int i = 0; i < 2; i++) Assert.Contains($"AdsID={a}\"", b.Get($"/showad.aspx?AdsCategoryID={slot}"));
		Assert.Equal("0", site.Db($"select AdsState from JF_Ads where AdsID={a}"));
		Assert.DoesNotContain("url.aspx", b.Get($"/showad.aspx?AdsCategoryID={slot}"));
		Assert.Equal("2", Count(a, "access"));

		string slot2 = Slot("滤位"), f = Ad(slot2, "滤甲", "AdsState=1,ShowFiltrationIP=1,ShowTime=10");
		// The seeded access is an hour old, so the first request below is logged (count 2) and the
		// second, inside the 10-unit ShowTime, is not.
		Log(f, "access", DateTime.Now.AddMinutes(-60), "127.0.0.1");
		b.Get($"/showad.aspx?AdsCategoryID={slot2}");
		b.Get($"/showad.aspx?AdsCategoryID={slot2}");
		Assert.Equal("2", Count(f, "access"));
		// Moving every access back 11 minutes puts them outside the interval, so the next request
		// is logged again (3).
		site.Db($"update JF_AdsLog set AccessTime='{Stamp(DateTime.Now.AddMinutes(-11))}' where AdsID={f}");
		b.Get($"/showad.aspx?AdsCategoryID={slot2}");
		Assert.Equal("3", Count(f, "access"));
	}

	[Fact]
	public void UrlLogsTheClickRedirectsAndSkipsRepeatsInsideTheInterval()
	{
		// Same pattern as the show filter: the seeded click is an hour old, so the first click
		// logs (2). Follow lands on the ObjUrl login page, a repeat within ClickTime does not log,
		// and after back-dating by 11 minutes a click logs again (3).
		string slot = Slot("点位"), c = Ad(slot, "点甲", "AdsState=1,ClickFiltrationIP=1,ClickTime=10");
		Log(c, "click", DateTime.Now.AddMinutes(-60), "127.0.0.1");
		var b = new Browser(site);
		b.Get($"/url.aspx?AdsID={c}");
		Assert.Equal("2", Count(c, "click"));
		b.Follow();
		Assert.EndsWith("/manageNews/Login/JF_Login.aspx", b.Url);
		b.Get($"/url.aspx?AdsID={c}");
		Assert.Equal("2", Count(c, "click"));
		site.Db($"update JF_AdsLog set ClickTime='{Stamp(DateTime.Now.AddMinutes(-11))}' where AdsID={c}");
		b.Get($"/url.aspx?AdsID={c}");
		Assert.Equal("3|127.0.0.1", site.Db($"select count(*),max(ClickIP) from JF_AdsLog where AdsID={c} and OpType='click'"));
	}

	/// <summary>
	/// Cuts out the table that follows the bold section heading, then returns the count text after
	/// the bar div in the row whose first cell is key, or "" when that row is absent.
	/// </summary>
	static string Row(string html, string section, string key)
	{
		string table = Regex.Match(html, "<b>" + section + "</b>.*?</table>", RegexOptions.Singleline).Value;
		return Regex.Match(table, $"<tr><td>{Regex.Escape(key)}</td><td><div style=\"[^\"]*width:(\\d+)%\"></div>([^<]*)</td>").Groups[2].Value;
	}

	[Fact]
	public void SummaryAndReportsCountTheLogInTheRightRows()
	{
		var b = Browser.Admin(site);
		b.Get(A + "JF_Main.aspx");
		// Other tests add log rows to the shared database, so the main-page totals are read before
		// and after and only the differences are checked.
		int[] before = Regex.Matches(b.Html, "<span id=\"\\w+(?:Show|Click)\">(\\d+)</span>").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		string slot = Slot("统位"), ad = Ad(slot, "统甲", "AdsState=1");
		// other falls in the previous year and always differs from now in month (12 wraps to 1),
		// day (day%28+1 never equals day) and hour. lastYear shares now's month but takes other's
		// day and hour.
		DateTime now = DateTime.Now, other = new DateTime(now.Year - 1, now.Month % 12 + 1, now.Day % 28 + 1, (now.Hour + 1) % 24, 0, 0),
			lastYear = new DateTime(now.Year - 1, now.Month, other.Day, other.Hour, 0, 0);
		Log(ad, "access", now, "10.7.0.1", 2);
		Log(ad, "click", now, "10.7.0.1");
		Log(ad, "access", other, "10.7.0.2", 4);
		Log(ad, "click", other, "10.7.0.2");
		Log(ad, "access", lastYear, "10.7.0.2");
		b.Get(A + "JF_Main.aspx");
		int[] after = Regex.Matches(b.Html, "<span id=\"\\w+(?:Show|Click)\">(\\d+)</span>").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		// 2+4+1 = 7 shows and 1+1 = 2 clicks overall; the current month and today each hold now's
		// 2 shows and 1 click. lastYear is the same month but a different year, so it stays out.
		Assert.Equal(new[] { 7, 2, 2, 1, 2, 1 }, after.Zip(before, (x, y) => x - y));

		b.Get(A + $"JF_AdsDepict.aspx?AdsID={ad}&AdsCategoryID={slot}");
		// AllAverageClick is 2/7 = 28.57%, TodayAverageClick 1/2 = 50.00%.
		foreach (var (id, value) in new[] { ("AllShowCount", "7"), ("AllClickCount", "2"), ("AllAverageClick", "28.57%"), ("MonthShowCount", "2"), ("MonthClickCount", "1"), ("TodayShowCount", "2"), ("TodayAverageClick", "50.00%") })
			Assert.Contains($"<span id=\"{id}\">{value}</span>", b.Html);

		var reports = new[] { ("Month", "CurrentYear", now.Month, other.Month), ("Day", "CurrentMonth", now.Day, other.Day), ("Hour", "Today", now.Hour, other.Hour) };
		foreach (var (kind, current, nowKey, otherKey) in reports)
		{
			b.Get(A + $"JF_Ads_{kind}_Depict.aspx?AdsID={ad}&AdsCategoryID={slot}");
			// The default range groups by month across years, so now's month holds 2 + lastYear's
			// 1 = 3 shows against other's 4. By day and by hour, lastYear shares other's key,
			// giving other 4 + 1 = 5 against now's 2.
			Assert.Equal(kind == "Month" ? "3|4|1|1" : "2|5|1|1", string.Join("|", Row(b.Html, "显示次数", nowKey + ""), Row(b.Html, "显示次数", otherKey + ""), Row(b.Html, "点击次数", nowKey + ""), Row(b.Html, "点击次数", otherKey + "")));
			// The largest count draws a full-width bar.
			Assert.Contains("width:100%\"></div>" + (kind == "Month" ? 4 : 5) + "<", b.Html);
			b.Post(new() { ["range"] = current }, "submit");
			// Limiting to the current year, month or day leaves now's 2 shows and 1 click (50.00%)
			// and nothing on other's key.
			Assert.Equal("2|0|50.00%", string.Join("|", Row(b.Html, "显示次数", nowKey + ""), Row(b.Html, "显示次数", otherKey + ""), Row(b.Html, "点击率", nowKey + "")));
		}
		b.Get(A + $"JF_Ads_Month_Depict.aspx?AdsID={ad}&AdsCategoryID={slot}");
		// A range over the whole previous year counts lastYear's 1 show under now's month and
		// other's 4 under its own month.
		b.Post(new() { ["range"] = "Spec", ["stime"] = $"{now.Year - 1}-1-1", ["etime"] = $"{now.Year - 1}-12-31" }, "submit");
		Assert.Equal("1|4", Row(b.Html, "显示次数", now.Month + "") + "|" + Row(b.Html, "显示次数", other.Month + ""));

		b.Get(A + $"JF_Ads_IP_Depict.aspx?AdsID={ad}&AdsCategoryID={slot}");
		Assert.Contains("<tr><td>10.7.0.2</td><td><div style=\"background:#36c;height:8px;width:100%\"></div>5</td>", b.Html);
		Assert.Contains("<tr><td>10.7.0.1</td><td><div style=\"background:#36c;height:8px;width:40%\"></div>2</td>", b.Html);
		b.Post(new() { ["range"] = "Today" }, "submit");
		Assert.DoesNotContain("10.7.0.2", b.Html);
	}

	[Fact]
	public void ChosenRangeCountsItsDaysFromTheFirstToTheLast()
	{
		var b = Browser.Admin(site);
		string slot = Slot("段位"), ad = Ad(slot, "段甲", "AdsState=1"), query = $"_Depict.aspx?AdsID={ad}&AdsCategoryID={slot}";
		// Logs fall on 4, 5, 12, 20 and 21 March 2021 at hours 9 to 13, one per day. The range 5
		// to 20 must include both end days whole and exclude 4 and 21, in the day, hour and IP
		// reports alike.
		int[] days = { 4, 5, 12, 20, 21 };
		for (int i = 0; i < days.Length; i++)
			foreach (string type in new[] { "access", "click" }) Log(ad, type, new DateTime(2021, 3, days[i], 9 + i, 30, 0), "10.9.0." + days[i]);
		var range = new Dictionary<string, string> { ["range"] = "Spec", ["stime"] = "2021-3-5", ["etime"] = "2021-3-20" };
		b.Get(A + "JF_Ads_Day" + query);
		b.Post(range, "submit");
		Assert.Equal("0|1|1|1|0", string.Join("|", days.Select(d => Row(b.Html, "点击次数", d + ""))));
		b.Get(A + "JF_Ads_Hour" + query);
		b.Post(range, "submit");
		Assert.Equal("0|1|1|1|0", string.Join("|", days.Select((d, i) => Row(b.Html, "点击次数", 9 + i + ""))));
		b.Get(A + "JF_Ads_IP" + query);
		b.Post(range, "submit");
		Assert.Equal("0|1|1|1|0", string.Join("|", days.Select(d => b.Html.Contains($"<tr><td>10.9.0.{d}</td>") ? 1 : 0)));
	}

	[Fact]
	public void DeletingAnAdRemovesItsLogAndAddingNeedsThePermission()
	{
		string slot = Slot("删位"), ad = Ad(slot, "删甲", "AdsState=1"), keep = Ad(slot, "删乙", "AdsState=1");
		Log(ad, "access", DateTime.Now, "10.8.0.1", 2);
		Log(keep, "access", DateTime.Now, "10.8.0.1");
		var b = Browser.Admin(site);
		b.Get(A + $"JF_AdsManage.aspx?AdsCategoryID={slot}");
		// The posted Operation_AdsID names only the ad to delete.
		b.Post(new(), "Operation_OK", ("Operation_AdsID", ad));
		Assert.Equal("广告删除成功，点击确定键返回!", b.Alert);
		// Only keep remains in the slot: the deleted ad loses its two log rows and keep keeps its
		// one.
		Assert.Equal($"{keep}|0|1", site.Db($"select group_concat(AdsID),(select count(*) from JF_AdsLog where AdsID={ad}),(select count(*) from JF_AdsLog where AdsID={keep}) from JF_Ads where AdsCategoryID={slot}"));

		string user = "ads" + Guid.NewGuid().ToString("N")[..6];
		// This user holds the modify and delete rights for ads but not add, so the add post is
		// refused and no row is stored. The main statistics page is refused too.
		site.Db($"insert into JF_User(UserName,UserPwd,IsAdmin,SystemSet) values('{user}','uVIHcjrU1Is=',0,'ads|modify,ads|del')");
		var u = new Browser(site).Login(user, "admin");
		u.Get(A + $"JF_AdsManage.aspx?AdsCategoryID={slot}");
		u.Post(new() { ["AdsName"] = "无权广告", ["AdsType"] = "image" }, "Ads_add");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", u.Alert);
		Assert.Equal("0", site.Db("select count(*) from JF_Ads where AdsName='无权广告'"));
		u.Get(A + "JF_Main.aspx");
		Assert.Equal("权限不足，当前操作需要更高的权限请与管理员联系!", u.Alert);
	}
}
