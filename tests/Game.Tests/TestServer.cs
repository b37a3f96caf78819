using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using Jalsarix.Network;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace Game.Tests
{
	/// <summary>
	/// The server stand-in (stubs/GameServer) run inside the test on a free port, with the game's client
	/// pointed at it until disposed. Its answers come on other threads, so steps wait in real time too.
	/// </summary>
	public sealed class TestServer : IDisposable
	{
		private static readonly FieldInfo Domain = typeof(NetworkConfig).GetField("domain_production", BindingFlags.Instance | BindingFlags.NonPublic);

		private readonly WebApplication _app;
		private readonly object _gameDomain;

		public ServerState State { get; }

		/// <summary>The server with its events titled in turn from the titles ("Carnival" when none).</summary>
		public TestServer(params string[] eventTitles)
		{
			State = new ServerState(eventTitles.Length > 0 ? eventTitles : new[] { "Carnival" }, 2);
			_app = Program.Build(0, State);
			_app.Start();
			_gameDomain = Domain.GetValue(Client.Config);
			Domain.SetValue(Client.Config, _app.Urls.First());
		}

		/// <summary>For a frame's end: lets the server's answer arrive.</summary>
		public static void Pause() => Thread.Sleep(5);

		/// <summary>Steps frames for about that many real seconds, for answers that bring no change to wait on.</summary>
		public static void WaitReal(TestGame game, double seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			game.StepUntil(() => clock.Elapsed.TotalSeconds >= seconds, 60f, Pause);
		}

		/// <summary>Stops answering; the game's client still points here, so its calls fail.</summary>
		public void Stop() => _app.StopAsync().Wait();

		public void Dispose()
		{
			Stop();
			_app.DisposeAsync().AsTask().Wait();
			Domain.SetValue(Client.Config, _gameDomain);
		}
	}
}
