/*
 * Runs the level selector's UI: page changes, back-key handling and the unlock-all-levels
 * purchase. Like the home menu, it ignores input while a panel animates or isWaitingForEvent is
 * set. tryToUnlockAllLevel sets the flag before the click sound, and call_checkButtonState clears
 * it 0.5 s after a purchase result, an alert or an app resume. Prices come from the first entry of
 * PluginScript.Instance.listInApp, which loadPrice reads at start and again on each price
 * callback. A successful purchase unlocks the level cubes already created.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary> Script Géant dédié à l'UI du LevelSelector
/// </summary>
public class LvSelectUIManager : MonoBehaviour {

	public UIServerNix UIServ;
	public RefAudioClip clic;
	private StartClick sfxClick;

	public Text[] inAppPrice;
	public Text alertText;

	private bool inAppReady;
	/// <summary>
	/// Records whether the purchase came from the no-video popup; it is used only to add
	/// FromNoVideo/ to the tracking path in clickInApp.
	/// </summary>
	private bool inAppFromNoVideo;

	/// <summary>
	/// Public input lock. Whatever sets it must later call call_checkButtonState, or it stays set
	/// until the app resumes.
	/// </summary>
	public bool isWaitingForEvent;


	public void Start() {
		// When everything is unlocked, the unlock button is hidden and Home and Shop move toward
		// each other by an eighth of the screen width. The division is on ints, so 1080 px gives
		// 135. GameObject.Find needs these objects active.
		if (BBPlayerPref.Instance.allLevelsUnlock.val == true) {
			GameObject.Find("BtnUnlockLevels").SetActive(false);
			GameObject.Find("BtnHome").transform.Translate(Screen.width/8, 0, 0);
			GameObject.Find("BtnShop").transform.Translate(-Screen.width/8, 0, 0);
		}

		sfxClick = GameObject.Find("SoundClick").GetComponent<StartClick>();
		
		//inApp
		initInApp();
		PluginScript.Instance.InAppTransaction += inApp_CallBack;
		PluginScript.Instance.InAppPrice += inAppPrice_CallBack;

	}

	void OnDestroy() {
		if ( PluginScript.Instance ) {
			PluginScript.Instance.InAppTransaction -= inApp_CallBack;
			PluginScript.Instance.InAppPrice -= inAppPrice_CallBack;
		}
	}

	/// <summary> Retour sur la touche Retour ou clic extérieur
    /// </summary>
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			callReturn();
		}
	}

	public bool checkPanelAnimating() {
		foreach (CPanelNix panel in UIServ.GetComponentsInChildren<CPanelNix>(true)) {
			if (panel.GetComponent<GEAnim>() && panel.isActiveAndEnabled && panel.GetComponent<GEAnim>().IsAnimating()) {
				Debug.Log("l'animation de "+panel.name+" n'est pas terminée");
				return true;
			}
		}
		if (isWaitingForEvent) {
			return true;
		}
		return false;
	}
	
	public void callAPage(string page) {
		if (checkPanelAnimating()) return;
		
		if (page == "Shop") {
			PluginScript.Instance.track("LevelSelector/Shop");
			// Records LevelSelector/ in ShopManager.from before the shop page opens.
			ShopManager.Instance.from = "LevelSelector/";
		}
		UIServ.ShowPage(page);
	}

	public void callReturn() {
		if (checkPanelAnimating()) return;
		
		// In the shop with a popup open, back closes the first active popup among confirm,
		// need-money and no-video, checked in that order. In the shop with no popup, control falls
		// to the last branch and returns to LvSelectUI.
		if (UIServ._currentPage == "Shop" && ShopManager.Instance.AnPopupIsOpen) {
			if (UIServ.transform.GetChild(0).FindChild("PopupConfirmPurchase").gameObject.activeSelf) {
				sfxClick.isBack();
				UIServ.HidePageOver("ConfirmPurchase");
				ShopManager.Instance.AnPopupIsOpen = false;
			} else if (UIServ.transform.GetChild(0).FindChild("PopupNeedMoney").gameObject.activeSelf) {
				sfxClick.isBack();
				UIServ.HidePageOver("NeedMoney");
				ShopManager.Instance.AnPopupIsOpen = false;
			} else if (UIServ.transform.GetChild(0).FindChild("PopupNoVieoAvaible").gameObject.activeSelf) {
				sfxClick.isBack();
				UIServ.HidePageOver("NoVieoAvaible");
				ShopManager.Instance.AnPopupIsOpen = false;
			}
		} else if (UIServ._currentPage == "LvSelectUI") {
			sfxClick.isBack();
			// On the selector itself, back first closes the no-video popup and only otherwise
			// leaves for the home scene.
			if (UIServ.transform.GetChild(0).FindChild("PopupNoVieoAvaible").gameObject.activeSelf) {
				UIServ.HidePageOver("NoVieoAvaible");
			} else {
				ReturnToHome();
			}
		} else {
			sfxClick.isBack();
			callAPage("LvSelectUI");
		}
	}
	
	public void ReturnToHome() {
		if (checkPanelAnimating()) return;

		SceneManager.LoadScene("SceneMenu");
	}

	// Inapp
	public void showAlert(string alert) {
		alertText.text = alert;
		// The camera is told about the tap before the alert page opens.
		Camera.main.GetComponent<LevelSelectorCamera2>().tapOnUI();
		UIServ.ShowPage("Alert", "LvSelectUI");
	}
	public void initInApp() {
		if(AndroidPlugin.Core.IsAmazon() == true) {
			return;
		} else {
			Debug.Log("init inApp");
			this.inAppReady = false;
			AndroidPlugin.Inapp.loadProductDetails();
			// Reads any price already stored by an earlier callback, so the labels can show at
			// once.
			loadPrice();
		}
	}
	private void loadPrice() {
		var productDetails = PluginScript.Instance.listInApp[0].price;
		if ( string.IsNullOrEmpty(productDetails) ) {
			foreach(Text text in inAppPrice) {
				text.gameObject.SetActive(false);
			}
		} else {
			foreach(Text text in inAppPrice) {
				text.gameObject.SetActive(true);
				text.text = productDetails;
				// inAppReady is set inside the loop, so with an empty inAppPrice array it stays
				// false even when a price is known.
				this.inAppReady = true;
			}
		}
	}
	private void inAppPrice_CallBack(string identifier, string price) {
		Debug.Log("inApp ready");
		if ( string.IsNullOrEmpty(PluginScript.Instance.listInApp[0].price) ) {
			PluginScript.Instance.listInApp[0].price = price;
		}

		loadPrice();
	}

	public void tryToUnlockAllLevel(bool fromNoVideo) {
		if (checkPanelAnimating()) return;

		// The click plays whatever the sound preference, and the purchase flow runs from its
		// callback while the lock is held.
		inAppFromNoVideo = fromNoVideo;
		stop_checkButtonState();
		isWaitingForEvent = true;
		SoundEventManager.I.PlayMulti(clic, clickInApp, 0f);
	}
	private void clickInApp() {
		var name = PluginScript.Instance.listInApp[0].identifier;
		var title = PluginScript.Instance.listInApp[0].title.ToString();
		var description = PluginScript.Instance.listInApp[0].description.ToString();
		var event_name = "purchase : " + name;

		var status = this.inAppReady ? "Ready" : "NotReady";
		var path = string.Empty;
		// Example path: LevelSelector/InApp/FromNoVideo/TryBuy/<identifier>/NotReady.
		if (inAppFromNoVideo)
			path = "FromNoVideo/" ;

		PluginScript.Instance.track("LevelSelector/InApp/"+path+"TryBuy/"+name+"/"+status);
		if (this.inAppReady) {
			PluginScript.Instance.showBuyFeature(name, title, description, event_name);
		}
		else {
			// When not ready, the lock is released here, since no purchase result will arrive to
			// release it.
			this.showAlert(TextManager.translate["inappNotReady"]);
			call_checkButtonState();
		}
	}

	private void inApp_CallBack(bool buy, PluginProps.InAppType type, string inAppID) {
		// Every result releases the lock first. A failure shows an alert and returns, a buy is
		// only tracked, restore and refund show an alert, and unknown types return.
		call_checkButtonState();
		switch (type) {
		case PluginProps.InAppType.InAppFailed:
			showAlert( TextManager.translate["inappNotReady"] );
			PluginScript.Instance.track("LevelSelector/InApp/"+inAppID+"/PurchaseFailed");
			return;
		case PluginProps.InAppType.InAppBuyed:
			PluginScript.Instance.track("LevelSelector/InApp/"+inAppID+"/PurchaseBuyed");
			break;
		case PluginProps.InAppType.InAppRestored:
			showAlert( TextManager.translate["purchaseRestored"] );
			PluginScript.Instance.track("LevelSelector/InApp/"+inAppID+"/PurchaseRestored");
			break;
		case PluginProps.InAppType.InAppRefound:
			showAlert( TextManager.translate["purchaseRestored"] );
			PluginScript.Instance.track("LevelSelector/InApp/"+inAppID+"/PurchaseRefounded");
			break;
		default:
			return;
		}
		if (!buy)
			return;

		switch (inAppID) {
		case "com.renrivan.game.bbr2.unlockalllevels":
			Debug.Log("Unlock all levels");
			
			
			BBPlayerPref.Instance.allLevelsUnlock.val = true;
			GameObject.Find("BtnUnlockLevels").SetActive(false);
			
			// FindObjectsOfTypeAll also returns inactive objects and loaded prefab assets. Keeping
			// only names with (Clone) limits the change to instantiated level cubes.
			foreach (LevelSelectorCube lv in Resources.FindObjectsOfTypeAll(typeof(LevelSelectorCube))) {
				if( lv.name.Contains("(Clone)")) {
					lv.isLockByVideo = false;
					lv.videoImage.gameObject.SetActive(false);
				}
			}
			
			BBPlayerPref.Instance.pref_buyInApp.val = true;
			
			break;
		}
	}

	private void OnApplicationPause(bool isPaused) {
		if (!isPaused && isWaitingForEvent) {
			call_checkButtonState();
		}
	}
	/// <summary>
	/// Started by name so that stop_checkButtonState can cancel a pending clear before a new lock
	/// is taken.
	/// </summary>
	public void call_checkButtonState() {
		StartCoroutine("check_buttonState", 0.5f);
	}
	public void stop_checkButtonState() {
		StopCoroutine("check_buttonState");
	}
	System.Collections.IEnumerator check_buttonState(float delay) {
		yield return new WaitForSeconds(delay);
		if (isWaitingForEvent) {
			isWaitingForEvent = false;
		}
	}

}
