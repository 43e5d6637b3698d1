/*
 * Drives the home menu scene: it switches UI pages through UIServ, mirrors sound, music,
 * game-service and Facebook state in the settings widgets, starts store and service actions, and
 * keeps spawning decorative bouncing objects. Most button handlers first call checkPanelAnimating
 * and do nothing while a panel animation runs or isWaitingForEvent is set. With sound on, a
 * handler sets isWaitingForEvent, plays the click and runs its action from the click's end
 * callback, which also starts check_buttonState to clear the flag 0.5 s later. With sound off, the
 * action runs at once and the flag is left alone. Plugin and sign-in events are subscribed in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

/// <summary> Script Géant dédié à l'UI de Home
/// </summary>
public class HomeManager : MonoBehaviour {
	
	#region AVANCE
	public UIServerNix UIServ;
	public GameObject BouncingBB;
	public Material[] BBMat;
	public Material[] HatMat;
	public Transform LeftSpawn;
	public Transform RightSpawn;
	
	public Image GameServiceIcon;
	public Text GameServicesConnect;
	public Sprite[] GameServicesImages;
	public Button[] GameServiceBtn;
	
	public RefAudioClip clic;
	public RefAudioClip cutsound;
	private StartClick sfxClick;
	
	public GameObject SoundCrossImg;
	public GameObject MusicCrossImg;
	public Text versionNumber;
	public Text alertText;

	// For disable facebook button
	[Header("Settings")]
	public VerticalLayoutGroup verticalLayout;
	public GameObject facebookBTN;
	public GameObject restoreBTN;

	[Header("Debug")]
	public GameObject[] TestButtons;

	/// <summary>
	/// Set true only in inAppInfo_CallBack once a price arrives, and reset by initInApp. On Amazon
	/// no product load is started, so restore stays blocked unless a price callback still fires.
	/// </summary>
	private bool inAppReady;

	/// <summary>
	/// Input lock read by checkPanelAnimating. It is set just before a click sound that has a
	/// callback, and cleared by check_buttonState after its delay.
	/// </summary>
	private bool isWaitingForEvent;
	#endregion

	static HomeManager instance = null;
	public static HomeManager Instance {
		get { return instance; }
	}

	void Awake() {
		// A second HomeManager destroys its component and its GameObject, then returns before
		// TestButtons is touched.
		if (instance!=null && instance!=this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}

        // The surviving instance removes every debug button at once, so none of them is ever
        // shown.
        foreach (GameObject go in TestButtons)
        {
            DestroyImmediate(go);
        }
    }

    void Start () {
		
		PluginScript.Instance.showPromo();
		
		// Sends StartHome only while the first-launch preference is set, then clears it so later
		// visits send Home.
		if(BBPlayerPref.firstLaunch) {
			PluginScript.Instance.track("StartHome");
			BBPlayerPref.firstLaunch = false;
		} else {
			PluginScript.Instance.track("Home");
		}

		// AVANCE
		sfxClick = GameObject.Find("SoundClick").GetComponent<StartClick>();
		spawnFirstMovingBB();
		// Both crosses start visible and are hidden when the matching preference is on, so a
		// visible cross means that channel is muted.
		SoundCrossImg.SetActive(true);
		MusicCrossImg.SetActive(true);
		
		if(BBPlayerPref.Instance.Sound.val == true) {
			SoundCrossImg.SetActive(false);
		}
		if(BBPlayerPref.Instance.Music.val == true) {
			MusicCrossImg.SetActive(false);
		}

		versionNumber.text = PluginScript.Instance.versionCode;
		//Google Play
		if (BBPlayerPref.Instance.starPerLevel[0]<=0) {
			GameService_TryToConnect();
		}

		// If signed in, the logged-in widgets are shown. A returning player who is not signed in
		// gets the logged-out widgets through GameService_disconnect, which also calls logout and
		// starts the lock timer. A new player who is not yet signed in matches neither branch, so
		// the login attempt's events update the widgets.
		if (PluginScript.Instance.isSignedIn()) {
			PopupGameService_connect();
		} else if (BBPlayerPref.Instance.starPerLevel[0] > 0) {
			GameService_disconnect();
		}

		//Events
		CollectionEventManager.eventGameServices_onSignInSucceeded += PopupGameService_connect;
		CollectionEventManager.eventGameServices_onSignInCanceled  += GameService_disconnect;
		CollectionEventManager.eventGameServices_onSignInFailed    += GameService_disconnect;

		CheckFacebook(FacebookPlugin.Instance.isConnected);

		//inApp
		initInApp();
		PluginScript.Instance.InAppTransaction += RestoreInApp_CallBack;
        PluginScript.Instance.InAppPrice += inAppInfo_CallBack;
    }

	void OnDestroy() {
		// The plugin object may already be destroyed when the scene shuts down, so the Unity null
		// check guards the unsubscribe.
		if (PluginScript.Instance) {
			PluginScript.Instance.InAppTransaction -= RestoreInApp_CallBack;
            PluginScript.Instance.InAppPrice -= inAppInfo_CallBack;
		}

		//Events
		CollectionEventManager.eventGameServices_onSignInSucceeded -= PopupGameService_connect;
		CollectionEventManager.eventGameServices_onSignInCanceled  -= GameService_disconnect;
		CollectionEventManager.eventGameServices_onSignInFailed    -= GameService_disconnect;
	}


	// Inapp
	public void initInApp() {
		// On Amazon nothing is loaded and inAppReady keeps its value. Otherwise it is reset here
		// and set again by inAppInfo_CallBack when product details come back.
		if(AndroidPlugin.Core.IsAmazon() == true) {
			return;
		} else {
			Debug.Log("init inApp");
			this.inAppReady = false;
			AndroidPlugin.Inapp.loadProductDetails();
		}
	}
	public void callRestorePurchase() {
		if(BBPlayerPref.Instance.Sound.val == true) {
			SoundEventManager.I.PlayMulti(clic, 0f);
		}
		PluginScript.Instance.track("Settings/ClickRestorePurchases");
		// While no price callback has arrived, the restore request is not sent and a translated
		// alert is shown instead.
		if (inAppReady) {
			PluginScript.Instance.restorePurchases();
		} else {
			showAlert( TextManager.translate["inappNotReady"] );
		}
	}
	public void showAlert(string alert) {
		alertText.text = alert;
		// Opens the Alert page with Settings as the second argument. callReturn later leaves Alert
		// through UIServ.goBackToPage.
		UIServ.ShowPage("Alert", "Settings");
	}
	private void inAppInfo_CallBack(string identifier, string price) {
		Debug.Log("inApp ready");
		// Only the first product entry is filled, and only if it has no price yet. The identifier
		// is never checked, so any price callback marks the store as ready.
		if ( string.IsNullOrEmpty(PluginScript.Instance.listInApp[0].price) ) {
			PluginScript.Instance.listInApp[0].price = price;
		}
        this.inAppReady = true;
    }

	void RestoreInApp_CallBack(bool buy, PluginProps.InAppType type, string inAppID) {
		// Only restore and refund results are handled here; any other type returns before the
		// unlock, and buy must also be true.
		switch (type) {
		case PluginProps.InAppType.InAppRestored:
			PluginScript.Instance.track("Settings/"+inAppID+"/PurchaseRestored");
			showAlert( TextManager.translate["purchaseRestored"] );
			break;
		case PluginProps.InAppType.InAppRefound:
			PluginScript.Instance.track("Settings/"+inAppID+"/PurchaseRefounded");
			showAlert( TextManager.translate["purchaseRestored"] );
			break;
		default:
			
			return;
		}
		if (!buy)
			return;
		
		// The unlock-all-levels product sets both the unlock preference and the bought flag; any
		// other identifier changes nothing.
		switch (inAppID) {
		case "com.renrivan.game.bbr2.unlockalllevels":
			Debug.Log("Unlock all levels");
			BBPlayerPref.Instance.allLevelsUnlock.val = true;
			BBPlayerPref.Instance.pref_buyInApp.val = true;
			break;
		}
	}

	void CheckFacebook(bool connected) {
		if (connected) {
			facebookBTN.SetActive(true);
		} else {
			// When the Facebook button is hidden, the layout's top padding is set to 40. Showing
			// the button again does not reset it.
			verticalLayout.padding.top = 40;
			facebookBTN.SetActive(false);

		}
	}

	/// <summary> Retour sur la touche Retour ou clic extérieur
	/// </summary>
	void Update() {
		isPressingReturnBtn();
	}

	private bool checkPanelAnimating() {
		// The search includes inactive children, but isActiveAndEnabled then limits it to live
		// panels. The first panel whose GEAnim is animating blocks input and ends the search.
		foreach (CPanelNix panel in UIServ.GetComponentsInChildren<CPanelNix>(true)) {
			if (panel.GetComponent<GEAnim>() && panel.isActiveAndEnabled && panel.GetComponent<GEAnim>().IsAnimating()) {
				Debug.Log("l'animation de "+panel.name+" n'est pas terminée");
				return true;
			}
		}
		// Input is also blocked while a click-sound callback is still pending.
		if (isWaitingForEvent) {
			return true;
		}
		return false;
	}

	void isPressingReturnBtn() {
		if (Input.GetKeyDown(KeyCode.Escape))
		{	
			callReturn();
		}
	}
	
	/// <summary> Permet de passer d'un panel à l'autre
	/// </summary>
	public void callAPage(string page) {
		// Home, Settings and Quit each send their own tracking event. Any other page name is shown
		// without tracking.
		if (checkPanelAnimating()) return;

		if (page=="Home") {
			PluginScript.Instance.track("Home");
			UIServ.ShowPage("Home");
		} else {
			if (page=="Settings") {
				PluginScript.Instance.track("Settings");
			}
			if (page=="Quit") {
				PluginScript.Instance.track("Quit");
			}
			UIServ.ShowPage(page);
		}
	}

	/// <summary>
	/// Unlike the other handlers, this one has no animation check and no input lock. The games
	/// counter rises at once, while with sound on the store only opens from the click callback.
	/// </summary>
	public void callOtherGames() {
		if(BBPlayerPref.Instance.Sound.val == true) {
			SoundEventManager.I.PlayMulti(clic, OtherGames_CB, 0f);
		} else {
			OtherGames_CB();
		}
		BBAchievments.Instance.games.val++;
	}
	private void OtherGames_CB() {
		PluginUtils.shared.OnOtherGames("Quit/OtherGames");
	}
	public void callMoreGames() {
		if (checkPanelAnimating()) return;

		PluginUtils.shared.OnMoreGames();
		BBAchievments.Instance.games.val++;
	}

    public void callAppOfDay()
    {
		if (checkPanelAnimating()) return;

		if(BBPlayerPref.Instance.Sound.val == true) {
			// StopCoroutine by name cancels a pending clear left by an earlier click, so the new
			// lock is not dropped early. This works because check_buttonState is always started by
			// its name string.
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, appOfDay_callBack, 0f);
		} else {
			// With sound off, tracking and the click run here at once; with sound on they wait for
			// appOfDay_callBack.
			PluginScript.Instance.track("Home/AppOfTheDay/Click");
			AppOfTheDayU5.Instance.Clicked();
		}
    }
	private void appOfDay_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.track("Home/AppOfTheDay/Click");
		AppOfTheDayU5.Instance.Clicked();
	}

    public void callNewsLetter()
    {
		if (checkPanelAnimating()) return;
		
		if(BBPlayerPref.Instance.Sound.val == true) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, newsletter_callBack, 0f);
		} else {
			PluginUtils.shared.OnNewsletter();
		}
		// The counter rises at click time, before the newsletter opens when sound is on.
		BBAchievments.Instance.news.val++;
    }
	private void newsletter_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnNewsletter();
	}

	public void callFacebook() {
		if (checkPanelAnimating()) return;
		if(BBPlayerPref.Instance.Sound.val == true) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, facebook_callBack, 0f);
		} else {
			PluginScript.Instance.showMagmaFacebook();
		}
		BBAchievments.Instance.social.val++;
	}
	private void facebook_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.showMagmaFacebook();
	}

    public void callShare()
    {
		if (checkPanelAnimating()) return;
		
		if(BBPlayerPref.Instance.Sound.val == true) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, share_callBack, 0f);
		} else {
			PluginUtils.shared.OnShare();
		}
		BBAchievments.Instance.share.val++;
    }
	private void share_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnShare();
	}

	public void callPrivacy() {
		if (checkPanelAnimating()) return;
		
		if(BBPlayerPref.Instance.Sound.val == true) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, privacy_callBack, 0f);
		} else {
			PluginUtils.shared.OnPrivacy();
		}
	}
	private void privacy_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnPrivacy();
	}
    
    /// <summary>
    /// Logs out at once without taking the input lock, then hides the Facebook button through
    /// CheckFacebook.
    /// </summary>
    public void callFacebookDisconnect() {
		if (checkPanelAnimating()) return;
		
		if(BBPlayerPref.Instance.Sound.val == true) {
			SoundEventManager.I.PlayMulti(clic, 0f);
		}
		PluginScript.Instance.track("Settings/Facebood/LogOut");

		FacebookPlugin.Instance.Logout();
		CheckFacebook(false);
    }

    public void callAchievments() {
		if (checkPanelAnimating()) return;
		
		// When not signed in, the button does nothing, not even the click sound.
		if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.track("Home/GPGS/Achievements");
			if(BBPlayerPref.Instance.Sound.val == true) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, achievements_callBack, 0f);
			} else {
				PluginUtils.shared.LoadAchievments();
			}
		}
    }
	private void achievements_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.LoadAchievments();
	}

    public void callLeadBoard() {
		if (checkPanelAnimating()) return;
		
		if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.track("Home/GPGS/Leaderboards");
			if(BBPlayerPref.Instance.Sound.val == true) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, leaderboard_callBack, 0f);
			} else {
				PluginUtils.shared.LoadLeaderboards();
			}
		}
    }
	private void leaderboard_callBack() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.LoadLeaderboards();
	}
    
	/// <summary>
	/// Picks the action from the current sign-in state: signed in runs GameService_disconnect,
	/// otherwise GameService_TryToConnect. Each runs from the click callback when sound is on.
	/// </summary>
	public void switchGameServiceState() {
		if (checkPanelAnimating()) return;
		
		if (PluginScript.Instance.isSignedIn()) {
			if(BBPlayerPref.Instance.Sound.val == true) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, GameService_disconnect, 0f);
			} else {
				GameService_disconnect();
			}
		} else {
			if(BBPlayerPref.Instance.Sound.val == true) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, GameService_TryToConnect, 0f);
			} else {
				GameService_TryToConnect();
			}
		}
	}
	
	public void GameService_TryToConnect() {
		// Only starts the lock timer and the login. The widgets change later, when a sign-in event
		// calls PopupGameService_connect or GameService_disconnect.
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.PlayServicesLogin();
	}
	/// <summary>
	/// Index 0 of GameServicesImages is the signed-in icon, and both GameServiceBtn entries are
	/// enabled, so both arrays need at least two items.
	/// </summary>
	public void PopupGameService_connect() {
		PluginScript.Instance.track("Home/GPGS/LogIn");
		GameServicesConnect.text = TextManager.translate["res_google_disconnect"];
		GameServiceIcon.sprite = GameServicesImages[0];
		GameServiceBtn[0].interactable = true;
		GameServiceBtn[1].interactable = true;
	}
	
	/// <summary>
	/// Used for an explicit logout and for cancelled or failed sign-in alike. It always calls
	/// logout and restarts the lock timer, even when no click set the lock.
	/// </summary>
	public void GameService_disconnect() {
		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.track("Home/GPGS/LogOut");
		PluginUtils.shared.PlayServicesLogout();
		GameServicesConnect.text = TextManager.translate["res_google_connect"];
		GameServiceIcon.sprite = GameServicesImages[1];
		GameServiceBtn[0].interactable = false;
		GameServiceBtn[1].interactable = false;
	}
	
	public void SwitchSoundActiveValue() {
		if (checkPanelAnimating()) return;
		
		// The cut sound plays only when sound is off before the switch, that is, when it is being
		// turned on, so the cue is heard.
		if(BBPlayerPref.Instance.Sound.val == false) {
			SoundEventManager.I.PlayMulti(cutsound, 0f);
		}
		BBPlayerPref.Instance.Sound.val = !BBPlayerPref.Instance.Sound.val;
		// The cross flips from its own state, not from the preference. It stays in step only
		// because Start set it from the preference.
		SoundCrossImg.SetActive(!SoundCrossImg.activeSelf);
		SoundCrossImg.GetComponent<Image>().color = Color.white;
		
		var status = BBPlayerPref.Instance.Sound.val ? "On":"Off";
		PluginScript.Instance.track("Settings/Sounds/"+status);
	}
	
	public void SwitchMusicActiveValue() {
		if (checkPanelAnimating()) return;
		
		// Switching music plays its cue according to the sound preference, not the music one.
		if(BBPlayerPref.Instance.Sound.val == true) {
			SoundEventManager.I.PlayMulti(cutsound, 0f);
		}
		BBPlayerPref.Instance.Music.val = !BBPlayerPref.Instance.Music.val;
		MusicCrossImg.SetActive(!MusicCrossImg.activeSelf);
		MusicCrossImg.GetComponent<Image>().color = Color.white;
		
		var status = BBPlayerPref.Instance.Music.val ? "On":"Off";
		PluginScript.Instance.track("Settings/Music/"+status);
	}
	
	public void ResetTuto() {
	}

	public void FinishTutoBonus() {
	}

	public void ResetUnlock() {
	}

	public void ResetLevels() {
	}

	public void FinishLevels() {
	}

	public void ResetCloud() {
		Debug.Log("[CLOUD]-Reset datas");
		AndroidPlugin.GameServices.AppState.updateImmediate(0, new byte[0]);
	}

	public void launchPlay() {
		if (checkPanelAnimating()) return;
		
		PluginScript.Instance.track("Home/Play");
		
		// AVANCE
		if(BBPlayerPref.Instance.starPerLevel[0] <= 0) {
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
			SceneManager.LoadScene("Loading");
		}
		else {
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
			SceneManager.LoadScene("Loading");
		}
	}
	
	// AVANCE
	public void callReturn() {
		if (checkPanelAnimating()) return;
		
		// Back-key routing by current page. IntroScreen or Home is remembered in goBackToPage
		// before opening Quit, Settings and GameService go to Home, Quit and Alert return to
		// goBackToPage, and any other page is ignored.
		if(UIServ._currentPage == "IntroScreen" || UIServ._currentPage == "Home") {
			sfxClick.isBack();
			UIServ.goBackToPage = UIServ._currentPage;
			callAPage("Quit");
		} else if (UIServ._currentPage == "Settings" || UIServ._currentPage == "GameService") {
			sfxClick.isBack();
			callAPage("Home");
		} else if(UIServ._currentPage == "Quit") {
			sfxClick.isBack();
			// Leaving Quit with the back key is tracked as answering no.
			PluginScript.Instance.track("Quit/No");
			callAPage(UIServ.goBackToPage);
		} else if(UIServ._currentPage == "Alert") {
			sfxClick.isBack();
			callAPage(UIServ.goBackToPage);
		}
	}
	
	public void QuitGame()
	{
		if (checkPanelAnimating()) return;
		
		PluginScript.Instance.track("Quit/Yes");
		if(BBPlayerPref.Instance.Sound.val == true) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, quitCB, 0f);
		} else {
			quitCB();
		}
	}
	private void quitCB() {
		StartCoroutine("check_buttonState", 0.5f);
		Application.Quit();
	}

	// AVANCE
	void spawnFirstMovingBB(){
		StartCoroutine(spawnMovingBB());
	}
	/// <summary>
	/// Endless spawn loop: each pass waits a random 1.5 to 3 s, creates one object and starts a
	/// fresh copy of itself. Spawning lasts as long as this component runs coroutines.
	/// </summary>
	IEnumerator spawnMovingBB() {
		
		// Yield tout les x seconds en random
		yield return new WaitForSeconds(Random.Range(1.5f,3f));
		GameObject BB = Instantiate(BouncingBB);
		// Gauche ou Droite
		if(Random.Range(0,2) == 0) {
			BB.transform.position = LeftSpawn.position + new Vector3(0f, Random.Range(5f, 10f), Random.Range(-5f, 5f));
			BB.transform.rotation = LeftSpawn.rotation;
			BB.GetComponent<BouncingBB>().isFromLeft = true;
		}
		else {
			BB.transform.position = RightSpawn.position + new Vector3(0f, Random.Range(5f, 10f), Random.Range(-5f, 5f));
			BB.transform.rotation = RightSpawn.rotation;
			BB.GetComponent<BouncingBB>().isFromLeft = false;
		}
		
		BB.GetComponent<BouncingBB>().moveForward = true;
		StartCoroutine(spawnMovingBB());
	}

	/// <summary>
	/// On resume with the lock still set, the clear timer is started again so the buttons do not
	/// stay blocked.
	/// </summary>
	private void OnApplicationPause(bool isPaused) {
		if (!isPaused && isWaitingForEvent) {
			StartCoroutine("check_buttonState", 0.5f);
		}
	}
	/// <summary>
	/// Waits delay seconds of scaled time, then releases the input lock read by
	/// checkPanelAnimating.
	/// </summary>
	IEnumerator check_buttonState(float delay) {
		yield return new WaitForSeconds(delay);
		if (isWaitingForEvent) {
			isWaitingForEvent = false;
		}
	}
}
