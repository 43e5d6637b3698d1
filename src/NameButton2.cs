using UnityEngine;

/// <summary> Noms des boutons UIServer du menu pause etc du LevelSelector
/// </summary>
public class NameButton2 : MonoBehaviour
{
	public UnityEngine.UI.Text[] BtnName;

	// Use this for initialization
	void Start()
	{
		BtnName[0].text = TextManager.translate["res_pause"];
		BtnName[1].text = TextManager.translate["res_good_job"];
		BtnName[2].text = TextManager.translate["res_gameover"];
		BtnName[3].text = TextManager.translate["res_other_games"];
		if (BtnName.Length > 4) {
			BtnName[4].text = TextManager.translate["res_ask4rate"].Replace("%1s", TextManager.translate["app_name"]);
		}
	}
}
