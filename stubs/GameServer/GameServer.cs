// Stand-in for the game's server. A small HTTP server that answers the client's web-service calls
// (backend…/services/client.php?c=…&f=…&p=…, user/register, user/purchase, <version>_servers.json; the editor's test photos
// as PNG images)
// with the JSON each service parses, worked out from state kept in memory. Errors are answered with
// HTTP 200 and {"error":{"code":…,"message":…}}, codes from the game's own WebServiceErrorCodes.
// It verifies no store receipt: a purchase is paid only if a test called MarkReceiptPaid.
// It also stands in for the part of Facebook's graph that the game asks for names (graph/<id>?fields=id,name,picture):
// the editor's friends in data/EditorDebugParameters.json and the users it knows by Facebook id; an unknown id gets the
// graph's error, HTTP 400.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using GameData;

namespace GameServer
{
	public class ServerError : Exception
	{
		public WebServiceErrorCodes Code;
		public JsonObject Rollback;

		public ServerError(WebServiceErrorCodes code, string message, JsonObject rollback = null) : base(message)
		{
			Code = code;
			Rollback = rollback;
		}
	}

	public class Bot
	{
		public int Id, Specialty, Type, Gender, Level = 1;
		public string Name;
		public bool Active;
		public int[] Stats = { 1, 1, 1, 1, 1 };

		public Bot Copy()
		{
			Bot b = (Bot)MemberwiseClone();
			b.Stats = (int[])Stats.Clone();
			return b;
		}
	}

	public class User
	{
		public string Id, Token, Name = "", TeamName = "My Team", Gender = "male", FaceUrl;
		public byte[] Face; // the custom face, as uploaded (PNG)
		public int Xp, Gold = 10, Silver = 500, Energy = 10, Badge, Gang = 1, StoryMatch, Pvp, DailyDay, NaId;
		public double Height = 0.75, Width = 0.75;
		public double[] Skin;
		public bool StoryFinished, Tutorial, Online, InviteUsed;
		public DateTime EnergyAt = DateTime.UtcNow, NextDaily = DateTime.MinValue;
		public Dictionary<string, int> Stats = new Dictionary<string, int>();
		public Dictionary<int, Bot> Bots = new Dictionary<int, Bot>();
		public List<string> Mates = new List<string>();
		public HashSet<int> Owned = new HashSet<int>(), Claimed = new HashSet<int>();
		public int[] Worn = new int[5];
		public Dictionary<string, JsonObject> PendingClaims = new Dictionary<string, JsonObject>();
	}

	public class GameServer
	{
		// ---- tables ----
		public const int MaxEnergy = 10, RecoverySeconds = 240, MatchEnergyCost = 1, EnergyRechargeGold = 10,
			StoryMatchesPerGang = 6, GangCount = 5, ReloadBotsGold = 5, InviteRewardSilver = 100, FieldBots = 3, SpecialPowerUpGold = 2;
		static readonly string[] Skills = { "Speed", "Shooting", "Defense", "Dribbling", "Passing" };
		static readonly string[] Slots = { "Bottom", "Hair", "Head", "Shoes", "Top" };
		static readonly (string name, int silver)[] Boosts =
		{
			("DoubleShooting", 50), ("DoubleSkills", 80), ("DoubleSpeed", 50), ("DoubleXPAndSilver", 100), ("PowerUpMagnet", 60), ("RemoveOpponent", 120)
		};
		// match type -> silver and XP for a win (a tie gives half, a loss a quarter)
		static readonly Dictionary<string, (int silver, int xp)> MatchRewards = new Dictionary<string, (int, int)>
		{
			{ "PlayForCashEasy", (50, 10) }, { "PlayForCashMedium", (100, 20) }, { "PlayForCashHard", (200, 30) },
			{ "RuleTheCity", (100, 25) }, { "PlayChallenge", (150, 25) }, { "PlayerVsPlayer", (100, 20) }, { "TutorialMatch", (50, 10) }
		};
		static readonly (int day, int silver, int gold)[] DailyRewards = { (1, 50, 0), (2, 100, 0), (3, 150, 0), (4, 200, 0), (5, 0, 5) };
		static readonly (int level, int gold, int requiredLevel)[] StatLevels =
			Enumerable.Range(1, 10).Select(l => (l, l * 5, l)).ToArray();
		static readonly (string id, int coins, int price)[] GoldPacks =
			{ ("GoldPack1", 50, 6), ("GoldPack2", 120, 12), ("GoldPack3", 300, 30), ("GoldPack4", 650, 60), ("GoldPack5", 1400, 128) };
		static readonly (string id, int coins, int price)[] SilverPacks =
			{ ("SilverPack1", 500, 5), ("SilverPack2", 1100, 10), ("SilverPack3", 2400, 20), ("SilverPack4", 6500, 50), ("SilverPack5", 14000, 100), ("SilverPack6", 30000, 200) };
		// id, type, gender, gold, silver, required level
		static readonly (int id, string type, string gender, int gold, int silver, int level)[] Products = BuildProducts();
		static readonly (int id, string name, string currency, int amount, string start, string end)[] Activities =
		{
			(1, "Welcome", "SilverCoins", 200, "2000-01-01 00:00:00", "2100-01-01 00:00:00"),
			(2, "Weekend", "GoldCoins", 5, "2000-01-01 00:00:00", "2100-01-01 00:00:00")
		};

		static (int, string, string, int, int, int)[] BuildProducts()
		{
			var list = new List<(int, string, string, int, int, int)>();
			int id = 1;
			foreach (string gender in new[] { "male", "female" })
			{
				foreach (string slot in Slots)
				{
					for (int i = 0; i < 3; i++)
					{
						list.Add((id++, slot, gender, i * 10, i * 300, i * 3 + 1));
					}
				}
			}
			return list.ToArray();
		}

		// ---- state ----
		readonly object gate = new object();
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
		readonly Dictionary<string, string> socialOwners = new Dictionary<string, string>();
		readonly Dictionary<int, Bot> bots = new Dictionary<int, Bot>();
		readonly HashSet<string> paidReceipts = new HashSet<string>();
		readonly Dictionary<string, Func<Call, JsonNode>> handlers;
		HttpListener listener;
		int nextNaId = 1000;

		public int Port { get; private set; }
		public string BaseUrl { get { return "http://localhost:" + Port + "/"; } }
		/// <summary>Delay before each reply (lets a test make the client time out).</summary>
		public TimeSpan ReplyDelay = TimeSpan.Zero;
		/// <summary>When set, the next client.php call is answered with this error, once (lets a test make a call fail).</summary>
		public WebServiceErrorCodes? FailNextCall;
		/// <summary>The notice answered by User.getSystemMessage; empty means none.</summary>
		public string SystemMessageTitle = "", SystemMessageText = "";
		public IReadOnlyDictionary<string, User> Users { get { return users; } }

		/// <summary>A test's own call: the store receipt (any string value of the transaction table) counts as paid once.</summary>
		public void MarkReceiptPaid(string receipt)
		{
			lock (gate)
			{
				paidReceipts.Add(receipt);
			}
		}

