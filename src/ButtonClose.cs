using UnityEngine;

public class ButtonClose : MonoBehaviour {

	public WindowBanner mc_WindowBanner;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shrinks the button to 90% while it is held down; release restores it.
	/// </summary>
	void OnMouseDown()
	{
		transform.localScale = new Vector3(0.9f,0.9f,0);
	}

	/// <summary>
	/// Unity calls this on release even if the pointer has left the button, so every press closes
	/// the banner.
	/// </summary>
	void OnMouseUp()
	{
		transform.localScale = Vector3.one;
		mc_WindowBanner.Close();
	}
}
