// Stand-in for the game's server: answers on 127.0.0.1 the routes that Jalsarix.Network.Client calls, from data kept in memory.
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class Program
	{
		/// <summary>
		/// The port comes from "--port N", else GAMESERVER_PORT, else the one in
		/// src/Resources/Config/NetworkConfig.json. Event titles come from GAMESERVER_EVENT_TITLES
		/// (comma-separated) and event length from GAMESERVER_EVENT_DAYS. GAMESERVER_BONUS_FEEDS names a
		/// JSON file holding the array of compensation mails every user gets.
		/// </summary>
		public static void Main(string[] args)
		{
			int port = DefaultPort;
			int portArg = Array.IndexOf(args, "--port");
			if (portArg >= 0 && portArg + 1 < args.Length)
				port = int.Parse(args[portArg + 1]);
			else if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMESERVER_PORT")))
				port = int.Parse(Environment.GetEnvironmentVariable("GAMESERVER_PORT"));

			string titles = Environment.GetEnvironmentVariable("GAMESERVER_EVENT_TITLES");
			string days = Environment.GetEnvironmentVariable("GAMESERVER_EVENT_DAYS");
			ServerState state = new ServerState(
				string.IsNullOrEmpty(titles) ? new[] { "Carnival" } : titles.Split(','),
				string.IsNullOrEmpty(days) ? 2 : double.Parse(days, System.Globalization.CultureInfo.InvariantCulture));
			string feeds = Environment.GetEnvironmentVariable("GAMESERVER_BONUS_FEEDS");
			if (!string.IsNullOrEmpty(feeds))
				state.BonusFeedList = JsonNode.Parse(File.ReadAllText(feeds)).AsArray();

			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port);
			Build(port, state).Run();
		}

		/// <summary>The server on the port (0: a free one), answering from the state; not started yet.</summary>
		public static WebApplication Build(int port, ServerState state)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(new string[0]);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			WebApplication app = builder.Build();
			app.Urls.Add("http://127.0.0.1:" + port);

			// Users: GET is the record itself; POST carries an action.
			app.MapGet("/tbc/user/{userId}", (string userId) => Json(state.GetUserRecord(userId)));
			app.MapPost("/tbc/user/{userId?}", async (HttpContext ctx, string userId) => Json(state.UserAction(userId, await Body(ctx))));
			app.MapPost("/tbc/iap/verify/{userId}", async (HttpContext ctx, string userId) => Json(state.VerifyPurchase(userId, await Body(ctx))));

			// Mails.
			app.MapGet("/tbc/bonus_feeds/{userId}", (string userId) => Json(state.BonusFeeds(userId)));
			app.MapPost("/tbc/user_feedback/input/{userId}", async (HttpContext ctx, string userId) => Json(state.Feedback(userId, await Body(ctx))));
			app.MapGet("/tbc/user_feedback/all_record/{userId}", (string userId) => Json(state.AllFeedback(userId)));
			app.MapGet("/tbc/user_feedback/refresh_record/{userId}", (string userId) => Json(state.FeedbackRedPoint(userId)));

			// Events.
			app.MapGet("/tbc/game_event/event_feeds/{userId}", (string userId) => Json(state.EventFeeds()));
			app.MapPost("/tbc/game_event/update_score/{userId}", async (HttpContext ctx, string userId) => Json(state.PostScore(userId, await Body(ctx))));
			app.MapGet("/tbc/game_event/leader_board/{userId}/{eventId}", (string userId, string eventId) => Json(state.Leaderboard(userId, eventId)));
			app.MapPost("/tbc/game_event/get_leader_board_reward/{userId}", async (HttpContext ctx, string userId) => Json(state.ClaimReward(userId, await Body(ctx))));

			return app;
		}

		/// <summary>
		/// The port of domain_production in the game's NetworkConfig.json, looked for beside the
		/// program and then up the folders; 8642 when it is not found.
		/// </summary>
		static int DefaultPort
		{
			get
			{
				for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				{
					string file = Path.Combine(dir.FullName, "src", "Resources", "Config", "NetworkConfig.json");
					if (File.Exists(file))
						return new Uri((string)JsonNode.Parse(File.ReadAllText(file))["domain_production"]).Port;
				}
				return 8642;
			}
		}

		static async Task<JsonObject> Body(HttpContext ctx)
		{
			string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
			return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
		}

		/// <summary>A ServerState answer: its JSON with status 200, or its error status.</summary>
		static IResult Json(Answer answer)
		{
			return Results.Content(answer.Body.ToJsonString(), "application/json", null, answer.Status);
		}
	}
}