		/// <summary>The user a social network account is bound to, or null.</summary>
		public string SocialOwner(int snid, string snuid)
		{
			lock (gate)
			{
				string owner;
				return socialOwners.TryGetValue(snid + ":" + snuid, out owner) ? owner : null;
			}
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public static void Main(string[] args)
		{
			string arg = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
			GameServer server = new GameServer();
			server.Start(string.IsNullOrEmpty(arg) ? 8888 : int.Parse(arg));
			Console.WriteLine("Game server stand-in listening on " + server.BaseUrl);
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.WaitOne();
			server.Stop();
		}

		public GameServer()
		{
			string[] botNames = { "Rex", "Tiko", "Mara", "Bolt", "Nina", "Zed", "Kai", "Luna", "Jax", "Ivy", "Dex", "Oli", "Max", "Sia" };
			for (int i = 0; i < botNames.Length; i++)
			{
				bots[i + 1] = new Bot { Id = i + 1, Name = botNames[i], Specialty = i % 5, Type = i % 4, Gender = i % 3 == 2 ? 2 : 1, Stats = Enumerable.Repeat(1 + i % 3, 5).ToArray() };
			}
			string[] rivals = { "Piranhas", "Fatales", "Pros" };
			for (int i = 0; i < rivals.Length; i++)
			{
				User rival = NewUser("rival-" + (i + 1));
				rival.TeamName = rivals[i];
				rival.Xp = 100 * (i + 1);
				rival.Pvp = 10 * (i + 1);
				rival.Badge = i;
				HireBot(rival, i + 1, true);
				HireBot(rival, i + 4, true);
			}
			// the developer's account, which the service test bench signs in as
			NewUser("m1");
			handlers = new Dictionary<string, Func<Call, JsonNode>>
			{
				// session and social
				{ "User.startSession", StartSession },
				{ "User.changeLoginState", c => { c.Me.Online = c.Int("state") == 1; return new JsonObject(); } },
				{ "User.setSocialNetworkId", SetSocialNetworkId },
				{ "User.resolveDuality", ResolveDuality },
				{ "User.getUserIdBySessionId", c => new JsonObject { ["snuid"] = "sdk-" + c.Str("sessionid"), ["passid"] = c.Str("sessionid"), ["snid"] = c.Int("platform"), ["token"] = c.Str("token") } },
				{ "User.getSystemMessage", c => new JsonObject { ["title"] = SystemMessageTitle, ["msg"] = SystemMessageText } },
				{ "User.getSyncData", c => new JsonObject { ["dailyreward"] = Daily(c.Me), ["version"] = c.Query("v") ?? "" } },
				{ "User.tutorialComplete", c => { c.Me.Tutorial = true; return new JsonObject(); } },
				{ "User.getUserState", c => new JsonObject { ["state"] = 0 } },
				// currencies and energy
				{ "User.getEnergyRechargeCost", c => new JsonObject { ["energyrechargecost"] = new JsonArray(Cur("GoldCoins", EnergyRechargeGold)) } },
				{ "User.addEnergy", AddEnergy },
				{ "User.addCurrency", AddCurrency },
				{ "User.updateAllCurrency", c => new JsonObject { ["GoldCoins"] = c.Me.Gold, ["SilverCoins"] = c.Me.Silver } },
				{ "User.useGoldenGold", c => { Pay(c.Me, "GoldCoins", c.Int("goldcoincost")); return new JsonObject(); } },
				// team and avatar
				{ "User.getUserTeam", c => Team(c.Me) },
				{ "User.updateTeamMember", UpdateTeamMember },
				{ "User.updateTeamData", UpdateTeamData },
				{ "User.updateUserData", UpdateUserData },
				{ "User.updateStat", UpdateStat },
				{ "User.updateAvatarFace", UpdateAvatarFace },
				{ "User.getUsers", c => new JsonArray(c.Array("snuidlist").Select(s => socialOwners.Where(o => o.Key.EndsWith(":" + s)).Select(o => users[o.Value]).FirstOrDefault()).Where(u => u != null).Select(u => (JsonNode)Avatar(u)).ToArray()) },
				{ "User.getProducts", GetProducts },
				{ "User.buyProduct", BuyProduct },
				{ "User.assignProducts", c => { c.Me.Worn = c.Array("products").Select(int.Parse).ToArray(); return new JsonObject(); } },
				// PvP
				{ "User.getLeaderBoard", GetLeaderBoard },
				{ "User.getOfflineUsers", GetOfflineUsers },
				{ "Game.versusInformation", c => new JsonObject { ["boosts"] = BoostList() } },
				// activities
				{ "User.getActivity", c => new JsonArray(Activities.Select(a => (JsonNode)new JsonObject { ["ID"] = a.id, ["Name"] = a.name, ["Describ"] = a.name, ["StartTime"] = a.start, ["EndTime"] = a.end, ["CurrencyName"] = a.currency, ["CurrencyID"] = a.currency == "GoldCoins" ? 2 : 1, ["Amount"] = a.amount, ["Grant"] = 1, ["Platform"] = "0" }).ToArray()) },
				{ "User.getUserActivityStatus", c => new JsonArray(Activities.Select(a => (JsonNode)new JsonObject { ["ActivityID"] = a.id.ToString(), ["status"] = c.Me.Claimed.Contains(a.id) ? "1" : "0" }).ToArray()) },
				{ "User.getActivityAward", GetActivityAward },
				{ "User.inviteCodeReward", InviteCodeReward },
				// matches and story
				{ "Game.startMatch", StartMatch },
				{ "Game.insertMatch", InsertMatch },
				{ "Game.getPlayForCashInfo", c => new JsonObject { ["rewards"] = new JsonObject(new[] { "PlayForCashEasy", "PlayForCashMedium", "PlayForCashHard" }.Select(t => KeyValuePair.Create(t, (JsonNode)new JsonObject { ["Difficulty"] = new JsonArray(Cur("SilverCoins", MatchRewards[t].silver)) }))), ["energycost"] = MatchEnergyCost, ["boosts"] = BoostList() } },
				{ "Game.getStoryProgress", c => new JsonObject { ["gangid"] = c.Me.Gang, ["match"] = c.Me.StoryMatch + 1, ["totalmatches"] = StoryMatchesPerGang, ["energycost"] = MatchEnergyCost, ["finished"] = c.Me.StoryFinished, ["rewards"] = new JsonArray(Cur("SilverCoins", MatchRewards["RuleTheCity"].silver)), ["boosts"] = BoostList() } },
				{ "Game.getStatsLevelInfo", c => new JsonArray(StatLevels.Select(s => (JsonNode)new JsonObject { ["level"] = s.level, ["upgradecost"] = s.gold, ["requiredlevel"] = s.requiredLevel }).ToArray()) },
				{ "Game.getChallenges", GetChallenges },
				{ "Game.claimPreviousChallengeReward", ClaimChallengeReward },
				// bots
				{ "Bot.getBots", c => new JsonArray(bots.Values.Select(b => (JsonNode)BotJson(b)).ToArray()) },
				{ "Bot.createUser", CreateBot },
				{ "Bot.contractBot", ContractBot },
				{ "Bot.updateStateContractBot", c => { if (c.Int("state", c.Obj("info")) == 0) { c.Me.Bots.Remove(c.Int("botid", c.Obj("info"))); } return new JsonObject(); } },
				{ "Bot.updateStateBot", SetBotState },
				{ "Bot.reloadListToContractBots", c => { Pay(c.Me, "GoldCoins", ReloadBotsGold); return new JsonObject(); } },
				{ "Bot.upgradeBot", UpgradeBot },
				{ "Bot.getUpgradeCost", c => new JsonArray(Enumerable.Range(1, 30).Select(l => (JsonNode)new JsonObject { ["cost"] = l * 2, ["level"] = l }).ToArray()) },
				// coin packs of the Chinese stores
				{ "Store.getGoldPacks", c => PackList(GoldPacks, "GoldCoins") },
				{ "Store.getSilverPacks", c => PackList(SilverPacks, "GoldCoins") },
				{ "Store.exchangeGold", ExchangeGold },
				// developer calls
				{ "Dev.AddXP", c => { c.Me.Xp += 25; return new JsonObject { ["xp"] = c.Me.Xp }; } },
				{ "Dev.DeleteAllUserCurrencies", c => { c.Me.Gold = c.Me.Silver = 0; return new JsonObject(); } },
				{ "Dev.DeleteUser", c => { users.Remove(c.Me.Id); return new JsonObject(); } },
				{ "Dev.ResetStoryProgress", c => { c.Me.Gang = 1; c.Me.StoryMatch = 0; c.Me.StoryFinished = false; return new JsonObject(); } },
				{ "Dev.UpgradeStoryProgress", c => { AdvanceStory(c.Me); return new JsonObject { ["xp"] = c.Me.Xp, ["gang"] = c.Me.Gang, ["finished"] = c.Me.StoryFinished, ["currency"] = Wallet(c.Me) }; } },
			};
		}

		// ---- HTTP ----
		public void Start(int port = 8888)
		{
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		async Task Loop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(context));
			}
		}

