// Stand-in for the game's server: the users, feedback, events and scores it keeps in memory, and the answers it computes from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>What a route answers: a JSON body and its HTTP status.</summary>
	public class Answer
	{
		public int Status = 200;
		public JsonNode Body;

		public static implicit operator Answer(JsonObject body)
		{
			return new Answer { Body = body };
		}

		public static Answer Error(int status, string message)
		{
			return new Answer { Status = status, Body = new JsonObject { ["error"] = message } };
		}
	}

	/// <summary>
	/// All the server knows, behind one lock. Users are made on first mention; a POST to
	/// /tbc/user/ without an id makes a new one. Events follow one another without a gap, each
	/// lasting the same time from 2024-01-01 UTC, their titles taken in turn from the list.
	/// </summary>
	public class ServerState
	{
		static readonly DateTime EventEpoch = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// The rank tiers of every event: best rank, worst rank, diamonds. Each tier also gives the
		/// event's badge at the tier's stage (1 for the first tier), and the first tier a suit.
		/// </summary>
		static readonly int[][] RewardTiers = { new[] { 1, 1, 100 }, new[] { 2, 3, 50 }, new[] { 4, 10, 20 }, new[] { 11, 50, 10 } };

		const int TopCount = 10;
		const int NearbyRange = 2;

		class Score
		{
			public string Number;
			public string Unit;
			public double Value;
			public long At;
		}

		readonly object _lock = new object();
		readonly Dictionary<string, JsonObject> _users = new Dictionary<string, JsonObject>();
		readonly Dictionary<string, List<JsonObject>> _feedback = new Dictionary<string, List<JsonObject>>();
		readonly HashSet<string> _unreadReplies = new HashSet<string>();
		readonly Dictionary<string, Dictionary<string, Score>> _scores = new Dictionary<string, Dictionary<string, Score>>();
		readonly HashSet<string> _claimed = new HashSet<string>();
		/// <summary>What the game's start is handed beside its user: remote_config.json, next to the program.</summary>
		readonly JsonNode _remoteConfig = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "remote_config.json")));
		readonly string[] _titles;
		readonly TimeSpan _eventLength;
		/// <summary>The game's tables beside the program (Tables/): event title to badge name, and the trophy suits.</summary>
		readonly Dictionary<string, string> _badgeNames = Table("decoration_config").ToDictionary(row => row["event_name"], row => row["badge_name"]);
		readonly string[] _trophySuits = Table("suit_config").Where(row => row["type"] == "3").Select(row => row["id"]).ToArray();
		int _userCount;

		public ServerState(string[] eventTitles, double eventDays)
		{
			_titles = eventTitles;
			_eventLength = TimeSpan.FromDays(eventDays);
		}

		static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}

		JsonObject User(string userId)
		{
			if (!_users.TryGetValue(userId, out JsonObject user))
			{
				user = new JsonObject
				{
					["user_id"] = userId,
					["user_name"] = "",
					["country_code"] = "",
					["custom_group"] = "",
					["ut"] = "n",
					["diamond"] = 0,
					["rate_us"] = 0,
					["login_facebook"] = 0,
					["check_in_day"] = "",
					["check_in_count"] = 0,
				};
				_users[userId] = user;
			}
			return user;
		}

		#region users

		public Answer GetUserRecord(string userId)
		{
			lock (_lock)
			{
				return (JsonObject)User(userId).DeepClone();
			}
		}

		/// <summary>
		/// Applies the posted action to the user and answers {"user": record}; "update_user" (the
		/// game's start) gets {"remote_config": ..., "user": record}, the config's xmas_ui_enable on
		/// while the running event is the "Christmas Festival". A second check-in on the same
		/// UTC day is refused with 409.
		/// </summary>
		public Answer UserAction(string userId, JsonObject body)
		{
			lock (_lock)
			{
				if (string.IsNullOrEmpty(userId))
				{
					userId = "AnTBC3" + (++_userCount).ToString("D6");
				}
				JsonObject user = User(userId);
				switch ((string)body["action"])
				{
					case "update_diamond_count":
						// The record keeps the balance the game reached after its last change.
						foreach (JsonNode change in body["change_list"].AsArray())
						{
							user["diamond"] = (int)change["app_result_diamond"];
						}
						break;
					case "check_in":
						string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
						if ((string)user["check_in_day"] == today)
						{
							return Answer.Error(409, "already checked in today");
						}
						user["check_in_day"] = today;
						user["check_in_count"] = (int)user["check_in_count"] + 1;
						break;
					case "update_public_info":
					case "update_personal_info":
						foreach (KeyValuePair<string, JsonNode> pair in body["info"].AsObject())
						{
							user[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
						}
						break;
					case "update_appsflyer_info":
						user["appsflyer"] = body["info"] == null ? null : body["info"].DeepClone();
						break;
					case "update_user":
						JsonNode config = _remoteConfig.DeepClone();
						config["switchers_config"]["function_option"]["xmas_ui_enable"] = (string)EventFeeds().Body["current_event"]["title"] == "Christmas Festival";
						return new JsonObject { ["remote_config"] = config, ["user"] = user.DeepClone() };
					default:
						return Answer.Error(400, "unknown action");
				}
				return new JsonObject { ["user"] = user.DeepClone() };
			}
		}

		/// <summary>
		/// Takes a paid purchase as valid and marks the user as one who pays (ut "m").
		/// </summary>
		public Answer VerifyPurchase(string userId, JsonObject body)
		{
			lock (_lock)
			{
				JsonObject user = User(userId);
				user["ut"] = "m";
				return new JsonObject
				{
					["state"] = "succeed",
					["product_id"] = (string)body["product_id"],
					["user"] = new JsonObject { ["user_id"] = userId, ["diamond"] = (int)user["diamond"] },
				};
			}
		}

		#endregion

		#region mails

		/// <summary>The compensation mails to hand out (timestamp, message, reward_type, reward_detail).</summary>
		public JsonArray BonusFeedList = new JsonArray();

		readonly HashSet<string> _feedsHanded = new HashSet<string>();

		/// <summary>Each user gets the compensation mails once, on the first ask.</summary>
		public Answer BonusFeeds(string userId)
		{
			lock (_lock)
			{
				JsonArray feeds = _feedsHanded.Add(userId) ? (JsonArray)BonusFeedList.DeepClone() : new JsonArray();
				return new JsonObject { ["bonus_feeds"] = feeds };
			}
		}

		/// <summary>
		/// Keeps the message and answers it at once with a reply, which lights the user's red point
		/// until the records are read.
		/// </summary>
		public Answer Feedback(string userId, JsonObject body)
		{
			lock (_lock)
			{
				if (!_feedback.TryGetValue(userId, out List<JsonObject> records))
				{
					_feedback[userId] = records = new List<JsonObject>();
				}
				long now = Now;
				string message = (string)body["message"];
				records.Add(Record(message, now, "feedback"));
				records.Add(Record("Thank you, we have received your message: \"" + message + "\"", now + 1, "reply"));
				_unreadReplies.Add(userId);
				return new JsonObject { ["state"] = "succeed" };
			}
		}

		static JsonObject Record(string message, long timestamp, string type)
		{
			return new JsonObject
			{
				["message"] = message,
				["timestamp"] = timestamp,
				["message_type"] = type,
				["record_status"] = "succeed",
			};
		}

		public Answer AllFeedback(string userId)
		{
			lock (_lock)
			{
				_unreadReplies.Remove(userId);
				JsonArray all = new JsonArray();
				if (_feedback.TryGetValue(userId, out List<JsonObject> records))
				{
					foreach (JsonObject record in records)
					{
						all.Add(record.DeepClone());
					}
				}
				return new JsonObject { ["all_record"] = all };
			}
		}

		public Answer FeedbackRedPoint(string userId)
		{
			lock (_lock)
			{
				return new JsonObject { ["red_point"] = _unreadReplies.Contains(userId) };
			}
		}

		#endregion

		#region events

		public Answer EventFeeds()
		{
			long index = (long)Math.Floor((DateTime.UtcNow - EventEpoch).TotalMilliseconds / _eventLength.TotalMilliseconds);
			return new JsonObject
			{
				["current_event"] = EventJson(index, "ongoing"),
				["finished_event"] = EventJson(index - 1, "finished"),
			};
		}

		/// <summary>The rows of a game table (CSVLoader's format: header, info row, data rows) by column name.</summary>
		static List<Dictionary<string, string>> Table(string name)
		{
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Tables", name + ".csv")).Where(l => l.Length > 0).ToArray();
			string[] header = lines[0].Split(',');
			return lines.Skip(2).Select(l => l.Split(',')).Select(cells => header.Select((h, i) => (h, i)).ToDictionary(c => c.h, c => cells[c.i])).ToList();
		}

		static JsonObject Reward(string type, string detail)
		{
			return new JsonObject { ["reward_type"] = type, ["reward_detail"] = detail };
		}

		/// <summary>
		/// What the tier (0 for the first) of the event gives: its diamonds, the badge
		/// "&lt;badge_name&gt;&lt;stage&gt;" when the title has one, and on the first tier the trophy
		/// suit "suit_&lt;id&gt;_1", the suits taken in turn from one event to the next.
		/// </summary>
		JsonArray TierRewards(long index, int tier)
		{
			JsonArray rewards = new JsonArray(Reward("diamond", RewardTiers[tier][2].ToString(CultureInfo.InvariantCulture)));
			if (_badgeNames.TryGetValue(_titles[index % _titles.Length], out string badge))
			{
				rewards.Add(Reward("badge", badge + (tier + 1)));
			}
			if (tier == 0 && _trophySuits.Length > 0)
			{
				rewards.Add(Reward("suit", "suit_" + _trophySuits[index % _trophySuits.Length] + "_1"));
			}
			return rewards;
		}

		JsonObject EventJson(long index, string status)
		{
			JsonArray tiers = new JsonArray();
			for (int i = 0; i < RewardTiers.Length; i++)
			{
				tiers.Add(new JsonObject
				{
					["upper_rank"] = RewardTiers[i][0],
					["floor_rank"] = RewardTiers[i][1],
					["reward"] = TierRewards(index, i),
				});
			}
			DateTime start = EventEpoch + TimeSpan.FromTicks(_eventLength.Ticks * index);
			return new JsonObject
			{
				["event_id"] = "event_" + index,
				["title"] = _titles[index % _titles.Length],
				["desc"] = "",
				["status"] = status,
				["start_timestamp"] = new DateTimeOffset(start).ToUnixTimeMilliseconds(),
				["deadline_timestamp"] = new DateTimeOffset(start + _eventLength).ToUnixTimeMilliseconds(),
				["reward_config"] = new JsonObject { ["reward_list"] = tiers },
			};
		}

		/// <summary>
		/// Keeps the user's latest score in the event. A score is number × 1000^unit, as the game's
		/// BigNumber holds it.
		/// </summary>
		public Answer PostScore(string userId, JsonObject body)
		{
			string eventId = (string)body["event_id"];
			string number = (string)body["score_number_part"];
			string unit = (string)body["score_unit_part"];
			double value = double.Parse(number, CultureInfo.InvariantCulture);
			lock (_lock)
			{
				User(userId);
				if (!_scores.TryGetValue(eventId, out Dictionary<string, Score> scores))
				{
					_scores[eventId] = scores = new Dictionary<string, Score>();
				}
				scores[userId] = new Score
				{
					Number = number,
					Unit = unit,
					Value = value > 0 ? Math.Log10(value) + 3 * int.Parse(unit, CultureInfo.InvariantCulture) : double.NegativeInfinity,
					At = Now,
				};
				return new JsonObject { ["state"] = "succeed" };
			}
		}

		/// <summary>The event's users, best score first; an equal score ranks the earlier post first.</summary>
		List<KeyValuePair<string, Score>> Ranked(string eventId)
		{
			if (!_scores.TryGetValue(eventId, out Dictionary<string, Score> scores))
			{
				return new List<KeyValuePair<string, Score>>();
			}
			return scores.OrderByDescending(s => s.Value.Value).ThenBy(s => s.Value.At).ToList();
		}

		JsonObject Entry(KeyValuePair<string, Score> score, int rank)
		{
			JsonObject user = User(score.Key);
			return new JsonObject
			{
				["user_id"] = score.Key,
				["user_name"] = (string)user["user_name"],
				["picture_url"] = "",
				["sns_id"] = "",
				["rank"] = rank,
				["score_number_part"] = score.Value.Number,
				["score_unit_part"] = score.Value.Unit,
				["vip_user"] = (string)user["ut"] == "m" ? 1 : 0,
			};
		}

		/// <summary>
		/// The first ranks, the ranks around the user's own, and the user's rank (0 without a
		/// score).
		/// </summary>
		public Answer Leaderboard(string userId, string eventId)
		{
			lock (_lock)
			{
				List<KeyValuePair<string, Score>> ranked = Ranked(eventId);
				int index = ranked.FindIndex(s => s.Key == userId);
				JsonArray top = new JsonArray();
				for (int i = 0; i < Math.Min(TopCount, ranked.Count); i++)
				{
					top.Add(Entry(ranked[i], i + 1));
				}
				JsonArray nearby = new JsonArray();
				if (index >= 0)
				{
					for (int i = Math.Max(0, index - NearbyRange); i <= Math.Min(ranked.Count - 1, index + NearbyRange); i++)
					{
						nearby.Add(Entry(ranked[i], i + 1));
					}
				}
				return new JsonObject
				{
					["top_list"] = top,
					["nearby_list"] = nearby,
					["total_player_count"] = ranked.Count,
					["user_rank"] = index + 1,
				};
			}
		}

		/// <summary>
		/// The rewards of the user's rank tier, handed out once: has_got_reward is 1 (and the list
		/// empty) when they were claimed before. A user without a score, or ranked below every
		/// tier, gets an empty list.
		/// </summary>
		public Answer ClaimReward(string userId, JsonObject body)
		{
			string eventId = (string)body["event_id"];
			lock (_lock)
			{
				List<KeyValuePair<string, Score>> ranked = Ranked(eventId);
				int index = ranked.FindIndex(s => s.Key == userId);
				bool claimedBefore = _claimed.Contains(eventId + "/" + userId);
				JsonArray reward = new JsonArray();
				if (index >= 0 && !claimedBefore)
				{
					_claimed.Add(eventId + "/" + userId);
					for (int i = 0; i < RewardTiers.Length; i++)
					{
						if (index + 1 >= RewardTiers[i][0] && index + 1 <= RewardTiers[i][1])
						{
							reward = TierRewards(long.Parse(eventId.Substring("event_".Length), CultureInfo.InvariantCulture), i);
						}
					}
				}
				return new JsonObject
				{
					["reward"] = reward,
					["user_record"] = new JsonObject
					{
						["rank"] = index + 1,
						["score_number_part"] = index >= 0 ? ranked[index].Value.Number : "0",
						["score_unit_part"] = index >= 0 ? ranked[index].Value.Unit : "0",
						["event_id"] = eventId,
						["has_got_reward"] = claimedBefore ? 1 : 0,
						["user_id"] = userId,
					},
				};
			}
		}

		#endregion
	}
}
