/*
 * Holds inspector-set iOS app data: SKU, version, translated name, description and seven keywords,
 * screenshot textures per device size, and a team id. It has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class IosXML : MonoBehaviour {
	[Header("Config")]
	public int sku;
	public string version;
	public TranslatedString app_name, descr;
	public bool mixedKeywords;


	[Header("Captures")]
	public Texture[] iphone4;
	public Texture[] iphone5;
	public Texture[] iphone6;
	public Texture[] iphone6Plus;
	public Texture[] ipad;

	[Header("Keywords")]
	public TranslatedString keyword1;
	public TranslatedString keyword2, keyword3, keyword4, keyword5, keyword6, keyword7;

	public string teamID = "YOUR_TEAM_ID";

	[HideInInspector]
	public List<string> pathTranslates;
	[HideInInspector]
	public List<int> pathTranslatei;
}
