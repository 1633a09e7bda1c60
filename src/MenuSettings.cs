/*
 * Switches the settings side panel between the ad-removal offer and the game speed choice, and
 * MenuCore calls Open when settings open and Close when the main menu returns.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour 
{

	public GameObject menuSGame;		// - скорость игры
	public GameObject menuSM;			// - кнопка для разреклмирывания


	/* - Кнопка - Проэкт без рекламы */
	public tk2dSprite DisbleAds;
	public int daRus;

	/* - Кнопка - Скорость */
	public tk2dSprite SpeedGame;
	public int sgRus;

	/* - Кнопка - делающая ДАОБР */
	public tk2dSprite ButtonYes_1;
	public tk2dSprite ButtonYes_2;
	public int byRus;

	public tk2dSprite SpeedText;
	public int spRus;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	public void Close()
	{
		menuSM.SetActive(false);
		menuSGame.SetActive(false);
	}
	
	public void Open()
	{
		// A missing "Ads" key reads as 0, so the ad-removal offer is shown first.
		if(PlayerPrefs.GetInt("Ads",0) == 0)
			menuSM.SetActive(true);
		else
			menuSGame.SetActive(true);	
	}
	
	public void  MOpen(string i)
	{
		// Any value other than "speed" goes back to the main menu and starts the purchase.
		if(i == "speed")
		{
			menuSGame.SetActive(true);	
			menuSM.SetActive(false);
		}else
		{
			MenuCore.myAddress.OpenMenu();
			MenuCore.myAddress.Donate();
		}
	}
	
}
