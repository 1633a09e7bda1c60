using UnityEngine;

/// <summary>
/// The game's settings and which mode runs. The game's own play is not in these scripts.
/// </summary>
public class Core : MonoBehaviour
{
	public static int SpeedGame = 3;		// - 1..3, chosen in the settings
	public static int IDLanguage = 0;		// - 0 English, 1 Russian
	public static float EEggSpeed = 0;		// - extra speed of the mill
	public static float RL = 1;				// - direction of the mill

	public TypeGame Mode;
	public bool Playing = false;

	public void PlayGame(TypeGame tpGame)
	{
		Mode = tpGame;
		Playing = true;
	}

	public void StopGame()
	{
		Playing = false;
	}
}
