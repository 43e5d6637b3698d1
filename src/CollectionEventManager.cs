/*
 * Receives native plugin callbacks through overrides of AndroidPlugin.EventHandler and passes them
 * on. Ad video, app-of-the-day and cloud-state callbacks go to the PluginScript, AppOfTheDayU5 or
 * Cloud singletons. Sign-in and quest callbacks are raised again as static events that game
 * scripts subscribe to. Achievement progress is cached in a static dictionary keyed by iOS id
 * before onAchievmentsSync fires, and purchase callbacks are mapped to a transaction type,
 * reported to PluginScript and consumed when the product is consumable. Every event starts with an
 * empty delegate, so it can be raised without a null check even when nothing has subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// On veut que chaque info dans le plugin soit accessible :
// - la source (un script dans le programme, mais un script qui n'est pas instancié en tant que GameObject dans le jeu)
// - l'event (un délégué qui décrit les params, mais qui ne propose pas d'opération proprement dites)
// - l'état (info actualisée par le plugin)
// - l'observateur (un script qui s'abonne à un event et traite l'info reçue)
public class CollectionEventManager : AndroidPlugin.EventHandler
{
	/// <summary>
	/// Current step count per achievement, keyed by the iOS id looked up from the Android id; it is
	/// filled by GameServices_onAchievementsLoaded and updated on each load.
	/// </summary>
	public static Dictionary<string,int> achievments_step = new Dictionary<string, int>();

	/// <summary>
	/// One-shot listener for the end of a video: a close or reward callback invokes it with
	/// Finished and then replaces it with an empty delegate, so subscribers must register again
	/// before each video.
	/// </summary>
	public static event Action<UnityEngine.Advertisements.ShowResult> onvideoend = delegate(UnityEngine.Advertisements.ShowResult r){};
	
	public static event Action eventGameServices_onSignInFailed = delegate() {};
	public static event Action eventGameServices_onSignInSucceeded = delegate() {};
	public static event Action eventGameServices_onSignInCanceled = delegate() {};
	
	public static event Action onAchievmentsSync = delegate() {};

	public static event Action<AndroidPlugin.GameServices.Quests.Quest> eventGameServices_onQuestCompleted = delegate(AndroidPlugin.GameServices.Quests.Quest e) {};
	public static event Action<int,List<AndroidPlugin.GameServices.Events.Event>> eventGameServices_onQuestEventResult = delegate(int i, List<AndroidPlugin.GameServices.Events.Event> e) {};
	public static event Action<List<AndroidPlugin.GameServices.Quests.Quest>> eventGameServices_onQuestsLoaded = delegate(List<AndroidPlugin.GameServices.Quests.Quest> li) {};
	public static event Action<AndroidPlugin.GameServices.Quests.Quest> eventGameServices_onQuestsClicked = delegate(AndroidPlugin.GameServices.Quests.Quest e) {};

	public override void Adskit_onVideoLoaded(int index){
		PluginScript.Instance.Adskit_onVideoLoaded(index);
		Debug.Log("Adskit_onVideoLoaded ("+index + ")");
	}
	public override void Adskit_onVideoClosed(int index){
		Debug.Log("Adskit_onVideoClosed ("+index + ")");
		// Closing and rewarding both report Finished; if both callbacks arrive for one video, only
		// the first reaches subscribers because the event is cleared right after it.
		onvideoend(UnityEngine.Advertisements.ShowResult.Finished);
		onvideoend = delegate(UnityEngine.Advertisements.ShowResult r){};
		// Asks PluginScript to reload the same slot index that just ended.
		PluginScript.Instance.Adskit_reload(index);
	}
	
	public override void Adskit_onVideoReward(int index){
		Debug.Log("Adskit_onVideoReward ("+index + ")");
		onvideoend(UnityEngine.Advertisements.ShowResult.Finished);
		onvideoend = delegate(UnityEngine.Advertisements.ShowResult r){};
		PluginScript.Instance.Adskit_reload(index);
	}
	public override void Adskit_onVideoAdFailedToLoad(int index){
		Debug.Log("Adskit_onVideoAdFailedToLoad ("+index + ")");
	}
	public override void Adskit_onVideoAdLeftApplication(int index){
		Debug.Log("Adskit_onVideoAdLeftApplication ("+index + ")");
		
	}
	public override void Adskit_onVideoAdOpened(int index){
		Debug.Log("Adskit_onVideoAdOpened ("+index + ")");
		
	}
	public override void Adskit_onVideoStarted(int index){
		
	}


	public override void Zalrivia_AppOfTheDayReady(string key){
		Debug.Log("Appofday dispo : U5 " + key);
		// The call is skipped when AppOfTheDayU5.Instance tests false, for example when no such
		// object exists.
		if(AppOfTheDayU5.Instance){
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
		}
	}
	
	public override void GameServices_onSignInFailed(){
		eventGameServices_onSignInFailed();
	}
	public override void GameServices_onSignInSucceeded(){
		eventGameServices_onSignInSucceeded();
	}
	public override void GameServices_onSignInCanceled(){
		eventGameServices_onSignInCanceled();
	}
	
	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData){
		Cloud.I.GameServices_onStateConflict(stateKey, resolvedVersion, localData, serverData);
	}
	
	public override void GameServices_onStateLoaded (int statusCode, int stateKey, byte[] data){
		Cloud.I.GameServices_onStateLoaded(statusCode, stateKey, data);
	}
	
	public override void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<AndroidPlugin.GameServices.Leaderboards.Score> scores){
		Debug.Log("GameServices_onLeaderboardsScoresLoaded ("+statusCode+", ...)");
		foreach(var s in scores){
			Debug.Log("classement : " + s.displayRank + " " + s.displayScore + " " + s.mine + " " + s.scoreHolderDisplayName);
		}
	}
	
	public override void GameServices_onAchievementsLoaded (int statusCode, List<AndroidPlugin.GameServices.Achievements.Achievement> data){
		Debug.Log("GameServices_onAchievementsLoaded ("+statusCode+", ...)");
		foreach(var a in data){
			// Maps the Android id to the configured achievement entry to get its iOS key, so each
			// loaded achievement needs an entry in listAchievements with a matching idAndroid.
			PluginProps.Achievement b = PluginScript.Instance.listAchievements.Find(x => x.idAndroid.Equals(a.id));
			string ios = b.idIOS;
			// Inserts or overwrites, so repeated loads keep one entry per iOS id that holds the
			// latest currentSteps.
			if(achievments_step.ContainsKey(ios)){
				achievments_step[ios] = a.currentSteps;
			}else{
				achievments_step.Add(ios, a.currentSteps);
			}
		}
		// Fires once, after the whole list has been processed, not once per achievement.
		onAchievmentsSync();
	}
	
	public override void Inapp_onProductDetails(List<AndroidPlugin.Inapp.ProductDetails> data){
		Debug.Log("Inapp_onProductDetails");
		foreach(var x in data){
			// Passes each product's id and price to PluginScript, one call per product.
			PluginScript.Instance.retrievePrice(x.productId, x.price);
		}
	}
	
	public override void Inapp_onPurchaseDetails(List<AndroidPlugin.Inapp.PurchaseDetails> data){
		// Each purchase in the list goes through the same path as a single live purchase.
		data.ForEach(Inapp_onPurchase);
	}
	
	public override void Inapp_onPurchase(AndroidPlugin.Inapp.PurchaseDetails data){
		Debug.Log("Inapp_onPurchase "+data.verified + " " + PluginScript.Instance.testInapp + " " + data.purchaseState + " "+ data.productId);
		// Any purchase whose verified flag equals PluginScript.Instance.testInapp is dropped here:
		// it gets no transaction and no consumption.
		if(data.verified == PluginScript.Instance.testInapp)return;
		// purchaseState "0" maps to InAppReset and "2" maps to InAppRefunded; any other string,
		// including "1", maps to InAppBuyed.
		PluginProps.InAppType t = (data.purchaseState=="0") ? PluginProps.InAppType.InAppReset : (data.purchaseState=="2") ? PluginProps.InAppType.InAppRefunded : PluginProps.InAppType.InAppBuyed;

		bool buyed = (t == PluginProps.InAppType.InAppBuyed);
		PluginScript.Instance.transaction(buyed, t, data.productId);
		// Consumes only bought purchases whose product is marked consumable in listInApp;
		// consumePurchase is called once for each matching entry in the list.
		foreach(var c in PluginScript.Instance.listInApp){
			if (buyed && c.identifier == data.productId && c.consumable)
				AndroidPlugin.Inapp.consumePurchase(data.purchaseToken);
		}
	}

	public override void GameServices_onQuestCompleted(AndroidPlugin.GameServices.Quests.Quest quest){
		eventGameServices_onQuestCompleted(quest);
	}

	public override void GameServices_onQuestEventResult(int statusCode, List<AndroidPlugin.GameServices.Events.Event> data){
		eventGameServices_onQuestEventResult(statusCode, data);
	}
	
	public override void GameServices_onQuestsLoaded(int statusCode, List<AndroidPlugin.GameServices.Quests.Quest> data) {
		// statusCode is dropped, so subscribers receive only the quest list.
		eventGameServices_onQuestsLoaded(data);
	}

	public override void GameServices_onQuestsClicked(AndroidPlugin.GameServices.Quests.Quest quest) {
		eventGameServices_onQuestsClicked(quest);
	}

}
