// Stand-in for the sign-in services the app uses, Google's and Facebook's, which cannot be had here: their side of
// the OAuth flows the app runs, for whatever identity the user types in. The authorize pages (GoogleAuthUrl,
// FacebookAuthUrl of AppStrings.json) ask for the e-mail address and name and redirect to the caller's redirect_uri
// with a code (response_type=code) or an access token in the fragment (response_type=token); Google's token endpoint
// (GoogleTokenUrl) trades the code for tokens; the profiles answer at the providers' own paths (Google's
// /plus/v1/people/me, Facebook's Graph /me) for the identity the token stands for. An identity's id comes from its
// e-mail address; the e-mail may be left out, as a person may keep it from the app, and then no profile carries one.
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ElteVan.Stubs.Server
{
	static class SignIn
	{
		record Identity(string Provider, string Email, string Name)
		{
			// A decimal id, as the providers give, the same for the e-mail address each time; a new one for each identity without one.
			public string ID { get; } = BitConverter.ToUInt64(Email == "" ? RandomNumberGenerator.GetBytes(8) : SHA256.HashData(Encoding.UTF8.GetBytes(Provider + "|" + Email.ToLowerInvariant()))).ToString();
			public string First => Name.Split(' ', 2)[0];
			public string Last => Name.Split(' ', 2).ElementAtOrDefault(1) ?? "";
		}

		// Codes (with the redirect_uri they were given for) and tokens → identity.
		static readonly Dictionary<string, (Identity Who, string Redirect)> Codes = new Dictionary<string, (Identity, string)>();
		static readonly Dictionary<string, Identity> Tokens = new Dictionary<string, Identity>();
		const int ExpiresIn = 3600;

		public static void Map(WebApplication app)
		{
			foreach (var (provider, key) in new[] { ("Google", "GoogleAuthUrl"), ("Facebook", "FacebookAuthUrl") })
				app.MapMethods(new Uri(State.Strings[key]).AbsolutePath, new[] { "GET", "POST" }, h => Authorize(h, provider));
			app.MapPost(new Uri(State.Strings["GoogleTokenUrl"]).AbsolutePath, GoogleToken);
			app.MapGet("/plus/v1/people/me", h => Profile(h, "Google", who =>
			{
				var person = new Dictionary<string, object> { ["kind"] = "plus#person", ["id"] = who.ID, ["displayName"] = who.Name, ["name"] = new { givenName = who.First, familyName = who.Last } };
				if (who.Email != "")
					person["emails"] = new[] { new { value = who.Email, type = "account" } };
				return person;
			}));
			app.MapGet("/me", h => Profile(h, "Facebook", who =>
			{
				var all = new Dictionary<string, string> { ["id"] = who.ID, ["name"] = who.Name, ["first_name"] = who.First, ["last_name"] = who.Last };
				if (who.Email != "")
					all["email"] = who.Email;
				var fields = ((string)h.Request.Query["fields"] ?? "id").Split(',', StringSplitOptions.TrimEntries);
				return all.Where(f => fields.Contains(f.Key)).ToDictionary(f => f.Key, f => f.Value);
			}));
		}

		static string Issue(Identity who)
		{
			var token = State.NewToken();
			lock (Tokens)
				Tokens[token] = who;
			return token;
		}

		static async Task Authorize(HttpContext h, string provider)
		{
			var q = h.Request.Query;
			string redirect = q["redirect_uri"], type = q["response_type"], email = null, name = null, error = null;
			if (string.IsNullOrEmpty(redirect) || (type != "code" && type != "token"))
			{
				h.Response.StatusCode = 400;
				await h.Response.WriteAsync("redirect_uri and response_type (code or token) are required.");
				return;
			}
			if (h.Request.HasFormContentType)
			{
				var form = await h.Request.ReadFormAsync();
				email = ((string)form["Email"])?.Trim() ?? "";
				name = ((string)form["Name"])?.Trim();
				if (email != "" && !email.Contains('@'))
					error = "Enter your e-mail address.";
				else if (string.IsNullOrEmpty(name))
					error = "Enter your name.";
				else
				{
					var who = new Identity(provider, email, name);
					var state = string.IsNullOrEmpty(q["state"]) ? "" : "&state=" + Uri.EscapeDataString(q["state"]);
					if (type == "code")
					{
						var code = State.NewToken();
						lock (Codes)
							Codes[code] = (who, redirect);
						h.Response.Redirect(redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code + state);
					}
					else
						h.Response.Redirect(redirect + "#access_token=" + Issue(who) + "&token_type=bearer&expires_in=" + ExpiresIn + state);
					return;
				}
			}
			h.Response.ContentType = "text/html; charset=utf-8";
			await h.Response.WriteAsync(Pages.Page("Sign in with " + provider, $"<h1>Sign in with {provider}</h1>\n" + (error == null ? "" : $"<p class=\"error\">{Pages.E(error)}</p>\n")
				+ $"<form method=\"post\" action=\"{Pages.E(h.Request.Path + h.Request.QueryString)}\">\n<label>E-mail <input type=\"email\" name=\"Email\" value=\"{Pages.E(email)}\"></label>\n"
				+ $"<label>Name <input type=\"text\" name=\"Name\" value=\"{Pages.E(name)}\"></label>\n<button type=\"submit\">Sign in</button>\n</form>"));
		}

		static async Task GoogleToken(HttpContext h)
		{
			var form = await h.Request.ReadFormAsync();
			(Identity Who, string Redirect) given;
			lock (Codes)
				if (Codes.Remove((string)form["code"] ?? "", out given) && given.Redirect != form["redirect_uri"])
					given = default;
			if (given.Who == null)
			{
				h.Response.StatusCode = 400;
				await h.Response.WriteAsJsonAsync(new { error = "invalid_grant" });
				return;
			}
			await h.Response.WriteAsJsonAsync(new { access_token = Issue(given.Who), id_token = Issue(given.Who), expires_in = ExpiresIn, token_type = "Bearer" });
		}

		static async Task Profile(HttpContext h, string provider, Func<Identity, object> profile)
		{
			var token = (string)h.Request.Query["access_token"] ?? ((string)h.Request.Headers.Authorization)?.Replace("Bearer ", "");
			Identity who;
			lock (Tokens)
				Tokens.TryGetValue(token ?? "", out who);
			if (who == null || who.Provider != provider)
			{
				h.Response.StatusCode = 401;
				await h.Response.WriteAsJsonAsync(new { error = new { message = "Invalid access token.", code = 190 } });
				return;
			}
			await h.Response.WriteAsJsonAsync(profile(who), Api.Json);
		}
	}
}
