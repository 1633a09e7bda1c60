/*
 * Runs the game inside xUnit against a local HTTP server that stands in for the banner host.
 * BannerServer answers each request from its Files table and records every requested name.
 * GameTest's constructor gives each test a fresh prefs file, an empty server, reset statics and
 * captured console output. Start and Restart rebuild the game the way Main does before the first
 * frame, and Input feeds text commands to Program.Run. Parallel runs are disabled because the
 * server and game statics are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Serves the banner list and images that a test encodes, on 127.0.0.1.</summary>
public class BannerServer
{
	/// <summary>
	/// Answers on a loopback port chosen in the constructor; the accept loop runs for the life of
	/// the process.
	/// </summary>
	readonly HttpListener listener = new HttpListener();
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
	/// <summary>
	/// Holds each requested path without its leading slash, in arrival order; adds are locked
	/// because the accept loop runs on a pool thread.
	/// </summary>
	public readonly List<string> Asked = new List<string>();
	public readonly string Url;

	public BannerServer()
	{
		// Binding to port 0 makes the OS pick a free port, which is read and released so
		// HttpListener can claim it for Url.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
		free.Stop();
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext context = await listener.GetContextAsync();
				// Strips the leading slash, so a request for "/list" looks up Files["list"].
				string name = context.Request.Url.AbsolutePath.Substring(1);
				lock (Asked)
					Asked.Add(name);
				// Unknown names get a 404 with an empty body; known names get their bytes as is.
				if (Files.TryGetValue(name, out byte[] body))
					await context.Response.OutputStream.WriteAsync(body);
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		});
	}
}

/// <summary>Each test: its own empty prefs, the game started as the example starts it, fed the example's inputs.</summary>
public abstract class GameTest
{
	/// <summary>
	/// Shared by every test; the constructor clears its tables instead of starting a new listener.
	/// </summary>
	protected static readonly BannerServer Server = new BannerServer();
	protected readonly StringWriter Output = new StringWriter();

	protected GameTest()
	{
		// A new GUID-named file per test makes the prefs start empty, while Restart reuses it
		// within the test.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Environment.SetEnvironmentVariable("BANNER_LIST_URL", Server.Url + "list");
		Server.Files.Clear();
		Server.Asked.Clear();
		GooglePlayBilling.Paid = false;
		Core.EEggSpeed = 0;
		Core.RL = 1;
		// Tests search this writer for lines such as "OpenURL:".
		Console.SetOut(Output);
	}

	/// <summary>A start of the game, as Main does it; the statics start afresh as in a new process.</summary>
	protected static void Start(string lang = "en_US.UTF-8", Action beforeFirstFrame = null)
	{
		MenuCore.ActiveMenu = true;
		WindowBanner.GamePlay = false;
		// UpdateBanner is private and static, so reflection resets it as a new process would.
		typeof(CacheBanner).GetField("UpdateBanner", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Environment.SetEnvironmentVariable("LANG", lang);
		Program.Build();
		// Gives a test a hook between building the scene and the first frame.
		beforeFirstFrame?.Invoke();
		Engine.Frame();
	}

	protected static void Input(string lines) => Program.Run(new StringReader(lines));

	protected static void Restart(string lang = "en_US.UTF-8")
	{
		Application.Quit();
		// Calls Start with the same PLAYERPREFS_FILE, so values stored before the quit are read
		// back.
		Start(lang);
	}

	/// <summary>
	/// First throws if no object has this name.
	/// </summary>
	protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
	protected static T Get<T>(string name) => Find(name).GetComponent<T>();
	protected static bool Active(string name) => Find(name).activeSelf;

	protected static void ServeList(params string[] lines) =>
		Server.Files["list"] = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines));

	protected static string Image(string name, int width, int height)
	{
		// Serves a blank PNG of the given size and returns the URL that fetches it.
		Server.Files[name] = new Texture2D(width, height).EncodeToPNG();
		return Server.Url + name;
	}
}
