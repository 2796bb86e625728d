// Stand-in for the loyalty back end that the app calls, which cannot be had here. An ASP.NET Core
// minimal API on the BaseAddress that ElteVan/Resources/AppStrings.json names, serving every
// Endpoint* path of that file (POST, JSON in PascalCase as the app's Newtonsoft reader expects) and
// the web pages the app opens (Pages.cs). State lives in memory (State.cs), seeded from data.json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ElteVan.Stubs.Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var app = ServerHost.Start(null, args);
			Console.WriteLine("ElteVan stand-in server listening on " + string.Join(", ", app.Urls) + " (Ctrl+C stops it)");
			app.WaitForShutdown();
		}
	}

	/// <summary>Starts the stand-in server in this process; Start returns once it listens. Stop it with StopAsync/DisposeAsync.</summary>
	public static class ServerHost
	{
		/// <summary>The state of the server started last, for a host that wants to look at it.</summary>
		public static State State { get; private set; }

		public static WebApplication Start(string url = null, string[] args = null)
		{
			var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args ?? Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			url = (url ?? builder.Configuration["urls"] ?? State.Strings["BaseAddress"]).Split(';')[0].TrimEnd('/');
			var app = builder.Build();
			app.Urls.Clear();
			app.Urls.Add(url);
			State = new State(url);
			Api.Map(app, State);
			SignIn.Map(app);
			app.Start();
			return app;
		}
	}

	class HttpError : Exception
	{
		public readonly int Status;
		public HttpError(int status, string message) : base(message) { Status = status; }
	}

	/// <summary>One request: its JSON body (or form and query for pages) and the state.</summary>
	class Call
	{
		public State S;
		public JsonObject B;
		public HttpContext H;
		public Dictionary<string, string> Q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public User UserOrNull()
		{
			var token = B.S("AccessToken");
			if (string.IsNullOrEmpty(token))
				return null;
			var u = S.ByToken(token);
			var id = B.S("UserID");
			if (u == null || (!string.IsNullOrEmpty(id) && !string.Equals(id, u.ID, StringComparison.OrdinalIgnoreCase)))
				throw new HttpError(401, "The access token is not valid.");
			return u;
		}

		public User Auth() => UserOrNull() ?? throw new HttpError(401, "An access token is required.");

		public User Staff(uint bits)
		{
			var u = Auth();
			if ((u.AccessLevel & bits) == 0)
				throw new HttpError(403, "This account has no permission for this action.");
			return u;
		}
	}

	static class Api
	{
		public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, DictionaryKeyPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static object Fail(int code, string message) => new { Successful = false, ErrorCode = code, ErrorMessage = message };

		static object Ok() => new { Successful = true };

		public static string Path(string setting) => "/" + setting.Split('?', '#')[0].TrimStart('/');

		public static void Map(WebApplication app, State s)
		{
			foreach (var e in Endpoints.Where(e => State.Strings.ContainsKey(e.Key)))
				app.MapPost(Path(State.Strings[e.Key]), h => Run(h, s, e.Value, null));
			// The app appends the business ID straight to this setting and GETs it.
			if (State.Strings.TryGetValue("EndpointGetEmptyUserAccount", out var empty))
				app.MapGet(Path(empty) + "{businessID}", h => Run(h, s, c => EmptyAccount(c, (string)h.Request.RouteValues["businessID"]), null));
			foreach (var p in Pages.All.Where(p => State.Strings.ContainsKey(p.Key)))
			{
				var path = Path(State.Strings[p.Key]);
				// The app appends "&id=..." straight to some page settings, so the path may carry a tail.
				app.MapMethods(path, new[] { "GET", "POST" }, h => Run(h, s, p.Value, path));
				app.MapMethods(path + "{tail}", new[] { "GET", "POST" }, h => Run(h, s, p.Value, path));
			}
		}

		static async Task Run(HttpContext h, State s, Func<Call, object> handler, string pagePath)
		{
			var c = new Call { S = s, H = h, B = new JsonObject() };
			object reply;
			string text;
			try
			{
				if (pagePath != null)
				{
					foreach (var q in h.Request.Query)
						c.Q[q.Key] = q.Value;
					foreach (var pair in Uri.UnescapeDataString(h.Request.Path.Value.Substring(pagePath.Length)).Split('&', '?').Select(x => x.Split('=', 2)).Where(x => x.Length == 2))
						c.Q[pair[0]] = pair[1];
					if (h.Request.HasFormContentType)
						foreach (var f in await h.Request.ReadFormAsync())
							c.Q[f.Key] = f.Value;
				}
				else
				{
					var body = await new StreamReader(h.Request.Body).ReadToEndAsync();
					c.B = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject ?? throw new HttpError(400, "The body must be a JSON object.");
					var business = c.B.S("BusinessID");
					if (!string.IsNullOrEmpty(business) && !string.Equals(business, s.BusinessID, StringComparison.OrdinalIgnoreCase))
						throw new HttpError(404, "Unknown business " + business);
				}
				// Replies hold live state, so they are written out before another call can change it.
				lock (s)
				{
					reply = handler(c);
					text = reply as string ?? JsonSerializer.Serialize(reply, reply.GetType(), Json);
				}
			}
			catch (HttpError e)
			{
				h.Response.StatusCode = e.Status;
				await h.Response.WriteAsync(e.Message);
				return;
			}
			catch (JsonException e)
			{
				h.Response.StatusCode = 400;
				await h.Response.WriteAsync(e.Message);
				return;
			}
			h.Response.ContentType = reply is string ? "text/html; charset=utf-8" : "application/json; charset=utf-8";
			await h.Response.WriteAsync(text);
		}

		static readonly Dictionary<string, Func<Call, object>> Endpoints = new Dictionary<string, Func<Call, object>>
		{
			#region Accounts (UserAccountService)
			["EndpointCheckCredentials"] = c => new { Successful = true, UserID = c.Auth().ID },
			["EndpointGetUserAccount"] = c => { var u = c.Auth(); return new { Successful = true, UserID = u.ID, Account = Account(c.S, u) }; },
			["EndpointSignupEditV2"] = SignupEdit,
			["EndpointSignup"] = SignupEdit,
			["EndpointEditProfile"] = c => { c.Auth(); return SignupEdit(c); },
			["EndpointSocialSignupEditV2"] = SocialSignup,
			["EndpointSocialSignup"] = SocialSignup,
			["EndpointResendVerification"] = c =>
			{
				var u = c.Auth();
				return u.IsEmailVerified ? Fail(1, "Your e-mail address is already verified.") : new { Successful = true, UserID = u.ID };
			},
			["EndpointLinkSocialAccount"] = c =>
			{
				var u = c.Auth();
				var claim = c.B["Claim"] as JsonObject;
				var type = claim.I("Type");
				if (claim == null || type <= 0 || type >= State.ClaimTypes.Length || string.IsNullOrEmpty(claim.S("ClaimID")))
					return Fail(1, "A social account is required.");
				if (c.S.Users.Any(x => x != u && x.Claims.TryGetValue(State.ClaimTypes[type], out var other) && other.S("ClaimID") == claim.S("ClaimID")))
					return Fail(102, "This social account is linked to another member.");
				u.Claims[State.ClaimTypes[type]] = claim.Clone();
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointGetUserSettings"] = c =>
			{
				var u = c.Auth();
				return new
				{
					Successful = true, UserID = u.ID,
					NotificationSettings = u.Settings.ToDictionary(x => x.Key, x => x.Value.On),
					NotificationPreferences = u.Settings.ToDictionary(x => x.Key, x => new { notificationType = Array.IndexOf(State.NotificationTypes, x.Key), on = x.Value.On, userSet = x.Value.UserSet })
				};
			},
			["EndpointSaveUserSettings"] = c =>
			{
				var u = c.Auth();
				foreach (var x in c.B["NotificationSettings"] as JsonObject ?? new JsonObject())
					if (u.Settings.ContainsKey(x.Key))
						u.Settings[x.Key] = (c.B["NotificationSettings"].B(x.Key), true);
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointRegisterMobileDevice"] = c =>
			{
				var u = c.Auth();
				if (string.IsNullOrEmpty(c.B.S("MobileDeviceKey")))
					return Fail(1, "MobileDeviceKey is required.");
				c.S.Devices[c.B.S("MobileDeviceKey")] = u.ID;
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointUnregisterMobileDevice"] = c =>
			{
				var u = c.Auth();
				var key = c.B.S("MobileDeviceKey") ?? "";
				if (!c.S.Devices.TryGetValue(key, out var owner) || owner != u.ID)
					return Fail(106, "This device is not registered.");
				c.S.Devices.Remove(key);
				return Ok();
			},
			["EndpointRegisterAppInfo"] = c =>
			{
				var u = c.UserOrNull();
				var info = c.B.Clone();
				info.Remove("AccessToken");
				info.Remove("RefreshToken");
				info["UserID"] = u?.ID;
				c.S.AppInfo[c.B.S("RetailerAppDeviceID") ?? c.B.S("MobileDeviceKey") ?? ""] = info;
				return new { Successful = true, UserID = u?.ID };
			},
			#endregion

			#region Business (BusinessService)
			["EndpointGetBusinesses"] = c =>
			{
				var ids = c.B.List("BusinessIDs");
				var search = c.B.S("Search");
				var match = (ids.Count == 0 || ids.Contains(c.S.BusinessID, StringComparer.OrdinalIgnoreCase))
					&& (string.IsNullOrEmpty(search) || c.S.Business.S("Name").Contains(search, StringComparison.OrdinalIgnoreCase));
				var b = c.S.Business.Clone();
				b["BeaconConfig"]["BeaconUpdateDate"] = c.S.BeaconUpdateDate;
				var list = match ? new List<JsonObject> { b } : new List<JsonObject>();
				return new { Successful = true, TotalRecords = list.Count, Businesses = list.Page(c.B) };
			},
			["EndpointGetLocation"] = c =>
			{
				var l = c.S.Locations.FirstOrDefault(x => x.S("ID") == c.B.S("RetailerStoreID"));
				return l == null ? Fail(106, "Location not found.") : new { Successful = true, Location = c.S.Location(l, c.B.D("Latitude"), c.B.D("Longitude"), c.B.I("DistanceUOMSystem")) };
			},
			["EndpointNearestLocation"] = c => new
			{
				Successful = true, TotalLocations = c.S.Locations.Count, Location = c.S.Nearest(c.B.D("Latitude"), c.B.D("Longitude"), c.B.S("PostalCode"), c.B.I("DistanceUOMSystem"))
			},
			["EndpointGetRetailerLocationGroups"] = c => new { Successful = true, RetailerStoreGroups = c.S.Groups },
			["EndpointGetLocations"] = c =>
			{
				double? lat = c.B.D("Latitude"), lon = c.B.D("Longitude");
				var group = c.B.S("GroupID");
				var radius = c.B.D("Radius") ?? -1;
				var list = c.S.Locations
					.Where(l => group == null || l.List("GroupIDs").Contains(group, StringComparer.OrdinalIgnoreCase))
					.Where(l => radius <= 0 || !lat.HasValue || State.Distance(l["Address"], lat, lon, c.B.I("RadiusUOM")) <= radius)
					.OrderBy(l => State.Distance(l["Address"], lat, lon, 1) ?? 0);
				return new { Successful = true, Locations = list.Page(c.B).Select(l => c.S.Location(l, lat, lon, c.B.I("DistanceUOMSystem"))).ToList() };
			},
			["EndpointGetRewardStore"] = c =>
			{
				var user = c.S.Users.FirstOrDefault(u => u.ID == c.B.S("UserID"));
				var categories = c.B.List("CategoryIDs");
				var items = c.S.Items.Where(i => (categories.Count == 0 || categories.Contains(i.S("CategoryID")))
					&& (c.B.D("MinimumPrice") == null || i.I("Price") >= c.B.I("MinimumPrice")) && (c.B.D("MaximumPrice") == null || i.I("Price") <= c.B.I("MaximumPrice"))).ToList();
				var page = items.Page(c.B).Select(i => { var x = i.Clone(); x["IsRedeemable"] = user == null || i.I("Price") <= user.AvailablePoints; return x; }).ToList();
				return new { Successful = true, Categories = c.S.Categories, ItemTypes = c.S.ItemTypes, Items = page, TotalItems = items.Count };
			},
			["EndpointGetEvents"] = c =>
			{
				var list = Events(c).ToList();
				return new { Successful = true, Events = list.Page(c.B), TotalRecords = list.Count };
			},
			["EndpointGetEventSummaries"] = c =>
			{
				var days = new SortedDictionary<DateTime, Dictionary<string, (int Count, bool Points)>>();
				DateTime from = c.B.Date("Start") ?? DateTime.MinValue, to = c.B.Date("End") ?? DateTime.MaxValue;
				foreach (var e in Events(c))
					for (var d = e.Date("Start").Value.Date; d < e.Date("End").Value && d <= to; d = d.AddDays(1))
					{
						if (d < from.Date)
							continue;
						var counts = days.TryGetValue(d, out var x) ? x : days[d] = new Dictionary<string, (int, bool)>();
						var key = e.S("EventGrouping") ?? "Event";
						counts[key] = (counts.GetValueOrDefault(key).Count + 1, counts.GetValueOrDefault(key).Points || e.I("EventTypeCategory") == 1);
					}
				return new
				{
					Successful = true,
					DaySummaries = days.Select(d => new { Date = d.Key, EventTypeCounts = d.Value.ToDictionary(x => x.Key, x => new { Count = x.Value.Count, IsPointEarning = x.Value.Points }) }).ToList()
				};
			},
			["EndpointGetClosestBeacons"] = c =>
			{
				double lat = c.B.D("Latitude") ?? 0, lon = c.B.D("Longitude") ?? 0;
				var list = c.S.Beacons.OrderBy(b => State.Km(lat, lon, b.D("Latitude") ?? 0, b.D("Longitude") ?? 0)).Take(c.B.I("HowMany") > 0 ? c.B.I("HowMany") : int.MaxValue);
				return new { Successful = true, Beacons = list.Select(c.S.BeaconDto).ToList() };
			},
			["EndpointGetMedia"] = c =>
			{
				var search = c.B.S("Search");
				var media = c.S.Business["Media"].AsArray().Select(m => m.AsObject()).Where(m => string.IsNullOrEmpty(search) || m.S("Name").Contains(search, StringComparison.OrdinalIgnoreCase));
				return new { Successful = true, Media = media.Page(c.B).ToList() };
			},
			["EndpointGetWaysToEarn"] = c => new { Successful = true, WaysToEarn = c.S.WaysToEarn },
			#endregion

			#region Member (ProgramMemberActivityService)
			["EndpointGetOverview"] = c =>
			{
				var u = c.Auth();
				c.S.Expire(u);
				var unread = u.Inbox.Where(m => m["DateRead"] == null).OrderByDescending(m => m.Date("MessageDate")).ToList();
				return new
				{
					Successful = true, UserID = u.ID,
					Overview = new
					{
						UserID = u.ID, BusinessID = c.S.BusinessID, ProgramID = c.S.ProgramID, Username = u.Name(), UserImageURL = (string)null,
						u.TotalPoints, u.AvailablePoints, TotalRewards = u.Rewards.Count, UnreadMessages = unread.Count, FeaturedMessage = unread.FirstOrDefault()?.S("Title"),
						ClosestLocation = c.S.Nearest(c.B.D("UserLatitude"), c.B.D("UserLongitude"), u.Profile.GetValueOrDefault("PostalCode"), c.B.I("DistanceUOMSystem")),
						NextEvent = c.S.Events.FirstOrDefault(e => e.Date("End") > DateTime.Now)
					},
					Rewards = Array.Empty<object>()
				};
			},
			["EndpointGetMemberActivity"] = c =>
			{
				var u = c.Auth();
				var list = c.B.I("SortDirection") == 1 ? u.Activities.OrderByDescending(a => a.Date("Timestamp")) : u.Activities.OrderBy(a => a.Date("Timestamp"));
				return new { Successful = true, UserID = u.ID, Activities = list.Page(c.B).ToList(), TotalRecords = u.Activities.Count };
			},
			["EndpointGetPoints"] = GetPoints,
			["EndpointMyRewards"] = c =>
			{
				var u = c.Auth();
				c.S.Expire(u);
				return new { Successful = true, UserID = u.ID, Rewards = u.Rewards.Page(c.B).ToList(), ItemTypes = c.S.ItemTypes, TotalRecords = u.Rewards.Count, u.TotalPoints, u.AvailablePoints };
			},
			["EndpointPurchaseReward"] = Purchase,
			["EndpointClaimReward"] = c =>
			{
				var u = c.Auth();
				c.S.Expire(u);
				var r = u.Rewards.FirstOrDefault(x => x.S("ID") == c.B.S("RewardID"));
				if (r == null)
					return Fail(106, "This reward is not among your rewards, or it was already claimed.");
				r["Code"] = Convert.ToHexString(Guid.NewGuid().ToByteArray(), 0, 4);
				r["Status"] = "Claimed";
				r["ServerDateTime"] = DateTime.Now;
				r["CodeExpirationDate"] = DateTime.Now.AddMinutes(15);
				u.Rewards.Remove(r);
				u.History.Insert(0, State.HistoryRow(r, true));
				return new { Successful = true, UserID = u.ID, Reward = r, PointsRemaining = u.AvailablePoints };
			},
			["EndpointRewardHistory"] = c =>
			{
				var u = c.Auth();
				c.S.Expire(u);
				return new { Successful = true, UserID = u.ID, RewardHistory = u.History.Page(c.B).ToList(), TotalRows = u.History.Count };
			},
			["EndpointGetMessages"] = c =>
			{
				var u = c.Auth();
				var filter = c.B.I("Filter");
				// MessageFilter flags: 1 Unread, 2 News, 4 Notifications, 8 System; MessageType: 0 System, 1 Notification, 2 News.
				var types = new[] { (8, 0), (4, 1), (2, 2) }.Where(t => (filter & t.Item1) != 0).Select(t => t.Item2).ToList();
				var list = u.Inbox.Where(m => ((filter & 1) == 0 || m["DateRead"] == null) && (types.Count == 0 || types.Contains(m.I("MessageType"))));
				list = c.B.B("MostRecent") ? list.OrderByDescending(m => m.Date("MessageDate")) : list.OrderBy(m => m.Date("MessageDate"));
				return new { Successful = true, UserID = u.ID, Messages = list.Page(c.B).ToList(), TotalRecords = list.Count(), UnreadRecords = u.Inbox.Count(m => m["DateRead"] == null) };
			},
			["EndpointReadMessages"] = c =>
			{
				var u = c.Auth();
				foreach (var m in u.Inbox.Where(m => c.B.List("MessageIDs").Contains(m.S("ID")) && m["DateRead"] == null))
					m["DateRead"] = DateTime.Now;
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointDeleteMessages"] = c =>
			{
				var u = c.Auth();
				var ids = c.B.List("MessageIDs");
				if (u.Inbox.RemoveAll(m => ids.Contains(m.S("ID"))) == 0)
					return Fail(106, "No such message.");
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointCheckin"] = CheckInOut,
			["EndpointGetLeaderboard"] = c =>
			{
				var u = c.Auth();
				var since = c.B.Date("StartDate");
				long points(User x) => since == null ? x.TotalPoints : x.Activities.Where(a => a.Date("Timestamp") >= since && a.I("Points") > 0).Sum(a => a.I("Points"));
				var board = c.S.Users.Where(x => x.AccessLevel == 0).OrderByDescending(points).ThenBy(x => x.UserSince)
					.Select(x => new { UserName = x.Name(), MemberSince = x.UserSince, TotalPoints = points(x), IsCurrentUser = x == u });
				return new { Successful = true, UserID = u.ID, CurrentUserTotalPoints = points(u), CurrentUserMemberSince = u.UserSince, LeaderBoardUsers = board.Page(c.B).ToList() };
			},
			#endregion

			#region Beacon admin (ProgramAdminService)
			["EndpointBeaconSearch"] = c =>
			{
				var u = c.Staff(128 | 256);
				var q = c.B["Search"] as JsonObject ?? new JsonObject();
				var list = c.S.Beacons.Where(b => (q.S("BeaconID") == null || b.S("ID") == q.S("BeaconID"))
					&& (string.IsNullOrWhiteSpace(q.S("ProximityGuid")) || string.Equals(b.S("ProximityGuid"), q.S("ProximityGuid").Trim(), StringComparison.OrdinalIgnoreCase))
					&& (q.D("Major") == null || b.I("Major") == q.I("Major")) && (q.D("Minor") == null || b.I("Minor") == q.I("Minor"))
					&& (string.IsNullOrWhiteSpace(q.S("NameSearch")) || (b.S("Name") ?? "").Contains(q.S("NameSearch").Trim(), StringComparison.OrdinalIgnoreCase))
					&& (q.D("Latitude") == null || q.D("Longitude") == null || q.D("Radius") == null
						|| State.Km(q.D("Latitude").Value, q.D("Longitude").Value, b.D("Latitude") ?? 0, b.D("Longitude") ?? 0) <= q.D("Radius")));
				return new { Successful = true, UserID = u.ID, Beacons = list.Page(c.B).Select(c.S.BeaconDto).ToList() };
			},
			["EndpointBeaconSetLocation"] = c =>
			{
				var u = c.Staff(128 | 256);
				var b = c.S.Beacons.FirstOrDefault(x => x.S("ID") == c.B.S("BeaconID"));
				if (b == null)
					return Fail(106, "Beacon not found.");
				if (!string.IsNullOrWhiteSpace(c.B.S("LocationName")))
					b["Name"] = c.B.S("LocationName");
				b["Latitude"] = c.B.D("Latitude") ?? 0;
				b["Longitude"] = c.B.D("Longitude") ?? 0;
				c.S.BeaconUpdateDate = DateTime.Now;
				return new { Successful = true, UserID = u.ID };
			},
			["EndpointBeaconSetMessage"] = c =>
			{
				var u = c.Staff(256);
				var b = c.S.Beacons.FirstOrDefault(x => x.S("ID") == c.B.S("BeaconID"));
				if (b == null)
					return Fail(106, "Beacon not found.");
				b["Message"] = c.B.S("Message");
				c.S.BeaconUpdateDate = DateTime.Now;
				return new { Successful = true, UserID = u.ID };
			},
			#endregion
		};

		#region Accounts

		// UserAccount as the app reads it: every profile field carries its definition.
		public static object Account(State s, User u, Dictionary<string, List<string>> errors = null)
		{
			errors ??= Validate(s, u.Email, null, null, false, u.IsAuthClaimOnly, u.Profile);
			return new
			{
				u.ID, u.Email, Password = (string)null, ConfirmPassword = (string)null, ImageURI = (string)null, u.LastLogin, UserSince = u.ID == null ? null : (DateTime?)u.UserSince,
				u.IsAuthClaimOnly, u.IsEmailVerified, IsDeveloperUser = false, PasswordComplexityMessage = PasswordRule, Claims = u.Claims,
				Profile = new { fields = s.ProfileFields.Select(d => new { AttributeName = d.S("AttributeName"), Value = u.Profile.GetValueOrDefault(d.S("AttributeName")), Definition = d }).ToList() },
				RawUserData = (string)null, IsValid = errors.Count == 0, ValidationErrors = errors
			};
		}

		const string PasswordRule = "Passwords need at least 6 characters.";

		static Dictionary<string, List<string>> Validate(State s, string email, string password, string confirm, bool isNew, bool claimOnly, Dictionary<string, string> profile)
		{
			var errors = new Dictionary<string, List<string>>();
			void add(string key, string message) => (errors.TryGetValue(key, out var l) ? l : errors[key] = new List<string>()).Add(message);
			if (string.IsNullOrWhiteSpace(email))
				add("Email", "Email is required");
			else if (!email.Contains('@'))
				add("Email", "Enter a valid e-mail address");
			if ((isNew && !claimOnly && string.IsNullOrEmpty(password)) || (!string.IsNullOrEmpty(password) && password.Length < 6))
				add("Password", PasswordRule);
			if (!string.IsNullOrEmpty(password) && confirm != null && password != confirm)
				add("ConfirmPassword", "Passwords must match");
			foreach (var d in s.ProfileFields)
			{
				var name = d.S("AttributeName");
				var value = profile.GetValueOrDefault(name);
				if (string.IsNullOrWhiteSpace(value))
				{
					if (d.B("IsRequired"))
						add("Profile." + name, d.S("IsRequiredErrorMessage"));
				}
				else if (d.I("FieldType") == 0 && d.S("Regex") != null && !System.Text.RegularExpressions.Regex.IsMatch(value, d.S("Regex")))
					add("Profile." + name, d.S("RegexErrorMessage"));
				else if (d.I("FieldType") == 2 && d["Pairs"]?[value] == null)
					add("Profile." + name, d.S("InvalidValueErrorMessage"));
			}
			return errors;
		}

		// The app sends the profile as RawUserData, the JSON of {attribute: value}; Profile may hold more.
		static Dictionary<string, string> ReadProfile(JsonObject account)
		{
			var profile = new Dictionary<string, string>();
			try
			{
				if (JsonNode.Parse(account.S("RawUserData") ?? "{}") is JsonObject raw)
					foreach (var x in raw)
						profile[x.Key] = x.Value?.S();
			}
			catch (JsonException)
			{
			}
			foreach (var x in account["Profile"] as JsonObject ?? new JsonObject())
				profile[x.Key] = x.Value?.S();
			return profile;
		}

		// Creates the member when the call has no token, otherwise updates the token's member.
		// Another member's e-mail is refused: 101 when that member has a password, 102 when it signs in only through a provider.
		static object SignupEdit(Call c)
		{
			var a = c.B["Account"] as JsonObject ?? new JsonObject();
			var u = c.UserOrNull();
			var email = a.S("Email")?.Trim();
			var other = c.S.FindEmail(email);
			if (other != null && other != u)
				return new { Successful = false, ErrorCode = other.Password != null ? 101 : 102, ErrorMessage = "An account with this e-mail address already exists.", AcceptedAuthenticationProviders = other.Providers() };
			var profile = u == null ? new Dictionary<string, string>() : new Dictionary<string, string>(u.Profile);
			foreach (var x in ReadProfile(a))
				profile[x.Key] = x.Value;
			var errors = Validate(c.S, email, a.S("Password"), a.S("ConfirmPassword"), u == null, u?.IsAuthClaimOnly ?? false, profile);
			if (errors.ContainsKey("Email") || errors.ContainsKey("Password") || errors.ContainsKey("ConfirmPassword"))
			{
				var draft = new User { ID = u?.ID, Email = email, Profile = profile, IsAuthClaimOnly = u?.IsAuthClaimOnly ?? false };
				return new { Successful = true, Account = Account(c.S, draft, errors) };
			}
			var isNew = u == null;
			u ??= c.S.AddUser(email, a.S("Password"));
			if (!string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase))
				u.IsEmailVerified = false;
			u.Email = email;
			if (!string.IsNullOrEmpty(a.S("Password")))
			{
				u.Password = a.S("Password");
				u.IsAuthClaimOnly = false;
			}
			u.Profile = profile;
			foreach (var claim in a["Claims"] as JsonObject ?? new JsonObject())
				if (claim.Value is JsonObject cl && Array.IndexOf(State.ClaimTypes, claim.Key) > 0)
					u.Claims[claim.Key] = cl.Clone();
			var tokens = isNew ? c.S.Issue(u) : default;
			return new { Successful = true, UserID = u.ID, WasAuthReissued = isNew, AccessToken = tokens.Access, RefreshToken = tokens.Refresh, Account = Account(c.S, u, errors) };
		}

		// Finds the member by the social claim or creates one; the claim's e-mail may not belong to another member.
		static object SocialSignup(Call c)
		{
			var a = c.B["Account"] as JsonObject ?? new JsonObject();
			var claim = (a["Claims"] as JsonObject)?.FirstOrDefault(x => x.Value is JsonObject && Array.IndexOf(State.ClaimTypes, x.Key) > 0);
			if (claim?.Value == null || string.IsNullOrEmpty(claim.Value.Value.S("ClaimID")))
				return Fail(1, "A social account is required.");
			var (type, cl) = (claim.Value.Key, claim.Value.Value.AsObject());
			var u = c.S.Users.FirstOrDefault(x => x.Claims.TryGetValue(type, out var o) && o.S("ClaimID") == cl.S("ClaimID"));
			if (u == null)
			{
				JsonObject raw = null;
				try { raw = JsonNode.Parse(a.S("RawUserData") ?? "{}") as JsonObject; } catch (JsonException) { }
				var email = cl.S("UserEmail") ?? raw.S("email") ?? raw?["emails"]?[0].S("value");
				if (string.IsNullOrEmpty(email))
					return Fail(104, "Your " + type + " account did not share an e-mail address.");
				var existing = c.S.FindEmail(email);
				if (existing != null)
					return new
					{
						Successful = false, ErrorCode = existing.Password != null ? 100 : 102, ErrorMessage = "An account with this e-mail address already exists.",
						AcceptedAuthenticationProviders = existing.Providers()
					};
				u = c.S.AddUser(email, null);
				u.IsAuthClaimOnly = u.IsEmailVerified = true;
				u.Claims[type] = cl.Clone();
				u.Profile["firstname"] = raw.S("first_name") ?? raw.S("given_name") ?? raw?["name"]?.S("givenName");
				u.Profile["lastname"] = raw.S("last_name") ?? raw.S("family_name") ?? raw?["name"]?.S("familyName");
				foreach (var x in a["Profile"] as JsonObject ?? new JsonObject())
					u.Profile[x.Key] = x.Value?.S();
			}
			var t = c.S.Issue(u);
			return new { Successful = true, UserID = u.ID, WasAuthReissued = true, AccessToken = t.Access, RefreshToken = t.Refresh, Account = Account(c.S, u) };
		}

		static object EmptyAccount(Call c, string businessID)
		{
			if (!string.Equals(businessID?.Trim('/'), c.S.BusinessID, StringComparison.OrdinalIgnoreCase))
				throw new HttpError(404, "Unknown business " + businessID);
			return new { Successful = true, Account = Account(c.S, new User(), new Dictionary<string, List<string>>()) };
		}

		#endregion

		#region Points and rewards

		// CodeType 0 keyword (once per member), 1 scan (once in all); errors as the app's ScannerPage reads them.
		static object GetPoints(Call c)
		{
			var u = c.Auth();
			var code = c.B.S("Code")?.Trim();
			var type = c.B.I("CodeType");
			var rec = c.S.Codes.FirstOrDefault(x => string.Equals(x.S("Code"), code, StringComparison.OrdinalIgnoreCase) && x.I("CodeType") == type);
			if (rec == null)
				return Fail(105, type == 0 ? "That keyword is not valid." : "That code is not valid.");
			var used = c.S.CodeUse[rec.S("Code")];
			if (used.Contains(u.ID))
				return Fail(4502, type == 0 ? "You have already used this keyword." : "You have already scanned this code.");
			if (type != 0 && used.Count > 0)
				return Fail(4500, "This code has already been scanned.");
			used.Add(u.ID);
			var points = rec.I("Points");
			c.S.AddPoints(u, points, rec.S("Name"), type == 0 ? 0 : 1);
			return new
			{
				Successful = true, UserID = u.ID, Message = rec.S("Message"),
				Reward = new[] { new { ActionType = 0, Name = rec.S("Name"), Message = rec.S("Message"), Points = points } }
			};
		}

		// Charges the store's price times the quantity; a member who cannot afford it keeps the points.
		static object Purchase(Call c)
		{
			var u = c.Auth();
			var item = c.S.Items.FirstOrDefault(i => i.S("ID") == c.B.S("RewardID"));
			if (item == null)
				return Fail(106, "Reward not found.");
			var quantity = Math.Max(1, c.B.I("Quantity"));
			if (quantity > 1 && !item.B("QuantityAdjustable"))
				return Fail(1, "Only one of this reward can be bought at a time.");
			var cost = item.I("Price") * quantity;
			if (cost > u.AvailablePoints)
				return new { Successful = false, ErrorCode = 1, ErrorMessage = $"You need {cost - u.AvailablePoints} more points for this reward.", PointsRemaining = u.AvailablePoints };
			var address = c.B["ShippingAddress"] as JsonObject;
			if ((item.I("Fulfillment") & 2) != 0 && (string.IsNullOrWhiteSpace(address.S("Line1")) || string.IsNullOrWhiteSpace(address.S("City"))))
				return Fail(1, "This reward ships to you: a shipping address is required.");
			var r = new JsonObject { ["ID"] = Guid.NewGuid().ToString(), ["StoreItemID"] = item.S("ID") };
			foreach (var k in new[] { "Name", "Description", "Terms", "CategoryName", "CategoryID", "TypeId", "MoreInfoURL", "Media" })
				r[k] = item[k]?.DeepClone();
			r["Price"] = item.I("Price");
			r["Quantity"] = quantity;
			r["IsRedeemable"] = true;
			r["AcquireDate"] = DateTime.Now;
			r["ServerDateTime"] = DateTime.Now;
			r["ExpireDate"] = DateTime.Now.AddDays(90);
			r["Code"] = r["CodeImageUri"] = r["ShareCode"] = r["CodeExpirationDate"] = null;
			r["Status"] = "Purchased";
			r["ShippingAddress"] = address?.Clone();
			u.Rewards.Insert(0, r);
			u.AvailablePoints -= cost;
			c.S.Activity(u, item.S("Name"), 7, -cost, r.S("ID"), item.S("Name"));
			return new { Successful = true, UserID = u.ID, Reward = r, PointsRemaining = u.AvailablePoints };
		}

		#endregion

		#region Events and beacons

		// CalendarEventsQuery: 0 All, 1 ForStore, 2 ForRadiusClosest, 3 ForRadiusAll.
		static IEnumerable<JsonObject> Events(Call c)
		{
			DateTime from = c.B.Date("Start") ?? DateTime.MinValue, to = c.B.Date("End") ?? DateTime.MaxValue;
			if (to == default)
				to = DateTime.MaxValue;
			double? lat = c.B.D("Latitude"), lon = c.B.D("Longitude");
			var radius = c.B.D("Radius") ?? 0;
			var types = c.B.List("EventTypeIds");
			return c.S.Events.Where(e => e.Date("Start") < to && e.Date("End") > from && (!c.B.B("FeaturesOnly") || e.B("Featured"))
				&& (types.Count == 0 || types.Contains(e.S("EventTypeID")))
				&& (c.B.I("EventsQueryOption") < 2 || radius <= 0 || !lat.HasValue
					|| (e["Locations"] as JsonArray ?? new JsonArray()).Any(a => State.Distance(a, lat, lon, c.B.I("RadiusUOMSystem")) <= radius)));
		}

		// Entering returns a new check-in id and the beacon's message; leaving closes the check-in by id.
		static object CheckInOut(Call c)
		{
			var u = c.Auth();
			var q = c.B["Beacon"] as JsonObject ?? new JsonObject();
			var b = c.S.Beacons.FirstOrDefault(x => x.S("ID") == q.S("ID"))
				?? c.S.Beacons.FirstOrDefault(x => string.Equals(x.S("ProximityGuid"), q.S("proximityGuid"), StringComparison.OrdinalIgnoreCase) && x.I("Major") == q.I("major") && x.I("Minor") == q.I("minor"));
			if (b == null)
				return Fail(106, "Beacon not found.");
			if (c.B.B("IsExit"))
			{
				if (!c.S.CheckIns.TryGetValue(c.B.S("CheckInId") ?? "", out var ci) || ci.UserID != u.ID || ci.Out != null)
					return Fail(106, "No open check-in with this id.");
				ci.Out = DateTime.Now;
				return new { Successful = true, CheckInId = ci.ID };
			}
			var checkIn = new CheckIn { ID = Guid.NewGuid().ToString(), UserID = u.ID, BeaconID = b.S("ID"), In = DateTime.Now };
			c.S.CheckIns[checkIn.ID] = checkIn;
			var nav = b.I("NavPage");
			return new { Successful = true, message = b.S("Message"), pushType = nav > 0 ? 0 : 1, navPage = nav, Identifier = b.S("Identifier"), CheckInId = checkIn.ID };
		}

		#endregion
	}
}
