using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuCore : MonoBehaviour
{			
	
	/// <summary>
	/// Assigned in Awake so that MenuSettings and WindowsRemoveAd can reach this instance through
	/// MenuCore.myAddress in their own methods.
	/// </summary>
	public static MenuCore myAddress;
	
	/// <summary>
	/// Read by the Escape handler in Update: true means Escape quits the application, false means
	/// Escape reopens the menu.
	/// </summary>
	public static bool ActiveMenu = true;

	public Transform 	Menu;						// - Обьект - Меню, в котором содержаться все кнопочки меню

	public MenuSettings mc_MenuSetting;

	public SettingSpGame 	SettingSGame;

	public GameObject ButtonPaused;					// - Кнопочка Пауза, обьект, по умолчанию стоит - не активный, включается при нажатии на Кнопки - Классика, атака..

	public AudioSource mainSound;

	public AudioClip SoundButton;

	public GameObject obWindowAdPaused;			// - Обьект - окно всплывающее на паузе о возможном отключении рекламы


	public static string Language;
	public List<LanguageButton> LangButton = new List<LanguageButton>(); 			// - В этом массиве, хранятцо обьекты текстов к кнопкам на языке. 
													//только в нем возможно менять язык при переключении флажков в меню основного окна
	

	private Core mc_Core;

	private TypeGame me_TypeGame;



	void Awake()
	{
		 mc_Core = GetComponent<Core>();
		 myAddress = this;
	}

	void Start ()
	{
		// - При загрузке, определяем язык для кнопочек, в соответствии с языком системы и записываем в настройки
		// - Для каждого нового языка кнопочек, нужно прописывать систему, приоритета
		if(!PlayerPrefs.HasKey("Language"))
		{
			// This only runs on first launch, when no language is stored. Belarusian, Russian and
			// Ukrainian system languages get "Rus" and every other language gets "Eng". After
			// that, the stored choice always wins over the system language.
			if(Application.systemLanguage == SystemLanguage.Belarusian ||
			   Application.systemLanguage == SystemLanguage.Russian ||
			   Application.systemLanguage == SystemLanguage.Ukrainian)
			   PlayerPrefs.SetString("Language","Rus");
			else
				PlayerPrefs.SetString("Language","Eng");
		}
			// Проверяем язык на языковой базе кнопок, обновляем кнопки что - бы отображались правильные языки
		Language = PlayerPrefs.GetString("Language");
		// - Обновление языков
		UpdateLanguage(Language);
			// Проверяем какая скорость по умолчанию игры в настройках, забираем результат и записываем в отображение окна, выбора скорости
		Core.SpeedGame = PlayerPrefs.GetInt("SpeedGame",3);
		// If no speed has been saved yet, 3 is used.
		SettingSGame.Update(Core.SpeedGame);
	}


	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!ActiveMenu)
				OpenMenu();
			else
				Application.Quit();		// - закрытие приложение на кнопку - назад(Android)
		}

		if(Input.GetKeyDown(KeyCode.Space))
			OpenWindowAdPaused();

	}
	

	/// <summary>
	/// Запись языка кнопочек в базу данных
	/// </summary>
	public void SetLanguage(string language)
	{
			// Новый язык записываем в настройки, что - бы он остался после перезапуска
		PlayerPrefs.SetString("Language",language);
			// обновляем язык
		Language = language;
		UpdateLanguage(Language);
	}


	/// <summary>
	/// - Обновляем язык кнопочек, получая язык с языковой базы данных, и прибавляем к ним текст
	/// - Два языка русский и английский
	/// - указываем разные параметры кнопочкам.
	/// </summary>
	/// <param name="language">Language.</param>
	void UpdateLanguage(string language)
	{
		foreach (LanguageButton l in LangButton) {					// - Перебираем кнопочки
			l.UpdateLanguage(Language);								// - каждой записываем язык
		}

		// Every language other than "Eng" maps to 1.
		if(Language == "Eng")										// - Присваиваем разным языкам паралельный номер для идентификации при покупках..
			Core.IDLanguage = 0;
		else
			Core.IDLanguage = 1;
	}


	/// <summary>
	/// - Открытие основноего меню (Вызывает окно, если нажата кнопка назад, или запускается при закрытии окна Ad на паузе игры)
	/// </summary>
	public void OpenMenu()
	{
			// активирует обьект Menu, если он неактивный
		if(!Menu.gameObject.activeSelf)
		{
			Menu.gameObject.SetActive(true);		
				// деактивация окна слева - настройки, обязательно, так как возможно, что окно открыто, а мы уже закрываем меню
			mc_MenuSetting.Close();
		}
			// если время на таймере не равно 1 - игра стоит, соответсвенно, запускаем таймер, нажатием на кнопку паузы
		if(Time.timeScale != 1)
			ButtonPaused.SendMessage("StartPaused");
		// Stops a pending StartGame, so a game queued by SetheGameMode does not start after the
		// menu is back. It also stops a running VolumeSound, so the fade started below is not
		// fought by the old one. This must happen before the StartCoroutine call below.
		StopAllCoroutines();
			// закрываем на всякий случай тайминг начатия игры
		SendMessage("StopGame");
			// деактивация кнопки паузы
		ButtonPaused.SetActive(false);
			// Запускаем корутину, которая регулирует громкость главного звука в игре
		StartCoroutine("VolumeSound",false);
		ActiveMenu = true;
			// Сбрасываем кнопочки в меню в начальное положение - выкл - Вкл
		for (int i = 0; i < Menu.childCount; i++) 
			Menu.GetChild(i).SendMessage("ResetParam");
	}


	/// <summary>
	/// - Открытие основного окна настроек
	/// </summary>
	public void OpenSetting()
	{
			// - Деактивация страницы меню, после чего, меню будет открыться вместе со страницей настроек
		Menu.gameObject.SetActive(false);
		ActiveMenu = false;
			// - Включения метода, проверяющего, ДА, нужно выводиь кнопочки - разрекламирывания, или нет
		mc_MenuSetting.Open();
	}


	
	
	/// <summary>
	/// - Метод запускающий браузер Андроид, с страницей ЕД
	/// </summary>
	public void MoreGame()
	{
		Application.OpenURL("market://search?q=pub:Educational games+for+babies+from+AlriTix");
	}


	/// <summary>
	/// Only "1" and "2" are recognised. Any other string, null included, sets speed 3. The value is
	/// saved so that Start restores it on the next launch.
	/// </summary>
	public void SetSpeedGame(string sp)
	{
		if(sp == "1") {
			Core.SpeedGame = 1;
			SettingSGame.Update(1);
			PlayerPrefs.SetInt("SpeedGame",1);
		} else
		if(sp == "2") {
			Core.SpeedGame = 2;
			SettingSGame.Update(2);
			PlayerPrefs.SetInt("SpeedGame",2);
		}else {
			Core.SpeedGame = 3;
			SettingSGame.Update(3);
			PlayerPrefs.SetInt("SpeedGame",3);
		}
		OpenMenu();
	}


	/// <summary>
	/// - Кнопочка Like - запускает play market с страницой нашего приложения
	/// </summary>
	public void Like()
	{
		Application.OpenURL("market://details?id=com.AlriTix.Bubble");
	}
	
	/// <summary>
	/// - метод, запускающий метод для покупки продукта в классе - ManagerGoogle
	/// </summary>
	public void Donate()
	{
		ManagerGoogle.myAddress.SuccsesPurchase();
	}
	
	public void PlaySoundButton()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundButton);
	}
	
	
	/// <summary>
	/// The game does not start here. StartGame calls PlayGame 2.5 s later, and calling OpenMenu
	/// before then cancels it.
	/// </summary>
	public void SetheGameMode(TypeGame tpGame)
	{
		me_TypeGame = tpGame;
		WindowBanner.GamePlay = true;

		ActiveMenu = false;
			// активация кнопки паузы
		ButtonPaused.SetActive(true);
			// Отпклчение кнопок в окне меню
		for (int i = 0; i < Menu.childCount; i++) 
			Menu.GetChild(i).SendMessage("StartMove");
			// Запускаем корутину, которая регулирует громкость главного звука в игре
		StartCoroutine("VolumeSound",true);
		StartCoroutine("StartGame");
	}


	/// <summary>
	/// The volume is changed first and clamped afterwards, so it stays within 0.2 to 1. Fading down
	/// at 0.02 per 0.1 s takes 40 steps from 1 to 0.2, about 4 s. Fading up at 0.05 takes 16 steps,
	/// about 1.6 s.
	/// </summary>
	IEnumerator VolumeSound(bool hush)
	{
		while(true)
		{
			if(hush)
				mainSound.volume -= 0.02f;
			else
				mainSound.volume += 0.05f;
			
			if(mainSound.volume <= 0.2f)
			{
				mainSound.volume = 0.2f;
				break;
			}

			if(mainSound.volume >= 1f)
			{
				mainSound.volume = 1f;
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator StartGame()
	{
		yield return new WaitForSeconds(2.5f);
		mc_Core.PlayGame(me_TypeGame);
	}


	#region Open/Close Ad Windows and Banners (Вызов и закрытие окна на паузе)
	// - Окошко, которое всплывает на паузе с вопросом - рекламу разраниврываем?
	public void OpenWindowAdPaused()
	{
		// - Запуск окна
		obWindowAdPaused.SetActive(true);
		// - Проверка на язык
		if(Language == "Eng")
		{
			// The window sprite and its child "Button_Yes" are switched together for each
			// language. The child must keep that exact name.
			obWindowAdPaused.GetComponent<tk2dSprite>().SetSprite(0);
			obWindowAdPaused.transform.FindChild("Button_Yes").GetComponent<tk2dSprite>().SetSprite(1);
		}else
		{
			obWindowAdPaused.GetComponent<tk2dSprite>().SetSprite(4);
			obWindowAdPaused.transform.FindChild("Button_Yes").GetComponent<tk2dSprite>().SetSprite(2);
		}

		// Sent to every component on this GameObject.
		SendMessage("StopGame");
	}

	public void ClousWindowAdPaused()
	{
		obWindowAdPaused.SetActive(false);
		// Resumes with the mode last passed to SetheGameMode.
		mc_Core.PlayGame(me_TypeGame);
	}


	public void ClousAdInWindow()
	{
		Donate();
		ClousWindowAdPaused();
	}

	#endregion
}
