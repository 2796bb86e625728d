// Stand-in for the loyalty back end that the app calls, which cannot be had here: the stand-in
// server's in-memory state, seeded from data.json, and the rules that change it (accounts and tokens,
// points, purchased and claimed rewards, inbox, check-ins, beacons).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ElteVan.Stubs.Server
{
	public class User
	{
		public string ID, Email, Password;
		public uint AccessLevel;
		public bool IsEmailVerified, IsAuthClaimOnly;
		public DateTime UserSince = DateTime.Now;
		public DateTime? LastLogin;
		public int TotalPoints, AvailablePoints;
		public Dictionary<string, string> Profile = new Dictionary<string, string>();
		public Dictionary<string, JsonNode> Claims = new Dictionary<string, JsonNode>();
		// NotificationType name → (on, set by the user)
		public Dictionary<string, (bool On, bool UserSet)> Settings = State.NotificationTypes.ToDictionary(n => n, n => (true, false));
		public List<JsonObject> Rewards = new List<JsonObject>(), History = new List<JsonObject>(), Activities = new List<JsonObject>(), Inbox = new List<JsonObject>();
		public string ResetRequested;

		public string Name(bool shorten = true)
		{
			Profile.TryGetValue("firstname", out var first);
			Profile.TryGetValue("lastname", out var last);
			if (string.IsNullOrEmpty(first) && string.IsNullOrEmpty(last))
				return Email?.Split('@')[0];
			if (string.IsNullOrEmpty(last))
				return first;
			return ((first ?? "") + " " + (shorten ? last.Substring(0, 1) + "." : last)).Trim();
		}

		// ClaimType values this member can sign in with (0 ElteVan, 1 Facebook, 2 Google, 3 Twitter).
		public List<int> Providers()
		{
			var list = Claims.Keys.Select(k => Array.IndexOf(State.ClaimTypes, k)).Where(i => i >= 0).ToList();
			if (Password != null && !list.Contains(0))
				list.Insert(0, 0);
			return list;
		}
	}

	public class CheckIn
	{
		public string ID, UserID, BeaconID;
		public DateTime In;
		public DateTime? Out;
	}

	public class State
	{
		public static readonly string[] ClaimTypes = { "ElteVan", "Facebook", "Google", "Twitter" };
		public static readonly string[] NotificationTypes = { "Email", "PushNotification", "Location" };
		public static readonly Dictionary<string, string> Strings = JsonSerializer.Deserialize<Dictionary<string, string>>(Resource("AppStrings.json"));

		public readonly string BaseAddress, BusinessID, ProgramID, Terms;
		public readonly JsonObject Business;
		public readonly List<JsonObject> ProfileFields, Codes, WaysToEarn, Categories, ItemTypes, Items, Groups, Locations, Events, Beacons;
		readonly List<JsonObject> _messages;
		public readonly List<User> Users = new List<User>();
		public readonly Dictionary<string, string> AccessTokens = new Dictionary<string, string>();
		public readonly Dictionary<string, HashSet<string>> CodeUse = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, CheckIn> CheckIns = new Dictionary<string, CheckIn>();
		public readonly Dictionary<string, string> Devices = new Dictionary<string, string>();
		public readonly Dictionary<string, JsonObject> AppInfo = new Dictionary<string, JsonObject>();
		public readonly List<(string Email, string Text, DateTime Time)> Feedback = new List<(string, string, DateTime)>();
		public DateTime BeaconUpdateDate = DateTime.Now;

		public State(string baseAddress)
		{
			BaseAddress = baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/";
			BusinessID = Strings["BusinessID"];
			var data = JsonNode.Parse(Resource("data.json").Replace("\"~/", "\"" + BaseAddress)).AsObject();
			List<JsonObject> list(JsonNode n) => n.AsArray().Select(x => x.AsObject()).ToList();

			Business = data["Business"].AsObject();
			Business["ID"] = BusinessID;
			ProgramID = Business["Programs"][0].S("ID");
			Terms = data.S("Terms");
			ProfileFields = list(data["ProfileFields"]);
			Codes = list(data["Codes"]);
			WaysToEarn = list(data["WaysToEarn"]);
			Categories = list(data["Store"]["Categories"]);
			ItemTypes = list(data["Store"]["ItemTypes"]);
			Items = list(data["Store"]["Items"]);
			Groups = list(data["LocationGroups"]);
			Locations = list(data["Locations"]);
			Beacons = list(data["Beacons"]);
			_messages = list(data["Messages"]);

			// Events are seeded by month offset and day so they always fall in this month and the next.
			var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			Events = list(data["Events"]);
			foreach (var e in Events)
			{
				var m = month.AddMonths(e.I("MonthOffset"));
				var start = m.AddDays(Math.Min(e.I("Day"), DateTime.DaysInMonth(m.Year, m.Month)) - 1).Add(TimeSpan.Parse(e.S("StartTime"), CultureInfo.InvariantCulture));
				e["Start"] = start;
				e["End"] = start.AddHours(e.I("Hours"));
				foreach (var k in new[] { "MonthOffset", "Day", "StartTime", "Hours" })
					e.Remove(k);
			}
			Events.Sort((a, b) => a.Date("Start").Value.CompareTo(b.Date("Start").Value));

			foreach (var a in list(data["Accounts"]))
			{
				var u = AddUser(a.S("Email"), a.S("Password"), a.S("ID"));
				u.AccessLevel = (uint)a.I("AccessLevel");
				u.IsEmailVerified = a.B("IsEmailVerified");
				u.UserSince = DateTime.Today.AddMonths(-6);
				foreach (var p in a["Profile"].AsObject())
					u.Profile[p.Key] = p.Value.S();
				if (a.I("Points") > 0)
					AddPoints(u, a.I("Points"), "Joining bonus", 3, u.UserSince);
			}
			foreach (var c in Codes)
			{
				CodeUse[c.S("Code")] = new HashSet<string>();
				if (c.S("UsedBy") != null)
					CodeUse[c.S("Code")].Add(c.S("UsedBy"));
				c.Remove("UsedBy");
			}
		}

		static string Resource(string name)
		{
			using var s = typeof(State).Assembly.GetManifestResourceStream(name);
			return new StreamReader(s).ReadToEnd();
		}

		#region Accounts and tokens

		public User FindEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

		public User AddUser(string email, string password, string id = null)
		{
			var u = new User { ID = id ?? Guid.NewGuid().ToString(), Email = email, Password = password };
			// Every member gets the business's messages in a fresh inbox; seeded "Read" ones start read.
			foreach (var m in _messages)
			{
				var x = m.Clone();
				x["MessageDate"] = DateTime.Today.AddDays(-m.I("DaysAgo")).AddHours(9);
				x["DateRead"] = m.B("Read") ? x["MessageDate"].DeepClone() : null;
				x.Remove("DaysAgo");
				x.Remove("Read");
				u.Inbox.Add(x);
			}
			Users.Add(u);
			return u;
		}

		public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

		public (string Access, string Refresh) Issue(User u)
		{
			var t = (NewToken(), NewToken());
			AccessTokens[t.Item1] = u.ID;
			u.LastLogin = DateTime.Now;
			return t;
		}

		public User ByToken(string accessToken) => accessToken != null && AccessTokens.TryGetValue(accessToken, out var id) ? Users.FirstOrDefault(u => u.ID == id) : null;

		#endregion

		#region Points, rewards, activity

		// ActivityType: 0 Keyword, 1 Scan, 2 Location, 3 Joining, 4 Purchase, 7 Redemption.
		public void AddPoints(User u, int points, string name, int activityType, DateTime? when = null)
		{
			u.AvailablePoints += points;
			if (points > 0)
				u.TotalPoints += points;
			Activity(u, name, activityType, points, null, null, when);
		}

		// The app picks the activity's subtype by the keys present, so absent values are left out.
		public void Activity(User u, string name, int type, int? points, string rewardID, string rewardName, DateTime? when = null)
		{
			var a = new JsonObject { ["Name"] = name, ["Timestamp"] = when ?? DateTime.Now, ["ProgramID"] = ProgramID, ["ActivityType"] = type };
			if (points.HasValue)
				a["Points"] = points.Value;
			if (rewardID != null)
			{
				a["RewardID"] = rewardID;
				a["RewardName"] = rewardName;
			}
			u.Activities.Add(a);
		}

		// Purchased rewards past their expiry date move to the history as not redeemed.
		public void Expire(User u)
		{
			foreach (var r in u.Rewards.Where(r => r.Date("ExpireDate") < DateTime.Now).ToList())
			{
				u.Rewards.Remove(r);
				u.History.Insert(0, HistoryRow(r, false));
			}
		}

		public static JsonObject HistoryRow(JsonObject r, bool redeemed) => new JsonObject
		{
			["DealName"] = r.S("Name"), ["WasRedeemed"] = redeemed, ["RedeemOrExpirationDate"] = redeemed ? DateTime.Now : r.Date("ExpireDate"), ["IsRaffle"] = false, ["Quantity"] = r.I("Quantity")
		};

		#endregion

		#region Places

		public static double Km(double lat1, double lon1, double lat2, double lon2)
		{
			double rad(double d) => d * Math.PI / 180;
			var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lon2 - lon1) / 2), 2);
			return 6371 * 2 * Math.Asin(Math.Sqrt(a));
		}

		// DistanceUOMSystem: 0 Imperial (miles), 1 Metric (km).
		public static double InUnits(double km, int uom) => uom == 0 ? km * 0.621371 : km;

		public static double? Distance(JsonNode address, double? lat, double? lon, int uom) =>
			lat.HasValue && lon.HasValue && address != null ? Math.Round(InUnits(Km(lat.Value, lon.Value, address.D("Latitude") ?? 0, address.D("Longitude") ?? 0), uom), 2) : null;

		public JsonObject Location(JsonObject l, double? lat, double? lon, int uom)
		{
			var x = l.Clone();
			x["Address"]["DistanceFromUser"] = Distance(l["Address"], lat, lon, uom);
			x["Address"]["DistanceUOMSystem"] = uom;
			return x;
		}

		public JsonObject Nearest(double? lat, double? lon, string postalCode, int uom)
		{
			var l = lat.HasValue && lon.HasValue ? Locations.OrderBy(x => Distance(x["Address"], lat, lon, 1)).First()
				: Locations.FirstOrDefault(x => postalCode != null && (x["Address"].S("PostalCode") ?? "").Replace(" ", "").StartsWith(postalCode.Replace(" ", "").Substring(0, Math.Min(4, postalCode.Replace(" ", "").Length)), StringComparison.OrdinalIgnoreCase))
				?? Locations.First();
			return Location(l, lat, lon, uom);
		}

		// The app decodes geoPoint as base64 of the UTF-8 text "lat,lon" with every byte inverted.
		public static string GeoPoint(double lat, double lon)
		{
			var bytes = Encoding.UTF8.GetBytes(lat.ToString(CultureInfo.InvariantCulture) + "," + lon.ToString(CultureInfo.InvariantCulture));
			return Convert.ToBase64String(bytes.Select(b => (byte)~b).ToArray());
		}

		public object BeaconDto(JsonObject b) => new
		{
			ID = b.S("ID"), proximityGuid = b.S("ProximityGuid"), major = b.I("Major"), minor = b.I("Minor"), retailerStoreID = b.S("RetailerStoreID"), retailerID = BusinessID,
			checkInID = (string)null, geoPoint = GeoPoint(b.D("Latitude") ?? 0, b.D("Longitude") ?? 0), Name = b.S("Name"), CanBeDeleted = true,
			ActiveIncentives = new[] { new { name = b.S("Name"), description = b.S("Message") } }, Address = new { Name = b.S("Name"), Latitude = b.D("Latitude") ?? 0, Longitude = b.D("Longitude") ?? 0 }
		};

		#endregion
	}

	// Small readers over System.Text.Json nodes; the app writes exact PascalCase names.
	public static class J
	{
		public static string S(this JsonNode n, string key = null)
		{
			var v = key == null ? n : n?[key];
			return v is JsonValue jv ? (jv.TryGetValue(out string s) ? s : jv.ToJsonString()) : v?.ToJsonString();
		}

		public static double? D(this JsonNode n, string key) =>
			n?[key] is JsonValue v ? (v.TryGetValue(out double d) ? d : double.TryParse(v.S(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : null) : null;

		public static int I(this JsonNode n, string key, int def = 0) => D(n, key) is double d ? (int)Math.Clamp(d, int.MinValue, int.MaxValue) : def;

		public static bool B(this JsonNode n, string key) => n?[key] is JsonValue v && v.TryGetValue(out bool b) && b;

		public static DateTime? Date(this JsonNode n, string key) =>
			n?[key] is JsonValue v && (v.TryGetValue(out DateTime t) || DateTime.TryParse(v.S(), CultureInfo.InvariantCulture, DateTimeStyles.None, out t)) ? t : null;

		public static List<string> List(this JsonNode n, string key) => (n?[key] as JsonArray)?.Select(x => x.S()).Where(x => x != null).ToList() ?? new List<string>();

		public static JsonObject Clone(this JsonObject n) => n.DeepClone().AsObject();

		public static IEnumerable<T> Page<T>(this IEnumerable<T> items, JsonNode req) =>
			items.Skip(Math.Max(0, req.I("Skip"))).Take(req.I("Take") > 0 ? req.I("Take") : int.MaxValue);
	}
}
