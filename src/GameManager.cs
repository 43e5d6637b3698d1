/*
 * Runs one level session. At Start it records every active caged character and monster in the
 * scene as BBinScene entries, builds one counter icon per monster type, and sets the level label.
 * Kill notifications mark entries dead and update the icons, then checkEndOfGame decides win or
 * loss once no cage is moving fast; LateUpdate keeps repeating that check until it settles.
 * Winning or losing starts coroutines that show the end panels, award stars, coins and
 * achievements, and move lvToLoad on. Back-key and panel navigation go through callAPanel and
 * callReturn, gated by checkPanelAnimating and endGameAnim, and pausing is done by setting
 * Time.timeScale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject SoundManager;
    // FreeCage Score
    public GameObject[] CageIconList;
    /// <summary>
    /// One entry per BBGreenInCage found at Start, in FindObjectsOfType order; BBCageKilled uses an
    /// entry's index in this list to pick the matching CageIconList icon.
    /// </summary>
    private List<BBinScene> CageList = new List<BBinScene>();
    /// <summary>
    /// Read by checkEndOfGame and youLose to decide the loser achievement; nothing in this class
    /// increments it.
    /// </summary>
    public int NbMonsterKilled;
    /// <summary>
    /// When still 0 at a win, checkEndOfGame grants the winner achievement.
    /// </summary>
    public int NbBonusUsed;
    // UI Score & Flag (animations)
    public RefAudioClip star1;
    public RefAudioClip star2;
    public RefAudioClip star3;
    public RefAudioClip clic;
    public RefAudioClip back;
    public RefAudioClip boxopen;
    public RefAudioClip musicGameOver;
    // sound button component
    private StartClick sfxClick;

    // Monsters Score
    private List<BBinScene> MonsterList = new List<BBinScene>();
    public bool canPlay = true;
    /// <summary>
    /// Indexed by (int)EnumBBType, so the five slots line up with Cage, Cube, Rectangle, Triangle
    /// and Baril; Start never reads the Cage slot because it builds no icon for cages.
    /// </summary>
    public Sprite[] SpriteEntity = new Sprite[5];
    /// <summary>
    /// Name of the spell panel currently shown, or empty when none; callSpellPanel compares against
    /// it to toggle, and closeSpellPanel resets it.
    /// </summary>
    private string OpenedSpellPanel = string.Empty;

    // Pannel ads sprites  
    public AdsSprite[] adsSprites;

    //Monsters left
    public int DisplayableCage = 0;
    /// <summary>
    /// Refreshed as a side effect each time the CagesLeft or MonstersLeft getter runs.
    /// </summary>
    public int DisplayableMonster = 0;
    public GameObject MonsterIcon;
    /// <summary>
    /// Indexed by (int)EnumBBType and filled only for monster types present at Start.
    /// BBMonsterKilled can rely on its slot existing, because the killed monster's type was counted
    /// when the icons were built.
    /// </summary>
    private GameObject[] MonsterIconList = new GameObject[5];
    public RectTransform BBPanel;
    public RectTransform MonsterPanel;

    public Text LvDisplay;
    public Text LvDisplayWin;
    public Text DisplayCoinsReward;
    public Text confirmRetry;
    public Button[] btnsSpellCallers;
    public Button[] btnLockedEndGame;


    private static GameManager instance = null;


    public static GameManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Keeps the first GameManager as the singleton. A later duplicate destroys both its component
    /// and its GameObject, so Instance stays on the first one. Instance is null until some Awake
    /// has run.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            Debug.Log("Destroy");
            return;
        }
        else
        {
            instance = this;
        }
    }

    /// <summary>
    /// Set by youWin or youLose. Once true, checkEndOfGame does nothing more, so the game can end
    /// only once per scene.
    /// </summary>
    private bool isEndOfGame = false;
    private MainGameCamera cam;
    public UIServerNix UIServ;
    /// <summary>
    /// Starts as an empty delegate so clickQuitWinPanel can invoke it without a null check.
    /// runSound adds handlers to it, and launchWinPanel clears them at the start of each win.
    /// </summary>
    public event Action onCloseWinPanel = delegate { };
    /// <summary>
    /// Static caches filled lazily by the sceneLoader and startClick getters. Unity's overloaded
    /// null check treats a destroyed object as null, so after a scene change the getter searches
    /// again.
    /// </summary>
    private static SceneLoader _sceneLoader;
    private static StartClick _startClick;

    /// <summary>
    /// Recounts live cages on every access, so each read walks the whole list. Example: 3 cages
    /// with one killed returns 2 and also stores 2 in DisplayableCage.
    /// </summary>
    public int CagesLeft
    {
        get
        {
            int sum = 0;
            foreach (BBinScene bb in CageList)
            {
                if (bb.isAlive)
                {
                    ++sum;
                }
            }
            DisplayableCage = sum;
            return sum;
        }
    }

    public int MonstersLeft
    {
        get
        {
            int sum = 0;
            foreach (BBinScene bb in MonsterList)
            {
                if (bb.isAlive)
                {
                    ++sum;
                }
            }
            DisplayableMonster = sum;

            return sum;
        }
    }

    /// <summary>
    /// True only when timeScale is exactly 0. The 0.001 step used by resetTimeScale therefore reads
    /// as not paused.
    /// </summary>
    public bool isPause
    {
        get
        {
            if (Time.timeScale == 0.0f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Counts wins since the last rating prompt. launchWinPanel shows the prompt once the count
    /// reaches 10, then resets it to 0.
    /// </summary>
    public PlayerPreference Ask4RateCpt;

    //shop from, check to know
    //que le background change
    public bool shopFromIG = false;
    /// <summary>
    /// Origin flags for the shop page. showShop sets the one matching the page it was opened from,
    /// and callReturn uses it to go back there, clearing all four.
    /// </summary>
    public bool shopFromPause = false;
    public bool shopFromGJ = false;
    public bool shopFromGO = false;

    /// <summary>
    /// Looked up with FindObjectOfType only when the cache is empty, so repeated calls stay cheap
    /// while the loader lives.
    /// </summary>
    public static SceneLoader sceneLoader
    {
        get
        {
            if (_sceneLoader == null)
            {
                _sceneLoader = FindObjectOfType<SceneLoader>();
            }
            return _sceneLoader;
        }
    }

    public static StartClick startClick
    {
        get
        {
            if (_startClick == null)
            {
                _startClick = FindObjectOfType<StartClick>();
            }
            return _startClick;
        }
    }

    //square sound (physics material & triangle)
    public RefAudioClip square1;
    public RefAudioClip square2;
    public RefAudioClip square3;
    public RefAudioClip square4;
    public RefAudioClip square5;
    public RefAudioClip square6;
    public RefAudioClip square7;
    public PhysicMaterial bounceMat;

    //rectangle sound (Glass)
    public Material redGlassMat;
    public Material yellowGlassMat;
    public Material blueGlassMat;
    public GameObject cubeGlassObj;
    public GameObject rectangleGlassObj;
    public GameObject tri111GlassObj;
    public GameObject tri221GlassObj;
    public GameObject tri222GlassObj;
    public GameObject barilGlassObj;

    // Use this for initialization
    public void Start()
    {
        // A negative lvToLoad means no level was chosen, so level 0 is loaded and recorded. Only
        // this line checks LevelsManagerPrefab.Instance for null; the rest of Start uses it
        // directly.
        if (LevelsManagerPrefab.Instance != null && LevelsManagerPrefab.Instance.lvToLoad < 0)
        {
            LevelsManagerPrefab.Instance.loadALevel(0);
            LevelsManagerPrefab.Instance.lvToLoad = 0;
            Debug.Log("Load default level");
        }

        //Get soundClick component
        sfxClick = GameObject.Find("SoundClick").GetComponent<StartClick>();

        BBGreenInCage[] CageArray = FindObjectsOfType<BBGreenInCage>();

        // Each cage is keyed by its GetInstanceID, so BBCageKilled must be called with that same
        // instance id to match an entry.
        foreach (BBGreenInCage bb in FindObjectsOfType<BBGreenInCage>())
        {
            CageList.Add(new BBinScene(bb.GetInstanceID(), EnumBBType.Cage));
        }

        BBMonster[] MonsterArray = FindObjectsOfType<BBMonster>();
        // A monster's type comes from its GameObject name through getTypeByName. A name that
        // matches no keyword is typed as Cage and therefore gets no icon.
        foreach (BBMonster bb in FindObjectsOfType<BBMonster>())
        {
            MonsterList.Add(new BBinScene(bb.GetInstanceID(), getTypeByName(bb.name)));
        }

        int index = 0;
        // Walks enum values in declaration order, so icons are added to MonsterPanel in the order
        // Cube, Rectangle, Triangle, Baril. Example: 2 cubes and 1 baril give two icons labelled
        // "x2" and "x1".
        foreach (EnumBBType e in Enum.GetValues(typeof(EnumBBType)))
        {
            if (e != EnumBBType.Cage && getNbOfMonsterType(e) > 0)
            {

                GameObject go = Instantiate(MonsterIcon);
                go.GetComponentInChildren<Image>().sprite = SpriteEntity[(int)e];
                go.GetComponentInChildren<Text>().text = "x" + getNbOfMonsterType(e);

                // SetParent keeps world position by default, which can change the icon's local
                // scale, so the scale is forced back to 1 afterwards.
                go.transform.SetParent(MonsterPanel);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                MonsterIconList[(int)e] = go;
                ++index;
            }
        }

        Rect r = MonsterPanel.GetComponent<RectTransform>().rect;

        DisplayableCage = CagesLeft;
        DisplayableMonster = MonstersLeft;

        // Add 1 on level UI because choose level script is name by 0 - 253
        if (LevelsManagerPrefab.Instance.isTuto)
        {
            int nbTuto = getNumTuto();
            LvDisplay.text = TextManager.translate["res_tutorial"] + ": " + nbTuto;
        }
        else
        {
            // lvToLoad is zero-based, so 1 is added for display and the "%1s" placeholder becomes
            // ": N". Example: lvToLoad 4 shows ": 5".
            LvDisplay.text = TextManager.translate["res_level"].Replace("%1s", ": " + (LevelsManagerPrefab.Instance.lvToLoad + 1));
            LvDisplayWin.text = TextManager.translate["res_level"].Replace("%1s", ": " + (LevelsManagerPrefab.Instance.lvToLoad + 1));
        }

        // D4 pads the one-based level number, so level 5 is tracked as "0005".
        PluginScript.Instance.track("InGame/StartLevel/" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4"));
    }

    /// <summary>
    /// Maps the current level's nbTuto through a fixed table to the tutorial number shown to the
    /// player; for example, nbTuto 1 gives 4. Any id outside 1 to 8 logs an error and returns 0.
    /// </summary>
    private int getNumTuto()
    {
        switch (LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto)
        {
            case 1:
                return 4;
            case 2:
                return 7;
            case 3:
                return 6;
            case 4:
                return 1;
            case 5:
                return 2;
            case 6:
                return 3;
            case 7:
                return 5;
            case 8:
                return 8;
            default:
                Debug.LogError("Wrong tuto ID !");
                return 0;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Searches for the camera each frame until one is found; tapOnUI does nothing while cam is
        // null.
        if (cam == null)
        {
            cam = FindObjectOfType<MainGameCamera>();
        }

        isPressingReturnBtn();

    }


    /// <summary>
    /// The values double as indexes into SpriteEntity and MonsterIconList, so changing their order
    /// changes which sprite and icon slot each type uses.
    /// </summary>
    private enum EnumBBType { Cage, Cube, Rectangle, Triangle, Baril }

    /// <summary>
    /// A value type, so an entry inside a List cannot be changed in place. The kill handlers
    /// replace the whole element, using the copying constructor with alive set to false.
    /// </summary>
    private struct BBinScene
    {
        public bool isAlive;
        public int ID;
        public EnumBBType type;

        public BBinScene(int id, EnumBBType t = EnumBBType.Cage)
        {
            isAlive = true;
            ID = id;
            type = t;
        }

        public BBinScene(BBinScene other, bool alive)
        {
            isAlive = alive;
            ID = other.ID;
            type = other.type;
        }
    }

    /// <summary>
    /// Set to true by checkEndOfGame once no cage is moving fast, which stops LateUpdate polling;
    /// it stays false while any cage still moves.
    /// </summary>
    private bool hasChecked = false;
    /// <summary>
    /// Polls the end-of-game check every frame until it settles. cageMove's result is discarded
    /// here, because checkEndOfGame calls cageMove again itself.
    /// </summary>
    void LateUpdate()
    {
        if (hasChecked)
        {
            return;
        }
        cageMove();
        checkEndOfGame();
    }

    /// <summary>
    /// Returns true as soon as any BBCage's rigidbody moves faster than 5 units per second, and
    /// false when there are no cages at all. Each BBCage needs a Rigidbody, because its velocity is
    /// read without a check.
    /// </summary>
    private bool cageMove()
    {

        BBCage[] cageArray = FindObjectsOfType<BBCage>();
        if (cageArray.Length == 0)
        {
            return false;
        }

        foreach (BBCage bb in cageArray)
        {
            if (bb.GetComponent<Rigidbody>().velocity.magnitude > 5)
            {
                return true;
            }
        }

        return false;
    }

    public void tapOnUI()
    {
        if (cam != null)
        {
            cam.isTapingOnUI = true;
        }
    }


    /// <summary>
    /// Ignored while a panel animates or the end-game transition is running. Asking for "Pause"
    /// also stops time and tracks the event before the page is shown.
    /// </summary>
    public void callAPanel(string page)
    {
        if (checkPanelAnimating())
            return;

        if (isEndOfGame)
        {
            if (endGameAnim)
            { return; }
        }

        if (page == "Pause")
        {
            activePause();

            PluginScript.Instance.track("InGame/" + page);
        }

        UIServ.ShowPage(page);
    }

    /// <summary>
    /// 0 while the tutorial panel's first image is shown; TutoPannelBtnNext hides that image on the
    /// first press and shows GameUI on later presses.
    /// </summary>
    private int TutoPannelState = 0;


    private void isPressingReturnBtn()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            callReturn();
        }
    }

    /// <summary>
    /// Time stops before closeSpellPanel runs, so the bonus pages are not hidden through
    /// HidePageOver there; only the button scales and OpenedSpellPanel are reset.
    /// </summary>
    public void activePause()
    {
        Time.timeScale = 0.0f;
        closeSpellPanel();
    }

    public void unactivePause()
    {
        StartCoroutine(resetTimeScale());
    }

    /// <summary>
    /// Holds a near-zero time scale and resumes full speed on the next frame, since a zero-second
    /// wait yields for one frame; isPause already reads false during that frame.
    /// </summary>
    private IEnumerator resetTimeScale()
    {
        Time.timeScale = 0.001f;
        yield return new WaitForSeconds(0f);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Restores full speed at once, without the one-frame step used by unactivePause.
    /// </summary>
    public void unactivePauseNow()
    {
        Time.timeScale = 1f;
    }


    /// <summary>
    /// Scans every CPanelNix under UIServ, inactive ones included. A panel's own GEAnim is checked
    /// first, otherwise the GEAnim on its child "Panel"; a panel without its own GEAnim must have
    /// that child, because the lookup result is used directly. A pending isWaitingForEvent also
    /// counts as animating.
    /// </summary>
    public bool checkPanelAnimating()
    {

        foreach (CPanelNix panel in UIServ.GetComponentsInChildren<CPanelNix>(true))
        {
            if (panel.GetComponent<GEAnim>() && panel.isActiveAndEnabled)
            {
                if (panel.GetComponent<GEAnim>().IsAnimating())
                {
                    Debug.Log("l'animation de " + panel.name + " n'est pas terminée");
                    return true;
                }
            }
            else if (!panel.GetComponent<GEAnim>() &&
                panel.transform.FindChild("Panel").GetComponent<GEAnim>() &&
                panel.isActiveAndEnabled &&
                panel.transform.FindChild("Panel").GetComponent<GEAnim>().IsAnimating())
            {
                Debug.Log("l'animation de " + panel.name + " n'est pas terminée");
                return true;
            }
        }
        if (isWaitingForEvent)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// While true, checkPanelAnimating reports busy, so every panel change is refused;
    /// check_buttonState clears it after a delay.
    /// </summary>
    public bool isWaitingForEvent;


    /// <summary>
    /// Handles the back action, including Escape, by dispatching on the current page. The order of
    /// the checks matters: a shop popup is closed first, and on the Shop page with a popup flag set
    /// it returns even when none of the three popups is active.
    /// </summary>
    public void callReturn()
    {
        if (checkPanelAnimating())
            return;

        if (isEndOfGame)
        {
            if (endGameAnim)
            { return; }
        }

        if (UIServ._currentPage == "Shop" && ShopManager.Instance.AnPopupIsOpen)
        {
            if (UIServ.transform.FindChild("PopupConfirmPurchase").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("ConfirmPurchase");
                ShopManager.Instance.AnPopupIsOpen = false;
            }
            else if (UIServ.transform.FindChild("PopupNeedMoney").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("NeedMoney");
                ShopManager.Instance.AnPopupIsOpen = false;
            }
            else if (UIServ.transform.FindChild("PopupNoVieoAvaible").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("NoVieoAvaible");
                ShopManager.Instance.AnPopupIsOpen = false;
            }
            return;
        }
        else if (UIServ._currentPage == "GameUI")
        {
            activePause();
            callAPanel("Pause");
            sfxClick.isClick();
            return;
        }

        else if (UIServ._currentPage == "Pause" || (UIServ._currentPage == "Shop" && shopFromIG))
        {
            // All four origin flags are cleared so the next shop visit starts with no stale
            // origin.
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            unactivePause();
            callAPanel("GameUI");
            sfxClick.isBack();
            return;
        }
        else if (UIServ._currentPage == "Shop" && shopFromPause)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            callAPanel("Pause");
            sfxClick.isBack();
            return;
        }
        else if (UIServ._currentPage == "Shop" && shopFromGJ)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            // Returning to WinPanel from the shop shows the star overlays again from the current
            // cage count; for example, 2 live cages show Star1 and Star2.
            callAPanel("WinPanel");
            if (CagesLeft > 0)
                UIServ.ShowPageOver("Star1");
            if (CagesLeft > 1)
                UIServ.ShowPageOver("Star2");
            if (CagesLeft > 2)
                UIServ.ShowPageOver("Star3");
            sfxClick.isBack();
            return;
        }
        else if (UIServ._currentPage == "Shop" && shopFromGO)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            callAPanel("LosePanel");
            sfxClick.isBack();
            return;
        }
        else if (UIServ._currentPage == "Shop" && !shopFromPause && !shopFromIG && !shopFromGJ && !shopFromGO)
        {
            unactivePause();
            callAPanel("GameUI");
            sfxClick.isBack();
            return;
        }
        else if (UIServ._currentPage == "WinPanel")
        {
            // While the rating prompt is open, Back counts as No, reading the never-ask toggle
            // under the prompt's first child, and stays on WinPanel.
            if (UIServ.transform.FindChild("Ask4Rate") &&
                UIServ.transform.FindChild("Ask4Rate").gameObject.activeSelf)
            {
                Toggle tToggle = UIServ.transform.FindChild("Ask4Rate").GetChild(0).FindChild("Toggle").GetComponent<Toggle>();
                Ask4RateNo(tToggle);
            }
            else
            {
                nextLevel();
                startClick.isClick();
                return;
            }
        }
        else if (UIServ._currentPage == "LosePanel")
        {
            // On the lose panel, Back retries the level.
            retryLevel();
            startClick.isClick();
            return;
        }
        else if (UIServ._currentPage == "SkipIntro")
        {
            sfxClick.isClick();
            SkipIntro();
            return;
        }
        else if (UIServ._currentPage == "TutoPannel")
        {
            sfxClick.isClick();
            TutoPannelBtnNext();
            return;
        }
        else if (UIServ._currentPage == "ConfirmRetry")
        {
            unactivePause();
            callAPanel("GameUI");
            sfxClick.isBack();
            return;
        }
    }


    /// <summary>
    /// Records where the shop was opened from, for callReturn and for analytics. The WinPanel
    /// branch uses lvToLoad without adding 1 because launchWinPanel has already advanced it for
    /// normal levels; for example, winning index 4 leaves lvToLoad 5, giving "Level0005".
    /// </summary>
    public void showShop()
    {
        if (checkPanelAnimating())
            return;

        if (UIServ._currentPage == "Pause")
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/Pause/Shop");
            shopFromPause = true;
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/Pause/";
        }
        if (UIServ._currentPage == "WinPanel")
        {
            PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Shop");
            shopFromGJ = true;
            ShopManager.Instance.from = "InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/";
        }
        if (UIServ._currentPage == "LosePanel")
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver/Shop");
            shopFromGO = true;
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver/";
        }
        Debug.Log("show shop : fromIG = " + shopFromIG + " | fromPause = " + shopFromPause + " | fromGJ = " + shopFromGJ + " | fromGO = " + shopFromGO);

        callAPanel("Shop");
        // For the in-game origin, the tracking path names the missed spell and the game is paused
        // after the shop page is requested.
        if (shopFromIG)
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/NoMore" + SpellBook.Instance.missedSpell + "/Shop");
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/NoMore" + SpellBook.Instance.missedSpell + "/";
            activePause();
        }
    }


    /// <summary>
    /// Acts as a toggle. Asking again for the open panel closes it; asking for another panel closes
    /// the current one, shows the new one and enlarges its button. BonusMeteors, BonusBB and
    /// BonusCataclysm map to buttons 0, 1 and 2, so btnsSpellCallers needs at least three entries.
    /// </summary>
    public void callSpellPanel(string panel)
    {
        if (OpenedSpellPanel != panel)
        {
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(clic, 0f);
            }

            closeSpellPanel();
            UIServ.ShowPageOver(panel);
            switch (panel)
            {
                case "BonusMeteors":
                    btnsSpellCallers[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case "BonusBB":
                    btnsSpellCallers[1].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case "BonusCataclysm":
                    btnsSpellCallers[2].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                default:
                    break;
            }
            OpenedSpellPanel = panel;
        }
        else
        {
            closeSpellPanel();
        }
    }

    /// <summary>
    /// Does nothing when no spell panel is open. Pages are hidden only while time runs, but all
    /// three button scales are reset in every case.
    /// </summary>
    public void closeSpellPanel()
    {
        if (OpenedSpellPanel != string.Empty)
        {
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(back, 0f);
            }

            if (Time.timeScale > 0.0f)
            {
                UIServ.HidePageOver("BonusMeteors");
                UIServ.HidePageOver("BonusBB");
                UIServ.HidePageOver("BonusCataclysm");
            }
            btnsSpellCallers[0].transform.localScale = new Vector3(1f, 1f, 1f);
            btnsSpellCallers[1].transform.localScale = new Vector3(1f, 1f, 1f);
            btnsSpellCallers[2].transform.localScale = new Vector3(1f, 1f, 1f);
            OpenedSpellPanel = string.Empty;
        }
    }


    public void SkipIntro()
    {
        Camera.main.GetComponent<MainGameCamera>().skipIntro();
    }

    /// <summary>
    /// With sound on, the store call is passed to PlayMulti as its callback; with sound off it runs
    /// directly. The games achievement is incremented either way.
    /// </summary>
    public void callMoreGames()
    {
        if (BBPlayerPref.Instance.Sound.val)
        {
		    SoundEventManager.I.PlayMulti(clic, moreGames_CB, 0f);
        }
        else
        {
            moreGames_CB();
        }

        BBAchievments.Instance.games.val++;
    }

    private void moreGames_CB()
    {
        PluginUtils.shared.OnOtherGames("InGame/Pause/OtherGames");
    }

    /// <summary>
    /// Press one hides the first tutorial image, and any later press returns to GameUI.
    /// </summary>
    public void TutoPannelBtnNext()
    {
        if (TutoPannelState == 0)
        {
            GameObject.Find("TutoPannel").transform.FindChild("Img1").gameObject.SetActive(false);
            ++TutoPannelState;
        }
        else
        {
            UIServ.ShowPage("GameUI");
        }
    }

    /// <summary>
    /// The never-ask toggle is stored in ask4Rate_never, which launchWinPanel checks before showing
    /// the prompt again.
    /// </summary>
    public void Ask4RateYes(Toggle never_ask)
    {
        PluginScript.Instance.track("InGame/GoodJob/Ask4Rate/ClickYes");

        if (BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.PlayMulti(clic, PluginUtils.shared.Ask4RateYes, 0f);
        }
        else
        {
            PluginUtils.shared.Ask4RateYes();
        }

        PluginUtils.shared.ask4Rate_never.val = never_ask.isOn;
        UIServ.HidePageOver("Ask4Rate");
    }

    public void Ask4RateNo(Toggle never_ask)
    {
        sfxClick.isBack();

        PluginScript.Instance.track("InGame/GoodJob/Ask4Rate/ClickNo");

        PluginUtils.shared.Ask4RateNo();
        PluginUtils.shared.ask4Rate_never.val = never_ask.isOn;
        UIServ.HidePageOver("Ask4Rate");
    }
    /// <summary>
    /// When the app is suspended during active play on GameUI, the game is paused. On resume, a
    /// pending isWaitingForEvent gets the delayed clear started.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (canPlay && UIServ._currentPage == "GameUI")
            {
                callAPanel("Pause");
                activePause();
            }
        }
        else
        {
            if (isWaitingForEvent)
            {
                call_checkButtonState();
            }
        }
    }

    /// <summary>
    /// Linear search by instance id that stops at the first match. An unknown id changes nothing
    /// but still runs the end check. When the last live monster of a type dies, the Cross under
    /// that icon's Image is shown.
    /// </summary>
    public void BBMonsterKilled(int ID)
    {
        bool found = false;
        for (int i = 0; i < MonsterList.Count && found == false; ++i)
        {
            if (MonsterList[i].ID == ID)
            {
                found = true;
                MonsterList[i] = new BBinScene(MonsterList[i], false);
                MonsterIconList[(int)MonsterList[i].type].GetComponentInChildren<Text>().text = "x" + getNbOfMonsterType(MonsterList[i].type);
                if (getNbOfMonsterType(MonsterList[i].type) < 1)
                {
                    MonsterIconList[(int)MonsterList[i].type].transform.FindChild("Image").FindChild("Cross").gameObject.SetActive(true);
                }
            }
        }
        checkEndOfGame();
    }

    /// <summary>
    /// The icon index is the cage's position in CageList. A cage at an index beyond CageIconList is
    /// still marked dead but gets no icon; for example, with 3 icons, the cage at index 3 shows
    /// none.
    /// </summary>
    public void BBCageKilled(int ID)
    {
        bool found = false;
        for (int i = 0; i < CageList.Count && found == false; ++i)
        {
            if (CageList[i].ID == ID)
            {
                found = true;
                CageList[i] = new BBinScene(CageList[i], false);
                if (i >= CageIconList.Length)
                    break;
                CageIconList[i].SetActive(true);

            }
        }
        checkEndOfGame();
    }

    /// <summary>
    /// While any cage moves fast, hasChecked stays false so LateUpdate keeps polling. A win needs
    /// no live monster, no fast cage and at least one live cage. A loss needs only zero live cages,
    /// whether cages still move or not. Because a win requires a live cage, both outcomes cannot
    /// happen in one call.
    /// </summary>
    private void checkEndOfGame()
    {
        if (!isEndOfGame)
        {
            if (cageMove())
            {
                hasChecked = false;
            }
            else if (!cageMove())
            {
                hasChecked = true;
            }

            int cagesLeft = CagesLeft;

            if ((MonstersLeft <= 0) && (cageMove() == false) && (cagesLeft > 0))
            {
                youWin();
                Disable_InGameButtons();
                if (NbBonusUsed == 0)
                {
                    BBAchievments.Instance.winner.val++;
                }
            }
            if (cagesLeft <= 0)
            {
                youLose();
                Disable_InGameButtons();
                if (NbMonsterKilled == 0)
                {
                    BBAchievments.Instance.looser.val++;
                }
            }
        }
    }

    /// <summary>
    /// True from the end of the game until the win or lose panel appears; callAPanel and callReturn
    /// ignore input during that time.
    /// </summary>
    private bool endGameAnim = false;
    private void Disable_InGameButtons()
    {
        endGameAnim = true;


        foreach (Button b in btnLockedEndGame)
        {
            b.interactable = false;
        }
    }


    /// <summary>
    /// Opens every BBCage in the scene, then hands off to launchWinPanel for the delayed results.
    /// </summary>
    public void youWin()
    {
        isEndOfGame = true;
        canPlay = false;

        BBCage[] cageArray = FindObjectsOfType<BBCage>();
        if (BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.Play(boxopen, 0f);
        }
        foreach (BBCage bb in cageArray)
        {
            bb.ExploseMyPrison();
        }

        StartCoroutine(launchWinPanel());
    }

    /// <summary>
    /// Together with checkEndOfGame this covers the loser achievement for both 0 and 1 monsters
    /// killed.
    /// </summary>
    public void youLose()
    {
        if (NbMonsterKilled == 1)
        {
            BBAchievments.Instance.looser.val++;
        }
        isEndOfGame = true;
        canPlay = false;
        StartCoroutine(launchLosePanel());
    }

    /// <summary>
    /// Plays the config returned by dup() after the given delay, and registers a handler that sets
    /// that config's volume to 0 when the win panel is closed.
    /// </summary>
    private void runSound(RefAudioClip star, float delay)
    {
        AudioClipConfig cfg = SoundEventManager.I.findcfg(star).dup();
        SoundEventManager.I.Play(cfg, delay);

        onCloseWinPanel += delegate
        {
            cfg.globalMulVolume = 0f;
        };
    }
    public void clickQuitWinPanel()
    {
        onCloseWinPanel();
    }

    /// <summary>
    /// Waits 4 seconds of scaled time, or none in tutorials, then counts cages again. If no cage
    /// survived the wait, it switches to the lose panel instead.
    /// </summary>
    private IEnumerator launchWinPanel()
    {
        onCloseWinPanel = delegate { };

        if (LevelsManagerPrefab.Instance.isTuto)
        {
            yield return new WaitForSeconds(0f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }

        if (CagesLeft > 0)
        {
            UIServ.ShowPage("WinPanel");
            endGameAnim = false;

            #region Achievment
            // These indexes are the last level of each block of 20; for example, index 19 is level
            // 20.
            switch (LevelsManagerPrefab.Instance.lvToLoad)
            {
                case 19: BBAchievments.Instance.world1.val++; break;
                case 39: BBAchievments.Instance.world2.val++; break;
                case 59: BBAchievments.Instance.world3.val++; break;
                case 79: BBAchievments.Instance.world4.val++; break;
                case 99: BBAchievments.Instance.world5.val++; break;
                case 119: BBAchievments.Instance.world6.val++; break;
                case 139: BBAchievments.Instance.world7.val++; break;
                case 159: BBAchievments.Instance.world8.val++; break;
                case 179: BBAchievments.Instance.world9.val++; break;
                case 199: BBAchievments.Instance.world10.val++; break;
            }
            #endregion



            // Each win that does not show the prompt adds one, so the prompt appears on the win
            // after ten wins without a prompt.
            if (Ask4RateCpt.val >= 10 && !PluginUtils.shared.ask4Rate_never.val && !LevelsManagerPrefab.Instance.isTuto)
            {
                PluginScript.Instance.track("InGame/GoodJob/Ask4Rate");
                UIServ.ShowPageOver("Ask4Rate");
                Ask4RateCpt.val = 0;
            }
            else
            {
                ++Ask4RateCpt.val;
            }

            Camera.main.GetComponent<MainGameCamera>().UpdateState = 3f;
            // Skipped on the last level, so LevelList[Lv + 1] always exists. The stored star count
            // only ever rises, and the next level is unlocked only on an improvement; for example,
            // a previous best of 1 and a win with 3 stores 3.
            if (LevelsManagerPrefab.Instance.lvToLoad + 1 != LevelsManagerPrefab.Instance.LevelList.Count)
            {
                int Lv = LevelsManagerPrefab.Instance.lvToLoad;
                if (CagesLeft > BBPlayerPref.Instance.starPerLevel[Lv] && !LevelsManagerPrefab.Instance.isTuto)
                {
                    LevelsManagerPrefab.Instance.LevelList[Lv].nbStar = CagesLeft;
                    BBPlayerPref.Instance.starPerLevel[Lv] = CagesLeft;
                    LevelsManagerPrefab.Instance.LevelList[Lv + 1].isLocked = false;
                }
            }
            if (!LevelsManagerPrefab.Instance.isTuto)
            {
                // Moves to the next level so nextLevel loads it; retryLevelAfterWin undoes this
                // step.
                ++LevelsManagerPrefab.Instance.lvToLoad;

                // Each surviving cage is worth 100 coins, so 3 cages give 300.
                BBPlayerPref.Instance.Coins.val += CagesLeft * 100;
                BBPlayerPref.Instance.MaxCoins.val += CagesLeft * 100;
                StartCoroutine(CoinsRewardAnim(0, CagesLeft * 100));

                if (CagesLeft > 0)
                {
                    if (BBPlayerPref.Instance.Sound.val)
                    {
                        runSound(star1, 1f);
                    }
                    UIServ.ShowPageOver("Star1");
                    BBAchievments.Instance.bbsaved.val += 1;
                }
                // With exactly 2 cages the second chime is the star3 clip, played with Play and
                // not muted on close. With 3 cages, star2 and then star3 both go through runSound.
                if (CagesLeft > 1)
                {
                    if (CagesLeft > 2)
                    {
                        if (BBPlayerPref.Instance.Sound.val)
                        {
                            runSound(star2, 1.6f);
                        }
                    }
                    else
                    {
                        if (BBPlayerPref.Instance.Sound.val)
                        {
                            SoundEventManager.I.Play(star3, 1.6f);
                        }
                    }
                    UIServ.ShowPageOver("Star2");
                    BBAchievments.Instance.bbsaved.val += 1;
                }
                if (CagesLeft > 2)
                {
                    if (BBPlayerPref.Instance.Sound.val)
                    {
                        runSound(star3, 2f);
                    }
                    UIServ.ShowPageOver("Star3");
                    BBAchievments.Instance.star.val++;
                    BBAchievments.Instance.bbsaved.val += 1;
                }

                // lvToLoad was already advanced, so this path carries the one-based number of the
                // level just won.
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/" + CagesLeft + "stars");
            }
            else
            {
                // Marks this tutorial as done and gives 3 uses of the tested bonus, but only while
                // its counter is still at the default value.
                int idTuto = LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto;
                int nbTuto = getNumTuto();

                PluginScript.Instance.track("InGame/Tutorial" + nbTuto.ToString("D2") + "/GoodJob");

                BBPlayerPref.Instance.LevelTutoLocker[idTuto] = true;
                if (BBPlayerPref.Instance.bonusCpt[(int)TutoManager.Instance.BonusToTest] == BBPlayerPref.Instance.bonusCpt.defaultValue)
                    BBPlayerPref.Instance.bonusCpt[(int)TutoManager.Instance.BonusToTest] += 3; // passe spell pour test
            }
        }
        else
        {
            StartCoroutine(launchLosePanel());
        }
    }

    /// <summary>
    /// Waits one second of scaled time, starts the game-over music loop and shows LosePanel.
    /// </summary>
    private IEnumerator launchLosePanel()
    {
        yield return new WaitForSeconds(1f);
        if (BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.PlayLoop(musicGameOver, 0f, 0f);
        }

        UIServ.ShowPage("LosePanel");
        endGameAnim = false;

        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver");
        Camera.main.GetComponent<MainGameCamera>().UpdateState = 3f;
    }

    /// <summary>
    /// Restarts itself in steps of 10, waiting 0.5 s before the first value and 0.05 s between the
    /// others, until the shown value reaches max. Example: max 300 shows 0, 10, and so on up to
    /// 300.
    /// </summary>
    private IEnumerator CoinsRewardAnim(int coins, int max)
    {
        if (coins == 0)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.05f);
        }
        DisplayCoinsReward.text = "+ " + coins;

        if (coins < max)
        {
            StartCoroutine(CoinsRewardAnim(coins + 10, max));
        }
    }

    /// <summary>
    /// lvToLoad already points at the next level here. It is played only if it is among the first
    /// 20 levels or everything is unlocked, and only if it exists in the list; otherwise the level
    /// selector opens. Example: after winning level 20, lvToLoad is 20, 21 exceeds 20, so the
    /// selector opens unless all levels are unlocked.
    /// </summary>
    public void nextLevel()
    {
        if ((LevelsManagerPrefab.Instance.lvToLoad + 1 <= 20 || BBPlayerPref.Instance.allLevelsUnlock.val) && LevelsManagerPrefab.Instance.lvToLoad + 1 <= LevelsManagerPrefab.Instance.LevelList.Count)
        {
            sceneLoader.letsLoadScene("SceneGame");
        }
        else
        {
            if (LevelsManagerPrefab.Instance.lvToLoad + 1 <= LevelsManagerPrefab.Instance.LevelList.Count)
            {
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next/LockedByVideo");
            }
            else
            {
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next/IsLastLevel");
            }
            sceneLoader.letsLoadScene("LevelSelector 1");
        }
    }

    /// <summary>
    /// Pauses first, then opens the confirmation panel.
    /// </summary>
    public void showConfirmRetry()
    {
        activePause();
        string niveau = TextManager.translate["res_level"].Replace(" %1s", string.Empty).ToLower();

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneTuto")
        {
            niveau = TextManager.translate["res_tutorial"].ToLower();
        }

        callAPanel("ConfirmRetry");
        sfxClick.isClick();
    }

    /// <summary>
    /// Stops the game-over loop if it is playing, then reloads through the Loading scene with the
    /// game scene requested.
    /// </summary>
    public void retryLevel()
    {
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;

        string add = string.Empty;
        if (UIServ._currentPage == "LosePanel")
        {
            add = "/GameOver";
            if (SoundEventManager.I.findcfg(musicGameOver).isPlaying)
                SoundEventManager.I.StopLoopNow(musicGameOver);
        }

        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + add + "/Retry");

        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Steps lvToLoad back to the level just won before reloading, undoing the advance made by
    /// launchWinPanel.
    /// </summary>
    public void retryLevelAfterWin()
    {
        --LevelsManagerPrefab.Instance.lvToLoad;
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;

        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GoodJob/Retry");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so it is reset to 1 before loading to
    /// keep the tutorial from starting paused.
    /// </summary>
    public void retryThisTutoLevel()
    {
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;

        string add = string.Empty;
        if (UIServ._currentPage == "WinPanel")
        {
            add = "/GoodJob";
        }

        if (Time.timeScale != 1f)
        {
            Time.timeScale = 1f;
        }

        PluginScript.Instance.track("InGame/Tutorial" + LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto.ToString("D2") + add + "/Retry");

        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Tests substrings in a fixed order, and the first match wins; for example, "CubeRectangle"
    /// becomes Cube. A name with no keyword falls back to Cage.
    /// </summary>
    private EnumBBType getTypeByName(string name)
    {
        if (name.Contains("Cube"))
        {
            return EnumBBType.Cube;
        }
        else if (name.Contains("Rectangle"))
        {
            return EnumBBType.Rectangle;
        }
        else if (name.Contains("Triangle"))
        {
            return EnumBBType.Triangle;
        }
        else if (name.Contains("Baril"))
        {
            return EnumBBType.Baril;
        }
        else
        {
            return EnumBBType.Cage;
        }
    }

    /// <summary>
    /// Counts only live entries of the given type; a type with none present returns 0.
    /// </summary>
    private int getNbOfMonsterType(EnumBBType type)
    {
        int count = 0;
        foreach (BBinScene b in MonsterList)
        {
            if (b.isAlive && b.type == type)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Started by name so stop_checkButtonState can stop it by the same name; it uses a 0.5 second
    /// delay.
    /// </summary>
    public void call_checkButtonState(){
        StartCoroutine("check_buttonState", 0.5f);
    }
    public void stop_checkButtonState(){
        StopCoroutine("check_buttonState");
    }

    /// <summary>
    /// Uses a scaled wait while time runs and a real-time wait while paused, so the delay still
    /// ends at time scale 0, then clears isWaitingForEvent.
    /// </summary>
    IEnumerator check_buttonState(float delay){
        if(Time.timeScale != 0f){
            yield return new WaitForSeconds(delay);
        }else{
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
        }

        if(isWaitingForEvent){
            isWaitingForEvent = false;
        }
    }
}
