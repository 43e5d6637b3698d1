/*
 * Builds and runs the level-selection map. Start finds the first level with no stars, lays out
 * twelve pooled world backgrounds edge to edge under the scroll view's content, and jumps the
 * content to the world that holds that level. Update then runs an intro phase with scrolling off:
 * it zooms the content in z and nudges it until the current world's second marker is on screen.
 * After that it hands control to the scroll view and only stops the outermost markers from leaving
 * the screen edges. LateUpdate shows or hides parts of each world by screen x, reading the state
 * that loadtMapStart sets up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectorManager : MonoBehaviour
{
    /// <summary>
    /// 1-based number of the first level with zero stars, set in Start; every current-world index
    /// here is derived from it as ((StartLv - 1) / LvPerWorld) + 1.
    /// </summary>
    public int StartLv = 1;
    /// <summary>
    /// Levels per world: StartLv 1 to 20 gives world 1 and 21 to 40 gives world 2, so map[0] is
    /// never picked as the current world.
    /// </summary>
    private const int LvPerWorld = 20;
    public enum enumLevelSelectorWorldType
    {
        None,
        EmptyBegin,
        WesternTown,
        WesternCenter,
        WesternIronway,
        Garden,
        WesternDesert,
        Desert,
        River,
        IndianForest,
        IndianVillage,
        IndianTown,
        EmptyEnd

    };
    public GameObject haloForNextLv;
    /// <summary>
    /// Singleton reference set by the first Awake; any later copy destroys itself.
    /// </summary>
    static private LevelSelectorManager instance = null;
    static public LevelSelectorManager Instance
    {
        get
        {
            return instance;
        }
    }
    public RectTransform content;
    public ScrollRect scrollView;
    /// <summary>
    /// World types read by index in loadtMapStart, so the list must hold at least twelve entries,
    /// one per map slot.
    /// </summary>
    public List<enumLevelSelectorWorldType> listWorlds;
    /// <summary>
    /// Twelve world backgrounds created by loadtMapStart in left-to-right order; Update reads
    /// map[1] and map[10] as the outer edge markers.
    /// </summary>
    [DoNotSerialize]
    public LevelSelectorBG[] map;
    public LevelSelectorBG WesternTownPrefab;
    public LevelSelectorBG WesternCenterPrefab;
    public LevelSelectorBG WesternIronwayPrefab;
    public LevelSelectorBG GardenPrefab;
    public LevelSelectorBG WesternDesertPrefab;
    public LevelSelectorBG DesertPrefab;
    public LevelSelectorBG RiverPrefab;
    public LevelSelectorBG IndianForestPrefab;
    public LevelSelectorBG IndianVillagePrefab;
    public LevelSelectorBG IndianTownPrefab;
    public LevelSelectorBG EmptyBeginPrefab;
    public LevelSelectorBG EmptyEndPrefab;
    /// <summary>
    /// Width of one world, used for the rough spawn x before exact placement and subtracted from
    /// the content width.
    /// </summary>
    [DoNotSerialize]
    public int sizeBlock = 75;
    public Material MaterialButtonOn;
    public Material MaterialButtonOff;
    public AdsSprite[] adsSprites;
    public GameObject btnInAppFromNoVideo;
    void Awake()
    {
        // A second manager removes both the component and its GameObject and returns before it can
        // replace instance.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            Debug.Log("Destroy");
            return;
        }
        instance = this;
    }
    void Start()
    {


        // Defaults to the level count, then stops at the first level whose star count is 0; e.g.
        // stars 3, 2, 0 give StartLv 3. If every level has stars it stays at the count.
        // starPerLevel must be at least as long as LevelList.
        StartLv = LevelsManagerPrefab.Instance.LevelList.Count;
        for (int index = 0; index < StartLv; index++)
        {
            if (BBPlayerPref.Instance.starPerLevel[index] == 0)
            {
                StartLv = index + 1;
                break;
            }
        }
        // Layout runs before the camera bounds and initContentPos are read, because loadtMapStart
        // moves the content.
        loadtMapStart();
        var cam = Camera.main;
        // World points of the screen's top-left and top-right corners at the far clip plane;
        // checkMaps compares only their x with world markers.
        camLeft = cam.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, cam.farClipPlane));
        camRight = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, cam.farClipPlane));
        initContentPos = content.position;

    }

    /// <summary>
    /// Returns an x offset of one sizeBlock per world before the current one, e.g. world 3 with
    /// sizeBlock 75 gives -150. It also turns scrolling off and selects that world's markers.
    /// </summary>
    Vector3 DecalWorlds()
    {
        int realWorld = ((StartLv - 1) / LvPerWorld) + 1;
        scrollView.enabled = false;
        reperes = map[realWorld].reperes;
        return new Vector3(-sizeBlock * (realWorld - 1), 0, 0);
    }

    /// <summary>
    /// Returns the absolute x of initContentPos plus the absolute x of reperePos, with y and z of
    /// 0, so loadtMapStart can place the content at its negation. It also turns scrolling off and
    /// reselects the current world's markers.
    /// </summary>
    Vector3 DecalContent()
    {
        int realWorld = ((StartLv - 1) / LvPerWorld) + 1;
        scrollView.enabled = false;
        reperes = map[realWorld].reperes;
        return new Vector3(Mathf.Abs(initContentPos.x), 0, 0) + new Vector3(Mathf.Abs(reperePos.x), 0, 0);
    }
    /// <summary>
    /// Half the horizontal distance between the current world's first two markers, or 0 when it has
    /// no markers.
    /// </summary>
    float MiddleMap()
    {
        int realWorld = ((StartLv - 1) / LvPerWorld) + 1;
        reperes = map[realWorld].reperes;
        if (reperes.Length > 0)
        {
            return (Vector3.Distance(new Vector3(reperes[0].transform.position.x, 0, 0), new Vector3(reperes[1].transform.position.x, 0, 0)) / 2);
        }
        else return 0;
    }
    /// <summary>
    /// Creates the twelve worlds, chains them edge to edge, parents them to content, jumps content
    /// to the current world on the first call, and sets the content width.
    /// </summary>
    public void loadtMapStart()
    {
        map = new LevelSelectorBG[12];
        for (int i = 0; i < map.Length; i++)
        {
            // Spawns at a rough x of (i - 1) * sizeBlock + 25 with cursor i - 1; the x is replaced
            // below and y, z are replaced in SetParents.
            map[i] = giveMyWorld(listWorlds[i], "World" + Common.int2String000(i + 1), new Vector3(((i - 1) * sizeBlock) + 25, 2, 0), Quaternion.identity, i - 1);

            Vector3 leftRepere = map[i].transform.FindChild("Left").transform.position;
            Vector3 centerRepere = map[i].transform.position;
            Vector3 rightRepere = map[i].transform.FindChild("Right").transform.position;


            // The first world anchors on the content's x; later ones anchor on the previous
            // world's Right child, which has already been moved, so the loop order builds the
            // chain.
            Vector3 lastrightRepere = new Vector3(content.position.x, leftRepere.y, leftRepere.z);
            if (i > 0) lastrightRepere = map[i - 1].transform.FindChild("Right").transform.position;

            // Moving the centre to the anchor plus the Left-to-centre x gap puts this world's Left
            // marker on the anchor when Left lies left of centre; e.g. anchor 200 and gap 30 put
            // the centre at 230. For the first world, half the Left-to-Right span is taken off
            // that gap.
            float MedianAtoC = Vector3.Distance(new Vector3(leftRepere.x, 0, 0), new Vector3(centerRepere.x, 0, 0));
            if (i == 0) MedianAtoC -= Vector3.Distance(leftRepere, rightRepere) / 2;

            map[i].transform.position = lastrightRepere + new Vector3(MedianAtoC, 0, 0);
        }

        // Parenting comes after all placement, so the chain is computed in world space; SetParents
        // keeps that x and overrides local y and z.
        SetParents();

        initContentPos = content.position;
        int realWorld = ((StartLv - 1) / LvPerWorld) + 1;
        reperes = map[realWorld].reperes;
        reperePos = reperes[0].transform.position;
        // Only the first call, with updateState -1, jumps the content and starts the intro phase.
        // The negated DecalContent puts content at world y 0 and z 0, and targetZ starts from that
        // z.
        if (updateState == -1)
        {
            scrollView.enabled = false;
            content.position = -DecalContent();
            updateState = 0;
            targetZ = content.position.z;
        }

        // The width comes from map[10], the second-to-last world, minus one sizeBlock; the height
        // is set to 0.
        float MaxLevelSelectorLocalPosition = map[10].transform.localPosition.x;
        content.sizeDelta = new Vector2(MaxLevelSelectorLocalPosition - sizeBlock, 0);
    }
    /// <summary>
    /// Tilts each world by 360 minus the camera's x angle and moves it under content. It keeps
    /// local x and sets local y to -70 and local z to -10, each times the world's own scale.
    /// </summary>
    private void SetParents()
    {
        for (int i = 0; i < map.Length; i++)
        {
            map[i].transform.eulerAngles = new Vector3(360 - Camera.main.transform.eulerAngles.x, 0, 0);
            map[i].transform.SetParent(content);
            map[i].transform.localPosition = new Vector3(map[i].transform.localPosition.x, -70 * map[i].transform.localScale.y, -10 * map[i].transform.localScale.z);
        }

    }

    private Vector3 reperePos;
    private LevelSelectorRepere[] reperes;
    private float targetZ;

    /// <summary>
    /// -1 before the first layout, 0 during the intro zoom with scrolling off, and 1 after Update
    /// hands control to the scroll view.
    /// </summary>
    private int updateState = -1;
    private void Update()
    {
        // Screen positions of the outermost markers (map[1] first, map[10] second) and of the
        // current world's first three markers, which therefore must exist.
        var left = Camera.main.WorldToScreenPoint(map[1].reperes[0].transform.position);
        var repereRef0 = Camera.main.WorldToScreenPoint(reperes[0].transform.position);
        var repereRef1 = Camera.main.WorldToScreenPoint(reperes[1].transform.position);
        var repereRef2 = Camera.main.WorldToScreenPoint(reperes[2].transform.position);
        var right = Camera.main.WorldToScreenPoint(map[10].reperes[1].transform.position);

        // Inertia is turned on again every frame and switched off only on frames where an edge is
        // being corrected.
        scrollView.inertia = true;
        if (scrollView.enabled || updateState != 0)
        {
            // If the left marker has come into view, content moves 1 unit left per frame, and the
            // right marker works the same way in the other direction, so scrolling cannot show
            // space beyond the outer worlds.
            if (left.x > 0)
            {
                scrollView.inertia = false;
                content.position -= new Vector3(1, 0, 0);
            }
            if (right.x < Screen.width)
            {
                scrollView.inertia = false;
                content.position += new Vector3(1, 0, 0);
            }

        }
        else
        {
            // Intro phase: while the current world's second marker is still past the right screen
            // edge, zooming and alignment continue; once it is on screen, the else branch ends the
            // phase.
            if (repereRef1.x > Screen.width)
            {
                // Lerp(0, 150, dt * 2) equals 300 * dt capped at 150, so at 60 fps targetZ grows
                // by about 5 per frame and local z eases toward it.
                targetZ += Mathf.Lerp(0, 150, Time.deltaTime * 2);
                content.localPosition = Vector3.Lerp(content.localPosition, new Vector3(content.localPosition.x, content.localPosition.y, targetZ), Time.deltaTime * 2); //Zoom camera

                // Once the third marker's screen y is above 0, vertical alignment is switched on;
                // needReposY is never cleared afterwards.
                if (repereRef2.y > 0)
                {
                    needReposY = true;
                }
                // Helper objects are created once and reused every frame.
                if (leftTarget == null)
                {
                    leftTarget = new GameObject("leftTarget");
                }
                if (botTarget == null)
                {
                    botTarget = new GameObject("botTarget");
                }

                // World point on the left screen edge at the first marker's screen height and
                // camera distance. When the marker is within 40 units of it in x, content shifts
                // by 2 minus that gap, e.g. a gap of 10 moves it 8 units toward -x.
                leftTarget.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, repereRef0.y, Vector3.Distance(Camera.main.transform.position, reperes[0].transform.position)));

                float distance = Vector3.Distance(new Vector3(leftTarget.transform.position.x, 0, 0), new Vector3(reperes[0].transform.position.x, 0, 0));

                if (Mathf.Abs(distance) < 40) //LEFT AJUST
                {
                    content.position += new Vector3(-distance + 2, 0, 0);
                }

                if (needReposY)
                {
                    // World point on the bottom screen edge under the third marker, at that
                    // marker's camera distance.
                    botTarget.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(repereRef2.x, 0, Vector3.Distance(Camera.main.transform.position, reperes[2].transform.position)));
                    int realWorld = ((StartLv - 1) / LvPerWorld) + 1;
                    // Parenting to the current world makes botTarget's localPosition relative to
                    // that world; it is then compared with reperes[2]'s localPosition on y and z.
                    if (botTarget.transform.parent != map[realWorld].transform)
                        botTarget.transform.SetParent(map[realWorld].transform);
                    float distanceY = Vector3.Distance(new Vector3(0, botTarget.transform.localPosition.y, 0), new Vector3(0, reperes[2].transform.localPosition.y, 0));
                    float distanceZ = Vector3.Distance(new Vector3(0, 0, botTarget.transform.localPosition.z), new Vector3(0, 0, reperes[2].transform.localPosition.z));

                    // Gaps under 20 are taken off content's local y and z; both distances are
                    // non-negative, so each correction moves toward negative local y or z.
                    if (Mathf.Abs(distanceY) < 20)//UP AJUST
                    {
                        content.localPosition += new Vector3(0, -distanceY, 0);
                    }
                    if (Mathf.Abs(distanceZ) < 20)//UP AJUST
                    {
                        content.localPosition += new Vector3(0, 0, -distanceZ);
                    }
                }
            }
            else
            {
                // Ends the intro: with updateState 1, every later frame takes the edge-clamping
                // branch.
                updateState = 1;
                scrollView.enabled = true;
                

            }
        }
    }

    private GameObject leftTarget;
    private GameObject botTarget;
    private bool needReposY = false;

    private Vector3 camLeft;
    private Vector3 camRight;
    private Vector3 initContentPos;
    void LateUpdate()
    {
        checkMaps();
    }

    /// <summary>
    /// A world counts as visible when either of its first two markers lies between camLeft.x and
    /// camRight.x; its second child is then activated, and otherwise deactivated. SetActive is
    /// called only when the state changes, and worlds with fewer than two markers or children are
    /// skipped.
    /// </summary>
    void checkMaps()
    {
        foreach (var World in map)
        {
            if (World.reperes.Length >= 2)
            {
                bool detectWL = (World.reperes[0].transform.position.x >= camLeft.x && World.reperes[0].transform.position.x <= camRight.x);
                bool detectWR = (World.reperes[1].transform.position.x >= camLeft.x && World.reperes[1].transform.position.x <= camRight.x);
                bool detect = detectWL || detectWR;

                if (World.transform.childCount > 1) if (World.gameObject.transform.GetChild(1).gameObject.activeSelf != detect) World.gameObject.transform.GetChild(1).gameObject.SetActive(detect);
            }
        }
    }

    /// <summary>
    /// Takes an instance of the matching prefab from its FastPoolManager pool and sets its name,
    /// local position, local rotation and SetPosition(Cursor). None, and any type without a case,
    /// log an error and return null with nothing set.
    /// </summary>
    public LevelSelectorBG giveMyWorld(enumLevelSelectorWorldType type, string name, Vector3 pos, Quaternion rot, int Cursor)
    {
        LevelSelectorBG ret = null;
        switch (type)
        {
            case enumLevelSelectorWorldType.None:
                Debug.LogError("NONE");
                break;
            case enumLevelSelectorWorldType.EmptyBegin :
                ret = FastPoolManager.GetPool(EmptyBeginPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.EmptyEnd:
                ret = FastPoolManager.GetPool(EmptyEndPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.WesternTown:
                ret = FastPoolManager.GetPool(WesternTownPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.WesternCenter:
                ret = FastPoolManager.GetPool(WesternCenterPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.WesternIronway:
                ret = FastPoolManager.GetPool(WesternIronwayPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.Garden:
                ret = FastPoolManager.GetPool(GardenPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.WesternDesert:
                ret = FastPoolManager.GetPool(WesternDesertPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.Desert:
                ret = FastPoolManager.GetPool(DesertPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.River:
                ret = FastPoolManager.GetPool(RiverPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.IndianForest:
                ret = FastPoolManager.GetPool(IndianForestPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.IndianVillage:
                ret = FastPoolManager.GetPool(IndianVillagePrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            case enumLevelSelectorWorldType.IndianTown:
                ret = FastPoolManager.GetPool(IndianTownPrefab).FastInstantiate().GetComponent<LevelSelectorBG>();
                break;
            default:
                Debug.LogError("BAD TYPE");
                break;
        }

        if (ret != null)
        {
            ret.name = name;
            ret.transform.localPosition = pos;
            ret.transform.localRotation = rot;
            ret.SetPosition(Cursor);
        }

        return (ret);
    }

    public Vector3 getContentPos()
    {
        return (content.position);
    }
}
