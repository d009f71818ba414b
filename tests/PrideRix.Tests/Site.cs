using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideRix.Tests;

// Starts the built site (src/, built by the README's test command) from a temporary copy with a
// fresh database, through run.sh on free loopback ports, and stops it afterwards.
public sealed class SiteFixture : IDisposable
{
	public readonly string Dir, Base;
	readonly Process run;

	public SiteFixture()
	{
		string root = AppContext.BaseDirectory;
		while (!System.IO.File.Exists(Path.Combine(root, "run.sh"))) root = Path.GetDirectoryName(root);
		Dir = Directory.CreateTempSubdirectory("priderix").FullName;
		// Tests write to the copy, so src/ itself is never changed by a run.
		Copy(Path.Combine(root, "src"), Dir);
		int port = FreePort(), fcgi = FreePort();
		Base = $"http://127.0.0.1:{port}";
		var start = new ProcessStartInfo("bash", Path.Combine(root, "run.sh")) { RedirectStandardOutput = true };
		start.Environment["PORT"] = port.ToString();
		start.Environment["FCGI_PORT"] = fcgi.ToString();
		start.Environment["SITE"] = Dir;
		// The README's test command has already built src/, so run.sh skips building.
		start.Environment["NOBUILD"] = "1";
		run = Process.Start(start);
		using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
		// Polls every 500 ms until the login page answers with success. Errors are swallowed only
		// for three minutes; after that the exception escapes and the fixture fails.
		for (var until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
		{
			try { if (http.GetAsync(Base + "/manageNews/Login/JF_Login.aspx").Result.IsSuccessStatusCode) break; }
			catch (Exception) when (DateTime.Now < until) { }
		}
	}

	static void Copy(string from, string to)
	{
		foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
			if (!dir.Contains("/obj")) Directory.CreateDirectory(dir.Replace(from, to));
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			if (!file.Contains("/obj/") && !Regex.IsMatch(file, @"\.db(-wal|-shm|-journal)?$")) System.IO.File.Copy(file, file.Replace(from, to));
	}

	static int FreePort()
	{
		// Port 0 lets the OS pick a free port. The listener is stopped so that the site can bind
		// the port.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Runs SQL on the site's database with the sqlite3 shell; rows by line, columns by '|'.
	public string Db(string sql)
	{
		// The site may hold a lock, so sqlite3 waits up to 20 s instead of failing at once.
		var p = Process.Start(new ProcessStartInfo("sqlite3", new[] { "-cmd", ".timeout 20000", Path.Combine(Dir, "App_Data", "PrideRix.db"), sql }) { RedirectStandardOutput = true });
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		// Trim drops the trailing newline, so a single value compares directly with a string.
		return output.Trim();
	}

	public string PathOf(string relative) => Path.Combine(Dir, relative);

	public void Dispose()
	{
		Process.Start("kill", run.Id.ToString()).WaitForExit();
		// Waits up to 20 s for the exit before the directory is deleted under the site.
		run.WaitForExit(20000);
		Directory.Delete(Dir, true);
	}
}

/// <summary>
/// Every class in this collection shares one running site, and xUnit runs their tests one at a
/// time.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

// A user's browser: keeps cookies, follows redirects, posts WebForms forms back with their hidden fields.
public sealed class Browser
{
	readonly SiteFixture site;
	readonly HttpClient http;
	public readonly CookieContainer Cookies = new CookieContainer();
	public string Url, Html;
	public System.Text.Encoding FormEncoding; // a page's charset, which a browser posts its form in (UTF-8 if not set)

	public Browser(SiteFixture site)
	{
		this.site = site;
		http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { Timeout = TimeSpan.FromMinutes(5) };
	}

	public static Browser Admin(SiteFixture site) => new Browser(site).Login("admin", "admin");

	public Browser Login(string user, string password)
	{
		Get("/manageNews/Login/JF_Login.aspx");
		Post(new() { ["UserName"] = user, ["UserPwd"] = password }, "Login");
		return this;
	}

	public string Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, Resolve(url)));

	// Posts the current page's form: its hidden fields, then the given fields and the button's name.
	public string Post(Dictionary<string, string> fields, string button = null, params (string, string)[] more)
	{
		var form = new List<KeyValuePair<string, string>>();
		// Hidden fields such as the view state are carried over, except those that the caller
		// sets.
		foreach (Match m in Regex.Matches(Html, @"<input[^>]*type=""hidden""[^>]*>"))
		{
			string name = Attr(m.Value, "name");
			if (name != null && !fields.ContainsKey(name)) form.Add(new(name, Attr(m.Value, "value") ?? ""));
		}
		form.AddRange(fields);
		form.AddRange(more.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
		// WebForms tells which button was clicked only from the button's name being present in the
		// post.
		if (button != null) form.Add(new(button, "submit"));
		string action = Attr(Regex.Match(Html, @"<form[^>]*>").Value, "action") ?? Url;
		return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), action)) { Content = FormEncoding == null ? new FormUrlEncodedContent(form)
			: new StringContent(string.Join("&", form.Select(f => System.Web.HttpUtility.UrlEncode(f.Key, FormEncoding) + "=" + System.Web.HttpUtility.UrlEncode(f.Value, FormEncoding))), null, "application/x-www-form-urlencoded") });
	}

	// Follows the location the page's script sends the browser to (after its alert, if any).
	public string Follow()
	{
		Match m = Regex.Match(Html, @"location(?:\.href)?\s*=\s*['""]([^'""]+)['""]");
		Assert.True(m.Success, "no script redirect in: " + Html);
		return Get(m.Groups[1].Value);
	}

	public string Alert => Regex.Match(Html, @"alert\(['""](.*?)['""]\)").Groups[1].Value;

	static string Attr(string tag, string name)
	{
		// \b keeps "name" from matching inside "username=". Only double-quoted attributes are
		// found.
		Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
		return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
	}

	/// <summary>
	/// A rooted path, or the first request, resolves against the site. Anything else resolves
	/// against the current page.
	/// </summary>
	Uri Resolve(string url) => Url == null || url.StartsWith("/") ? new Uri(new Uri(site.Base), url) : new Uri(new Uri(Url), url);

	string Send(HttpRequestMessage request)
	{
		var response = http.SendAsync(request).Result;
		// The handler follows redirects, so this is the final address.
		Url = response.RequestMessage.RequestUri.ToString();
		Html = response.Content.ReadAsStringAsync().Result;
		Assert.True(response.IsSuccessStatusCode, $"{Url} answered {(int)response.StatusCode}: {Html}");
		return Html;
	}
}
