using UnityEngine;

/// <summary>
/// The pause button: a tap stops the game's time, the next starts it again.
/// </summary>
public class ButtonPaused : MonoBehaviour
{
	void OnMouseUp()
	{
		StartPaused();
	}

	// - MenuCore sends it when the menu opens on a paused game
	void StartPaused()
	{
		if(Time.timeScale == 0)
			Time.timeScale = 1;
		else
			Time.timeScale = 0;
	}
}
