/*
 * Hides the bubbles while this ad-removal window is open, shows them again on Close or Escape, and
 * on Donate destroys them and hands off to MenuCore.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsRemoveAd : MonoBehaviour 
{
	public List<GameObject> ListBubbles;

	void Start () 
	{
		// Built once here, and only objects active at that moment with the tag are found.
		ListBubbles = new List<GameObject>(GameObject.FindGameObjectsWithTag("Bubbles"));
		foreach (GameObject b in ListBubbles) {
			b.SetActive(false);
		}
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Close();
	}
	
	
	public void Close()
	{
		foreach (GameObject b in ListBubbles) {
			b.SetActive(true);
		}
		gameObject.SetActive(false);
	}
	
	public void Donate()
	{
		foreach (GameObject b in ListBubbles) {
			Destroy(b);
		}
		gameObject.SetActive(false);
		MenuCore.myAddress.OpenMenu();
		MenuCore.myAddress.Donate();
	}
}
