/*
 * Keeps downloaded banner images in PlayerPrefs under numbered slots, so a banner already seen
 * with the same URL and version is shown without downloading it again. TakenFromCache must run
 * first, because it chooses the slot in idBanner that SetCacheBanner and GetCacheBanner then use.
 * When the version has changed, it also sets UpdateBanner so that SetCacheBanner overwrites that
 * slot instead of adding a new one.
 */
using UnityEngine;
using System;

public class CacheBanner {

	private static bool UpdateBanner = false;
	private static int idBanner = 0;
	public static Texture2D texture = null;



	public static bool  TakenFromCache(string url, string ver)
	{
		if (!PlayerPrefs.HasKey("NumberBanner"))
		{
			PlayerPrefs.SetInt("NumberBanner",0);
			return false;
		}
		
		// Scans slots 0 through the stored count inclusive, while SetCacheBanner increments the
		// count before writing, so stored slots start at 1.
		for (int i = 0; i <= PlayerPrefs.GetInt("NumberBanner"); i ++)
		{
			
			if (PlayerPrefs.GetString("URL_" + i.ToString()) == url)
			{
				if (PlayerPrefs.GetString("VER_" + i.ToString()) == ver)
				{
					idBanner = i;
					return true;
				}
				else{
					idBanner = i;
					UpdateBanner = true;
					return false;
				}
			}
		}
		return false;
	}
	
	public static void SetCacheBanner(Texture2D textur, string url, string ver)
	{
		if (!UpdateBanner)
		{
			idBanner = PlayerPrefs.GetInt("NumberBanner");
			idBanner ++;
			PlayerPrefs.SetInt("NumberBanner",idBanner);
		}
		PlayerPrefs.SetString("URL_" + idBanner.ToString(),url);
		PlayerPrefs.SetString("VER_" + idBanner.ToString(),ver);
		
		string base64 = Convert.ToBase64String(textur.EncodeToPNG());
		// The Base64 PNG is split at its midpoint across two keys, and GetCacheBanner joins them
		// back in the same order.
		PlayerPrefs.SetString("Texture1_" + idBanner.ToString(),base64.Remove(base64.Length/2));
		PlayerPrefs.SetString("Texture2_" + idBanner.ToString(),base64.Remove(0,base64.Length/2));
	}
	public static Texture2D GetCacheBanner()
	{
		string base64 = PlayerPrefs.GetString("Texture1_" + idBanner.ToString()) + PlayerPrefs.GetString("Texture2_" + idBanner.ToString());
		texture.LoadImage(Convert.FromBase64String(base64));
		if (texture.width < 100 )
		{
			return null;
		}
		return  texture;
	}
}
