/*
 * An in-game console, toggled with the backquote key, lists Unity log messages colored by type and
 * runs typed commands. HandleLog appends each log message to output. On Return, OnGUI passes the
 * typed line to FunctionConsole, which splits it into a name and at most one argument and runs the
 * first registered UFList whose name matches. UserFunction registers the speed, language and menu
 * commands on the console of its own object during Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextConsol
{

	public enum Type{
		Log,
		Error,
		Warning,
		doing
	};

	public string text;
	public Type EntryType;
	public Color color;
	public TextConsol(string t, Type tp)
	{
		text = t;
		EntryType = tp;
		// A doing entry is green and records a command that ran successfully.
		if (EntryType == Type.Warning)
		{
			color = Color.yellow;
		}
		else if (EntryType == Type.Error)
		{
			color = Color.red;
		}
		else if (EntryType == Type.Log)
		{
			color = Color.white;
		}
		else if (EntryType == Type.doing)
		{
			color = Color.green;
		}
	}
}


public class UFList{
	public enum TypeArg{
		intT,
		strT
	};

	string TextAction;
	/// <summary>
	/// Only one delegate is set, by whichever constructor ran. StartMethod uses MethodNint when it
	/// is set and MethodNst otherwise.
	/// </summary>
	System.Action<string> MethodNst;
	System.Action<int> MethodNint;
	bool ArgumentEnabled;
	
	public UFList(string Text, System.Action<string> Method, bool ArgEnabl = false)
	{
		TextAction = Text;
		MethodNst = Method;
		ArgumentEnabled = ArgEnabl;
	}
	public UFList(string Text, System.Action<int> Method, bool ArgEnabl = false)
	{
		TextAction = Text;
		MethodNint = Method;
		ArgumentEnabled = ArgEnabl;
	}

	/// <summary>
	/// Returns whether Text equals the command name.
	/// </summary>
	public bool Matches(string Text)
	{
		if (TextAction == Text)
		{
			return true;
		}
		return false;
	}
	public bool IsArgumentEnabled()
	{
		return ArgumentEnabled;
	}

	/// <summary>
	/// Returns false when a command that takes no argument is given one, or when an int command's
	/// argument is not an integer: "speed abc" runs nothing. FunctionConsole passes an empty string
	/// when no argument is typed, so "speed" alone also fails.
	/// </summary>
	public bool StartMethod(string TextArgument = "" )
	{
		int i = 0;
		if (!ArgumentEnabled && TextArgument != string.Empty)
		{
			return false;
		}
		if (MethodNint != null)
		{
			if (int.TryParse(TextArgument,out i))
			{
				MethodNint(i);
				return true;
			}
			return false;
		}
		MethodNst(TextArgument);
		return true;
	}
}


public class console : MonoBehaviour
{
	public GUISkin ConsoleSkin;
	[HideInInspector]
	public string stringToEdit;
	private List<TextConsol> output;
	private List<string> buffer;
	public UFList x;

	public bool consoleishidden = false;

	Vector2 scroll;

	private int bufferIndx;

	public List<UFList> UFunction = new List<UFList>();

	void Awake()
	{
		output = new List<TextConsol>();
		Application.RegisterLogCallback(HandleLog);
	}

	void Start()
	{
		buffer = new List<string>();
	}

	void Update(){
		// RegisterLogCallback keeps a single handler, so registering again each frame keeps logs
		// coming here even if another handler was set in between.
		Application.RegisterLogCallback(HandleLog);
		if (Input.GetKeyUp(KeyCode.BackQuote))
		{
			if (consoleishidden)
			{
				consoleishidden = false;
			}
			else
			{
				consoleishidden = true;
			}
		}
	}
	
	void OnGUI()
	{
		GUI.skin = ConsoleSkin;
		GUI.depth = -10000;


		
		if (consoleishidden)
		{

			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height/2 + 25.5f));
			
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height/2 + 25.5f),string.Empty);

			GUI.FocusControl("MyTextField");
			ShowConsole();
			GUI.color =  Color.white;
			
			GUI.SetNextControlName("MyTextField");
			
			stringToEdit = GUI.TextField(new Rect(0, Screen.height/2 + 5,Screen.width ,20), stringToEdit, 100);
			

			// The backquote pressed to toggle the console would otherwise be typed into the field,
			// so the field is cleared.
			if (Event.current.keyCode == KeyCode.BackQuote)
			{
				stringToEdit = string.Empty;
			}

			if ((Event.current.type == EventType.KeyUp) && (Event.current.keyCode == KeyCode.Return))
			{
				FunctionConsole(stringToEdit);
				buffer.Add(stringToEdit);
				bufferIndx = buffer.Count;
				stringToEdit = string.Empty;
				// A huge offset is clamped to the end of the scroll view, which keeps the newest
				// line in view.
				scroll.y = 1e+10f; 
			}
			
			// After Return, the index equals the count, so the first Up shows the latest line.
			// Going below 0 wraps to the newest, and Down past the newest wraps to the oldest.
			if ((Event.current.type == EventType.KeyUp) && (Event.current.keyCode == KeyCode.UpArrow) && buffer.Count > 0)
			{
				bufferIndx--;
				if (bufferIndx < 0)
				{
					bufferIndx = buffer.Count - 1;
				}
				stringToEdit = buffer[bufferIndx];
			}
			if ((Event.current.type == EventType.KeyUp) && (Event.current.keyCode == KeyCode.DownArrow) && buffer.Count > 0)
			{
				bufferIndx++;
				if (bufferIndx > (buffer.Count - 1))
				{
					bufferIndx = 0;
				}
				stringToEdit = buffer[bufferIndx];
			}
			GUILayout.EndArea();
		}
	}






	void FunctionConsole(string text)
	{
		if (text == "cls")
		{
			output = new List<TextConsol>();
			return;
		}
		
		// Splitting on single spaces leaves empty strings where spaces repeat; these are dropped,
		// so "speed   5" becomes two tokens.
		string[] Textlist = text.Split(new char[] {' '});
		List<string> NewTextlist = new List<string>();
		for (int i = 0; i < Textlist.Length; i++ )
		{
			if(Textlist[i] != string.Empty)
			{
				NewTextlist.Add(Textlist[i]);
			}
		}

		// More than two tokens is an error. A single token gets an empty argument, which is what
		// StartMethod expects for a command without one.
		if (NewTextlist.Count > 2)
		{
			output.Add(new TextConsol("Error: " + text,TextConsol.Type.Error));
			return;
		}
		
		if (NewTextlist.Count == 1)
		{
			NewTextlist.Add(string.Empty);
		}
		else if (NewTextlist.Count == 0)
		{
			return;
		}

		// Only the first command with a matching name is tried, so a later command with the same
		// name is never reached.
		foreach (UFList item in UFunction) {
			if (item.Matches(NewTextlist[0]))
			{
						if (item.StartMethod (NewTextlist [1])) {
								output.Add (new TextConsol (text, TextConsol.Type.doing));
								return;
						} else {
								output.Add (new TextConsol ("Error: " + text, TextConsol.Type.Error));
								return;
						}
				}
		}
		output.Add(new TextConsol("Error: " + text,TextConsol.Type.Error));
	}


	void ShowConsole()
	{
		GUILayout.BeginArea(new Rect(0, 5, Screen.width, Screen.height/2));
	
		scroll = GUILayout.BeginScrollView(scroll);
		
		foreach(TextConsol item in output)
		{
			GUI.color = item.color;
			GUILayout.Label( item.text );
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		

	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		
		
		if(type == LogType.Warning)
		{
			output.Add(new TextConsol(logString, TextConsol.Type.Warning));
		}
		else if(type == LogType.Error || type == LogType.Exception)
		{
			output.Add(new TextConsol(logString, TextConsol.Type.Error));
		}
		else
		{
			output.Add(new TextConsol(logString, TextConsol.Type.Log));
		}
	
		scroll.y = 1e+10f; 
	}
}




public class UserFunction : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
		// Needs a console component on the same GameObject. The speed command receives its
		// argument already parsed as an int and passes it on as a string.
		console mc_console = GetComponent<console>();
		mc_console.UFunction.Add(new UFList("speed", (int speed) => MenuCore.myAddress.SetSpeedGame(speed.ToString()), true));
		mc_console.UFunction.Add(new UFList("language", (string language) => MenuCore.myAddress.SetLanguage(language), true));
		mc_console.UFunction.Add(new UFList("menu", (string none) => MenuCore.myAddress.OpenMenu()));
	}
}
