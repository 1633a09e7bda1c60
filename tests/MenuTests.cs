/*
 * Covers the menu through the text commands that Input passes to the game. These are send Object
 * Method argument, down and up on an object, wait for a number of seconds, key for a key name, and
 * show. Each test checks sprite ids, which objects are active, statics on Core and MenuCore, and
 * stored PlayerPrefs. Language, speed and ad settings are also checked across Restart, which keeps
 * the test's prefs file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Looked up on each use, so it finds the new Core after a Restart.
	/// </summary>
	static Core Main => Get<Core>("Main");

	[Fact]
	public void FirstStartTakesTheLanguageFromLangAndSpeedThree()
	{
		// With empty prefs, a Russian LANG is expected to store "Rus" and give language id 1 and
		// speed 3.
		Start("ru_RU.UTF-8");
		Assert.Equal("Rus", PlayerPrefs.GetString("Language"));
		Assert.Equal((1, 3), (Get<tk2dSprite>("Classic").spriteId, Get<tk2dSprite>("Attack").spriteId));
		Assert.Equal((1, 3), (Core.IDLanguage, Core.SpeedGame));
		Assert.True(Active("Speed3"));
	}

	[Fact]
	public void StoredLanguageWinsOverLang()
	{
		Start("be_BY.UTF-8");
		// The first start already stored the language from be_BY, so the English LANG at restart
		// must not replace it.
		Restart("en_US.UTF-8");
		Assert.Equal(1, Core.IDLanguage);
		Assert.Equal(1, Get<tk2dSprite>("Classic").spriteId);
	}

	[Fact]
	public void ChoosingALanguageSwitchesTheButtons()
	{
		Start();
		Assert.Equal((0, 0), (Get<tk2dSprite>("Classic").spriteId, Core.IDLanguage));
		Input("send Main SetLanguage Rus");
		Assert.Equal((1, 1), (Get<tk2dSprite>("Classic").spriteId, Core.IDLanguage));
		Input("send Main SetLanguage Eng");
		// After switching back to English, Attack is expected to show sprite 2 and the language id
		// to be 0.
		Assert.Equal((2, 0), (Get<tk2dSprite>("Attack").spriteId, Core.IDLanguage));
		Input("send Main SetLanguage Rus");
		Restart();
		Assert.Equal((1, 1), (Get<tk2dSprite>("Classic").spriteId, Core.IDLanguage));
	}

	[Fact]
	public void SettingsOpenTheAdsPanelThenTheSpeedPanelOrThePurchase()
	{
		Start();
		Input("send Main OpenSetting");
		Assert.False(Active("Menu") || MenuCore.ActiveMenu || Active("SpeedMenu"));
		Assert.True(Active("AdsMenu"));
		Input("send Settings MOpen speed");
		Assert.True(Active("SpeedMenu") && !Active("AdsMenu"));
		// Set before choosing ads, so that choice returns to the menu and stores Ads as 1.
		GooglePlayBilling.Paid = true;
		Input("send Settings MOpen ads");
		Assert.True(Active("Menu") && !Active("SpeedMenu"));
		Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
	}

	[Fact]
	public void ChosenSpeedIsShownStoredAndReadAtTheNextStart()
	{
		Start();
		// Newlines separate commands, so one Input runs several in order.
		Input("send Main OpenSetting\nsend Main SetSpeedGame 1");
		Assert.Equal(1, Core.SpeedGame);
		Assert.True(Active("Speed1") && !Active("Speed3") && Active("Menu"));
		Restart();
		Assert.Equal(1, Core.SpeedGame);
	}

	[Theory]
	[InlineData("2", 2)]
	[InlineData("fast", 3)]
	public void SpeedIsOneTwoOrElseThree(string choice, int speed)
	{
		Start();
		// Setting speed 1 first makes the change visible: "2" gives 2, and the unparsed "fast"
		// falls back to 3.
		Input("send Main SetSpeedGame 1\nsend Main SetSpeedGame " + choice);
		Assert.Equal((speed, speed), (Core.SpeedGame, PlayerPrefs.GetInt("SpeedGame")));
		Assert.True(Active("Speed" + speed) && !Active("Speed1"));
	}

	[Fact]
	public void TappingAModeStartsItAfterTheMusicFades()
	{
		Start();
		// After one second the mode is chosen but play has not begun; a further four seconds is
		// where the test expects Playing and music at 0.2.
		Input("down Attack\nup Attack\nwait 1");
		Assert.True(Active("Pause") && WindowBanner.GamePlay);
		Assert.Equal(-4.8f, Find("Attack").transform.localPosition.y);
		Assert.False(Main.Playing);
		Input("wait 4");
		Assert.True(Main.Playing);
		Assert.Equal(TypeGame.Attack, Main.Mode);
		Assert.Equal(0.2f, Get<AudioSource>("Music").volume);
	}

	[Fact]
	public void PauseStopsTimeAndGoingBackToTheMenuResumes()
	{
		Start();
		// Each "up Pause" is expected to toggle timeScale, giving 0, then 1. The third press is
		// followed by Escape, and timeScale must still be 1.
		Input("down Classic\nup Classic\nwait 3\nup Pause");
		Assert.Equal(0, Time.timeScale);
		Input("up Pause");
		Assert.Equal(1, Time.timeScale);
		Input("up Pause\nkey Escape");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BackKeyOpensTheMenuInAGameAndQuitsInTheMenu()
	{
		Start();
		Input("down Classic\nup Classic\nwait 5\nkey Escape\nwait 2");
		Assert.True(MenuCore.ActiveMenu && !Active("Pause") && !Main.Playing);
		Assert.Equal(0, Find("Classic").transform.localPosition.y);
		Assert.Equal(1f, Get<AudioSource>("Music").volume);
		// Escape in the menu quits; after that, show must print nothing with "timeScale", and the
		// prefs file must hold the language as JSON.
		Input("key Escape\nshow");
		Assert.DoesNotContain("timeScale", Output.ToString());
		Assert.Contains("\"Language\":\"Eng\"", File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
	}

	[Fact]
	public void AdPauseWindowStopsTheGameHidesTheBubblesAndOffersThePurchase()
	{
		Start("ru_RU.UTF-8");
		Input("down Classic\nup Classic\nwait 3\nkey Space");
		// For Russian, the ad window is expected to use sprite 4 and its Yes button sprite 2; for
		// English they are 0 and 1.
		Assert.Equal((4, 2), (Get<tk2dSprite>("WindowAdPaused").spriteId, Get<tk2dSprite>("Button_Yes").spriteId));
		Assert.False(Main.Playing || Active("Bubble1") || Active("Bubble2"));
		Input("key Escape");
		Assert.True(!Active("WindowAdPaused") && Active("Bubble1"));
		Input("send Main SetLanguage Eng\nkey Space");
		Assert.Equal((0, 1), (Get<tk2dSprite>("WindowAdPaused").spriteId, Get<tk2dSprite>("Button_Yes").spriteId));
		Input("send Main ClousWindowAdPaused");
		Assert.True(!Active("WindowAdPaused") && Main.Playing);
		GooglePlayBilling.Paid = true;
		Input("key Space\nsend Main ClousAdInWindow");
		Assert.True(!Active("WindowAdPaused") && PlayerPrefs.GetInt("Ads") == 1);
		// Donate is expected to remove every object tagged "Bubbles" and return to the menu.
		Input("down Classic\nup Classic\nkey Space\nsend WindowAdPaused Donate");
		Assert.DoesNotContain(Engine.Objects, o => o.tag == "Bubbles");
		Assert.True(MenuCore.ActiveMenu && !Active("WindowAdPaused"));
	}

	[Fact]
	public void MoreGamesAndLikeOpenTheStore()
	{
		Start();
		Input("send Main MoreGame\nsend Main Like");
		Assert.Contains("OpenURL: market://search?q=pub:", Output.ToString());
		Assert.Contains("OpenURL: market://details?id=", Output.ToString());
	}

	[Fact]
	public void ButtonSoundPlaysOnMain()
	{
		Start();
		Input("send Main PlaySoundButton");
		// Same compares references, so the clip last played must be the very SoundButton instance.
		Assert.Same(Get<MenuCore>("Main").SoundButton, Get<AudioSource>("Main").lastPlayed);
	}

	[Fact]
	public void MillTurnsEachFrameBySpeedAndEggSpeedInItsDirection()
	{
		// Set before Start; the constructor resets both for the other tests. The test expects the
		// Mill at -18 degrees on z after 0.1 seconds.
		Core.EEggSpeed = 2;
		Core.RL = -1;
		Start();
		Input("wait 0.1");
		Assert.Equal(-18, Find("Mill").transform.localEulerAngles.z);
	}
}
