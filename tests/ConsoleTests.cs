/*
 * Opens the console with the back-quote key, types commands ending each with a Return key, and
 * checks what the console's OnGUI draws. That covers logs coloured by type, accepted commands in
 * green, rejected ones in red, and the history that the arrow keys walk.
 */
using UnityEngine;
using Xunit;

public class ConsoleTests : GameTest
{
	static console Console => Get<console>("Console");

	[Fact]
	public void ConsoleOpensListsLogsByTypeAndRunsCommands()
	{
		// A log after the console's Awake and before its Start, as from another component's Awake.
		Start(beforeFirstFrame: () => Debug.Log("before Start"));
		Input("key BackQuote");
		Assert.True(Console.consoleishidden);
		Debug.LogWarning("careful");
		// Main has no receiver for Nope, so SendMessage logs the red error that the console then
		// lists.
		Input("send Main Nope\ntype speed 2\nkey Return\ntype language Rus\nkey Return\nsend Main OpenSetting\ntype menu\nkey Return");
		Assert.Equal((2, 1), (Core.SpeedGame, Core.IDLanguage));
		Assert.True(MenuCore.ActiveMenu);
		Assert.Contains((Color.white, "before Start"), GUI.Drawn);
		Assert.Contains((Color.white, "404 Not Found"), GUI.Drawn);
		Assert.Contains((Color.yellow, "careful"), GUI.Drawn);
		Assert.Contains((Color.red, "SendMessage Nope has no receiver!"), GUI.Drawn);
		foreach (string command in new[] { "speed 2", "language Rus", "menu" })
			Assert.Contains((Color.green, command), GUI.Drawn);
		Input("key BackQuote");
		Assert.True(!Console.consoleishidden && GUI.Drawn.Count == 0);
	}

	[Fact]
	public void ConsoleRejectsBadCommandsClearsAndWalksTheHistoryRound()
	{
		Start();
		Input("key BackQuote\ntype fly\nkey Return\ntype speed 1 2\nkey Return\ntype speed\nkey Return\ntype speed x\nkey Return\ntype menu now\nkey Return");
		foreach (string bad in new[] { "fly", "speed 1 2", "speed", "speed x", "menu now" })
			Assert.Contains((Color.red, "Error: " + bad), GUI.Drawn);
		Assert.Equal(3, Core.SpeedGame);
		Input("type cls\nkey Return");
		Assert.Single(GUI.Drawn);
		// DownArrow lands on the oldest command, fly, and UpArrow on the newest, cls, so the
		// history walks round.
		Input("key DownArrow");
		Assert.Equal("fly", Console.stringToEdit);
		Input("key UpArrow");
		Assert.Equal("cls", Console.stringToEdit);
	}
}
