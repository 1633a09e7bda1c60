/*
 * Holds one parsed banner entry: name, version, image URL and the URL opened when the banner is
 * clicked.
 */
using UnityEngine;

public class InputBannersData{

	public string name;
	public string version;
	public string url_bunner;
	public string url_game;

	public InputBannersData(string _name, string _version, string _url_bunner, string _url_game)
	{
		name = _name;
		version = _version;
		url_bunner = _url_bunner;
		url_game = _url_game;
	}
}
