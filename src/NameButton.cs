using UnityEngine;
using UnityEngine.UI;

/// <summary> Noms des boutons UIServer du shop du LevelSelector
/// </summary>
public class NameButton : MonoBehaviour
{
	public Text[] BtnName;

	// Use this for initialization
	void Start()
	{
		BtnName[0].text = TextManager.translate["res_BBR2_shopname"];
		BtnName[1].text = TextManager.translate["res_BBR2_bank"];
		BtnName[2].text = TextManager.translate["res_BBR2_artillery"];
		BtnName[3].text = TextManager.translate["res_BBR2_buy"];
		BtnName[4].text = TextManager.translate["res_quit_no"];
		BtnName[5].text = TextManager.translate["res_quit_yes"];
		BtnName[6].text = TextManager.translate["inApp_UnlockLevels_title"];
		BtnName[7].text = TextManager.translate["res_notenoughcoins"];
	}
}
