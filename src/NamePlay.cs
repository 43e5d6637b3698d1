using UnityEngine;

/// <summary> Nom du bouton Play du HomeScript
/// </summary>
public class NamePlay : MonoBehaviour
{
	public UnityEngine.UI.Text play;
	
	void Start()
	{
		play.text = TextManager.translate["res_BBR2_play"];
	}
}
