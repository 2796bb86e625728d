// Stand-ins for Xamarin.Auth (droid) and the Facebook C# SDK. An OAuth2Authenticator is a web authenticator: GetUI
// answers an ACTION_VIEW intent for its authorize URL (the device's browser), and the host hands it the address the
// browser reaches under its redirect URL (OnPageLoading), whose values end the sign-in. Requests go over HTTP to the
// sign-in stand-in: the providers' own addresses keep their path and query and go to Providers.Address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Newtonsoft.Json;

namespace Xamarin.Auth
{
	public class Account
	{
		public Account() : this("", null)
		{
		}

		public Account(string username, IDictionary<string, string> properties)
		{
			Username = username;
			Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
		}

		public string Username { get; set; }
		public Dictionary<string, string> Properties { get; }
	}

	public class AccountStore
	{
		public static AccountStore Create(Context context) => new AccountStore();
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs(Account account) { Account = account; }

		public bool IsAuthenticated => Account != null;
		public Account Account { get; }
	}

	public class AuthenticatorErrorEventArgs : EventArgs
	{
		public AuthenticatorErrorEventArgs(string message) { Message = message; }

		public string Message { get; }
	}

	/// <summary>An authenticator whose UI is a web page in the device's browser. Those whose UI is open wait for
	/// the host to hand them the addresses that page reaches (Waiting, OnPageLoading).</summary>
	public abstract class WebAuthenticator
	{
		static readonly List<WebAuthenticator> open = new List<WebAuthenticator>();

		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
		public event EventHandler<AuthenticatorErrorEventArgs> Error;

		protected abstract Uri InitialUrl { get; }

		/// <summary>Whether the address ends this authenticator's page (it is under its redirect URL).</summary>
		protected abstract bool Ends(Uri url);

		public Intent GetUI(Context context)
		{
			lock (open)
				open.Add(this);
			return new Intent(Intent.ActionView, Android.Net.Uri.Parse(InitialUrl.AbsoluteUri));
		}

		/// <summary>The last authenticator with its UI open that the address ends, or null.</summary>
		public static WebAuthenticator Waiting(Uri url)
		{
			lock (open)
				return open.LastOrDefault(a => a.Ends(url));
		}

		/// <summary>The browser reaches the address.</summary>
		public abstract void OnPageLoading(Uri url);

		protected void OnSucceeded(Account account)
		{
			Close();
			Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
		}

		protected void OnError(string message)
		{
			Close();
			Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
		}

		void Close()
		{
			lock (open)
				open.Remove(this);
		}
	}

	/// <summary>The implicit flow (response_type=token): the redirect's fragment (or query) holds the access_token.</summary>
	public class OAuth2Authenticator : WebAuthenticator
	{
		readonly string clientId, scope;
		readonly Uri authorizeUrl, redirectUrl;

		public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
		{
			this.clientId = clientId;
			this.scope = scope;
			this.authorizeUrl = authorizeUrl;
			this.redirectUrl = redirectUrl;
		}

		public bool ShowUIErrors { get; set; } = true;

		protected override Uri InitialUrl => new Uri(authorizeUrl + (authorizeUrl.Query.Length > 0 ? "&" : "?") + "client_id=" + Uri.EscapeDataString(clientId)
			+ "&redirect_uri=" + Uri.EscapeDataString(redirectUrl.AbsoluteUri) + "&response_type=token&scope=" + Uri.EscapeDataString(scope ?? ""));

		protected override bool Ends(Uri url) => url.GetLeftPart(UriPartial.Path).StartsWith(redirectUrl.GetLeftPart(UriPartial.Path), StringComparison.OrdinalIgnoreCase);

		public override void OnPageLoading(Uri url)
		{
			if (!Ends(url))
				return;
			var values = new Dictionary<string, string>();
			foreach (var pair in (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
				values[Uri.UnescapeDataString(pair[0])] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : "";
			if (values.TryGetValue("error", out var error))
				OnError(values.TryGetValue("error_description", out var description) ? description : error);
			else
				OnSucceeded(new Account("", values));
		}
	}

	/// <summary>The sign-in stand-in's address ($ELTEVAN_SIGNIN_ADDRESS, by default the stand-in server's): the
	/// providers' addresses go there with their path and query.</summary>
	static class Providers
	{
		public static readonly Uri Address = new Uri(Environment.GetEnvironmentVariable("ELTEVAN_SIGNIN_ADDRESS") ?? "http://127.0.0.1:5080/");

		public static Uri To(Uri url) => new UriBuilder(url) { Scheme = Address.Scheme, Host = Address.Host, Port = Address.Port }.Uri;
	}

	public class Response
	{
		readonly string text;

		internal Response(HttpStatusCode statusCode, string text)
		{
			StatusCode = statusCode;
			this.text = text;
		}

		public HttpStatusCode StatusCode { get; }

		public string GetResponseText() => text;
	}

	/// <summary>An HTTP request signed with the account's access_token (added as a parameter, as OAuth2Request does).</summary>
	public class OAuth2Request
	{
		static readonly HttpClient http = new HttpClient();
		readonly string method;
		readonly Uri url;
		readonly Dictionary<string, string> parameters;

		public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
		{
			this.method = method;
			this.url = url;
			this.parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
			if (account != null && account.Properties.TryGetValue("access_token", out var token))
				this.parameters["access_token"] = token;
		}

		public async Task<Response> GetResponseAsync()
		{
			var query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
			HttpResponseMessage reply;
			if (method == "GET")
				reply = await http.GetAsync(Providers.To(query.Length == 0 ? url : new Uri(url + (url.Query.Length > 0 ? "&" : "?") + query)));
			else
				reply = await http.SendAsync(new HttpRequestMessage(new HttpMethod(method), Providers.To(url)) { Content = new FormUrlEncodedContent(parameters) });
			return new Response(reply.StatusCode, await reply.Content.ReadAsStringAsync());
		}
	}
}

namespace Facebook
{
	/// <summary>Graph API calls over HTTP.</summary>
	public class FacebookClient
	{
		static readonly HttpClient http = new HttpClient();
		readonly string accessToken;

		public FacebookClient(string accessToken) { this.accessToken = accessToken; }

		const string GraphUrl = "https://graph.facebook.com";

		/// <summary>GETs the path and answers its JSON object as an IDictionary&lt;string, object&gt;.</summary>
		public async Task<object> GetTaskAsync(string path)
		{
			var url = GraphUrl.TrimEnd('/') + "/" + path.TrimStart('/') + (path.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(accessToken ?? "");
			var reply = await http.GetAsync(Xamarin.Auth.Providers.To(new Uri(url)));
			reply.EnsureSuccessStatusCode();
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(await reply.Content.ReadAsStringAsync());
		}
	}
}
