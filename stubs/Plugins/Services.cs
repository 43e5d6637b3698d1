// Stand-in for the maker's phone-service plugin (analytics, ads, promos, in-app billing, sign-in, Facebook, app of the day): no ads, billing answers unpaid, requests written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginScript : MonoBehaviour
{
	static PluginScript instance;
	public static PluginScript Instance {
		get {
			if (instance == null) instance = FindObjectOfType<PluginScript>();
			if (instance == null) {
				GameObject go = new GameObject("PluginScript");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PluginScript>();
			}
			return instance;
		}
	}

	public string versionCode = "1.0";
	public bool testInapp = false;
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp> {
		new PluginProps.InApp {
			identifier = "com.renrivan.game.bbr2.unlockalllevels",
			title = new TranslatedString { key = "inApp_UnlockLevels_title" },
			description = new TranslatedString { key = "inApp_UnlockLevels_description" },
			storePrice = "0.99"
		}
	};
	public event Action<bool, PluginProps.InAppType, string> InAppTransaction = delegate {};
	public event Action<string, string> InAppPrice = delegate {};
	internal bool signedIn;

	void Awake()
	{
		if (GetComponent<Cloud>() == null) gameObject.AddComponent<Cloud>();
	}

	public void track(string path) { Debug.Log("track: " + path); }
	public bool isSignedIn() { return signedIn; }
	public void showPromo() { Debug.Log("PluginScript: showPromo, no promo shown"); }
	public void hidePub(int index) { Debug.Log("PluginScript: hidePub(" + index + "), no ad shown"); }
	public void Adskit_onVideoLoaded(int index) { Debug.Log("PluginScript: Adskit_onVideoLoaded(" + index + "), no video ad"); }
	public void Adskit_reload(int index) { Debug.Log("PluginScript: Adskit_reload(" + index + "), no video ad"); }
	public void showMagmaFacebook() { Debug.Log("PluginScript: showMagmaFacebook requested"); }
	public void submitScore(string leaderboard, int score) { Debug.Log("PluginScript: submitScore " + leaderboard + " " + score); }
	public void restorePurchases() { Debug.Log("PluginScript: restorePurchases, nothing to restore"); }

	public void showBuyFeature(string id, string title, string description, string developerPayload)
	{
		Debug.Log("PluginScript: showBuyFeature " + id + ", not paid");
		transaction(false, PluginProps.InAppType.InAppFailed, id);
	}

	public void retrievePrice(string productId, string price)
	{
		foreach (var p in listInApp)
			if (p.identifier == productId) p.price = price;
		InAppPrice(productId, price);
	}

	public void transaction(bool buyed, PluginProps.InAppType type, string productId)
	{
		foreach (var p in listInApp)
			if (buyed && p.identifier == productId) p.paid = true;
		InAppTransaction(buyed, type, productId);
	}
}

public class PluginUtils
{
	public static readonly PluginUtils shared = new PluginUtils();

	public PlayerPreferenceBool ask4Rate_never = new PlayerPreferenceBool { key = "ask4Rate_never" };

	int signIns; // a logout drops the answer of a sign-in still on its way

	public void PlayServicesLogin()
	{
		Debug.Log("PluginUtils: PlayServicesLogin");
		int signIn = ++signIns;
		AndroidPlugin.EventHandler.Send(h => {
			if (signIn != signIns) return;
			Debug.Log("PluginUtils: signed in");
			PluginScript.Instance.signedIn = true;
			h.GameServices_onSignInSucceeded();
		});
	}

	public void PlayServicesLogout()
	{
		Debug.Log("PluginUtils: PlayServicesLogout, signed out");
		signIns++;
		PluginScript.Instance.signedIn = false;
	}

	public void LoadAchievments() { Debug.Log("PluginUtils: LoadAchievments requested"); }
	public void LoadLeaderboards() { Debug.Log("PluginUtils: LoadLeaderboards requested"); }
	public void OnMoreGames() { Debug.Log("PluginUtils: OnMoreGames requested"); }
	public void OnOtherGames(string from) { Debug.Log("PluginUtils: OnOtherGames requested from " + from); }
	public void OnNewsletter() { Debug.Log("PluginUtils: OnNewsletter requested"); }
	public void OnPrivacy() { Debug.Log("PluginUtils: OnPrivacy requested"); }
	public void OnShare() { Debug.Log("PluginUtils: OnShare requested"); }
	public void Ask4RateYes() { Debug.Log("PluginUtils: Ask4RateYes, rating page requested"); }
	public void Ask4RateNo() { Debug.Log("PluginUtils: Ask4RateNo"); }
}

public class PluginProps
{
	public enum InAppType { InAppRestored, InAppRefound, InAppFailed, InAppBuyed, InAppReset, InAppRefunded }

	public class InApp
	{
		public string identifier;
		public TranslatedString title;
		public TranslatedString description;
		public bool consumable;
		public bool paid;
		public string price;
		public string storePrice;
	}

	public class Achievement
	{
		public string idAndroid;
		public string idIOS;
	}
}

public class FacebookPlugin
{
	public static readonly FacebookPlugin Instance = new FacebookPlugin();
	public bool isConnected { get { return false; } }
	public void Logout() { Debug.Log("FacebookPlugin: Logout"); }
}

public class AppOfTheDayU5 : MonoBehaviour
{
	static AppOfTheDayU5 instance;
	public static AppOfTheDayU5 Instance {
		get {
			if (instance == null) instance = FindObjectOfType<AppOfTheDayU5>();
			if (instance == null) instance = PluginScript.Instance.gameObject.AddComponent<AppOfTheDayU5>();
			return instance;
		}
	}

	public void AppOfTheDayReady(string key) { Debug.Log("AppOfTheDayU5: ready " + key); }
	public void Clicked() { Debug.Log("AppOfTheDayU5: Clicked, app of the day requested"); }
}
