// Stand-in for the loyalty back end that the app calls, which cannot be had here: the web pages the
// app opens in its HybridWebView, as plain HTML. Their scripts talk to the app only through literal
// calls of the form Native("name", data), the callbacks the app's pages register.
using System.Net;
using System.Text.Json;

namespace ElteVan.Stubs.Server
{
	static class Pages
	{
		// AppStrings.json page key → page.
		public static readonly Dictionary<string, Func<Call, object>> All = new Dictionary<string, Func<Call, object>>
		{
			["Login"] = Login,
			["ElteVanLogin"] = Login,
			["Forgot"] = Forgot,
			["Terms"] = c => Page("Terms", $"<h1>Terms</h1>\n<p>{E(c.S.Terms)}</p>"),
			["WaysToEarn"] = c => Page("Ways to earn", "<h1>Ways to earn</h1>\n<ul>\n"
				+ string.Concat(c.S.WaysToEarn.Select(w => $"<li><b>{E(w.S("Name"))}</b> ({w.I("PointValue")} points): {E(w.S("Description"))} <i>{E(w.S("Terms"))}</i></li>\n")) + "</ul>"),
			["EventDetails"] = EventDetails,
			["MessageDetails"] = MessageDetails,
			["RewardTerms"] = c =>
			{
				var item = c.S.Items.FirstOrDefault(i => i.S("ID") == c.Q.GetValueOrDefault("itemID"));
				return Page("Reward terms", $"<h1>{E(item?.S("Name") ?? "Reward terms")}</h1>\n<p>{E(item?.S("Terms") ?? c.S.Terms)}</p>");
			},
			["Feedback"] = Feedback,
		};

		static readonly JsonSerializerOptions ScriptJson = new JsonSerializerOptions { PropertyNamingPolicy = null };

		internal static string E(string s) => WebUtility.HtmlEncode(s ?? "");

		// A literal call the app's web view runs by pattern; the default encoder escapes < > & ' in the data.
		static string Native(string name, object data) => $"Native(\"{name}\", {JsonSerializer.Serialize(data, ScriptJson)});";

		static string Link(string text, string name, object data) => $"<a href=\"#\" onclick='{Native(name, data)}'>{E(text)}</a>";

		internal static string Page(string title, string body) =>
			$"<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>{E(title)}</title></head>\n<body>\n{body}\n</body>\n</html>\n";

		static string Action(Call c) => E(Self(c));

		static string Self(Call c) => c.H.Request.Path + c.H.Request.QueryString;

		static bool Posted(Call c) => c.H.Request.Method == "POST";

		static User UserFromQuery(Call c) => c.S.ByToken(c.Q.GetValueOrDefault("accessToken"));

		// The form posts back here; a good e-mail and password give a page that hands the tokens to the
		// app (AdminAuthResponse: an AuthResponse plus BusinessID and AccessLevel for the staff app).
		// When the app finds no account on the device, eltevanLoginUnsuccessful() reloads the page saying so.
		static object Login(Call c)
		{
			string error = c.Q.GetValueOrDefault("DeviceAccount") == "none" ? "No account was found on this device." : null;
			var notFound = Self(c) + (c.Q.ContainsKey("DeviceAccount") ? "" : (c.H.Request.QueryString.HasValue ? "&" : "?") + "DeviceAccount=none");
			var email = c.Q.GetValueOrDefault("Email");
			if (Posted(c))
			{
				var u = c.S.FindEmail(email);
				if (u != null && u.Password != null && u.Password == c.Q.GetValueOrDefault("Password"))
				{
					var t = c.S.Issue(u);
					var auth = new
					{
						Successful = true, AccessToken = t.Access, RefreshToken = t.Refresh, UserID = u.ID, WasAuthReissued = true, ErrorCode = (int?)null, ErrorMessage = (string)null,
						BusinessID = c.S.BusinessID, AccessLevel = u.AccessLevel
					};
					// The spinner stays up while the app takes the sign-in over.
					return Page("Signed in", $"<p>Signed in as {E(u.Email)}.</p>\n<script>\n{Native("ShowActivityIndicator", "")}\n{Native("HandleAuthResponse", auth)}\n</script>");
				}
				error = "The e-mail address or password is not correct.";
			}
			return Page("Sign in", "<h1>Sign in</h1>\n" + (error == null ? "" : $"<p class=\"error\">{E(error)}</p>\n")
				+ $"<form method=\"post\" action=\"{Action(c)}\">\n<label>E-mail <input type=\"email\" name=\"Email\" value=\"{E(email)}\"></label>\n"
				+ "<label>Password <input type=\"password\" name=\"Password\"></label>\n<button type=\"submit\">Sign in</button>\n</form>\n"
				+ $"<p>{Link("Use the account on this device", "ElteVanLogin", "")}</p>\n"
				+ $"<p>{Link("Forgot your password?", "ForgotPassword", new { Email = email ?? "" })}</p>\n"
				+ $"<p>{Link("Create an account", "CreateAccount", "")}</p>\n"
				+ $"<p>{Link("Sign in with Facebook", "FacebookLogin", "")} {Link("Sign in with Google", "GoogleLogin", "")}</p>\n"
				+ $"<p>{Link("Cancel", "Cancel", "")}</p>\n"
				+ $"<script>\nfunction eltevanLoginUnsuccessful() {{ location.href = {JsonSerializer.Serialize(notFound)}; }}\n</script>");
		}

