using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Jalsarix.Network;

namespace Game.Tests
{
	/// <summary>
	/// The server stand-in, run in this process on a free port of 127.0.0.1, with the game's client
	/// pointed at it until Dispose. The server itself runs on until the tests end.
	/// </summary>
	public sealed class TestServer : IDisposable
	{
		private static readonly HttpClient Http = new HttpClient();

		private readonly string _development;
		private readonly string _production;

		public string Url { get; }

		/// <summary>
		/// bonusFeedsFile: the JSON file of compensation mails the server hands out, or null. With
		/// running false no server starts and the client points at a port where nothing listens, as
		/// when the server is stopped.
		/// </summary>
		public TestServer(string bonusFeedsFile = null, bool running = true)
		{
			_development = Domain("domain_development");
			_production = Domain("domain_production");
			int port = FreePort();
			Url = "http://127.0.0.1:" + port;
			if (running)
			{
				Environment.SetEnvironmentVariable("GAMESERVER_BONUS_FEEDS", bonusFeedsFile);
				new Thread(() => GameServer.Program.Main(new[] { "--port", port.ToString() })) { IsBackground = true }.Start();
				for (int i = 0; i < 200 && !Listens(port); i++)
					Thread.Sleep(50);
				Environment.SetEnvironmentVariable("GAMESERVER_BONUS_FEEDS", null);
			}
			PointClientAt(Url);
		}

		/// <summary>Steps frames until the condition holds, giving the server's answers real time to come.</summary>
		public static void Until(TestGame game, Func<bool> condition)
		{
			game.StepUntil(condition, 30f, () => Thread.Sleep(5));
		}

		/// <summary>The user's record as the server keeps it.</summary>
		public JsonNode User(string userId)
		{
			return JsonNode.Parse(Http.GetStringAsync(Url + "/tbc/user/" + userId).Result);
		}

		public void Dispose()
		{
			Field("domain_development").SetValue(Client.Config, _development);
			Field("domain_production").SetValue(Client.Config, _production);
		}

		private static FieldInfo Field(string name) => typeof(NetworkConfig).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

		private static string Domain(string name) => (string)Field(name).GetValue(Client.Config);

		private static void PointClientAt(string url)
		{
			Field("domain_development").SetValue(Client.Config, url);
			Field("domain_production").SetValue(Client.Config, url);
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static bool Listens(int port)
		{
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.Connect("127.0.0.1", port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
