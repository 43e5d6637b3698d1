using UnityEngine;

/// <summary> Noms des boutons UIServer de UI du HomeScript
/// </summary>
public class NameButton3 : MonoBehaviour
{
	public UnityEngine.UI.Text[] BtnName;

	// Use this for initialization
	void Start()
	{
		BtnName[0].text = TextManager.translate["res_quit"];
		BtnName[1].text = TextManager.translate["res_quit_yes"];
		BtnName[2].text = TextManager.translate["res_quit_no"];
		BtnName[3].text = TextManager.translate["res_settings"];
		BtnName[4].text = TextManager.translate["res_privacy_policy"];
	}
}
