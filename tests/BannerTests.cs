using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BannerTests
{
	[Fact]
	public void CachedBannerIsTakenFromCacheUntilItsVersionChanges()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Engine.Reset();
		CacheBanner.texture = new Texture2D(2, 2);

		Assert.False(CacheBanner.TakenFromCache("market://game", "1"));
		CacheBanner.SetCacheBanner(new Texture2D(320, 50), "market://game", "1");

		Assert.True(CacheBanner.TakenFromCache("market://game", "1"));
		Texture2D cached = CacheBanner.GetCacheBanner();
		Assert.Equal((320, 50), (cached.width, cached.height));
		Assert.False(CacheBanner.TakenFromCache("market://game", "2"));
	}
}
