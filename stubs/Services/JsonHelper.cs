// Stand-in for the scoreboard server and the PSM host's JsonHelper (Sce.PlayStation.HighLevel.JsonHelper):
// one in-process store (static) of the signed-in user's best score per scoreboard token; no other players.
// The user is $PSM_USER (default "Player"). Get answers JSON:
//   {"username":"Player","scoreboard":{"TOKEN":{"4":[{"user":"Player","score":"12"}],"3":[...],"f":[...]}}}
// keyed by NetworkScoreboardType number ("1" Daily .. "4" All) or "f" for friends; a list is empty with no score yet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Sce.PlayStation.Core.Services;

namespace Sce.PlayStation.HighLevel.JsonHelper
{
	public enum NetworkServiceType { Leaderboard, FriendLeaderboard }

	public enum NetworkScoreboardType { Daily = 1, Weekly = 2, Monthly = 3, All = 4 }

	public class NetworkGetRequestData
	{
		public NetworkServiceType serviceType;
		public string[] scoreboardTokens;
		public NetworkScoreboardType[] scoreboardTypes;
	}

	public class NetworkSetRequestData
	{
		public string scoreboardToken;
		public string score;
	}

	public class NetworkResponseData
	{
		public class ScoreData
		{
			public string user = "";
			public string score = "";
		}

		public string username = "";
		public Dictionary<string, Dictionary<string, List<ScoreData>>> scoreboard;

		List<ScoreData> Board(string token, string type)
		{
			Dictionary<string, List<ScoreData>> boards;
			List<ScoreData> list;
			if (scoreboard == null || token == null || type == null || !scoreboard.TryGetValue(token, out boards)
				|| boards == null || !boards.TryGetValue(type, out list) || list == null)
				return new List<ScoreData>();
			return list;
		}

		public int GetScoreCount(string token, string type) { return Board(token, type).Count; }

		public ScoreData GetScoreData(string token, string type, int index)
		{
			var list = Board(token, type);
			return index >= 0 && index < list.Count && list[index] != null ? list[index] : new ScoreData();
		}
	}

	public static class JsonHelper
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static readonly Dictionary<string, string> best = new Dictionary<string, string>();

		static string User()
		{
			string u = System.Environment.GetEnvironmentVariable("PSM_USER");
			return string.IsNullOrEmpty(u) ? "Player" : u;
		}

		static double Value(string score)
		{
			double v;
			return double.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : double.NegativeInfinity;
		}

		public static NetworkRequest CreateRequest(NetworkSetRequestData data)
		{
			return new NetworkRequest(() => {
				string kept;
				lock (best) {
					string token = data.scoreboardToken ?? "";
					if (data.score != null && (!best.TryGetValue(token, out kept) || Value(data.score) > Value(kept)))
						best[token] = data.score;
					best.TryGetValue(token, out kept);
				}
				return JsonSerializer.Serialize(new Dictionary<string, string> {
					{ "result", "ok" }, { "username", User() }, { "scoreboardToken", data.scoreboardToken }, { "score", kept } });
			});
		}

		public static NetworkRequest CreateRequest(NetworkGetRequestData data)
		{
			return new NetworkRequest(() => {
				var reply = new NetworkResponseData { username = User(),
					scoreboard = new Dictionary<string, Dictionary<string, List<NetworkResponseData.ScoreData>>>() };
				var keys = new List<string>();
				if (data.serviceType == NetworkServiceType.FriendLeaderboard) keys.Add("f");
				else foreach (var t in data.scoreboardTypes ?? new NetworkScoreboardType[0]) keys.Add(((int)t).ToString());
				lock (best) {
					foreach (string token in data.scoreboardTokens ?? new string[0]) {
						var boards = new Dictionary<string, List<NetworkResponseData.ScoreData>>();
						string kept;
						bool has = best.TryGetValue(token ?? "", out kept);
						foreach (string k in keys) {
							var list = new List<NetworkResponseData.ScoreData>();
							if (has) list.Add(new NetworkResponseData.ScoreData { user = reply.username, score = kept });
							boards[k] = list;
						}
						reply.scoreboard[token ?? ""] = boards;
					}
				}
				return JsonSerializer.Serialize(reply, options);
			});
		}

		public static NetworkResponseData Parse(string json)
		{
			return JsonSerializer.Deserialize<NetworkResponseData>(json, options) ?? new NetworkResponseData();
		}
	}
}
