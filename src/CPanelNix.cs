using UnityEngine;

// A UI page of UIServerNix; its name is `page`, or the GameObject's name when empty.
public class CPanelNix : MonoBehaviour {
	public string page;
}
