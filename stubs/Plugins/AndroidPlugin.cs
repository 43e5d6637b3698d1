// Stand-in for the maker's Android plugin (billing, game services, cloud state, local alerts, callbacks to the EventHandler): answers locally, buys nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
	public class Core
	{
		public static bool IsAmazon() { return false; }
	}

	public class Inapp
	{
		public class ProductDetails { public string productId; public string price; }
		public class PurchaseDetails { public bool verified; public string productId; public string purchaseState; public string purchaseToken; }

		public static void loadProductDetails()
		{
			var list = new List<ProductDetails>();
			foreach (var p in PluginScript.Instance.listInApp)
				list.Add(new ProductDetails { productId = p.identifier, price = p.storePrice });
			EventHandler.Send(h => h.Inapp_onProductDetails(list));
		}

		public static void consumePurchase(string purchaseToken) { Debug.Log("Inapp: consumePurchase " + purchaseToken); }
	}

	public class GameServices
	{
		public class AppState
		{
			public static void updateImmediate(int stateKey, byte[] data)
			{
				Debug.Log("AppState: store " + data.Length + " bytes in state " + stateKey);
				PlayerPrefs.SetString("AppState" + stateKey, Convert.ToBase64String(data));
			}

			public static void load(int stateKey)
			{
				byte[] data = Convert.FromBase64String(PlayerPrefs.GetString("AppState" + stateKey, ""));
				EventHandler.Send(h => h.GameServices_onStateLoaded(0, stateKey, data));
			}
		}

		public class Quests { public class Quest {} }
		public class Events { public class Event {} }
		public class Leaderboards { public class Score { public bool mine; public string displayRank; public string displayScore; public string scoreHolderDisplayName; } }
		public class Achievements { public class Achievement { public string id; public int currentSteps; } }
	}

	public class Alerts
	{
		public class Alert { public long timeMillis; public string title; public string content; public string track; }
		public static List<Alert> list = new List<Alert>();

		public static long currentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

		public static void add(long timeMillis, string title, string content, string track)
		{
			Debug.Log("Alerts: add " + track + " at " + timeMillis + ": " + title + " - " + content);
			list.Add(new Alert { timeMillis = timeMillis, title = title, content = content, track = track });
		}

		public static void clear()
		{
			Debug.Log("Alerts: clear");
			list.Clear();
		}
	}

	public class EventHandler : MonoBehaviour
	{
		// The plugin answers through the engine's messages, so an answer arrives on a later frame.
		internal static void Send(Action<EventHandler> call)
		{
			PluginScript.Instance.StartCoroutine(Answer(call));
		}

		static System.Collections.IEnumerator Answer(Action<EventHandler> call)
		{
			yield return null;
			EventHandler h = FindObjectOfType<EventHandler>();
			if (h != null) call(h);
		}

		public virtual void Adskit_onVideoLoaded(int index) {}
		public virtual void Adskit_onVideoClosed(int index) {}
		public virtual void Adskit_onVideoReward(int index) {}
		public virtual void Adskit_onVideoAdFailedToLoad(int index) {}
		public virtual void Adskit_onVideoAdLeftApplication(int index) {}
		public virtual void Adskit_onVideoAdOpened(int index) {}
		public virtual void Adskit_onVideoStarted(int index) {}
		public virtual void Zalrivia_AppOfTheDayReady(string key) {}
		public virtual void GameServices_onSignInFailed() {}
		public virtual void GameServices_onSignInSucceeded() {}
		public virtual void GameServices_onSignInCanceled() {}
		public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {}
		public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {}
		public virtual void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<GameServices.Leaderboards.Score> scores) {}
		public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) {}
		public virtual void GameServices_onQuestCompleted(GameServices.Quests.Quest quest) {}
		public virtual void GameServices_onQuestEventResult(int statusCode, List<GameServices.Events.Event> data) {}
		public virtual void GameServices_onQuestsLoaded(int statusCode, List<GameServices.Quests.Quest> data) {}
		public virtual void GameServices_onQuestsClicked(GameServices.Quests.Quest quest) {}
		public virtual void Inapp_onProductDetails(List<Inapp.ProductDetails> data) {}
		public virtual void Inapp_onPurchaseDetails(List<Inapp.PurchaseDetails> data) {}
		public virtual void Inapp_onPurchase(Inapp.PurchaseDetails data) {}
	}
}