		static object Forgot(Call c)
		{
			var email = c.Q.GetValueOrDefault("Email");
			if (Posted(c) && !string.IsNullOrWhiteSpace(email))
			{
				var u = c.S.FindEmail(email);
				if (u != null)
					u.ResetRequested = DateTime.Now.ToString("o");
				return Page("Password reset", $"<p>If an account exists for {E(email)}, a link to reset its password is on its way.</p>\n<p>{Link("Back to sign in", "Close", "")}</p>");
			}
			return Page("Forgot password", $"<h1>Forgot your password?</h1>\n<form method=\"post\" action=\"{Action(c)}\">\n"
				+ $"<label>E-mail <input type=\"email\" name=\"Email\" value=\"{E(email)}\"></label>\n<button type=\"submit\">Send reset link</button>\n</form>\n<p>{Link("Cancel", "Close", "")}</p>");
		}

		static object EventDetails(Call c)
		{
			var e = c.S.Events.FirstOrDefault(x => x.S("ID") == c.Q.GetValueOrDefault("eventID"));
			if (e == null)
				return Page("Event", "<p>This event could not be found.</p>");
			var places = string.Concat((e["Locations"]?.AsArray() ?? new System.Text.Json.Nodes.JsonArray()).Select(a => $"<li>{E(a.S("Name"))}, {E(a.S("Line1"))}, {E(a.S("City"))}</li>\n"));
			var more = e.S("EventURL") == null ? "" : $"<p>{Link("More information", "HandleClick", e.S("EventURL"))}</p>\n";
			return Page(e.S("Name"), $"<h1>{E(e.S("Name"))}</h1>\n<p>{e.Date("Start"):dddd d MMMM yyyy HH:mm} – {e.Date("End"):HH:mm}</p>\n<p>{E(e.S("Description"))}</p>\n<ul>\n{places}</ul>\n{more}"
				+ $"<script>\nfunction updateNativeHeight() {{ {Native("CalculatedHeight", "480")} }}\n</script>");
		}

		// Opening a message marks it read for the member whose access token the link carries.
		static object MessageDetails(Call c)
		{
			var id = c.Q.GetValueOrDefault("messageID");
			var u = UserFromQuery(c);
			var m = (u?.Inbox ?? c.S.Users.SelectMany(x => x.Inbox)).FirstOrDefault(x => x.S("ID") == id);
			if (m == null)
				return Page("Message", "<p>This message could not be found.</p>");
			if (u != null && m["DateRead"] == null)
				m["DateRead"] = DateTime.Now;
			var link = m.S("MessageURL") == null ? "" : $"\n<p><a href=\"{E(m.S("MessageURL"))}\">Read more</a></p>";
			return Page(m.S("Title"), $"<h1>{E(m.S("Title"))}</h1>\n<p>{m.Date("MessageDate"):d MMMM yyyy}</p>\n<p>{E(m.S("Content"))}</p>{link}");
		}

		static object Feedback(Call c)
		{
			var u = UserFromQuery(c);
			var text = c.Q.GetValueOrDefault("Message");
			if (Posted(c) && !string.IsNullOrWhiteSpace(text))
			{
				c.S.Feedback.Add((c.Q.GetValueOrDefault("Email") ?? u?.Email, text, DateTime.Now));
				return Page("Thank you", "<p>Thank you for your feedback.</p>");
			}
			return Page("Feedback", $"<h1>Feedback</h1>\n<form method=\"post\" action=\"{Action(c)}\">\n"
				+ $"<label>E-mail <input type=\"email\" name=\"Email\" value=\"{E(u?.Email)}\"></label>\n<label>Message <textarea name=\"Message\"></textarea></label>\n"
				+ "<button type=\"submit\">Send</button>\n</form>");
		}
	}
}
