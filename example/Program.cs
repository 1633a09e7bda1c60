// The host's part that Unity plays: it builds the scene the scripts expect, wiring the fields as the
// scene would (the art is blank), then runs frames and reads one input a line from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Build wires the scene, one empty frame runs every component's Start before any input, Run
	/// handles the input lines, and Quit saves the player prefs to their file.
	/// </summary>
	public static void Main()
	{
		Build();
		Engine.Frame();
		Run(Console.In);
		Application.Quit();
	}

	/// <summary>
	/// Each object that Make creates, paired with the active state it should end up in; Build
	/// applies these in creation order once every field is set.
	/// </summary>
	static readonly List<(GameObject, bool)> startActive = new List<(GameObject, bool)>();

	// - Every object is made inactive, so that Awake runs once the fields are wired.
	static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// A null parent leaves the object at the root, so x and y are then world coordinates.
		go.transform.SetParent(parent?.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		startActive.Add((go, active));
		return go;
	}

	public static void Build()
	{
		// Reset empties the object and coroutine lists, sets timeScale back to 1 and drops the
		// cached prefs, so a second Build starts with nothing left over and rereads the prefs
		// file.
		Engine.Reset();
		startActive.Clear();
		Screen.width = 800;
		Screen.height = 480;
		// This is half the screen height in world units at 100 pixels a unit: 480 / 200 = 2.4. It
		// matches the banner's PixelToUnits below.
		Make("Camera").AddComponent<Camera>().orthographicSize = Screen.height / (2f * 100);

		GameObject main = Make("Main");
		main.AddComponent<Core>();
		MenuCore menuCore = main.AddComponent<MenuCore>();
		main.AddComponent<ManagerGoogle>();
		main.AddComponent<AudioSource>();
		menuCore.SoundButton = new AudioClip { name = "ButtonSound" };
		menuCore.mainSound = Make("Music").AddComponent<AudioSource>();

		GameObject menu = Make("Menu");
		menuCore.Menu = menu.transform;
		// There is one button per TypeGame value. Classic sits at x = -2 and every other mode at
		// 2. The sprite ids are 2 × mode for English and 2 × mode + 1 for Russian, so Classic uses
		// 0 and 1 and Attack uses 2 and 3.
		foreach (TypeGame mode in Enum.GetValues(typeof(TypeGame)))
		{
			GameObject button = Make(mode.ToString(), menu, true, mode == TypeGame.Classic ? -2 : 2);
			button.AddComponent<BoxCollider>();
			LanguageButton text = button.AddComponent<LanguageButton>();
			text.ButtonText = button.AddComponent<tk2dSprite>();
			text.btEng = 2 * (int)mode;
			text.btRus = 2 * (int)mode + 1;
			button.AddComponent<ButtonGameMode>().Mode = mode;
			menuCore.LangButton.Add(text);
		}

		GameObject settings = Make("Settings");
		menuCore.mc_MenuSetting = settings.AddComponent<MenuSettings>();
		menuCore.mc_MenuSetting.menuSGame = Make("SpeedMenu", settings, false);
		menuCore.mc_MenuSetting.menuSM = Make("AdsMenu", settings, false);
		GameObject speed = Make("Speed");
		menuCore.SettingSGame = speed.AddComponent<SettingSpGame>();
		menuCore.SettingSGame.Marks = new[] { Make("Speed1", speed), Make("Speed2", speed), Make("Speed3", speed) };

		menuCore.ButtonPaused = Make("Pause", null, false, 3.5f, 2);
		menuCore.ButtonPaused.AddComponent<BoxCollider>();
		menuCore.ButtonPaused.AddComponent<ButtonPaused>();

		menuCore.obWindowAdPaused = Make("WindowAdPaused", null, false);
		menuCore.obWindowAdPaused.AddComponent<tk2dSprite>();
		menuCore.obWindowAdPaused.AddComponent<WindowsRemoveAd>();
		Make("Button_Yes", menuCore.obWindowAdPaused).AddComponent<tk2dSprite>();
		Make("Bubble1", null, true, -1, -1).tag = "Bubbles";
		Make("Bubble2", null, true, 1, -1).tag = "Bubbles";
		Make("Mill", null, true, 0, 1.5f).AddComponent<RotateMill>().speed = 1;

		GameObject banner = Make("Banner");
		banner.AddComponent<SpriteRenderer>();
		WindowBanner window = banner.AddComponent<WindowBanner>();
		window.PixelToUnits = 100;
		window.TextureBanner = new Texture2D(2, 2);
		window.ob_Close = Make("Close", banner, false);
		// A 64 × 64 texture at 100 pixels a unit gives the close button bounds of 0.64 × 0.64
		// units.
		window.ob_Close.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
		window.ob_Close.AddComponent<BoxCollider>();
		window.ob_Close.AddComponent<ButtonClose>().mc_WindowBanner = window;
		window.ob_Blackout = Make("Blackout", banner, false);
		window.ob_Blackout2D = Make("Blackout2D", banner, false);
		PixieBannerController pixie = banner.AddComponent<PixieBannerController>();
		pixie.nameGame = "ThisGame";
		// BANNER_LIST_URL, when set, replaces the list address the component starts with.
		pixie.urlList = Environment.GetEnvironmentVariable("BANNER_LIST_URL") ?? pixie.urlList;

		GameObject console = Make("Console");
		console.AddComponent<console>();
		console.AddComponent<UserFunction>();

		// Parents come before their children in the list, and Make switched each child off, so a
		// parent's activation wakes none of them. Each child then gets its Awake on its own
		// SetActive(true). Objects meant to start inactive get none until a script turns them on.
		foreach ((GameObject go, bool active) in startActive)
			go.SetActive(active);
	}

	/// <summary>One input a line until the end of input or Application.Quit.</summary>
	public static void Run(TextReader input)
	{
		string line;
		// The loop ends at the end of input, or as soon as a script has called Application.Quit.
		while (!Application.Quitted && (line = input.ReadLine()) != null)
		{
			// The line splits into at most four words, so the last part of a send line keeps its
			// spaces. The second word names the target, which is the first object with that name.
			string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			GameObject target = words.Length > 1 ? Engine.Objects.FirstOrDefault(o => o.name == words[1]) : null;
			switch (words.FirstOrDefault())
			{
				case "key": Engine.Frame(Enum.Parse<KeyCode>(words[1])); break;
				// This drops the five characters of "type " and types the rest as is: "type speed
				// 2" types "speed 2".
				case "type": Engine.Frame(KeyCode.None, line.Substring(5)); break;
				// Engine.Mouse ignores a target that is inactive or has no BoxCollider.
				case "down": Engine.Mouse(target, "OnMouseDown"); Engine.Frame(); break;
				case "up": Engine.Mouse(target, "OnMouseUp"); Engine.Frame(); break;
				// With no fourth word, the method is called without an argument, as in "send Main
				// Donate".
				case "send": target.SendMessage(words[2], words.Length > 3 ? words[3] : null); Engine.Frame(); break;
				case "wait":
					// Seconds become whole frames of Engine.Step: "wait 0.1" is 0.1 / 0.02 = 5
					// frames, and these run even while timeScale is 0.
					for (int n = (int)Math.Round(double.Parse(words[1]) / Engine.Step); n > 0; n--)
						Engine.Frame();
					break;
				case "show": Show(); break;
				// A blank line has no words, so FirstOrDefault gives null and nothing happens.
				case null: break;
				default: Console.WriteLine("unknown input: " + line); break;
			}
		}
	}

	/// <summary>
	/// Names run from the root down, as in "Settings/SpeedMenu".
	/// </summary>
	static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

	/// <summary>
	/// Unity objects such as an AudioClip print by name, and null prints as "null".
	/// </summary>
	static string Value(object v) => v is UnityEngine.Object o ? o.name : v?.ToString() ?? "null";

	/// <summary>Every object with its components' public fields of plain types, then the time scale and the GUI.</summary>
	static void Show()
	{
		foreach (GameObject go in Engine.Objects)
		{
			Console.WriteLine($"{Path(go.transform)} {(go.activeSelf ? "on" : "off")} position {go.transform.position} scale {go.transform.localScale} rotation {go.transform.localEulerAngles.z}");
			foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
			{
				// Only public fields declared by the component's own class are shown, and only
				// those of primitive, enum, string or AudioClip type.
				IEnumerable<string> fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
					.Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || typeof(AudioClip) == f.FieldType)
					.Select(f => f.Name + "=" + Value(f.GetValue(c)));
				// A SpriteRenderer also shows its sprite's size in pixels, such as sprite=64x64.
				if (c is SpriteRenderer r && r.sprite != null)
					fields = fields.Append($"sprite={r.sprite.rect.width}x{r.sprite.rect.height}");
				Console.WriteLine($"  {c.GetType().Name} {string.Join(" ", fields)}");
			}
		}
		Console.WriteLine("timeScale " + Time.timeScale);
		// Drawn holds only the last GUI pass, which is the repaint at the end of the previous
		// frame, because each pass clears it first.
		foreach ((Color color, string text) in GUI.Drawn)
			Console.WriteLine($"GUI {color} {text}");
	}
}
