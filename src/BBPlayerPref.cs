/*
 * Keeps the player's persistent settings and progress as preference objects in one singleton that
 * survives scene loads, and handles coin purchases of bonuses. Awake keeps the first instance and
 * destroys later copies. It then hides every ad if the in-app purchase flag is set and subscribes
 * to later changes of that flag, and OnDestroy removes the subscription. buyABonus reads the
 * selected bonus from ShopManager, looks up its price in bonusPrice, and updates the bonus
 * counter, coins and purchase count.
 */
using UnityEngine;

public class BBPlayerPref : MonoBehaviour {
	
	static public bool firstLaunch = true;
	
	public PlayerPreferenceBool Sound;
	public PlayerPreferenceBool Music;
	public PlayerPreference Coins;
    public PlayerPreference MaxCoins;
	public PlayerPreference Nb_useBonus;
    public PlayerPreference Nb_Purchase;
	public PlayerPreferenceArrayInt bonusCpt;
    public PlayerPreferenceBool allLevelsUnlock;
    public PlayerPreferenceArrayInt starPerLevel;
    public PlayerPreferenceArrayBool LevelTutoLocker;
    public PlayerPreferenceDateTime lastFbShare;

	/// <summary>
	/// Price of each bonus, indexed by the integer value of ShopManager's selected bonus.
	/// </summary>
	public int[] bonusPrice = new int[8];
	
	public RefAudioClip buy;
	public RefAudioClip blocked;
    public RefAudioClip victory;
    public RefAudioClip twister;

    public PlayerPreferenceBool pref_buyInApp;
	
	public enum enumSceneToLoad { None, levelSelector, cinematic1, cinematic2, cinematic3, tuto, game }
	public enumSceneToLoad sceneNeedToLoad = enumSceneToLoad.None;
	
	private static BBPlayerPref instance;
	
	public static BBPlayerPref Instance
	{
		get
		{	
			// Looks the instance up lazily in case Instance is read before Awake has assigned it.
			if(instance == null)
			{
				instance = FindObjectOfType<BBPlayerPref>();
			}
			return instance;
		}
	}
	
	
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		
		
		
		// Ensure only 1 BBPlayerpref
		if(instance!= null && instance != this)
		{
			// A duplicate is marked persistent by the line above but is then destroyed, so only
			// the first instance survives.
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		
		
		instance = this;
        // Applies the current purchase state once, then reacts to every later change of the flag.
        check_RemoveAllPubs(pref_buyInApp.val);
        pref_buyInApp.onchange += check_RemoveAllPubs;

    }

    void OnDestroy()
    {
        pref_buyInApp.onchange -= check_RemoveAllPubs;
    }

    public void check_RemoveAllPubs(bool inAppBuyed)
    {
        if(inAppBuyed)
        {
            var pubs = FindObjectsOfType<AdsSprite>();
            if (pubs.Length == 0) return;
            foreach (var pub in pubs)
            {
                // Each ad is stopped from triggering, its image is hidden, and the plugin is told
                // to hide it by its index.
                pub.declancherPub = false;
                pub.GetComponent<UnityEngine.UI.Image>().enabled = false;
                PluginScript.Instance.hidePub(pub.indexPubPluginScript);
            }
        }
    }

    public void check_RemovePub(bool inAppBuyed, AdsSprite adsSprite)
    {
        if (inAppBuyed)
        {
            adsSprite.declancherPub = false;
            adsSprite.GetComponent<UnityEngine.UI.Image>().enabled = false;
            PluginScript.Instance.hidePub(adsSprite.indexPubPluginScript);
        }
    }
	
	public void buyABonus()
	{
		int bonus = (int)ShopManager.Instance.selectedBonus;
		
		int price = 0;
		
		price = bonusPrice[bonus];
		
		// A negative counter is reset to zero and the blocked sound plays, but the purchase is
		// still attempted below.
		if(bonusCpt[bonus] < 0)
		{
			bonusCpt[bonus] = 0;
			if(Instance.Sound.val)
				SoundEventManager.I.PlayMulti(blocked);
		}

        // For example, with 50 coins and a price of 30 the counter rises by one and 20 coins
        // remain; with 20 coins nothing changes and no sound plays.
        if (Coins.val >= price)
        {
            bonusCpt[bonus] = bonusCpt[bonus] + 1;
			
			Coins.val = Coins.val - price;
			
			Nb_Purchase.val++;

			if(Instance.Sound.val)
				SoundEventManager.I.PlayMulti(buy);
		}
	}
	
	
	public void ResetTuto () 
	{
		// Clears the tutorial locks at indices 1 to 8 and leaves index 0 unchanged.
		for(short i = 1; i <= 8; i++)
		{
			Instance.LevelTutoLocker[i] = false;
		}
	}
	
	public void ResetUnlock()
	{
		Instance.allLevelsUnlock.val = false;
	}
}
