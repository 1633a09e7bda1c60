using UnityEngine;

/// <summary>
/// Google Play: the purchase that removes the ads.
/// </summary>
public class ManagerGoogle : MonoBehaviour
{
	public static ManagerGoogle myAddress;

	void Awake()
	{
		myAddress = this;
	}

	public void SuccsesPurchase()
	{
		if(GooglePlayBilling.Purchase("disable_ads"))
		{
			PlayerPrefs.SetInt("Ads",1);
			PlayerPrefs.Save();
		}
	}
}