		async Task Serve(HttpListenerContext context)
		{
			if (ReplyDelay > TimeSpan.Zero)
			{
				await Task.Delay(ReplyDelay);
			}
			int status = 200;
			string body;
			byte[] image = null;
			try
			{
				image = Image(context.Request.Url.AbsolutePath.Trim('/'));
				body = image != null ? "" : Answer(context.Request, ref status);
			}
			catch (Exception e)
			{
				status = 500;
				body = e.Message;
			}
			byte[] bytes = image ?? Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = image != null ? "image/png" : "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			try
			{
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		// ---- the editor's test photos (photos/<name>.png) ----
		/// <summary>
		/// A test photo is a portrait of one skin tone (from its name) with dark marks for the eyes, at 30% and 70% across
		/// and 60% up, and the mouth, in the middle 30% up. Null when the path names no photo.
		/// </summary>
		static byte[] Image(string path)
		{
			if (!path.StartsWith("photos/") || !path.EndsWith(".png"))
			{
				return null;
			}
			int w = 96, h = 128, tone = path.Sum(c => c) % 5 * 10;
			var raw = new System.IO.MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						bool mark = Math.Abs(y - h * 6 / 10) < 4 && (Math.Abs(x - w * 3 / 10) < 4 || Math.Abs(x - w * 7 / 10) < 4) || Math.Abs(y - h * 3 / 10) < 3 && Math.Abs(x - w / 2) < 8;
						z.Write(mark ? new byte[] { 40, 20, 20 } : new[] { (byte)(200 + tone), (byte)(150 + tone), (byte)(120 + tone) });
					}
				}
			}
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = { 0, 0, 0, (byte)w, 0, 0, 0, (byte)h, 8, 2, 0, 0, 0 };
			foreach ((string type, byte[] data) in new[] { ("IHDR", header), ("IDAT", raw.ToArray()), ("IEND", new byte[0]) })
			{
				byte[] chunk = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
				uint crc = 0xFFFFFFFF;
				foreach (byte b in chunk)
				{
					crc ^= b;
					for (int k = 0; k < 8; k++)
					{
						crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
					}
				}
				png.Write(BitConverter.GetBytes(data.Length).Reverse().ToArray());
				png.Write(chunk);
				png.Write(BitConverter.GetBytes(~crc).Reverse().ToArray());
			}
			return png.ToArray();
		}

		static Dictionary<string, string> ParseQuery(string text)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string pair in (text ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				result[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return result;
		}

		string Answer(HttpListenerRequest request, ref int status)
		{
			string path = request.Url.AbsolutePath.Trim('/');
			Dictionary<string, string> query = ParseQuery(request.Url.Query);
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (request.HasEntityBody && (request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
			{
				using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
				{
					form = ParseQuery(reader.ReadToEnd());
				}
			}
			else if (request.HasEntityBody && (request.ContentType ?? "").StartsWith("multipart/form-data"))
			{
				// An upload: the file part's bytes, up to the next boundary, go on as the field "file" in base64.
				var upload = new System.IO.MemoryStream();
				request.InputStream.CopyTo(upload);
				string text = Encoding.Latin1.GetString(upload.ToArray());
				int start = text.IndexOf("\r\n\r\n", Math.Max(0, text.IndexOf("filename"))) + 4;
				int end = text.IndexOf("\r\n--" + request.ContentType.Split("boundary=")[1].Trim('"'), start);
				form["file"] = Convert.ToBase64String(upload.ToArray(), start, Math.Max(0, end - start));
			}
			JsonNode reply;
			lock (gate)
			{
				try
				{
					if (path.EndsWith("_servers.json"))
					{
						reply = new JsonArray(new JsonObject { ["name"] = "localhost", ["addr"] = BaseUrl + "backend/services/client.php?", ["id"] = "1" });
					}
					else if (path == "user/register")
					{
						User u = Find(Get(form, "brainzid") ?? Get(query, "u"));
						if (u.NaId == 0)
						{
							u.NaId = ++nextNaId;
						}
						reply = new JsonObject { ["naid"] = u.NaId, ["access_token"] = Guid.NewGuid().ToString("N") };
					}
					else if (path.StartsWith("Webgameassets/") && path.EndsWith(".zeroasset"))
					{
						// A product's asset bundle: blank (the engine stand-in reads no bundle content).
						string name = path.Substring("Webgameassets/".Length, path.Length - "Webgameassets/".Length - ".zeroasset".Length);
						status = name == "Head_custom" || Products.Any(p => p.type + "_" + p.id == name) ? 200 : 404;
						return "";
					}
					else if (path == "campaigns.php" || path == "redeem.php" || path.StartsWith("campaigns/"))
					{
						return CampaignAnswer(path, form, ref status);
					}
					else if (path.StartsWith("graph/"))
					{
						return GraphAnswer(path.Substring("graph/".Length), ref status);
					}
					else if (path == "user/purchase")
					{
						reply = new JsonObject { ["complete"] = paidReceipts.Contains(Get(form, "receipt") ?? "") };
					}
					else if (path.EndsWith("services/client.php") && query.ContainsKey("c") && query.ContainsKey("f"))
					{
						reply = Dispatch(query, form);
					}
					else
					{
						status = 404;
						return "";
					}
				}
				catch (ServerError e)
				{
					JsonObject error = new JsonObject { ["code"] = (int)e.Code, ["message"] = e.Message };
					if (e.Rollback != null)
					{
						error["rollbackdata"] = e.Rollback;
					}
					reply = new JsonObject { ["error"] = error };
				}
			}
			return reply.ToJsonString();
		}

		JsonNode Dispatch(Dictionary<string, string> query, Dictionary<string, string> form)
		{
			Func<Call, JsonNode> handler;
			string name = query["c"] + "." + query["f"];
			if (FailNextCall != null)
			{
				WebServiceErrorCodes code = FailNextCall.Value;
				FailNextCall = null;
				throw new ServerError(code, "Failed by the test");
			}
			if (!handlers.TryGetValue(name, out handler))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Unknown call " + name);
			}
			string p = Get(query, "p");
			JsonObject parameters;
			try
			{
				parameters = string.IsNullOrEmpty(p) ? new JsonObject() : JsonNode.Parse(p).AsObject();
			}
			catch (Exception)
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Bad parameters");
			}
			foreach (var field in form)
			{
				if (!parameters.ContainsKey(field.Key))
				{
					parameters[field.Key] = field.Value;
				}
			}
			string token = Get(query, "t");
			if (name != "User.startSession" && token != null && !tokens.ContainsKey(token))
			{
				throw new ServerError(WebServiceErrorCodes.ServertokenHasExceededTimeout, "Unknown server token");
			}
			return handler(new Call(this, parameters, query));
		}

		static string Get(Dictionary<string, string> table, string key)
		{
			string value;
			return table.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>One request: its parameters ("p" plus form fields), query and user.</summary>
		public class Call
		{
			readonly GameServer server;
			public readonly JsonObject P;
			readonly Dictionary<string, string> query;
			User me;

			public Call(GameServer server, JsonObject p, Dictionary<string, string> query)
			{
				this.server = server;
				P = p;
				this.query = query;
			}

			public string Query(string key)
			{
				return Get(query, key);
			}

			/// <summary>The caller: brainzid in the parameters (or in "info", "data", "user"), else "u".</summary>
			public User Me
			{
				get
				{
					if (me == null)
					{
						string id = Str("brainzid") ?? Str("user");
						foreach (string inner in new[] { "info", "data" })
						{
							if (id == null && P[inner] is JsonObject o && o["brainzid"] != null)
							{
								id = o["brainzid"].ToString();
							}
						}
						me = server.Find(id ?? Query("u"));
					}
					return me;
				}
			}

			public JsonObject Obj(string key)
			{
				return P[key] as JsonObject ?? new JsonObject();
			}

			public string Str(string key, JsonObject from = null)
			{
				JsonNode n = (from ?? P)[key];
				return n == null ? null : n.ToString();
			}

			public double Num(string key, JsonObject from = null, double fallback = 0)
			{
				double d;
				return double.TryParse(Str(key, from), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : fallback;
			}

			public int Int(string key, JsonObject from = null)
			{
				return (int)Num(key, from);
			}

			public IEnumerable<string> Array(string key)
			{
				return (P[key] as JsonArray ?? new JsonArray()).Select(n => n.ToString());
			}
		}

		// ---- users ----
		User Find(string id)
		{
			User u;
			if (id == null || !users.TryGetValue(id, out u))
			{
				throw new ServerError(WebServiceErrorCodes.SnuidDoesNotExist, "Unknown user " + id);
			}
			return u;
		}

		User NewUser(string id)
		{
			User u = new User { Id = id ?? Guid.NewGuid().ToString() };
			u.Owned.UnionWith(Products.Where(p => p.gold == 0 && p.silver == 0).Select(p => p.id));
			u.Worn = DefaultWorn(u.Gender);
			foreach (string skill in Skills)
			{
				u.Stats[skill] = 1;
			}
			users[u.Id] = u;
			return u;
		}

		void HireBot(User u, int botId, bool active)
		{
			Bot bot = bots[botId].Copy();
			bot.Active = active;
			u.Bots[botId] = bot;
		}

		string NewToken(User u)
		{
			if (u.Token != null)
			{
				tokens.Remove(u.Token);
			}
			u.Token = Guid.NewGuid().ToString("N");
			tokens[u.Token] = u.Id;
			return u.Token;
		}

		static int Level(User u)
		{
			return PlayerDataUtilities.ReturnLevel(u.Xp);
		}

		void Pay(User u, string currency, int amount)
		{
			int balance = currency == "GoldCoins" ? u.Gold : u.Silver;
			if (amount < 0 || balance < amount)
			{
				throw new ServerError(WebServiceErrorCodes.NotEnoughCurrency, "Not enough " + currency);
			}
			Add(u, currency, -amount);
		}

		static void Add(User u, string currency, int amount)
		{
			if (currency == "GoldCoins")
			{
				u.Gold += amount;
			}
			else
			{
				u.Silver += amount;
			}
		}

		/// <summary>Energy comes back one unit every RecoverySeconds up to MaxEnergy.</summary>
		static void Recover(User u)
		{
			DateTime now = DateTime.UtcNow;
			if (u.Energy >= MaxEnergy)
			{
				u.EnergyAt = now;
				return;
			}
			int units = (int)((now - u.EnergyAt).TotalSeconds / RecoverySeconds);
			u.Energy = Math.Min(MaxEnergy, u.Energy + units);
			u.EnergyAt = u.Energy >= MaxEnergy ? now : u.EnergyAt.AddSeconds(units * RecoverySeconds);
		}

		// ---- reply shapes ----
		static JsonObject Cur(string name, int amount)
		{
			return new JsonObject { ["currencyname"] = name, ["amount"] = amount };
		}

		static JsonArray Wallet(User u)
		{
			return new JsonArray(Cur("GoldCoins", u.Gold), Cur("SilverCoins", u.Silver));
		}

		static JsonObject EnergyJson(User u)
		{
			Recover(u);
			int left = u.Energy >= MaxEnergy ? 0 : RecoverySeconds - (int)(DateTime.UtcNow - u.EnergyAt).TotalSeconds;
			return new JsonObject { ["energy"] = u.Energy, ["timeleftfornextrecovery"] = left, ["recoverytime"] = RecoverySeconds, ["maxenergy"] = MaxEnergy };
		}

		static JsonArray BoostList()
		{
			return new JsonArray(Boosts.Select(b => (JsonNode)new JsonObject { ["name"] = b.name, ["cost"] = Cur("SilverCoins", b.silver) }).ToArray());
		}

		// ---- brand campaigns (the campaigns server): the list, each campaign's tracker and logo, redeem.php ----
		static readonly (int id, string name, string label, string currency, int amount)[] Campaigns =
		{
			(1, "SodaPop", "Soda Pop", "GoldCoins", 10), (2, "RunShoes", "Run Shoes", "SilverCoins", 300)
		};
		const int CampaignCooldownSeconds = 86400;
		readonly HashSet<string> redeemedCampaigns = new HashSet<string>();

		/// <summary>A campaign's coins are granted once per user and campaign; the tracker names the logo as its one reference image.</summary>
		string CampaignAnswer(string path, Dictionary<string, string> form, ref int status)
		{
			if (path == "campaigns.php")
			{
				return new JsonArray(Campaigns.Select(c => (JsonNode)new JsonObject { ["id"] = c.id, ["name"] = c.name, ["label"] = c.label, ["cameraLabel"] = "Scan the " + c.label + " logo", ["tracker"] = "tracker.xml", ["logo_texture"] = "logo.png", ["currency"] = c.currency, ["redemption_amount"] = c.amount, ["redemption_cooldown"] = CampaignCooldownSeconds, ["notification"] = c.label + " has free coins for you" }).ToArray()).ToJsonString();
			}
			if (path == "redeem.php")
			{
				User u;
				var campaign = Campaigns.FirstOrDefault(c => c.id.ToString() == Get(form, "campaign"));
				if (campaign.name == null || !users.TryGetValue(Get(form, "user") ?? "", out u) || !redeemedCampaigns.Add(u.Id + ":" + campaign.id))
				{
					return new JsonObject { ["Result"] = "0" }.ToJsonString();
				}
				if (campaign.currency == "GoldCoins")
				{
					u.Gold += campaign.amount;
				}
				else
				{
					u.Silver += campaign.amount;
				}
				return new JsonObject { ["Result"] = "1", ["Receipt"] = Guid.NewGuid().ToString("N") }.ToJsonString();
			}
			string[] parts = path.Split('/');
			if (parts.Length == 3 && Campaigns.Any(c => c.name == parts[1]) && parts[2] == "tracker.xml")
			{
				return "<?xml version=\"1.0\"?><TrackingData><Sensors><Sensor><SensorCOS><SensorCosID>" + parts[1] + "</SensorCosID><Parameters>"
					+ "<ReferenceImage widthMM=\"100\" heightMM=\"100\">logo.png</ReferenceImage></Parameters></SensorCOS></Sensor></Sensors></TrackingData>";
			}
			// The logo: a blank image.
			status = parts.Length == 3 && Campaigns.Any(c => c.name == parts[1]) && parts[2] == "logo.png" ? 200 : 404;
			return "";
		}

		// ---- Facebook's graph: a Facebook user's id, name and picture ----
		static readonly JsonArray EditorFriends = (JsonArray)JsonNode.Parse(System.IO.File.ReadAllText(
			System.IO.Path.Combine(AppContext.BaseDirectory, "data", "EditorDebugParameters.json")))["friends"];

		/// <summary>An editor's friend, or else a user bound to the Facebook id (snid 1); an unknown id gets the graph's error.</summary>
		string GraphAnswer(string id, ref int status)
		{
			JsonNode friend = EditorFriends.FirstOrDefault(f => (string)f["id"] == id);
			string owner;
			string name = friend != null ? (string)friend["name"] : socialOwners.TryGetValue("1:" + id, out owner) && users.ContainsKey(owner) ? users[owner].Name : null;
			if (name == null)
			{
				status = 400;
				return new JsonObject { ["error"] = new JsonObject { ["message"] = "Unsupported get request.", ["type"] = "GraphMethodException", ["code"] = 100 } }.ToJsonString();
			}
			// Here picture is a plain URL string, whereas Facebook's graph returns picture as an
			// object whose data holds the url. This stub also ignores the requested fields and
			// checks no access token, which the graph requires.
			return new JsonObject { ["id"] = id, ["name"] = name, ["picture"] = BaseUrl + "photos/" + id + ".png" }.ToJsonString();
		}

		static JsonObject Asset(string name)
		{
			// Relative to the bundle folder (Webgameassets/) that the client puts before it.
			return new JsonObject { ["assetbundleurl"] = name + ".zeroasset", ["version"] = 1 };
		}

		/// <summary>Grants the next daily reward once a day; the reply lists the rewards only on the day it is granted.</summary>
		static JsonObject Daily(User u)
		{
			DateTime now = DateTime.UtcNow;
			JsonObject daily = new JsonObject();
			if (now >= u.NextDaily)
			{
				u.DailyDay = u.DailyDay % DailyRewards.Length + 1;
				u.NextDaily = now.AddDays(1);
				var today = DailyRewards[u.DailyDay - 1];
				u.Silver += today.silver;
				u.Gold += today.gold;
				daily["currentday"] = u.DailyDay;
				daily["rewardlist"] = new JsonArray(DailyRewards.Select(d => (JsonNode)new JsonObject { ["day"] = d.day, ["reward"] = d.gold > 0 ? Cur("GoldCoins", d.gold) : Cur("SilverCoins", d.silver) }).ToArray());
			}
			daily["timeleft"] = (int)(u.NextDaily - now).TotalSeconds;
			return daily;
		}

		JsonObject Session(User u, bool duality, bool newToken = true)
		{
			JsonObject daily = Daily(u);
			return new JsonObject
			{
				["xp"] = u.Xp, ["currency"] = Wallet(u), ["gang"] = u.Gang, ["energy"] = EnergyJson(u), ["pendingchallenges"] = u.PendingClaims.Count,
				["dailyreward"] = daily, ["brainzid"] = u.Id, ["duality"] = duality, ["version"] = "", ["servertoken"] = newToken ? NewToken(u) : u.Token,
				["playername"] = u.Name, ["isTutorialComplete"] = u.Tutorial
			};
		}

		static JsonObject Worn(int[] worn)
		{
			JsonObject products = new JsonObject();
			for (int i = 0; i < Slots.Length; i++)
			{
				JsonObject slot = Asset(Slots[i] + "_" + worn[i]);
				slot["productid"] = worn[i];
				products[Slots[i]] = slot;
			}
			return products;
		}

		static int[] DefaultWorn(string gender)
		{
			return Slots.Select(s => Products.First(p => p.type == s && p.gender == gender && p.gold == 0 && p.silver == 0).id).ToArray();
		}

		JsonObject Avatar(User u)
		{
			JsonObject products = Worn(u.Worn);
			JsonObject avatar = new JsonObject
			{
				["brainzid"] = u.Id, ["snuid"] = socialOwners.Where(o => o.Value == u.Id).Select(o => o.Key.Substring(o.Key.IndexOf(':') + 1)).FirstOrDefault() ?? "",
				["height"] = u.Height, ["width"] = u.Width, ["gender"] = u.Gender, ["products"] = products, ["level"] = new JsonObject { ["level"] = Level(u) }
			};
			if (u.Skin != null)
			{
				avatar["skinurl"] = u.FaceUrl;
				avatar["skincolor"] = new JsonObject { ["R"] = u.Skin[0], ["G"] = u.Skin[1], ["B"] = u.Skin[2] };
			}
			return avatar;
		}

		static JsonArray BotStats(Bot b)
		{
			return new JsonArray(b.Stats.Select((v, i) => (JsonNode)new JsonObject { ["id"] = i + 1, ["value"] = v }).ToArray());
		}

		static JsonObject BotJson(Bot b)
		{
			return new JsonObject
			{
				["BotID"] = b.Id.ToString(), ["Name"] = b.Name, ["SpecialtyID"] = b.Specialty.ToString(), ["BotTypeID"] = b.Type.ToString(),
				["GenderID"] = b.Gender.ToString(), ["stats"] = BotStats(b), ["level"] = b.Level
			};
		}

		static JsonObject BotAvatar(Bot b)
		{
			return new JsonObject
			{
				["brainzid"] = b.Id.ToString(), ["snuid"] = "", ["height"] = 0.75, ["width"] = 0.75, ["gender"] = b.Gender == 2 ? "female" : "male",
				["products"] = Worn(DefaultWorn(b.Gender == 2 ? "female" : "male")), ["level"] = new JsonObject { ["level"] = b.Level }, ["active"] = b.Active, ["stats"] = BotStats(b)
			};
		}

		JsonObject Team(User u)
		{
			JsonObject stats = new JsonObject();
			foreach (string skill in Skills)
			{
				stats[skill] = u.Stats[skill];
			}
			JsonArray members = new JsonArray(Avatar(u));
			foreach (string mate in u.Mates.Where(users.ContainsKey))
			{
				members.Add(Avatar(users[mate]));
			}
			return new JsonObject
			{
				["teamname"] = u.TeamName, ["badge"] = u.Badge, ["xp"] = u.Xp, ["pvppoints"] = u.Pvp, ["pendingchallenges"] = u.PendingClaims.Count, ["stats"] = stats,
				["members"] = new JsonObject
				{
					["users"] = members,
					["bots"] = new JsonArray(u.Bots.Values.Where(b => b.Active).Select(b => (JsonNode)BotAvatar(b)).ToArray()),
					["substitute"] = new JsonArray(u.Bots.Values.Where(b => !b.Active).Select(b => (JsonNode)BotAvatar(b)).ToArray())
				}
			};
		}

		static JsonArray PackList((string id, int coins, int price)[] packs, string priceCurrency)
		{
			return new JsonArray(packs.Select(p => (JsonNode)new JsonObject { ["identifier"] = p.id, ["packname"] = p.id, ["packamount"] = p.coins, ["cost"] = new JsonArray(Cur(priceCurrency, p.price)) }).ToArray());
		}

		// ---- handlers ----
		JsonNode StartSession(Call c)
		{
			string id = c.Str("brainzid");
			bool valid = !string.IsNullOrEmpty(id) && id != "-1";
			User u = valid ? Find(id) : NewUser(null);
			for (int bot = 1; !valid && bot <= FieldBots; bot++)
			{
				HireBot(u, bot, true);
			}
			return Session(u, false);
		}

		/// <summary>
		/// Links the account to the caller, who keeps its token, when nobody owns it. Owned by another user:
		/// a caller with no progress becomes that user, otherwise the reply asks to resolve the duality.
		/// </summary>
		JsonNode SetSocialNetworkId(Call c)
		{
			string key = c.Int("snid") + ":" + c.Str("snuid");
			string owner;
			if (!users.ContainsKey(c.Str("brainzid") ?? ""))
			{
				// A store account's sign-in before any session (a new device): its user, or a new one (with its field team) bound to it.
				User u;
				if (!socialOwners.TryGetValue(key, out owner) || !users.TryGetValue(owner, out u))
				{
					u = NewUser(null);
					for (int bot = 1; bot <= FieldBots; bot++)
					{
						HireBot(u, bot, true);
					}
				}
				socialOwners[key] = u.Id;
				return Session(u, false);
			}
			if (!socialOwners.TryGetValue(key, out owner) || owner == c.Me.Id || !users.ContainsKey(owner))
			{
				socialOwners[key] = c.Me.Id;
				return Session(c.Me, false, false);
			}
			return Session(users[owner], c.Me.Xp > 0);
		}

		JsonNode ResolveDuality(Call c)
		{
			User selected = Find(c.Str("selectedbrainzid"));
			foreach (string key in socialOwners.Keys.Where(k => k.EndsWith(":" + c.Str("snuid"))).ToList())
			{
				socialOwners[key] = selected.Id;
			}
			return new JsonObject();
		}

		JsonNode AddEnergy(Call c)
		{
			User u = c.Me;
			Recover(u);
			Pay(u, "GoldCoins", EnergyRechargeGold);
			u.Energy = MaxEnergy;
			return new JsonObject { ["energy"] = EnergyJson(u), ["currency"] = Cur("GoldCoins", u.Gold) };
		}

		/// <summary>A store purchase: paid only when a string value of "transactioninfo" was marked paid by a test.</summary>
		JsonNode AddCurrency(Call c)
		{
			JsonObject transaction = c.Obj("transactioninfo");
			string pack = c.Str("pack", transaction) ?? "";
			string receipt = transaction.Where(kv => kv.Key != "pack" && kv.Value != null).Select(kv => kv.Value.ToString()).FirstOrDefault(paidReceipts.Contains);
			var goldPack = GoldPacks.FirstOrDefault(g => pack.EndsWith(g.id));
			if (receipt == null || goldPack.id == null)
			{
				throw new ServerError(WebServiceErrorCodes.PurchaseNotVerified, "Purchase not verified");
			}
			paidReceipts.Remove(receipt);
			c.Me.Gold += goldPack.coins;
			return Cur("GoldCoins", c.Me.Gold);
		}

		JsonNode UpdateTeamMember(Call c)
		{
			User u = c.Me;
			string replaced = c.Str("replacedmember") ?? "", added = c.Str("newmember") ?? "";
			int botId;
			u.Mates.Remove(replaced);
			if (int.TryParse(replaced, out botId) && u.Bots.ContainsKey(botId))
			{
				u.Bots[botId].Active = false;
			}
			if (int.TryParse(added, out botId) && u.Bots.ContainsKey(botId))
			{
				u.Bots[botId].Active = true;
			}
			else if (users.ContainsKey(added) && added != u.Id && !u.Mates.Contains(added))
			{
				u.Mates.Add(added);
			}
			return new JsonObject();
		}

		JsonNode UpdateTeamData(Call c)
		{
			string name = (c.Str("teamname") ?? "").Trim();
			if (name.Length < 3 || name.Length > 16 || !name.All(ch => char.IsLetterOrDigit(ch) || ch == ' '))
			{
				throw new ServerError(WebServiceErrorCodes.TeamNameFormatError, "Bad team name");
			}
			if (users.Values.Any(u => u != c.Me && string.Equals(u.TeamName, name, StringComparison.OrdinalIgnoreCase)))
			{
				throw new ServerError(WebServiceErrorCodes.TeamNameAlreadyExist, "Team name taken");
			}
			c.Me.TeamName = name;
			c.Me.Badge = c.Int("badge");
			return new JsonObject();
		}

		JsonNode UpdateUserData(Call c)
		{
			JsonObject data = c.Obj("data");
			User u = c.Me;
			u.Height = c.Num("height", data, u.Height);
			u.Width = c.Num("width", data, u.Width);
			if (!string.IsNullOrEmpty(c.Str("name", data)))
			{
				u.Name = c.Str("name", data);
			}
			return new JsonObject();
		}

		/// <summary>Raises one stat a level, paid in gold; the stat's next level must be within the user's level.</summary>
		JsonNode UpdateStat(Call c)
		{
			User u = c.Me;
			string stat = Skills.FirstOrDefault(s => string.Equals(s, c.Str("stat"), StringComparison.OrdinalIgnoreCase));
			if (stat == null || u.Stats[stat] >= StatLevels.Length)
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Bad stat");
			}
			var next = StatLevels[u.Stats[stat]];
			if (next.requiredLevel > Level(u))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Level too low");
			}
			Pay(u, "GoldCoins", next.gold);
			u.Stats[stat]++;
			return new JsonObject { ["currency"] = Cur("GoldCoins", u.Gold) };
		}

		JsonNode UpdateAvatarFace(Call c)
		{
			User u = c.Me;
			JsonObject color = c.P["skincolor"] as JsonObject;
			u.Skin = color == null ? null : new[] { "R", "G", "B" }.Select(k => c.Num(k, color)).ToArray();
			u.FaceUrl = color == null ? null : BaseUrl + "faces/" + u.Id + ".png";
			u.Face = color == null ? null : Convert.FromBase64String(c.Str("file") ?? "");
			return new JsonObject { ["skinurl"] = u.FaceUrl ?? "", ["head"] = Asset(color == null ? "Head_" + u.Worn[2] : "Head_custom") };
		}

		JsonNode GetProducts(Call c)
		{
			User u = c.Me;
			string gender = (c.Str("gender") ?? u.Gender).ToLowerInvariant();
			JsonObject reply = new JsonObject();
			foreach (string slot in Slots)
			{
				reply[slot] = new JsonArray(Products.Where(p => p.type == slot && p.gender == gender).Select(p =>
				{
					JsonObject product = Asset(slot + "_" + p.id);
					product["productid"] = p.id;
					product["producttype"] = p.type;
					product["cost"] = new JsonArray(Cur("GoldCoins", p.gold), Cur("SilverCoins", p.silver));
					product["requiredlevel"] = p.level;
					product["texts"] = new JsonObject { ["Product Name"] = slot + " " + p.id, ["Product Description"] = slot };
					product["defaultname"] = slot + " " + p.id;
					product["bought"] = u.Owned.Contains(p.id);
					product["active"] = u.Worn.Contains(p.id);
					product["new"] = false;
					product["unlocked"] = p.level <= Level(u);
					return (JsonNode)product;
				}).ToArray());
			}
			return reply;
		}

		JsonNode BuyProduct(Call c)
		{
			User u = c.Me;
			int id = c.Int("productid");
			string currency = c.Str("currencyname") == "GoldCoins" ? "GoldCoins" : "SilverCoins";
			var product = Products.FirstOrDefault(p => p.id == id);
			if (product.id == 0 || product.level > Level(u))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Product not available");
			}
			if (!u.Owned.Contains(id))
			{
				Pay(u, currency, currency == "GoldCoins" ? product.gold : product.silver);
				u.Owned.Add(id);
			}
			u.Worn[Array.IndexOf(Slots, product.type)] = id;
			return new JsonObject { ["currency"] = Cur(currency, currency == "GoldCoins" ? u.Gold : u.Silver) };
		}

		JsonNode GetLeaderBoard(Call c)
		{
			var ranked = users.Values.OrderByDescending(u => u.Pvp).ThenBy(u => u.TeamName).ToList();
			int last = Math.Max(0, c.Int("last"));
			return new JsonObject
			{
				["total"] = ranked.Count,
				["users"] = new JsonArray(ranked.Skip(last).Take(20).Select((u, i) => (JsonNode)new JsonObject
				{
					["badge"] = u.Badge.ToString(), ["index"] = (last + i).ToString(), ["pvppoints"] = u.Pvp.ToString(), ["teamname"] = u.TeamName, ["UserName"] = u.Name, ["TalvaniaID"] = u.Id
				}).ToArray())
			};
		}

		/// <summary>Another user's team for a head-to-head match, offline users first; skipping the last one costs "amount" silver.</summary>
		JsonNode GetOfflineUsers(Call c)
		{
			User u = c.Me;
			string lastOpponent = c.Str("lastOpponent") ?? "";
			User opponent = users.Values.Where(o => o != u && o.Id != lastOpponent).OrderBy(o => o.Online).ThenBy(o => Math.Abs(o.Pvp - u.Pvp)).FirstOrDefault()
				?? users.Values.FirstOrDefault(o => o != u);
			if (opponent == null)
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "No opponent");
			}
			Pay(u, "SilverCoins", c.Int("amount"));
			return Team(opponent);
		}

		JsonNode GetActivityAward(Call c)
		{
			User u = c.Me;
			int id = c.Int("activityid");
			var act = Activities.FirstOrDefault(a => a.id == id);
			if (act.id == 0 || u.Claimed.Contains(id))
			{
				throw new ServerError(WebServiceErrorCodes.ActivityRewardError, "Reward not available");
			}
			u.Claimed.Add(id);
			Add(u, act.currency, act.amount);
			return new JsonObject();
		}

		/// <summary>An invite code is another user's id, usable once per user.</summary>
		JsonNode InviteCodeReward(Call c)
		{
			User u = c.Me;
			string code = c.Str("code") ?? "";
			if (u.InviteUsed || code == u.Id || !users.ContainsKey(code))
			{
				throw new ServerError(WebServiceErrorCodes.ActivityRewardError, "Invalid invite code");
			}
			u.InviteUsed = true;
			u.Silver += InviteRewardSilver;
			return new JsonArray(new JsonObject { ["CurrencyName"] = "SilverCoins", ["Amount"] = InviteRewardSilver.ToString() });
		}

		/// <summary>Takes the match's energy and the chosen boosts' price; without enough energy the rollback carries the energy.</summary>
		JsonNode StartMatch(Call c)
		{
			User u = c.Me;
			Recover(u);
			if (u.Energy < MatchEnergyCost)
			{
				throw new ServerError(WebServiceErrorCodes.NotEnoughCurrency, "Not enough energy", new JsonObject { ["energy"] = EnergyJson(u) });
			}
			List<string> chosen = c.Array("boosts").Where(b => Boosts.Any(x => x.name == b)).ToList();
			Pay(u, "SilverCoins", chosen.Sum(b => Boosts.First(x => x.name == b).silver));
			if (u.Energy >= MaxEnergy)
			{
				u.EnergyAt = DateTime.UtcNow;
			}
			u.Energy -= MatchEnergyCost;
			JsonObject power = new JsonObject { ["cost"] = new JsonArray(Cur("GoldCoins", SpecialPowerUpGold)), ["cooldown"] = 30 };
			JsonObject reply = new JsonObject
			{
				["squad"] = Team(u), ["energy"] = EnergyJson(u),
				["specialpowerups"] = new JsonObject { ["GoldenGoal"] = power, ["ExtendTime"] = power.DeepClone() },
				["boosts"] = new JsonArray(chosen.Select(b => (JsonNode)b).ToArray()), ["userCurrency"] = Wallet(u)
			};
			string opponent = c.Str("oppbrainzid");
			if (!string.IsNullOrEmpty(opponent))
			{
				reply["opponentsquad"] = Team(Find(opponent));
			}
			return reply;
		}

		void AdvanceStory(User u)
		{
			if (u.StoryFinished)
			{
				return;
			}
			u.StoryMatch++;
			if (u.StoryMatch >= StoryMatchesPerGang)
			{
				u.Gold += 10;
				if (u.Gang >= GangCount)
				{
					// the story stays at its last match (the client ends it at the last gang's last match)
					u.StoryMatch = StoryMatchesPerGang - 1;
					u.StoryFinished = true;
				}
				else
				{
					u.StoryMatch = 0;
					u.Gang++;
				}
			}
		}

		/// <summary>Rewards by match type and result, story progress, PvP points, level-up and challenge results.</summary>
		JsonNode InsertMatch(Call c)
		{
			User u = c.Me;
			JsonObject results = c.Obj("results");
			int mine = c.Int("localgoals", results), theirs = c.Int("visitorgoals", results);
			string type = c.Str("matchtype") ?? "";
			(int silver, int xp) reward;
			if (!MatchRewards.TryGetValue(type, out reward))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Unknown match type " + type);
			}
			// the special power-ups bought in the match (the golden goal is paid when used)
			JsonObject bought = results["specialpowerups"] as JsonObject ?? new JsonObject();
			Pay(u, "GoldCoins", bought.Sum(p => SpecialPowerUpGold * c.Int(p.Key, bought)));
			int share = mine > theirs ? 4 : mine == theirs ? 2 : 1;
			int silver = reward.silver * share / 4, xp = reward.xp * share / 4, gold = 0;
			// twice with the DoubleXPAndSilver boost bought for this match
			JsonArray boosts = results["boosts"] as JsonArray ?? new JsonArray();
			if (boosts.Any(b => b.ToString() == "DoubleXPAndSilver"))
			{
				silver *= 2;
				xp *= 2;
			}
			int oldLevel = Level(u);
			string rewardType = "Difficulty";
			JsonObject reply = new JsonObject();
			if (type == "RuleTheCity")
			{
				rewardType = "RuleTheCity";
				if (mine > theirs)
				{
					int oldGold = u.Gold;
					AdvanceStory(u);
					gold = u.Gold - oldGold;
					u.Gold = oldGold;
				}
			}
			else if (type == "PlayerVsPlayer")
			{
				u.Pvp += mine > theirs ? 3 : mine == theirs ? 1 : 0;
			}
			else if (type == "PlayChallenge")
			{
				rewardType = mine > theirs ? "ChallengeWon" : "ChallengeLost";
				string opponentId = c.Str("vbrainzid") ?? "";
				JsonObject legs = new JsonObject { ["homegoals"] = mine, ["awaygoals"] = theirs };
				JsonObject claim = new JsonObject { ["won"] = mine > theirs, ["rewards"] = Cur("SilverCoins", silver), ["result"] = new JsonObject { ["myscore"] = mine, ["opponentscore"] = theirs }, ["opponentid"] = opponentId };
				reply["challengeresults"] = new JsonObject
				{
					["home"] = u.Id, ["away"] = opponentId, ["firstleg"] = legs, ["secondleg"] = legs.DeepClone(), ["previouschallengerewards"] = new JsonArray(claim)
				};
				if (users.ContainsKey(opponentId))
				{
					users[opponentId].PendingClaims[u.Id] = new JsonObject { ["won"] = theirs > mine, ["rewards"] = Cur("SilverCoins", theirs > mine ? reward.silver : reward.silver / 4), ["result"] = new JsonObject { ["myscore"] = theirs, ["opponentscore"] = mine }, ["opponentid"] = u.Id };
				}
			}
			u.Silver += silver;
			u.Gold += gold;
			u.Xp += xp;
			JsonArray coins = new JsonArray(Cur("SilverCoins", silver));
			if (gold > 0)
			{
				coins.Add(Cur("GoldCoins", gold));
			}
			reply["xp"] = u.Xp;
			reply["gang"] = u.Gang;
			reply["finished"] = u.StoryFinished;
			reply["currency"] = Wallet(u);
			reply["rewards"] = new JsonObject { ["currencyrewards"] = new JsonObject { [rewardType] = coins }, ["xprewards"] = new JsonObject { ["Difficulty"] = new JsonArray(xp) } };
			if (Level(u) > oldLevel)
			{
				reply["levelup"] = new JsonObject { ["newlevel"] = Level(u), ["unlockedproductcount"] = Products.Count(p => p.gender == u.Gender && p.level > oldLevel && p.level <= Level(u)) };
			}
			return reply;
		}

		JsonNode GetChallenges(Call c)
		{
			User u = c.Me;
			JsonArray friends = new JsonArray(c.Array("friends").Where(users.ContainsKey).Select(id => (JsonNode)new JsonObject
			{
				["brainzid"] = id, ["snuid"] = Avatar(users[id])["snuid"].ToString(), ["active"] = false, ["teamdata"] = Team(users[id])
			}).ToArray());
			User stranger = users.Values.FirstOrDefault(o => o != u && !c.Array("friends").Contains(o.Id));
			JsonObject reply = new JsonObject
			{
				["remainingtime"] = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds, ["friendschallenges"] = friends, ["strangerschallenges"] = new JsonArray(),
				["previouschallengerewards"] = new JsonArray(), ["boosts"] = BoostList(), ["energycost"] = MatchEnergyCost, ["rewards"] = Cur("SilverCoins", MatchRewards["PlayChallenge"].silver)
			};
			if (stranger != null)
			{
				reply["randomopponent"] = Team(stranger);
			}
			return reply;
		}

		JsonNode ClaimChallengeReward(Call c)
		{
			User u = c.Me;
			JsonObject claim;
			string opponent = c.Str("opponent") ?? "";
			if (!u.PendingClaims.TryGetValue(opponent, out claim))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "No reward to claim");
			}
			u.PendingClaims.Remove(opponent);
			Add(u, claim["rewards"]["currencyname"].ToString(), (int)claim["rewards"]["amount"]);
			return claim;
		}

		JsonNode CreateBot(Call c)
		{
			JsonObject data = c.Obj("botdata");
			int id = c.Int("id", data);
			bots[id] = new Bot { Id = id, Name = c.Str("name", data) ?? "", Gender = c.Int("gender", data), Specialty = c.Int("specialty", data), Type = c.Int("type", data) };
			return new JsonObject();
		}

		JsonNode ContractBot(Call c)
		{
			JsonObject info = c.Obj("info");
			User u = c.Me;
			int id = c.Int("botid", info);
			if (!bots.ContainsKey(id) || u.Bots.ContainsKey(id))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Bot not available");
			}
			Pay(u, "GoldCoins", c.Int("cost", info));
			HireBot(u, id, false);
			u.Bots[id].Level = Math.Max(1, c.Int("level", info));
			return BotJson(u.Bots[id]);
		}

		JsonNode SetBotState(Call c)
		{
			JsonObject info = c.Obj("info");
			Bot bot;
			if (c.Me.Bots.TryGetValue(c.Int("botid", info), out bot))
			{
				bot.Active = c.Int("state", info) == 1;
			}
			return new JsonObject();
		}

		JsonNode UpgradeBot(Call c)
		{
			JsonObject info = c.Obj("info");
			User u = c.Me;
			Bot bot;
			if (!u.Bots.TryGetValue(c.Int("botid", info), out bot))
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Bot not hired");
			}
			Pay(u, "GoldCoins", c.Int("cost", info));
			bot.Level++;
			for (int i = 0; i < bot.Stats.Length; i++)
			{
				bot.Stats[i]++;
			}
			JsonObject reply = BotJson(bot);
			reply["LevelNum"] = bot.Level.ToString();
			return reply;
		}

		JsonNode ExchangeGold(Call c)
		{
			User u = c.Me;
			var pack = SilverPacks.FirstOrDefault(p => p.id == c.Str("pack"));
			int quantity = Math.Max(1, c.Int("quantity"));
			if (pack.id == null)
			{
				throw new ServerError(WebServiceErrorCodes.QueryError, "Unknown pack");
			}
			Pay(u, "GoldCoins", pack.price * quantity);
			u.Silver += pack.coins * quantity;
			return new JsonObject { ["currency"] = Wallet(u) };
		}
	}
}
