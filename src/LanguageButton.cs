using UnityEngine;

/// <summary>
/// A button's text sprite, in English or in Russian.
/// </summary>
public class LanguageButton : MonoBehaviour
{
	public tk2dSprite ButtonText;
	public int btEng;
	public int btRus;

	public void UpdateLanguage(string language)
	{
		if(language == "Eng")
			ButtonText.SetSprite(btEng);
		else
			ButtonText.SetSprite(btRus);
	}
}
