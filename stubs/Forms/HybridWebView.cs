// Stand-in for XLabs.Forms.Controls.HybridWebView (XLabs.Forms, not served here). There is no browser: it
// fetches its Uri over HTTP, keeps the HTML, and runs the page's Native("name", data) calls against the
// registered callbacks (name a string literal; data a JSON or string literal, handed on as a string). Calls
// outside named functions run on load, before LoadFinished; a named function's calls run when it is called
// (CallJsFunction, or a call in other script); an assignment location.href = "url" loads that page. Text and
// Links read the page as a reader sees it; Click follows a link. SubmitForm sends the page's form and loads the reply.
// Redirects are followed here, each address first offered to the host (ShouldOverrideUrlLoading).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
	public class HybridWebView : View
	{
		static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		static readonly Regex Scripts = new Regex(@"<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex Calls = new Regex(@"\b(function\s+)?([A-Za-z_$][\w$]*)\s*\(|\blocation(?:\.href)?\s*=(?!=)");
		static readonly Regex Anchors = new Regex(@"<a\b([^>]*)>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex Attributes = new Regex(@"([\w-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))");

		readonly Dictionary<string, Action<string>> callbacks = new Dictionary<string, Action<string>>();
		Dictionary<string, string> functions = new Dictionary<string, string>();
		Uri uri;
		int loads;

		public event EventHandler LoadFinished;

		/// <summary>The host's say on each address a redirect leads to, as a WebViewClient's ShouldOverrideUrlLoading:
		/// true keeps the view on its page. An address that is not http(s) is not loaded either way.</summary>
		public Func<Uri, bool> ShouldOverrideUrlLoading { get; set; }

		/// <summary>The page last loaded, as HTML (null before the first load).</summary>
		public string Html { get; private set; }

		/// <summary>The load under way, or the last one; it ends after LoadFinished.</summary>
		public Task Loading { get; private set; } = Task.CompletedTask;

		public Uri Uri
		{
			get { return uri; }
			set
			{
				uri = value;
				if (value != null)
					Loading = Load(Http.GetAsync(value));
			}
		}

		public void RegisterCallback(string name, Action<string> action)
		{
			lock (callbacks)
				callbacks[name] = action;
		}

		/// <summary>Runs the page's function of that name (its Native calls and the page functions it calls).</summary>
		public void CallJsFunction(string funcName, params object[] parameters)
		{
			string body;
			if (functions.TryGetValue(funcName, out body))
				Run(body, 0);
		}

		/// <summary>The page's headings, paragraphs and list items as plain text (the text of links is in Links).</summary>
		public IEnumerable<string> Text => Regex.Matches(Html ?? "", @"<(h[1-6]|p|li)\b[^>]*>(.*?)</\1>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
			.Cast<Match>().Select(m => Plain(Anchors.Replace(m.Groups[2].Value, ""))).Where(t => t.Length > 0).ToList();

		/// <summary>The texts of the page's links.</summary>
		public IEnumerable<string> Links => Anchors.Matches(Html ?? "").Cast<Match>().Select(m => Plain(m.Groups[2].Value)).ToList();

		/// <summary>Follows the page's link of that text: runs its onclick, else loads its href.</summary>
		public void Click(string text)
		{
			var link = Anchors.Matches(Html ?? "").Cast<Match>().FirstOrDefault(m => Plain(m.Groups[2].Value) == text)
				?? throw new InvalidOperationException("The page has no link " + text + ".");
			var a = ReadAttributes(link.Groups[1].Value);
			string onclick, href;
			if (a.TryGetValue("onclick", out onclick))
				Run(onclick, 0);
			else if (a.TryGetValue("href", out href) && !href.StartsWith("#"))
				Uri = Resolve(href);
		}

		Uri Resolve(string address) => uri != null ? new Uri(uri, address) : new Uri(address);

		static string Plain(string html) => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<[^>]*>", " "), @"\s+", " ")).Trim();

		/// <summary>Runs the Native calls and page-function calls in a piece of script, e.g. a button's onclick.</summary>
		public void InjectJavaScript(string script)
		{
			Run(script, 0);
		}

		/// <summary>Sends the page's first form to its action (POST url-encoded, or GET with method="get"): its
		/// input and textarea fields with the given values laid over them. The reply is loaded as a page.</summary>
		public Task SubmitForm(IDictionary<string, string> fields)
		{
			var html = Html ?? "";
			var form = Regex.Match(html, @"<form\b([^>]*)>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			if (!form.Success)
				throw new InvalidOperationException("The page has no form.");
			var formAttributes = ReadAttributes(form.Groups[1].Value);
			var values = new Dictionary<string, string>();
			foreach (Match field in Regex.Matches(form.Groups[2].Value, @"<(input|textarea)\b([^>]*)>(?:([^<]*)</textarea>)?", RegexOptions.IgnoreCase))
			{
				var a = ReadAttributes(field.Groups[2].Value);
				string name, type, value;
				a.TryGetValue("type", out type);
				if (!a.TryGetValue("name", out name) || "submit".Equals(type, StringComparison.OrdinalIgnoreCase) || "button".Equals(type, StringComparison.OrdinalIgnoreCase))
					continue;
				if (("checkbox".Equals(type, StringComparison.OrdinalIgnoreCase) || "radio".Equals(type, StringComparison.OrdinalIgnoreCase)) && !a.ContainsKey("checked"))
					continue;
				values[name] = field.Groups[3].Success ? WebUtility.HtmlDecode(field.Groups[3].Value) : (a.TryGetValue("value", out value) ? value : (type == "checkbox" ? "on" : ""));
			}
			if (fields != null)
				foreach (var pair in fields)
					values[pair.Key] = pair.Value;

			string action, method;
			formAttributes.TryGetValue("action", out action);
			formAttributes.TryGetValue("method", out method);
			var target = string.IsNullOrEmpty(action) ? uri : Resolve(action);
			var body = new FormUrlEncodedContent(values);
			if ("get".Equals(method, StringComparison.OrdinalIgnoreCase))
				target = new UriBuilder(target) { Query = body.ReadAsStringAsync().Result }.Uri;
			uri = target;
			Loading = Load("get".Equals(method, StringComparison.OrdinalIgnoreCase) ? Http.GetAsync(target) : Http.PostAsync(target, body));
			return Loading;
		}

		async Task Load(Task<HttpResponseMessage> request)
		{
			int load = System.Threading.Interlocked.Increment(ref loads);
			string html;
			try
			{
				using (var reply = await Follow(await request.ConfigureAwait(false)).ConfigureAwait(false))
				{
					if (reply == null)
						return;
					html = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (load == loads)
						uri = reply.RequestMessage?.RequestUri ?? uri;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
			{
				// A browser shows its own error page and still finishes loading.
				Console.Error.WriteLine("HybridWebView: " + e.Message);
				html = "";
			}
			// A later load has taken over: this page is never shown.
			if (load != loads)
				return;
			Html = html;
			var script = StripComments(string.Join("\n", Scripts.Matches(html).Cast<Match>().Select(m => m.Groups[1].Value)));
			var named = new Dictionary<string, string>();
			var topLevel = new StringBuilder();
			int at = 0;
			// Function bodies run when called (named ones) or on some event (the others): never on load.
			for (var m = Regex.Match(script, @"\bfunction\b\s*([A-Za-z_$][\w$]*)?\s*\([^)]*\)\s*\{"); m.Success; m = m.NextMatch())
			{
				if (m.Index < at)
					continue;
				int end = Skip(script, m.Index + m.Length - 1);
				if (m.Groups[1].Success)
					named[m.Groups[1].Value] = script.Substring(m.Index + m.Length, Math.Max(0, end - 1 - m.Index - m.Length));
				topLevel.Append(script, at, m.Index - at);
				at = end;
			}
			topLevel.Append(script, at, script.Length - at);
			functions = named;
			Run(topLevel.ToString(), 0);
			var body = Regex.Match(html, @"<body\b([^>]*)>", RegexOptions.IgnoreCase);
			string onload;
			if (body.Success && ReadAttributes(body.Groups[1].Value).TryGetValue("onload", out onload))
				Run(onload, 0);
			LoadFinished?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Follows the reply's redirects (as GETs); null when the host takes an address over.</summary>
		async Task<HttpResponseMessage> Follow(HttpResponseMessage reply)
		{
			for (int hops = 0; hops < 20 && (int)reply.StatusCode / 100 == 3 && reply.Headers.Location != null; hops++)
			{
				var next = new Uri(reply.RequestMessage.RequestUri, reply.Headers.Location);
				if (ShouldOverrideUrlLoading?.Invoke(next) == true)
				{
					reply.Dispose();
					return null;
				}
				if (next.Scheme != Uri.UriSchemeHttp && next.Scheme != Uri.UriSchemeHttps)
					break;
				reply.Dispose();
				reply = await Http.GetAsync(next).ConfigureAwait(false);
			}
			return reply;
		}

		void Run(string script, int depth)
		{
			if (depth > 16 || string.IsNullOrEmpty(script))
				return;
			for (int at = 0; at < script.Length;)
			{
				var m = Calls.Match(script, at);
				if (!m.Success)
					return;
				at = m.Index + m.Length;
				string body;
				if (!m.Groups[2].Success)
				{
					var target = Literal(script, ref at);
					if (target != null)
						Uri = Resolve(target);
					continue;
				}
				if (m.Groups[1].Success)
					continue;
				if (m.Groups[2].Value != "Native")
				{
					if (functions.TryGetValue(m.Groups[2].Value, out body))
						Run(body, depth + 1);
					continue;
				}
				string name = Literal(script, ref at), data = null;
				SkipSpace(script, ref at);
				if (name == null)
					continue;
				if (at < script.Length && script[at] == ',')
				{
					at++;
					data = Literal(script, ref at);
				}
				Action<string> action;
				lock (callbacks)
					callbacks.TryGetValue(name, out action);
				action?.Invoke(data);
			}
		}

		/// <summary>Reads a string literal (returned unquoted) or a JSON literal (returned as written) at i.</summary>
		static string Literal(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] == ')')
				return null;
			int start = i;
			if (s[i] == '"' || s[i] == '\'')
			{
				i = Skip(s, i);
				return Regex.Replace(s.Substring(start + 1, i - start - 2), @"\\(u[0-9a-fA-F]{4}|.)", e => e.Groups[1].Value.Length > 1
					? ((char)Convert.ToInt32(e.Groups[1].Value.Substring(1), 16)).ToString()
					: e.Groups[1].Value == "n" ? "\n" : e.Groups[1].Value == "t" ? "\t" : e.Groups[1].Value);
			}
			if (s[i] == '{' || s[i] == '[')
				i = Skip(s, i);
			else
				while (i < s.Length && s[i] != ',' && s[i] != ')')
					i++;
			return s.Substring(start, i - start).Trim();
		}

		/// <summary>From a quote or an opening bracket at i, returns the index just past its end.</summary>
		static int Skip(string s, int i)
		{
			char open = s[i];
			if (open == '"' || open == '\'')
			{
				for (i++; i < s.Length && s[i] != open; i++)
					if (s[i] == '\\')
						i++;
				return Math.Min(i + 1, s.Length);
			}
			int level = 0;
			for (; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"' || c == '\'')
					i = Skip(s, i) - 1;
				else if (c == '{' || c == '[' || c == '(')
					level++;
				else if ((c == '}' || c == ']' || c == ')') && --level == 0)
					return i + 1;
			}
			return s.Length;
		}

		static string StripComments(string s)
		{
			var kept = new StringBuilder();
			for (int i = 0; i < s.Length;)
			{
				int end = s[i] == '"' || s[i] == '\'' ? Skip(s, i)
					: s[i] != '/' || i + 1 == s.Length ? i + 1
					: s[i + 1] == '/' ? s.IndexOf('\n', i) : s[i + 1] == '*' ? s.IndexOf("*/", i + 2) + 2 : i + 1;
				if (end <= i)
					end = s.Length;
				if (s[i] == '/' && end > i + 1)
					kept.Append(' ');
				else
					kept.Append(s, i, end - i);
				i = end;
			}
			return kept.ToString();
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		static Dictionary<string, string> ReadAttributes(string tag)
		{
			var a = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match m in Attributes.Matches(tag))
				a[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
			foreach (Match m in Regex.Matches(Attributes.Replace(tag, " "), @"\b[\w-]+\b"))
				a[m.Value] = a.TryGetValue(m.Value, out var v) ? v : "";
			return a;
		}
	}
}
