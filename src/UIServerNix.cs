/*
 * Switches the pages below this object by name. ShowPage hides every overlay and the current page,
 * storing the current page in goBackToPage, while ShowPageOver adds pages on top and records them
 * in over. A hidden page plays its GEAnim first and is deactivated when the animation ends.
 */
using System.Collections.Generic;
using UnityEngine;

// The UI page server: shows one page at a time (plus pages shown over it); pages are the CPanelNix under it.
public class UIServerNix : MonoBehaviour {
	public string firstPage;
	public string _currentPage;
	public string goBackToPage;
	List<string> over = new List<string>();

	void Awake() {
		foreach (CPanelNix p in GetComponentsInChildren<CPanelNix>(true)) {
			// Every page except firstPage starts inactive.
			if (PageName(p) != firstPage) p.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty(firstPage)) ShowPage(firstPage);
	}

	public void ShowPage(string page) {
		foreach (string o in over.ToArray()) HidePageOver(o);
		// Showing the current page again replays its show animation and keeps goBackToPage
		// unchanged.
		if (!string.IsNullOrEmpty(_currentPage) && _currentPage != page) {
			Hide(_currentPage);
			goBackToPage = _currentPage;
		}
		Show(page);
		_currentPage = page;
	}

	public void ShowPage(string page, string goBack) {
		ShowPage(page);
		// Set after ShowPage, so it replaces the page ShowPage just stored.
		goBackToPage = goBack;
	}

	public void ShowPageOver(string page) {
		Show(page);
		if (!over.Contains(page)) over.Add(page);
	}

	public void HidePageOver(string page) {
		over.Remove(page);
		Hide(page);
	}

	static string PageName(CPanelNix p) {
		return string.IsNullOrEmpty(p.page) ? p.name : p.page;
	}

	CPanelNix Find(string page) {
		foreach (CPanelNix p in GetComponentsInChildren<CPanelNix>(true)) {
			if (PageName(p) == page) return p;
		}
		Debug.LogWarning("UIServerNix: no page " + page);
		return null;
	}

	static GEAnim Anim(CPanelNix p) {
		GEAnim a = p.GetComponent<GEAnim>();
		if (a == null) {
			// A page's GEAnim may sit on a child named Panel instead of on the page itself.
			Transform panel = p.transform.FindChild("Panel");
			if (panel != null) a = panel.GetComponent<GEAnim>();
		}
		return a;
	}

	void Show(string page) {
		CPanelNix p = Find(page);
		if (p == null) return;
		p.gameObject.SetActive(true);
		GEAnim a = Anim(p);
		if (a != null) a.Show();
	}

	void Hide(string page) {
		CPanelNix p = Find(page);
		// An inactive page is left alone, so no hide animation starts for it.
		if (p == null || !p.gameObject.activeSelf) return;
		GEAnim a = Anim(p);
		if (a != null) a.Hide(() => p.gameObject.SetActive(false));
		else p.gameObject.SetActive(false);
	}
}
