/*
 * Picks one banner at random and shows it, unless the Ads preference is 1. Start downloads a text
 * list from urlList, and LoadInstruction parses its lines into entries, skipping any entry whose
 * name equals nameGame. If TakenFromCache finds the same URL and version already stored,
 * WindowBanner shows the stored image. Otherwise LoadBanner downloads the image and passes it to
 * WindowBanner, which caches it and then shows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PixieBannerController : MonoBehaviour {

	private WindowBanner mc_WindowBanner;
	public string nameGame = string.Empty;
	private string urlGame = string.Empty;
	private string VersionBunner = string.Empty;
	public string urlList = "https://banners.example/AndroidBannerGames/Inspector";

	void Awake()
	{
		mc_WindowBanner = GetComponent<WindowBanner>();
	}


	// Use this for initialization
	void Start () {
		// Ads == 1 turns banners off. DeleteAll wipes every key, including ones unrelated to
		// banners, so Ads, Language and SpeedGame are written back.
		if (PlayerPrefs.GetInt("Ads",0) == 1)
		{
			// After the wipe NumberBanner is absent, and no banner code runs while Ads is 1, so
			// this reset happens at most once.
			if (PlayerPrefs.HasKey("NumberBanner"))
			{
				string language = PlayerPrefs.GetString("Language");
				int speedGame = PlayerPrefs.GetInt("SpeedGame",3);
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Ads", 1);
				PlayerPrefs.SetString("Language", language);
				PlayerPrefs.SetInt("SpeedGame", speedGame);
				PlayerPrefs.Save();
			}
			return;
		}
		StartCoroutine(LoadInstruction());
	}

	IEnumerator LoadInstruction()
	{		
		WWW wwwLoad = new WWW(urlList);
		yield return wwwLoad;

					// Ads is read again after the download finishes, so a value set to 1 during
					// the wait still stops the banner.
					if (PlayerPrefs.GetInt("Ads",0) == 0)
					{
						if (wwwLoad.error == null)
						{
							string instData = wwwLoad.text;
							string[] listInstData = instData.Split(new char[] { '\n' },System.StringSplitOptions.RemoveEmptyEntries);
							List<InputBannersData> listBannerAccess = new List<InputBannersData>();

							for(int i = 0; i < listInstData.Length; i++)
							{
								string[] listInfo= listInstData[i].Split(new char[] { '^' },System.StringSplitOptions.RemoveEmptyEntries);
					
								// A line such as "A^2^img^link" gives four fields. A line with an
								// empty field loses it under RemoveEmptyEntries and is skipped, as
								// is any line with extra fields.
								if (listInfo.Length == 4 && listInfo[0] != nameGame)
								{
									listBannerAccess.Add(new InputBannersData(listInfo[0],listInfo[1],listInfo[2],listInfo[3]));
								}
							}
							if (listBannerAccess.Count > 0)
							{
								int rand_result = Random.Range(0,listBannerAccess.Count);
							
								InputBannersData result = listBannerAccess[rand_result];
					
								urlGame = result.url_game;
								VersionBunner = result.version;

								mc_WindowBanner.identifierBanner = result.name;
								if (CacheBanner.TakenFromCache(urlGame, VersionBunner))
								{
									mc_WindowBanner.SetBanner(urlGame);
								}
								else
								{
									StartCoroutine(LoadBanner(result.url_bunner));
								}
							}
						}
						else{
							print(wwwLoad.error);
						}
					}
	}

	IEnumerator LoadBanner(string url)
	{
		WWW wwwLoad = new WWW(url);
		yield return wwwLoad;

		if (wwwLoad.error == null)
		{
			mc_WindowBanner.SetBanner(wwwLoad.texture, urlGame, VersionBunner);
		}
		else{
			print(url);
			print(wwwLoad.error);
		}
	}
}
