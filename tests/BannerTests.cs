/*
 * Drives the example scene through input lines against a served banner list. Each entry joins
 * name, version, image and store link with ^. The tests check which banner the scene shows and
 * what it keeps in PlayerPrefs. Together they cover the first fetch and the skipping of the game's
 * own entry, entries without a version, narrow images and an unreachable list. They also cover
 * reusing the cached image on the next start, taps on the banner and its close button, and how a
 * paid removal of ads wipes the cache.
 */
using System;
using UnityEngine;
using Xunit;

public class BannerTests : GameTest
{
	static Sprite Shown => Get<SpriteRenderer>("Banner").sprite;

	[Fact]
	public void FirstStartFetchesCachesAndShowsTheBannerOfAnotherGame()
	{
		ServeList("ThisGame^1^" + Image("own.png", 1280, 200) + "^market://own",
			"Blank^^" + Image("blank.png", 1280, 200) + "^market://blank",
			"Other^7^" + Image("other.png", 1280, 200) + "^market://other");
		Start();
		Input("wait 0.1");
		Assert.Equal("Other", Get<WindowBanner>("Banner").identifierBanner);
		Assert.Equal((1280f, 200f), (Shown.rect.width, Shown.rect.height));
		Assert.NotNull(Get<BoxCollider>("Banner"));
		// 0.625 is 800 / 1280, the screen width over the image width. In the next test, the
		// 400-pixel banner keeps a scale of 1.
		Assert.Equal(0.625f, Find("Banner").transform.localScale.x);
		Assert.Equal("(3.8, 0.825, -0.5)", Find("Close").transform.position.ToString());
		Assert.True(Active("Close") && Active("Blackout") && Active("Blackout2D"));
		Assert.Equal(("market://other", "7"), (PlayerPrefs.GetString("URL_1"), PlayerPrefs.GetString("VER_1")));
		Texture2D cached = new Texture2D(2, 2);
		// The cached PNG is stored as base64 split over two string keys, so the two halves are
		// joined before decoding.
		cached.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString("Texture1_1") + PlayerPrefs.GetString("Texture2_1")));
		Assert.Equal((1280, 200), (cached.width, cached.height));
	}

	[Fact]
	public void BannerNarrowerThanTheScreenKeepsItsScaleAndItsCloseButtonOnTheCorner()
	{
		ServeList("Other^1^" + Image("other.png", 400, 100) + "^market://other");
		Start();
		Input("wait 0.1");
		Assert.Equal(1f, Find("Banner").transform.localScale.x);
		Assert.Equal("(2, 0.5, -0.5)", Find("Close").transform.position.ToString());
	}

	[Fact]
	public void NoBannerFromAnUnreachableListFromOwnOrIncompleteLinesOrFromANarrowImage()
	{
		Start();
		Input("wait 0.1");
		Assert.Contains("404 Not Found", Output.ToString());
		ServeList("ThisGame^1^" + Image("own.png", 1280, 200) + "^market://own", "Blank^^" + Image("blank.png", 1280, 200) + "^market://blank");
		Restart();
		Input("wait 0.1");
		ServeList("Narrow^1^" + Image("narrow.png", 100, 50) + "^market://narrow");
		Restart();
		Input("wait 0.1");
		// Only the narrow entry's image is fetched: the own and versionless entries are skipped
		// before their images are asked for.
		Assert.Equal(new[] { "list", "list", "list", "narrow.png" }, Server.Asked);
		Assert.False(PlayerPrefs.HasKey("URL_1"));
		Assert.True(Shown == null && !Active("Close"));
	}

	[Fact]
	public void NextStartShowsTheCachedBannerUntilItsVersionChanges()
	{
		ServeList("Other^1^" + Image("other.png", 1280, 200) + "^market://other");
		Start();
		Input("wait 0.1");
		Server.Asked.Clear();
		Restart();
		Input("wait 0.1");
		Assert.Equal(new[] { "list" }, Server.Asked);
		Assert.Equal(1280f, Shown.rect.width);
		// A new version, with the image now given as a link, makes the next start fetch the image
		// again.
		ServeList("Other^2^" + Server.Url + "other.png^market://other");
		Restart();
		Input("wait 0.1");
		Assert.Contains("other.png", Server.Asked);
		Assert.Equal((1, "2"), (PlayerPrefs.GetInt("NumberBanner"), PlayerPrefs.GetString("VER_1")));
	}

	[Fact]
	public void TappingTheBannerOpensItsGameAndTheCloseButtonClosesIt()
	{
		ServeList("Other^1^" + Image("other.png", 1280, 200) + "^market://other");
		Start();
		Input("wait 0.1\ndown Banner");
		Assert.False(Active("Banner"));
		Assert.Contains("OpenURL: market://other", Output.ToString());
		Restart();
		Input("wait 0.1\ndown Close");
		Assert.Equal(0.9f, Find("Close").transform.localScale.x);
		Input("up Close");
		Assert.Equal(1f, Find("Close").transform.localScale.x);
		Assert.False(Active("Banner"));
	}

	[Fact]
	public void RemovingAdsNeedsAPaidPurchaseThenSettingsShowSpeedAndTheCacheIsWiped()
	{
		ServeList("Other^1^" + Image("other.png", 1280, 200) + "^market://other");
		Start();
		Input("wait 0.1\nsend Main Donate");
		Assert.False(PlayerPrefs.HasKey("Ads"));
		// Paid is internal to the stub, so only a test can make a purchase answer paid. Before
		// this, Donate leaves Ads unset.
		GooglePlayBilling.Paid = true;
		Input("send Main Donate\nsend Main OpenSetting");
		Assert.True(PlayerPrefs.GetInt("Ads") == 1 && Active("SpeedMenu"));
		Server.Asked.Clear();
		Restart();
		Input("wait 0.1");
		Assert.False(PlayerPrefs.HasKey("URL_1"));
		Assert.True(Server.Asked.Count == 0 && Shown == null);
	}
}
