/*
 * Shows a banner image as a sprite, with a close button and blackout overlays, and opens the
 * stored URL when the banner is clicked. Both SetBanner overloads lead to ShowAd, which reads the
 * image back from CacheBanner, so the image must be cached first. The static GamePlay flag, set by
 * PlayGame, stops a banner from being shown. OpenBanner is true only from the moment a banner is
 * built until Close runs.
 */
using UnityEngine;
using System.Collections;

public class WindowBanner : MonoBehaviour {

	private SpriteRenderer RSprite;
	public float PixelToUnits;
	[HideInInspector]
	public string identifierBanner = string.Empty;
	[HideInInspector]
	public Rect BannerSize;
	private string URL;
	public GameObject ob_Close;
	private Sprite sp_Close;
	public GameObject ob_Blackout;
	public GameObject ob_Blackout2D;

	public Texture2D TextureBanner;

	public static bool OpenBanner = false; // используется для определения показа баннера
	
	public static bool GamePlay = false;

	void Awake()
	{
		RSprite = GetComponent<SpriteRenderer>();
		sp_Close = ob_Close.GetComponent<SpriteRenderer>().sprite;
	}

	// Use this for initialization
	void Start () {
		// CacheBanner decodes images into this texture, so it must be assigned before
		// GetCacheBanner runs.
		CacheBanner.texture = TextureBanner;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static void PlayGame()
	{
		GamePlay = true;
	}

	public void SetBanner(string url)
	{
		if (GamePlay)
			return;
		URL = url;
		ObjectActive();

	}

	public void SetBanner(Texture2D textur, string url, string ver)
	{

		URL = url;

		// Images 100 pixels wide or narrower are neither cached nor shown, and the window stays as
		// it is.
		if (textur.width <= 100)
		{ 
			return;
		}

		CacheBanner.SetCacheBanner(textur, url, ver);

		if (GamePlay)
			return;
	
		ObjectActive();
	}


	private void ObjectActive()
	{
		StartCoroutine("ShowAd");
	}

	IEnumerator ShowAd()
	{
		yield return new WaitForSeconds(0.02f);

		if(PlayerPrefs.GetInt("Ads") == 0)
		{
			Texture2D tex = CacheBanner.GetCacheBanner(); 
			
			if (tex != null)
			{
		
				BannerSize.width = tex.width;
				BannerSize.height = tex.height;
				// The rectangle covers the whole texture, and the pivot is its centre, so the
				// close button is placed at half the sprite's size, on its corner.
				RSprite.sprite = Sprite.Create(tex,BannerSize,new Vector2(0.5f,0.5f),PixelToUnits);
				gameObject.AddComponent<BoxCollider>();
			
				OpenBanner = true;
				ob_Close.transform.localPosition = new Vector3(RSprite.sprite.bounds.size.x/2, RSprite.sprite.bounds.size.y/2, -0.5f);
			
				if (Screen.width < BannerSize.width)
				{
					// This reduces to Screen.width / BannerSize.width: a 1200-wide banner on a
					// 900-wide screen gives 1 - 300/1200 = 0.75.
					float scale = 1 - (BannerSize.width - Screen.width) * (1 / BannerSize.width);
					transform.localScale = new Vector3(scale,scale,1);
				}
				// If the close button's right edge goes past the screen's right edge in world
				// units, the button is moved left and up by half its size.
				if (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x < ob_Close.transform.position.x + sp_Close.bounds.size.x/2)
				{
					Vector3 pos = ob_Close.transform.localPosition;
					pos.x -= sp_Close.bounds.size.x/2;
					pos.y += sp_Close.bounds.size.y/2;
					pos.z = -0.5f;
					ob_Close.transform.localPosition = pos;
				}
				
				if (GamePlay)
				{
					Close();
				}
				else
				{
					ob_Close.SetActive(true);
					ob_Blackout.SetActive(true);
					ob_Blackout2D.SetActive(true);
				}

			}
			else
			{
				Close();
			}

		}
		else
		{
			Close();
		}
	}

	void OnMouseDown()
	{
		Close();
		Application.OpenURL(URL);
	}

	public void Close()
	{
		OpenBanner = false;
		gameObject.SetActive(false);
	}

}
