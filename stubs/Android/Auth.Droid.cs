// Stand-ins for Xamarin.Auth (droid) and the Facebook C# SDK. GetUI answers an ACTION_VIEW intent for the OAuth2
// authorize URL. Requests go over HTTP.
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

	public class OAuth2Authenticator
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

		public Uri AuthorizeUrl => new Uri(authorizeUrl + (authorizeUrl.Query.Length > 0 ? "&" : "?") + "client_id=" + Uri.EscapeDataString(clientId)
			+ "&redirect_uri=" + Uri.EscapeDataString(redirectUrl.AbsoluteUri) + "&response_type=token&scope=" + Uri.EscapeDataString(scope ?? ""));

		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
		public event EventHandler<AuthenticatorErrorEventArgs> Error;

		public Intent GetUI(Context context) => new Intent(Intent.ActionView, Android.Net.Uri.Parse(AuthorizeUrl.AbsoluteUri));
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
				reply = await http.GetAsync(query.Length == 0 ? url : new Uri(url + (url.Query.Length > 0 ? "&" : "?") + query));
			else
				reply = await http.SendAsync(new HttpRequestMessage(new HttpMethod(method), url) { Content = new FormUrlEncodedContent(parameters) });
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
			var reply = await http.GetAsync(url);
			reply.EnsureSuccessStatusCode();
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(await reply.Content.ReadAsStringAsync());
		}
	}
}
