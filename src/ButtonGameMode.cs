using UnityEngine;

/// <summary>
/// A mode button of the menu (Classic, Attack): a tap starts its mode.
/// </summary>
public class ButtonGameMode : MonoBehaviour
{
	public TypeGame Mode;

	private Vector3 startPosition;

	void Start()
	{
		startPosition = transform.localPosition;
	}

	void OnMouseUp()
	{
		MenuCore.myAddress.SetheGameMode(Mode);
	}

	// - MenuCore sends it when a game starts: the button goes below the screen
	void StartMove()
	{
		transform.localPosition = startPosition + new Vector3(0, -2 * Camera.main.orthographicSize, 0);
	}

	// - MenuCore sends it when the menu opens: the button goes back
	void ResetParam()
	{
		transform.localPosition = startPosition;
	}
}
