using UnityEngine;

/// <summary>
/// The speed window: one mark a speed, only the chosen one shown.
/// </summary>
public class SettingSpGame : MonoBehaviour
{
	public GameObject[] Marks;		// - marks of speed 1, 2 and 3

	public void Update(int speed)
	{
		for (int i = 0; i < Marks.Length; i++)
			Marks[i].SetActive(i == speed - 1);
	}
}
