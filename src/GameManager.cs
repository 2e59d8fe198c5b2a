/*
 * GameManager is a scene-persistent singleton that holds the game's global state: cameras,
 * description tables loaded from an asset bundle, the local player's record, persisted settings in
 * Config, and the tee and free-coin timers. InitCoroutine runs the one-time setup. It calls
 * Initialize, InitVar and InitDevice, then LoadAssetDatas. LoadAssetDatas loads the table bundle
 * (patched or streaming), starts every description manager's XML load, waits for them, creates the
 * runtime managers, and calls SetCloudData to build the player from Config. After setup, Update
 * pumps input and async resource work each frame. The fog helpers copy, fade and erase a fog
 * texture that touch input brushes away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;


public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Progress callback used by the loading coroutines. Its string is the progress value before
    /// the latest step, truncated to an int. The float is the running total after that step.
    /// Callers run it through StartCoroutine and yield on it, so loading pauses until the callback
    /// finishes.
    /// </summary>
    public delegate IEnumerator CallBackFunc(string comment, float progress);
    public delegate void LoadingCallFunc(bool show);
    public event LoadingCallFunc LoadingSceneEvent;
	/// <summary>
	/// Filled once by InitDevice from SystemInfo.deviceModel.
	/// </summary>
	public  string DeviceModel { get; private set; }
	
	/// <summary>
	/// Awake forces this to false. When true, LoadAssetDatas reads the development table bundle,
	/// and InitCourseData opens every stage and course that has no stored state.
	/// </summary>
	public bool IsDebugUI{get;set;}
	public bool DebugLive = true;

	/// <summary>
	/// CameraSet fills these from tagged objects; each stays null when its tag is missing in the
	/// current scene.
	/// </summary>
	public Camera GameCamera{get; private set;}
	public Camera UICamera{get; private set;}
	public Camera BgCamera{get; private set;}
	/// <summary>
	/// Read from the main camera only when that camera is found, so it can be null if the main
	/// camera lacks a CameraFollow.
	/// </summary>
	public CameraFollow Follow{get; private set;}
	
	public AssetLoadManager AssetLoadManager{get; private set;}
	/// <summary>
	/// Initialize picks TouchManager on Android and iOS, otherwise MouseManager; Update calls
	/// UpdateTouch on it every frame when it is non-null.
	/// </summary>
	public ITouchInterface TouchInterface{get;set;}
	
	public bool CourseChange = false;

	/// <summary>
	/// Assigned in SetCloudData from the GamePlayerManager record. The tee, crystal and course
	/// methods read and change it and mirror the values into Config, so it must be set before they
	/// run.
	/// </summary>
	public SharedData.PlayerData UserPlayerData;

	/// <summary>
	/// Update calls AsyncDataUpdate on this every frame, so any pending async resource work
	/// advances only while this component is enabled.
	/// </summary>
	public SharedData.ResourceAsyncData ResourceAsync = new SharedData.ResourceAsyncData();
	/// <summary>
	/// Holds the table bundle. Every description manager parses its XML from AssetBundleData, so
	/// the bundle must finish loading before those loads begin.
	/// </summary>
	public DataAssetBundle DataAssetBundle{get; private set;}

    public TextContainer TextContainer { get; private set; }
	
	/// <summary>
	/// The description managers are created and loaded in LoadAssetDatas and stay null until
	/// InitCoroutine has reached that point.
	/// </summary>
	public GamePartDescManager GamePartDescManager{get; private set;}
	public GameBallDescManager GameBallDescManager{get; private set;}
	public GameMapDescManager GameMapDescManager{get; private set;}
	public GamePlayerDescManager GamePlayerDescManager{get; private set;}
	public GameItemDescManager GameItemDescManager {get; private set;}
	public GameMissionDescManager GameMissionDescManager{get; private set;}
	public GameSoundManager GameSoundManager {get; private set;}
	public GameLocalTextDescManager GameLocalTextManager {get; private set;}
	public TimeTableManager DesignTimeTableManager {get; private set;}
	public ParTableManager DesignParTableManager {get; private set;}
	public UserDefaultDataDescManager UserDefaultDataManager {get; private set;}
	public UserExpTableDescManager UserExpTableManager {get; private set;}
	public AtlasManager GameAtlasManager {get; private set;}
	/// <summary>
	/// Created at the start of LoadAssetDatas, before the table bundle is requested.
	/// </summary>
	public GameNetworkClient GameNetworkClient{get; private set;}
	/// <summary>
	/// Runtime managers created after the tables finish loading. SetCloudData, InventoryList and
	/// InitCourseData depend on them.
	/// </summary>
	public GameInvenManager GameInvenManager{get; set;}
	public GameHistory GameHistoryList{get; set;}
	public PenaltyDescManager GamePenaltyDescManager{get; set;}
	public PatchDescManager GamePatchDescManager{get; set;}
	public GamePlayerManager GamePlayerManager{get; set;}
	public GameEffectManager GameEffectManager{get; set;}
	public GameMapManager GameMapManager {get; set;}
	public QuestTableManager GameQuestManager {get; set;}
	public GameShopSlotDescManager GameShopSlotManager{get; set;}
	public GameCashShopSlotDescManager GameCashShopSlotManager{get; set;}
	public GameInvenSlotDescManager GameInvenSlotManager{get; set;}
	public GameMapCourseDescManager GameCourseManager{get; set;}
	public ParPlayTimeManager GameParPlayTimeManager{get; set;}

    /// <summary>
    /// Seconds into the current recharge cycle: the remainder of the time left to the stamp divided
    /// by RechargeTime. For example, 650 s left with a 300 s recharge gives 50.
    /// </summary>
    public float OneTeeTime;
    
    /// <summary>
    /// Tick stamp of the moment the tee recharge completes; AddTeeCount resets it to 0 when hearts
    /// reach the maximum.
    /// </summary>
    public long TeeReMainTime;
    public int SelectMapID = -1;
	public long GetFreeRemainTime; // 무료코인 시간
	public long PastLevel;
	public long PastExp;
	public long PastPoint;
	/// <summary>
	/// InAppItemBuy stores the crystal total here before adding a purchase, so the pre-purchase
	/// amount stays readable.
	/// </summary>
	public long PastCoin;
	public long PastTee;
	public string SelectChampionShipName;
	public int SubVersion;
	public int ConsecutivelyStageCount;
	public int CurShotCount;
	public int TotalShotCount;
	/// <summary>
	/// InAppItemBuy ignores purchases while this is INGAME_STATE. On repeat InitCoroutine calls, a
	/// loading tip is picked only when this is not LobbyState.
	/// </summary>
	public SharedData.GameState CurGolftrixGameState;
	public SharedData.eWeatherType CurWeather = SharedData.eWeatherType.eWeatherNone;
	public bool ShotController;
	/// <summary>
	/// WeatherFogErase erases only when both this flag and UseBrushing are true; IsTouchWeatherFog
	/// needs only UseBrushing.
	/// </summary>
	public bool FogTextureTouch = false;
	public bool UseBrushing = false;
	public string TableGeneric;
	public string TableInitVec;

    public int AdsPlayCount;
    /// <summary>
    /// Private copy of the fog texture made by FogTextureCopy. UpdateFogTexture edits it in place,
    /// and IsWeatherFog reports whether it exists.
    /// </summary>
    protected Texture2D FogTexture;
    public bool BgSoundFlag = true;
    public bool EffectSoundFlag = true;

    public string URL_Cover;
    /// <summary>
    /// Becomes true only after LoadAssetDatas has finished inside InitCoroutine, and it is the
    /// guard that keeps the full setup from running again.
    /// </summary>
    public bool _initialize;
    public string LoadingComment;
    /// <summary>
    /// Holds a localized tip looked up as GameToolTip_0 to GameToolTip_27, since Random.Range with
    /// int bounds excludes the maximum. The wait loops refresh it and replace a null lookup with an
    /// empty string.
    /// </summary>
    public string LoadingTipComment = string.Empty;

	public bool GameDataLoaded()
	{
		return _initialize;
	}

    /// <summary>
    /// Filled by AddBgFactor in call order. BackGroundCameraMove assigns parallax strength by
    /// position in this list.
    /// </summary>
    public List<BackGroundObject> BgList = new List<BackGroundObject>();
    public List<Material> SharedMaterialList = new List<Material>();

    /// <summary>
    /// MajorVersion is written to Config during loading. BundleVersion is overwritten by iVersion
    /// from the user default table.
    /// </summary>
    public int MajorVersion = 2;
    public int BundleVersion = 1;

    /// <summary>
    /// Pairs a background object with its position when registered; that stored y is the highest
    /// point BackGroundCameraMove will move the object to.
    /// </summary>
    public class BackGroundObject
    {
        public Vector3 CenterPos;
        public GameObject BgObject;
    }

    public SharedData.GameMode CurGameMode{get; set;}
    public SharedData.LobbyState CurLobbyState{get;set;}
    public SharedData.LobbyState PastLobbyState { get; set; }
    public SharedData.LoginSubState CurLobbyLoginSubState{get; set;}
    public SharedData.GoodsState SelectGoodState { get; set; }
    public SharedData.InGameState CurGameSate = SharedData.InGameState.PauseState;
    public SharedData.INVEN_ITEM_TYPE SelectGoodsItemType { get; set; }

    /// <summary>
    /// SetCloudData indexes these lists with the stored Skin, Cap, UpBody, DownBody and Foot
    /// integers, so each stored value must be below the matching list's count or indexing throws.
    /// </summary>
    public List<Color> PartsColorList = new List<Color>();
    public List<Color> SkinColorList = new List<Color>();
    public Dictionary<SharedData.GamePlayerParts, Color> NewPartsColor = new Dictionary<SharedData.GamePlayerParts, Color>();
    /// <summary>
    /// Pool of unused values for RandomNumber, which draws without repeats until NumberList refills
    /// it.
    /// </summary>
    public List<int> RandomNumberList = new List<int>();

    public GamePlayer GamePlayerChar;
    public GameObject GamePlayerObject;
    /// <summary>
    /// Rebuilt by InitQuestList on every call, with one quest ID per default quest slot.
    /// </summary>
    public List<int> QuestList;

    public string PatchURL = "https://patch.example/";
    public string WebURL = "http://web.example/";
    /// <summary>
    /// When true, LoadAssetDatas tries the patched table bundle first. OnNetWorkStateEvent sets it
    /// from the network result, and LoadAssetDatas clears it after falling back to streaming data.
    /// </summary>
    public bool InitTablePatchFlag = true;

    /// <summary>
    /// Persisted key-value settings. Initialize opens it from Config.dat, and LoadAssetDatas and
    /// SetCloudData read and write it, so Initialize must run first.
    /// </summary>
    public Option Config { get; private set; }
    public Option ModeData { get; private set; }

    /// <summary>
    /// Holds one LeaderboardList per Collection id; RankUserList replaces a board's entries rather
    /// than appending to them.
    /// </summary>
    public List<SharedData.LeaderboardList> RankBoard = new List<SharedData.LeaderboardList>();
    /// <summary>
    /// QuickSlotList appends three entries per call, one per quick slot, with NoneItem for empty
    /// slots.
    /// </summary>
    public List<SharedData.INVEN_ITEM_TYPE> QuickItemList = new List<SharedData.INVEN_ITEM_TYPE>();

    public List<SharedData.QuickMenuData> QuickMenuList = new List<SharedData.QuickMenuData>();
    /// <summary>
    /// Replaces any pending quick menu entries, so the list always holds exactly one hole-UI entry
    /// carrying the selected item afterwards.
    /// </summary>
    public void QuickSlotMenuFlowList(int SelectItem)
    {
        if (QuickMenuList.Count != 0)
        {
            QuickMenuList.Clear();
        }

        QuickMenuList.Add(new SharedData.QuickMenuData(SharedData.QuickMenuState.eHoleUIState, SelectItem));
    }

    public void QuickMenuClear()
    {
        if (QuickMenuList.Count != 0)
        {
            QuickMenuList.Clear();
        }
    }

    public System.DateTime LoadTime;

    /// <summary>
    /// Runs before any Start, so the camera properties are filled before other scripts read them.
    /// </summary>
    private void Awake()
    {
        IsDebugUI = false;

        if (IsDebugUI)                                                                                     
        {
            Singleton<GameManager>.Instance.NumberList(10);
        }
        
        CameraSet();
    }

    /// <summary>
    /// Resets both palettes to the built-in colours: seven part colours and three skin colours,
    /// with black at index 0 of each. Components are written as byte values over 255 to give
    /// Unity's 0 to 1 range; for example 210/255 is about 0.82.
    /// </summary>
    public void PartsColor()
    {
        PartsColorList.Clear();
        SkinColorList.Clear();

        PartsColorList.Add(new Color(0.0f/255.0f, 0f/255.0f, 0f/255.0f));
        PartsColorList.Add(new Color(255.0f/255.0f, 0f/255.0f, 0f/255.0f));
		PartsColorList.Add(new Color(255.0f/255.0f, 255f/255.0f, 255f/255.0f));
		PartsColorList.Add(new Color(210.0f/255.0f, 140.0f/255.0f, 86.0f/255.0f));
		PartsColorList.Add(new Color(250.0f/255.0f, 103.0f/255.0f, 169.0f/255.0f));
		PartsColorList.Add(new Color(8.0f/255.0f,51.0f/255.0f,60.0f/255.0f));
		PartsColorList.Add(new Color(122.0f/255.0f,33.0f/255.0f,127.0f/255.0f));
        
        SkinColorList.Add(new Color(0.0f/255.0f, 0f/255.0f, 0f/255.0f));
		SkinColorList.Add (new Color(255.0f/255.0f, 255f/255.0f, 255f/255.0f));
		SkinColorList.Add (new Color(210.0f/255.0f, 140.0f/255.0f, 86.0f/255.0f));
    }

	/// <summary>
	/// Looks up the three cameras by tag. A missing main camera is logged and leaves Follow
	/// unchanged. The UI camera is logged only when its tagged object exists but has no Camera, and
	/// the background camera is filled silently when found.
	/// </summary>
	public void CameraSet()
	{

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        GameCamera = mainCamera != null ? mainCamera.GetComponent<Camera>() : null;
        
        if(GameCamera == null)
        {
            MyDebug.Debug.LogError("Not Find Tag MainCamera");
        }
        else
        {
            Follow = GameCamera.GetComponent<CameraFollow>();
        }

        if (GameObject.FindGameObjectWithTag("UICamera") != null)
        {
            UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

            if (UICamera == null)
            {
                MyDebug.Debug.LogError("Not Find Tag UICamera");
            }
        }

        if(GameObject.FindGameObjectWithTag("BGCamera") != null)
        {
            BgCamera = GameObject.FindGameObjectWithTag("BGCamera").GetComponent<Camera>();
        }
	}
    public void SetBgList()
    {

        // Registering backgrounds currently consists only of making the writable fog texture copy.
        FogTextureCopy();
    }

    /// <summary>
    /// Swaps the fog material's texture for a pixel-by-pixel copy made without mipmaps. Later
    /// SetPixel edits then change this copy and not the source texture asset. GetPixel requires the
    /// source texture to be readable, and the method returns quietly when no Weather_Fog object
    /// exists.
    /// </summary>
    public void FogTextureCopy()
    {
        GameObject FogRenderObj = GameObject.FindGameObjectWithTag("Weather_Fog");

        if(FogRenderObj == null)
        {
            return;
        }

        Texture2D Srctex = FogRenderObj.GetComponent<Renderer>().material.mainTexture as Texture2D;

        Texture2D CopyTexture = new Texture2D(Srctex.width,
                                              Srctex.height, 
                                              Srctex.format,
                                              false);

        for(int cy = 0 ; cy < Srctex.height ; cy++)
        {
            for(int cx = 0 ; cx < Srctex.width ; cx++)
            {
                CopyTexture.SetPixel(cx, cy, Srctex.GetPixel(cx, cy));
            }
        }

        // Uploads the copied pixels to the GPU; without it the new texture would render blank.
        CopyTexture.Apply();

        FogRenderObj.GetComponent<Renderer>().material.mainTexture = CopyTexture;
        // Keeps the same texture the fog renderer now uses, so UpdateFogTexture changes what is
        // shown on screen.
        FogTexture = CopyTexture;
    }
    /// <summary>
    /// Registers the first object found with the tag together with its current position, which
    /// later serves as its vertical limit. A tag with no live object adds nothing.
    /// </summary>
    public void AddBgFactor(string tag)
    {
        BackGroundObject BgObj = new BackGroundObject();
        
        GameObject bgobj = GameObject.FindGameObjectWithTag(tag);

        if(bgobj)
        {
            BgObj.BgObject = bgobj;

            BgObj.CenterPos = bgobj.transform.position;

            BgList.Add(BgObj);
        }
    }
    

	// Use this for initialization
	void Start () 
	{
	}
    
	// Update is called once per frame
	void Update () 
	{
        // Input is polled here once per frame, before the async resource queue advances.
        if (TouchInterface != null)
        {
            TouchInterface.UpdateTouch();
        }

        ResourceAsync.AsyncDataUpdate();
    }
    
	public static void GameFactorGold(int count)
	{		
	}
    
	public static void GameFactorPoint(int count)
	{		
	}
    
	public static void GameFactorExp(int exp)
	{
        
	}

	public static void GameFactorTee(int count)
	{
	}
    
	public static void GameFactorMaxTee(int count)
	{
		
	}

	/// <summary>
	/// Credits a purchased item by index: looks up its description, saves the old crystal total in
	/// PastCoin, adds BuyDefaultCount and persists Cristal to Config. It is subscribed to the
	/// in-app purchase event in LoadAssetDatas on Android.
	/// </summary>
	public void InAppItemBuy(int Index)
	{
		// In a hole GameScene.OnInAppItemBuyEvent credits the purchase.
		if (Singleton<GameManager>.Instance.CurGolftrixGameState == SharedData.GameState.INGAME_STATE) return;
		GameItemDesc GameItem = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc (Index);
		
		// An index with no item description leaves the balance and PastCoin untouched.
		if(GameItem == null)
		{
			return;
		}
		
		Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;

		Singleton<GameManager>.Instance.UserPlayerData.Cristal += GameItem.BuyDefaultCount;
		Singleton<GameManager>.Instance.Config.SetValue("Cristal",Singleton<GameManager>.Instance.UserPlayerData.Cristal,true);
	}
	
	/// <summary>
	/// Recomputes hearts from the stored LastTeeUseTime tick stamp, which marks when recharge
	/// completes. For example, with max 5 hearts, a 300 s recharge and the stamp 650 s ahead, two
	/// full cycles remain. Hearts becomes 5 - (2 + 1) = 2 and OneTeeTime becomes 50.
	/// </summary>
	public static void CalcTeeTime()
	{
		if (Singleton<GameManager>.Instance.UserPlayerData == null) 
		{
			return;
		}
		
		int MaxTeeCount = Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount; 
		int CurTeeCount = (int)Singleton<GameManager>.Instance.UserPlayerData.Hearts;

		// With hearts already full, no recharge is pending, so the stamp is cleared and nothing
		// else changes.
		if(CurTeeCount >= MaxTeeCount)
		{
			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime",0,true);

			return;	
		}

		long LastTeeTime = 0;
		LastTeeTime = Singleton<GameManager>.Instance.Config.GetValueLong("LastTeeUseTime");
		
		// A stamp of 0 means no recharge is running; hearts are left as stored.
		if(LastTeeTime == 0)
		{
			return;
		}
		
		System.DateTime AfterTeeCountUseTime = new System.DateTime(LastTeeTime);
		// Positive while the stamp is still in the future; this is the time left in seconds, not
		// the time elapsed.
		double pastTime = AfterTeeCountUseTime.Subtract(System.DateTime.Now).TotalSeconds;
		
		// A stamp already in the past means every cycle has completed, so hearts refill to the
		// maximum and the stamp is cleared.
		if(pastTime < 0)
		{
			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime",0,true);

			Singleton<GameManager>.Instance.Config.SetValue("Hearts",MaxTeeCount,true);
			Singleton<GameManager>.Instance.UserPlayerData.Hearts = MaxTeeCount;

			return;
		}
		
		GameItemDesc GameTee = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)SharedData.INVEN_ITEM_TYPE.TeeItem);
		
		if(GameTee == null)
		{
			return;
		}

		// Full recharge cycles still outstanding, truncated toward zero. The extra one subtracted
		// below accounts for the cycle currently in progress.
		int Count = (int)(pastTime / GameTee.RechargeTime);
		int Temp = MaxTeeCount - (Count + 1);
		
		if(Temp > MaxTeeCount)
		{
			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime",0,true);
			
			Singleton<GameManager>.Instance.Config.SetValue("Hearts",MaxTeeCount,true);
			Singleton<GameManager>.Instance.UserPlayerData.Hearts = MaxTeeCount;
			
			return;
		}		
		else
		{
			// Writes only when the computed count differs, to avoid a needless Config save.
			if(CurTeeCount != Temp)
			{
				Singleton<GameManager>.Instance.Config.SetValue("Hearts",Temp,true);
				Singleton<GameManager>.Instance.UserPlayerData.Hearts = Temp;
			}
		}

		Singleton<GameManager>.Instance.OneTeeTime = (float)(pastTime % GameTee.RechargeTime);
		
		// Because Now is read twice, this equals LastTeeTime up to the gap between the two clock
		// reads.
		Singleton<GameManager>.Instance.TeeReMainTime = System.DateTime.Now.Ticks + (LastTeeTime - System.DateTime.Now.Ticks);
	}
	
	/// <summary>
	/// Adds hearts and moves the recharge stamp earlier by count recharge cycles. For example, with
	/// the stamp 900 s ahead and a 300 s recharge, adding 1 moves it to 600 s ahead and OneTeeTime
	/// to 0. Reaching the maximum clears the stamp and both timers instead. A negative count moves
	/// the stamp later.
	/// </summary>
	public void AddTeeCount(int count)
	{
        Singleton<GameManager>.Instance.UserPlayerData.Hearts += count;

        if (Singleton<GameManager>.Instance.UserPlayerData.Hearts >= Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount)
        {
            Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime", 0, true);
            Singleton<GameManager>.Instance.TeeReMainTime = 0;
            Singleton<GameManager>.Instance.OneTeeTime = 0.0f;
        }
        else
		{
			long LastTeeTime = 0;
			LastTeeTime = Singleton<GameManager>.Instance.Config.GetValueLong("LastTeeUseTime");
			long NewTime = 0;
			
			// When no stamp is stored, LastTeeTime stays 0 through the adjustment below and 0 is
			// written back.
			if(LastTeeTime != 0)
			{
				NewTime = LastTeeTime - System.DateTime.Now.Ticks;
			}
			
			GameItemDesc GameTee = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)SharedData.INVEN_ITEM_TYPE.TeeItem);
			
			if(GameTee == null)
			{
				return;
			}
			
			// Converts recharge seconds to ticks, 10,000,000 per second. The long casts keep the
			// product from overflowing int.
			NewTime -= ((long)count * ((long)GameTee.RechargeTime * System.TimeSpan.TicksPerSecond));
			
			if(LastTeeTime != 0)
			{
				LastTeeTime = System.DateTime.Now.Ticks + NewTime;
			}

			System.DateTime AfterTeeCountUseTime = new System.DateTime(LastTeeTime);
			
			Singleton<GameManager>.Instance.TeeReMainTime = LastTeeTime;
            
			double pastTime = AfterTeeCountUseTime.Subtract(System.DateTime.Now).TotalSeconds;			
            Singleton<GameManager>.Instance.OneTeeTime = (float)(pastTime % GameTee.RechargeTime);
			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime",LastTeeTime,true);
		}
        
        // Persists the in-memory Hearts value; the early return for a missing tee item skips this
        // save.
        Singleton<GameManager>.Instance.Config.SetValue("Hearts", Singleton<GameManager>.Instance.UserPlayerData.Hearts, true);
	}

	void FixedUpdate()
	{
	}
	
	public void ActiveCalcRemainTime()
	{
	}

	

	/// <summary>
	/// Creates the asset loader and the platform input handler, then opens Config.dat. It must
	/// precede LoadAssetDatas, which reads and writes Config throughout.
	/// </summary>
	void Initialize()
	{
        this.AssetLoadManager = new AssetLoadManager(this);
		
		if (Application.platform == RuntimePlatform.Android 
		    ||
		    Application.platform ==  RuntimePlatform.IPhonePlayer)
		{
			TouchInterface = new TouchManager();
		}
		else
		{
			TouchInterface = new MouseManager();
		}

        Singleton<GameManager>.Instance.Config = new Option();

        Singleton<GameManager>.Instance.Config.Open("Config.dat", true);
	}
	
	void InitDevice()
	{
        DeviceModel = SystemInfo.deviceModel;

        UnityEngine.Debug.Log("DeviceModel : " + DeviceModel);
	}

	void InitVar()
	{
	}

    /// <summary>
    /// Unpacks a leaderboard value: the high 32 bits become score and the low 32 bits become
    /// country. For example, 21474836483 splits into score 5 and country 3.
    /// </summary>
    public static void LongToIntegersConvert(long Value, ref int score, ref int country)
    {
        score = (int)(Value >> 32);
        country = (int)Value;
    }

    /// <summary>
    /// Inverse of LongToIntegersConvert: 5 &lt;&lt; 32 | 3 gives 21474836483. Country is
    /// sign-extended to long before the OR, so the packing round-trips only for non-negative
    /// country values.
    /// </summary>
    public static long GetLongTypeFromIntegers(long score, int country)
    {
        long value = (score << 32 | country);
        return value;
    }

    protected bool NetEvent;

    /// <summary>
    /// Stores the network result as the table patch flag and marks that the event arrived. It then
    /// unsubscribes itself, so only the first notification counts.
    /// </summary>
    public void OnNetWorkStateEvent(bool result)
    {
        Singleton<GameManager>.Instance.InitTablePatchFlag = result;
        Singleton<GameManager>.Instance.NetEvent = true;

        AndroidManager.GetInstance().OnNetWorkStateEventHandler -= Singleton<GameManager>.Instance.OnNetWorkStateEvent;
    }

    /// <summary>
    /// Copies the given palettes into the manager's lists. If either list is null or empty, both
    /// lists fall back to the PartsColor defaults instead of being partly replaced.
    /// </summary>
    public void PlayerColorList(List<Color> partslist, List<Color> skinlist)
    {
        if (partslist == null || skinlist == null)
        {
            PartsColor();
            return;
        }

        if (partslist.Count == 0 || skinlist.Count == 0)
        {
            PartsColor();
            return;
        }

        PartsColorList.Clear();
        SkinColorList.Clear();
        
        foreach (Color temp in partslist)
        {
            PartsColorList.Add(temp);
        }

        foreach (Color temp in skinlist)
        {
            SkinColorList.Add(temp);
        }
    }

	/// <summary>
	/// On the first call, runs Initialize, InitVar, InitDevice and the full asset load. It then
	/// marks the manager initialized and keeps it alive across scenes. Later calls only pick a new
	/// loading tip when outside the lobby. onSceneInit runs at the end in both cases, after loading
	/// has finished.
	/// </summary>
	static public IEnumerator InitCoroutine(System.Action onSceneInit, GameManager.CallBackFunc func = null)
	{
		if(Singleton<GameManager>.Instance._initialize == false)
		{
			Singleton<GameManager>.Instance.Initialize();
			
			Singleton<GameManager>.Instance.InitVar();
			
			Singleton<GameManager>.Instance.InitDevice();
            
            yield return Singleton<GameManager>.Instance.StartCoroutine(LoadAssetDatas(func));
				
			// Set only after LoadAssetDatas completes, so GameDataLoaded stays false while tables
			// are still loading.
			Singleton<GameManager>.Instance._initialize = true;

            Object.DontDestroyOnLoad(Singleton<GameManager>.Instance);

			// Google services and Unity Ads are started only on Android, after the tables and
			// player data exist.
			if (Application.platform == RuntimePlatform.Android)
			{
				GoogleServiceManager.GetInstance();
                Singleton<GameUnityAds>.Instance.InitUnityAds("UNITY_ADS_GAME_ID");
			}
		}
		else if (Singleton<GameManager>.Instance.CurGolftrixGameState != SharedData.GameState.LobbyState)
		{
            int RandomToolTipIndex = Random.Range(0, 28);
            Singleton<GameManager>.Instance.LoadingTipComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameToolTip_" + RandomToolTipIndex);
		}
		
		if(onSceneInit != null)
		{
			onSceneInit();
		}
	}

	/// <summary>
	/// Returns the visible world height of an orthographic camera, twice its size. A tempsize of 0
	/// uses the game camera's orthographicSize; for example, size 5 gives 10.
	/// </summary>
	public static float GameCameraScreenHeight(float tempsize = 0)
	{
		if(tempsize == 0)
		{
			return Singleton<GameManager>.Instance.GameCamera.orthographicSize * 2.0f;
        }
        else
        {
            return tempsize * 2.0f;
        }
	}

	/// <summary>
	/// Scales the height by the screen aspect, corrected for the camera viewport's height fraction.
	/// For example, height 10 on a 1920 by 1080 screen with rect.height 1 gives about 17.78. The
	/// uicamera flag changes only the viewport used; the height still comes from the game camera
	/// unless tempsize is given.
	/// </summary>
	public static float GameCameraScreenWidth(float tempsize = 0, bool uicamera = false)
	{
		float height = GameCameraScreenHeight(tempsize);
		if (!uicamera)
		{
			return height * Screen.width / (Screen.height * Singleton<GameManager>.Instance.GameCamera.rect.height);
		}
		else
		{
			return height * Screen.width / (Screen.height * Singleton<GameManager>.Instance.UICamera.rect.height);
		}
	}

	/// <summary>
	/// Loads all game data in a fixed order: the table bundle, every description table, then the
	/// runtime managers, player data, patch progress, store hookup, course data and sound options.
	/// Later steps read managers created by earlier ones, so the order must be kept.
	/// </summary>
	static public IEnumerator LoadAssetDatas(GameManager.CallBackFunc Progress)
	{
        Singleton<GameManager>.Instance.GameNetworkClient = new GameNetworkClient();
        Singleton<GameManager>.Instance.DataAssetBundle = new DataAssetBundle();

        // With the patch flag set, the remote table bundle is tried first; IsDebugUI chooses the
        // development or live bundle path.
        if (Singleton<GameManager>.Instance.InitTablePatchFlag)
        {
            Singleton<GameManager>.Instance.DataAssetBundle.LoadAssetBundle(AssetHelper.GetAssetBundleTargetPath(Singleton<GameManager>.Instance.IsDebugUI ? "GolfTrix/Dev_Table/TableData" : "GolfTrix/Table_Global_Live/TableData"));
			
			yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(new DataAssetBundle[] { Singleton<GameManager>.Instance.DataAssetBundle }, null));
        }

        // Falls back to the bundled streaming copy when the remote load failed or patching is off.
        // Afterwards both flags are set to the offline state so later code sees a consistent
        // result.
        if (Singleton<GameManager>.Instance.DataAssetBundle.NetConnetFailed == true || Singleton<GameManager>.Instance.InitTablePatchFlag == false)
        {
            Singleton<GameManager>.Instance.DataAssetBundle.LoadAssetBundle(AssetHelper.GetStreamingDataPath("Data/temp00"));

			yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(new DataAssetBundle[] { Singleton<GameManager>.Instance.DataAssetBundle }, null));

            Singleton<GameManager>.Instance.InitTablePatchFlag = false;
            Singleton<GameManager>.Instance.DataAssetBundle.NetConnetFailed = true;
        }

        // Every description manager is added here so a single wait below covers all table loads.
        List<IAsyncLoader> AsyncManagerList = new List<IAsyncLoader>();

        Singleton<GameManager>.Instance.GameLocalTextManager = new GameLocalTextDescManager();
        Singleton<GameManager>.Instance.UserDefaultDataManager = new UserDefaultDataDescManager();
        Singleton<GameManager>.Instance.UserExpTableManager = new UserExpTableDescManager();
        Singleton<GameManager>.Instance.DesignTimeTableManager = new TimeTableManager();
        Singleton<GameManager>.Instance.DesignParTableManager = new ParTableManager();
        Singleton<GameManager>.Instance.GameBallDescManager = new GameBallDescManager();
        Singleton<GameManager>.Instance.GamePlayerDescManager = new GamePlayerDescManager();
        Singleton<GameManager>.Instance.GameMapDescManager = new GameMapDescManager();
        Singleton<GameManager>.Instance.GameCourseManager = new GameMapCourseDescManager();
        Singleton<GameManager>.Instance.GamePartDescManager = new GamePartDescManager();
        Singleton<GameManager>.Instance.GameMissionDescManager = new GameMissionDescManager();
        Singleton<GameManager>.Instance.GamePenaltyDescManager = new PenaltyDescManager();
        Singleton<GameManager>.Instance.GameItemDescManager = new GameItemDescManager();
        Singleton<GameManager>.Instance.GameShopSlotManager = new GameShopSlotDescManager();
        Singleton<GameManager>.Instance.GameCashShopSlotManager = new GameCashShopSlotDescManager();
        Singleton<GameManager>.Instance.GameInvenSlotManager = new GameInvenSlotDescManager();
        Singleton<GameManager>.Instance.GameParPlayTimeManager = new ParPlayTimeManager();
        Singleton<GameManager>.Instance.GamePatchDescManager = new PatchDescManager();
        Singleton<GameManager>.Instance.GameQuestManager = new QuestTableManager();

        // Local text is filtered by the device country reported by AndroidManager; the other
        // tables load without a country.
        Singleton<GameManager>.Instance.GameLocalTextManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "LocalText", AndroidManager.GetInstance().Country);
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameLocalTextManager);

        Singleton<GameManager>.Instance.DesignTimeTableManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "TimeMissionScore");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.DesignTimeTableManager);

        Singleton<GameManager>.Instance.UserDefaultDataManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "UserDefaultData");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.UserDefaultDataManager);

        Singleton<GameManager>.Instance.GameQuestManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameQuestTable");
        AsyncManagerList.Add(Singleton<GameManager>.Instance.GameQuestManager);

        Singleton<GameManager>.Instance.UserExpTableManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameLevel");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.UserExpTableManager);

        Singleton<GameManager>.Instance.DesignParTableManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "ParMissionScore");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.DesignParTableManager);

        Singleton<GameManager>.Instance.GameBallDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameBall");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameBallDescManager);

        Singleton<GameManager>.Instance.GamePlayerDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GamePlayer");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GamePlayerDescManager);

        Singleton<GameManager>.Instance.GameMapDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameMap");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameMapDescManager);

        Singleton<GameManager>.Instance.GameCourseManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameCourse");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameCourseManager);

        Singleton<GameManager>.Instance.GamePartDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GamePart");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GamePartDescManager);

        Singleton<GameManager>.Instance.GameMissionDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameMission");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameMissionDescManager);

        Singleton<GameManager>.Instance.GamePenaltyDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GamePenalty");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GamePenaltyDescManager);

        Singleton<GameManager>.Instance.GameItemDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameItem");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameItemDescManager);

        Singleton<GameManager>.Instance.GameShopSlotManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameShopSlot");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameShopSlotManager);

        Singleton<GameManager>.Instance.GameCashShopSlotManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameCashShopSlot");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameCashShopSlotManager);

        Singleton<GameManager>.Instance.GameInvenSlotManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "GameInvenSlot");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameInvenSlotManager);

        Singleton<GameManager>.Instance.GameParPlayTimeManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "ParPlayTime");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GameParPlayTimeManager);

        Singleton<GameManager>.Instance.GamePatchDescManager.LoadFromXml(Singleton<GameManager>.Instance.DataAssetBundle.AssetBundleData, "PatchTable");
		AsyncManagerList.Add(Singleton<GameManager>.Instance.GamePatchDescManager);

		// Waits up to the default 10 seconds for all tables. Loaders still pending at the timeout
		// are only logged, and loading continues regardless.
		yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(AsyncManagerList, null));

        // The table's own version replaces the default BundleVersion of 1.
        Singleton<GameManager>.Instance.BundleVersion = Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().iVersion;

        Singleton<GameManager>.Instance.Config.SetValue("MajorVersion", Singleton<GameManager>.Instance.MajorVersion, false);

        Singleton<GameManager>.Instance.GameSoundManager = new GameSoundManager();

        Singleton<GameManager>.Instance.GameEffectManager = new GameEffectManager();

        // Patch progress reporting starts at 10 percent and fills the rest up to 100.
        float Progressvalue = 10;

        Singleton<GameManager>.Instance.GameMapManager = new GameMapManager();

        Singleton<GameManager>.Instance.GameInvenManager = new GameInvenManager();

        Singleton<GameManager>.Instance.GameHistoryList = new GameHistory();

        Singleton<GameManager>.Instance.GamePlayerManager = new GamePlayerManager();
        
        int RandomToolTipIndex = Random.Range(0, 28);
        Singleton<GameManager>.Instance.LoadingTipComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameToolTip_" + RandomToolTipIndex);
		// Needs GamePlayerManager, GameInvenManager and the description managers created above, so
		// it must stay after them.
		SetCloudData();
        
		yield return Singleton<GameManager>.Instance.StartCoroutine(PatchListLoad(Progress, Progressvalue));

		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidManager.GetInstance().InAppInit();
			AndroidManager.GetInstance().OnInAppItemEventHandler += Singleton<GameManager>.Instance.InAppItemBuy;
		}

        // A stored PlayerID of 0 means no profile exists, so course data is built only for an
        // existing player and only for NormalMode.
        int PlayerID = Singleton<GameManager>.Instance.Config.GetValueInt("PlayerID");

        if (PlayerID != 0)
        {
            InitCourseData(PlayerID, SharedData.GameMode.NormalMode.ToString());
        }

        // Stored sound options are strings parsed with bool.Parse, which throws on anything other
        // than true or false. An empty string keeps the default of true.
        string SoundFlag = Singleton<GameManager>.Instance.Config.GetValueString("BgSoundOption");
        if (!SoundFlag.Equals(string.Empty))
        {
            Singleton<GameManager>.Instance.BgSoundFlag = bool.Parse(SoundFlag);
        }

        SoundFlag = Singleton<GameManager>.Instance.Config.GetValueString("EffectSoundOption");

        if (!SoundFlag.Equals(string.Empty))
        {
            Singleton<GameManager>.Instance.EffectSoundFlag = bool.Parse(SoundFlag);
        }
    }

    /// <summary>
    /// Writes a first-run profile to Config: account id, nickname, derived PlayerID, appearance,
    /// currencies, hearts, level, course mode and the default item counts. Any existing player
    /// object is destroyed first.
    /// </summary>
    static public void SetDefaultData()
    {

        if (Singleton<GameManager>.Instance.GamePlayerChar != null)
        {
            Destroy(Singleton<GameManager>.Instance.GamePlayerObject);
        }

        Singleton<GameManager>.Instance.Config.SetValue("UserID", "GolfTrix@google.com", false);
        Singleton<GameManager>.Instance.Config.SetValue("AutoLogin", true,false);
        // PlayerID is derived from the account string's bytes. Each byte plus 2 to the power of
        // its position is added up, so bytes 65 and 66 give (65 + 1) + (66 + 2) = 134.
        byte[] bytes = System.Text.Encoding.Default.GetBytes("GolfTrix@google.com");
        int result = 0;
        int m = 0;
        for (int k = bytes.Length; m < k; m++)
        {
            result += (int)(bytes[m] + System.Math.Pow(2, m));
        }
        UserDefaultDataDesc UserDefaultData = Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData();
        Singleton<GameManager>.Instance.Config.SetValue("NickName", "GolfTrix", false);
        Singleton<GameManager>.Instance.Config.SetValue("PlayerID", result,false);

        

        // Gender and the starting currencies and hearts come from the default data table, so that
        // table must be loaded before this runs.
        Singleton<GameManager>.Instance.Config.SetValue("Gender", UserDefaultData.DefaultGender,false);
        Singleton<GameManager>.Instance.Config.SetValue("UpBody", 1,false);
        Singleton<GameManager>.Instance.Config.SetValue("Grade", 1, false);
		Singleton<GameManager>.Instance.Config.SetValue("GameMoney", UserDefaultData.DefaultPoint,false);
		Singleton<GameManager>.Instance.Config.SetValue("Cristal", UserDefaultData.DefaultGold,false);
		Singleton<GameManager>.Instance.Config.SetValue("Hearts", UserDefaultData.DefaultTeeCount,false);
		Singleton<GameManager>.Instance.Config.SetValue("MaxHearts", UserDefaultData.DefaultMaxTeeCount,false);
		Singleton<GameManager>.Instance.Config.SetValue("Country", 1,false);
        Singleton<GameManager>.Instance.Config.SetValue("InvenOpen", "Init",false);
		Singleton<GameManager>.Instance.Config.SetValue("Level", 1,false);
		Singleton<GameManager>.Instance.Config.SetValue("Exp", 0,false);

        Singleton<GameManager>.Instance.Config.SetValue("EnterCourseMode", SharedData.GameMode.NormalMode.ToString(), false);

		// Each default reward item is stored under its enum name; IronBall is always stored as -1
		// whatever its count.
		foreach(SharedData.RewardItemData Temp in UserDefaultData.DefaultItemDataList)
		{
            Singleton<GameManager>.Instance.Config.SetValue(Temp.Rewarditem.ToString(), Temp.Rewarditem == SharedData.INVEN_ITEM_TYPE.IronBall ? -1 : Temp.Count, false);
		}
    }

	/// <summary>
	/// Builds UserPlayerData from Config, creating a default profile when none exists. It clamps
	/// level and experience to the table maximums, creates the player model, and restores courses,
	/// inventory, quick slots and quests. It then recomputes the tee and free-coin timers.
	/// </summary>
	static public void SetCloudData()
	{
		int PlayerID = Singleton<GameManager>.Instance.Config.GetValueInt("PlayerID");
		string name = Singleton<GameManager>.Instance.Config.GetValueString("NickName");

        // PlayerID 0 means no stored profile; SetDefaultData writes one and the new ID is read
        // back.
        if (PlayerID == 0)
        {
            SetDefaultData();

            PlayerID = Singleton<GameManager>.Instance.Config.GetValueInt("PlayerID");
        }

		UserDefaultDataDesc UserDefaultData = Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData();
		int nLevel = Singleton<GameManager>.Instance.Config.GetValueInt("Level");

		// A level of 0 means level data was never stored, so default level, experience and max
		// hearts are written.
		if (nLevel == 0)
		{
			Singleton<GameManager>.Instance.Config.SetValue("Level", UserDefaultData.DefaultLevel,false);
			Singleton<GameManager>.Instance.Config.SetValue("Exp", UserDefaultData.DefaultExp,false);

            Singleton<GameManager>.Instance.Config.SetValue("MaxHearts", UserDefaultData.DefaultMaxTeeCount,false);
        }

		string strUserID = Singleton<GameManager>.Instance.Config.GetValueString("UserID");
		int nGender = Singleton<GameManager>.Instance.Config.GetValueInt("Gender");
		int nGrade = Singleton<GameManager>.Instance.Config.GetValueInt("Grade");
		int nGameMoney = Singleton<GameManager>.Instance.Config.GetValueInt("GameMoney");
		int nHearts = Singleton<GameManager>.Instance.Config.GetValueInt("Hearts");
		int nMaxHearts = Singleton<GameManager>.Instance.Config.GetValueInt("MaxHearts");
		int nCristal = Singleton<GameManager>.Instance.Config.GetValueInt("Cristal");
		int nCountry = Singleton<GameManager>.Instance.Config.GetValueInt("Country");
		int nCap = Singleton<GameManager>.Instance.Config.GetValueInt("Cap");
		int nSkin = Singleton<GameManager>.Instance.Config.GetValueInt("Skin");
		int nUpBody = Singleton<GameManager>.Instance.Config.GetValueInt("UpBody");
		int nDownBody = Singleton<GameManager>.Instance.Config.GetValueInt("DownBody");
		int nFoot = Singleton<GameManager>.Instance.Config.GetValueInt("Foot");
		nLevel = Singleton<GameManager>.Instance.Config.GetValueInt("Level");
		// Experience is stored as an int, so values are limited to the int range even though it is
		// kept as a long.
		long nExp = Singleton<GameManager>.Instance.Config.GetValueInt("Exp");
		
        // Clamps the level to the table maximum; for example, stored level 60 with MaxLevel 50
        // becomes 50.
        if ((int)UserDefaultData.MaxLevel < nLevel)
        {
            nLevel = (int)UserDefaultData.MaxLevel;
            Singleton<GameManager>.Instance.Config.SetValue("[LEVEL_UP_COUNT]", nLevel, false);
        }

        // Experience is clamped only in memory; the stored value is left unchanged.
        if (UserDefaultData.MaxExp < nExp)
        {
            nExp = UserDefaultData.MaxExp;
        }

        Singleton<GameManager>.Instance.Config.SetValue("[LEVEL_UP_COUNT]", nLevel, false);
    // Adds the player record only when none exists for this ID, so an existing record keeps its
    // previous values. The colour indices come straight from Config.
    AddGamePlayerInfo(strUserID, name, PlayerID, nGender, nGrade, nGameMoney, nCountry, Singleton<GameManager>.Instance.SkinColorList[nSkin], Singleton<GameManager>.Instance.PartsColorList[nCap], Singleton<GameManager>.Instance.PartsColorList[nUpBody], Singleton<GameManager>.Instance.PartsColorList[nDownBody], Singleton<GameManager>.Instance.PartsColorList[nFoot], nCristal, nHearts);

        UserExpTableDesc expdata = Singleton<GameManager>.Instance.UserExpTableManager.GetUserExpDesc(nLevel);

        // When the level has an entry in the experience table, its TeeCount replaces the stored
        // MaxHearts.
        if (expdata != null)
        {
            nMaxHearts = expdata.TeeCount;
        }

        // Retrieves the record ensured by AddGamePlayerInfo, then overlays the clamped level and
        // experience and the resolved max hearts.
        Singleton<GameManager>.Instance.UserPlayerData = Singleton<GameManager>.Instance.GamePlayerManager.FindPlayer(PlayerID);
        Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount = nMaxHearts;
        Singleton<GameManager>.Instance.UserPlayerData.Level = nLevel;
        Singleton<GameManager>.Instance.UserPlayerData.Exp = nExp;

		// The player model is kept across scene loads, and PlayerModelPrefab also stores its
		// GamePlayer as GamePlayerChar.
		GameObject.DontDestroyOnLoad(Singleton<GameManager>.Instance.GamePlayerObject = PlayerModelPrefab(Singleton<GameManager>.Instance.UserPlayerData.Gender, Singleton<GameManager>.Instance.UserPlayerData.PlayerID, true));

        // These list builders read UserPlayerData and the loaded tables, so they must run after
        // the record is assigned.
        EnterCourseList();            
		InventoryList();
		QuickSlotList();
        InitQuestList();

        CalcTeeTime();                        
        
        long LastTeeTime = 0;
        // The free-coin stamp follows the same rule as the tee stamp: 0 means none, and a stamp in
        // the past is cleared.
        LastTeeTime = Singleton<GameManager>.Instance.Config.GetValueLong("GetFreeUseTime");
		
		if(LastTeeTime == 0)
		{
			return;
		}
		
		System.DateTime AfterCoinPossessTime = new System.DateTime(LastTeeTime);
		double pastTime = AfterCoinPossessTime.Subtract(System.DateTime.Now).TotalSeconds;
		
		if(pastTime < 0)
		{
            Singleton<GameManager>.Instance.Config.SetValue("GetFreeUseTime", 0, true);
            Singleton<GameManager>.Instance.GetFreeRemainTime = 0;
		}
		else
		{
			// As in CalcTeeTime, this reduces to the stored stamp up to the gap between the two
			// clock reads.
			Singleton<GameManager>.Instance.GetFreeRemainTime = System.DateTime.Now.Ticks + (LastTeeTime - System.DateTime.Now.Ticks);
		}
	}

    /// <summary>
    /// Rebuilds QuestList from the LOBBY_QUEST slots. An empty first slot means quests were never
    /// stored, so the default quest IDs are written to slots 1 onward. Otherwise each slot is read,
    /// and a slot holding 0 falls back to the default for that position.
    /// </summary>
    public static void InitQuestList()
    {
        int QuestID = Singleton<GameManager>.Instance.Config.GetValueInt("[LOBBY_QUEST_" + 1 + "]");

        Singleton<GameManager>.Instance.QuestList = new List <int>();

        if (QuestID == 0)
        {
            int QuestSlot = 0;
            
            foreach (int Temp in Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().DefaultQuestIDList)
            {
                Singleton<GameManager>.Instance.Config.SetValue("[LOBBY_QUEST_" + (QuestSlot + 1) + "]", Temp, false);
                Singleton<GameManager>.Instance.QuestList.Add(Temp);

                QuestSlot++;
            }
        }
        else
        {
            // The slot count always follows the default quest list, so stored slots beyond it are
            // ignored.
            for (int SlotIndex = 0; SlotIndex < Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().DefaultQuestIDList.Count; SlotIndex++ )
            {
                int Index = Singleton<GameManager>.Instance.Config.GetValueInt("[LOBBY_QUEST_" + (SlotIndex + 1) + "]");

                Singleton<GameManager>.Instance.QuestList.Add(Index == 0 ?
                                                                        Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().DefaultQuestIDList[SlotIndex] : Index);
            }
        }
    }

	/// <summary>
	/// Adds each course mode stored in EnterCourseMode to the player's rank title list. The value
	/// is split on '|', so "NormalMode|HardMode" adds two titles. An empty value stores NormalMode
	/// and adds it. The method appends without clearing, so a second call adds duplicates.
	/// </summary>
	public static void EnterCourseList()
	{
		//코스리스트관련
        string Data = Singleton<GameManager>.Instance.Config.GetValueString("EnterCourseMode");

        string ModeList = Data;
        string[] tempArray = ModeList.Split('|');

        if (Data.Equals(string.Empty))
        {
            Singleton<GameManager>.Instance.Config.SetValue("EnterCourseMode", SharedData.GameMode.NormalMode.ToString(), false);
            Singleton<GameManager>.Instance.UserPlayerData.UserRankTitleList.Add(SharedData.GameMode.NormalMode.ToString());
        }
        else
        {
            for (int i = 0; i < tempArray.Length; i++)
			{
                Singleton<GameManager>.Instance.UserPlayerData.UserRankTitleList.Add(tempArray[i]);
            }
        }

	}

	/// <summary>
	/// Loads item counts from Config into the inventory for every item in every inventory slot
	/// description. The item's position in its list becomes its INVEN_SLOT. A missing count is
	/// written back as 0, or -1 for IronBall, which is always sent as -1.
	/// </summary>
	public static void InventoryList()
	{
		//인벤토리에 대한 정보

		foreach (GameInvenSlotDesc GameInvenSlot in Singleton<GameManager>.Instance.GameInvenSlotManager)
		{
			for(int i = 0 ; i < GameInvenSlot.ItemList.Count ; i++)
			{
                SharedData.INVEN_ITEM_TYPE Type = GameInvenSlot.ItemList[i];

                GameItemDesc GameItem = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)Type);
                
                int nCount = Singleton<GameManager>.Instance.Config.GetValueInt(Type.ToString());

                if (nCount == 0)
                {
                    Singleton<GameManager>.Instance.Config.SetValue(Type.ToString(), Type == SharedData.INVEN_ITEM_TYPE.IronBall ? -1 : nCount, false);
                }

				UpdateInvenData(GameItem.InvenGroupType,(SharedData.INVEN_SLOT)i,Type,Type == SharedData.INVEN_ITEM_TYPE.IronBall ? -1 : nCount);
			}
		}
	}

	/// <summary>
	/// Restores the three quick slots from QuickSlot_0 to QuickSlot_2 as enum names. An empty slot
	/// becomes NoneItem, and a name that is not an INVEN_ITEM_TYPE makes Enum.Parse throw.
	/// </summary>
	public static void QuickSlotList()
	{
        for (int i = 0; i < 3; i++)
        {
            SharedData.INVEN_ITEM_TYPE Type = SharedData.INVEN_ITEM_TYPE.NoneItem;

            string ItemIndex = Singleton<GameManager>.Instance.Config.GetValueString("QuickSlot_" + i);

            if (!ItemIndex.Equals(string.Empty))
            {
                Type = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE), ItemIndex);
            }

            Singleton<GameManager>.Instance.QuickItemList.Add(Type);
        }
        //왼쪽부터 읽어서 추가시킨다.
	}

	/// <summary>
	/// Only advances the progress display across the Effect patch entries; no assets are loaded
	/// here. Each entry adds (100 - progress) divided by the entry count. Starting at 10 with three
	/// entries, the callback receives 40, 70 and 100, labelled "10", "40" and "70".
	/// </summary>
	public static IEnumerator PatchListLoad(GameManager.CallBackFunc func, float progress)
	{
        float progressvalue = progress;
        
        List<PatchDesc> list = Singleton<GameManager>.Instance.GamePatchDescManager.GetPatchTypeList(PatchDesc.PatchType.Effect);

        foreach (PatchDesc desc in list)
        {
            if (func != null)
            {
                yield return Singleton<GameManager>.Instance.StartCoroutine(func(((int)progressvalue).ToString(), progressvalue += ((100 - progress) / list.Count)));
            }
        }
	}

    /// <summary>
    /// Queues a bundle load for every patch entry of the given type at typename plus the entry's
    /// prefab name, passing the entry version only when version is true, otherwise -1. It waits for
    /// the data manager, then for the loader. With no entries, it marks the loader loaded and only
    /// reports completion.
    /// </summary>
    public static IEnumerator TypePatchListLoad(string typename, PatchDesc.PatchType type, Data.DataManager manager, IAsyncLoader loader, GameManager.CallBackFunc func, float curprog, float lastprog, bool version = false)
    {
		List<PatchDesc> list = Singleton<GameManager>.Instance.GamePatchDescManager.GetPatchTypeList(type);

        if (list != null)
        {
            foreach (PatchDesc desc in list)
            {
                manager.LoadAssetBundle(AssetHelper.GetAssetBundleTargetPath(typename + desc.PrefabName), version ? desc.Version : -1);
            }

			yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(manager, func, curprog, lastprog, curprog, false));        

			yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(new IAsyncLoader [] {loader} , func, "Load Complete" , lastprog, 10.0f, false));        
        }
        else
        {
            loader.IsLoaded = true;
            yield return Singleton<GameManager>.Instance.StartCoroutine(WaitForAsyncLoadFinished(new IAsyncLoader [] { loader }, func, "Load Complete", lastprog, 10.0f, false));        
        }
    }

	/// <summary>
	/// Creates a player record with the given part colours only when no record exists for charid;
	/// an existing record is returned unchanged and not updated.
	/// </summary>
	public static void AddGamePlayerInfo(string userid, string name, int charid, int genderid, long grade, long gold, int country
                                         , Color skin, Color cap, Color up, Color down, Color foot, long cristal, long hearts)
	{
		SharedData.PlayerData record = null;
		SharedData.PlayerData.PlayerParts Parts = null;

		record = Singleton<GameManager>.Instance.GamePlayerManager.FindPlayer(charid);

		if(record == null)
		{
			Parts = new SharedData.PlayerData.PlayerParts( cap,up, down, skin, foot);

			record = new SharedData.PlayerData( userid, name, charid, genderid, Parts, grade, gold, cristal, hearts, country);

			Singleton<GameManager>.Instance.GamePlayerManager.AddPlayer(charid, record);
		}
	}


	/// <summary>
	/// Same as the coloured overload but with all parts black; an existing record for charid is
	/// left as is.
	/// </summary>
	public static void AddGamePlayerInfo(string userid, string name, int charid, int genderid, long grade, long gold, long cristal, long hearts, int country)
	{
		SharedData.PlayerData record = null;
		SharedData.PlayerData.PlayerParts Parts = null;
		
		record = Singleton<GameManager>.Instance.GamePlayerManager.FindPlayer(charid);
		
		if(record == null)
		{
			Parts = new SharedData.PlayerData.PlayerParts( Color.black,Color.black, Color.black, Color.black, Color.black);
			
			record = new SharedData.PlayerData( userid, name, charid, genderid, Parts, grade, gold, cristal, hearts, country);
			
			Singleton<GameManager>.Instance.GamePlayerManager.AddPlayer(charid, record);
		}
	}

    /// <summary>
    /// Creates a record without account id, crystals or hearts, using the shorter PlayerData
    /// constructor; it does nothing when charid already exists.
    /// </summary>
    public static void AddGamePlayerInfo(string name, int charid, int genderid, long grade, long gold, int country)
    {
        SharedData.PlayerData record = null;
        SharedData.PlayerData.PlayerParts Parts = null;
		
        record = Singleton<GameManager>.Instance.GamePlayerManager.FindPlayer(charid);
		
        if(record == null)
        {
            Parts = new SharedData.PlayerData.PlayerParts( Color.black,Color.black, Color.black, Color.black, Color.black);
			          
            record = new SharedData.PlayerData( name, charid, genderid, Parts, grade, gold, country);
			
            Singleton<GameManager>.Instance.GamePlayerManager.AddPlayer(charid, record);
        }
    }

    /// <summary>
    /// Builds the player's course list for one mode from the map table. Each map becomes a stage in
    /// its course, using stored state, points and grade, and missing courses are created with
    /// stored or default state. The course list returned for the player must not be null.
    /// Afterwards, every non-zero course point is mirrored into Config.
    /// </summary>
    public static void InitCourseData(int charid, string ModeName)
    {
        List < SharedData.PlayerData.CourseData> temp = null;

        temp = Singleton<GameManager>.Instance.GamePlayerManager.FindTitleCourseList(charid, ModeName);

        foreach (GameMapDesc gamemapdesc in Singleton<GameManager>.Instance.GameMapDescManager)
        {
            SharedData.PlayerData.CourseData tempcourse = null;
            SharedData.PlayerData.CourseData.StageData tempstage = null;

            tempcourse = temp.Find(delegate(SharedData.PlayerData.CourseData carray) { return carray.CourseID == gamemapdesc.CourseNumber; });

            SharedData.CourseState tempstate = SharedData.CourseState.Close;

            if (Singleton<GameManager>.Instance.Config != null)
            {
                // By default only stage 1 of each course is open, and IsDebugUI opens every stage
                // that has no stored state.
                tempstate = (gamemapdesc.StageNumber == 1) ? SharedData.CourseState.Open : SharedData.CourseState.Close;
                // Keys are course, stage and map ID joined by underscores; course 2, stage 1, map
                // 7 gives "2_1_7_State", and the Point and Grade keys follow the same form.
                string stateKey = gamemapdesc.CourseNumber + "_" + gamemapdesc.StageNumber + "_" + gamemapdesc.MapID + "_State";

                string datastate = Singleton<GameManager>.Instance.Config.GetValueString(stateKey);
                if (!datastate.Equals(string.Empty))
                {
                    tempstate = (SharedData.CourseState)System.Enum.Parse(typeof(SharedData.CourseState), datastate);
                }
                else
                {
                    if (Singleton<GameManager>.Instance.IsDebugUI)
                    {
                        tempstate = SharedData.CourseState.Open;
                    }

                    // The default state is persisted the first time a stage is seen, so later runs
                    // read it back from Config.
                    Singleton<GameManager>.Instance.Config.SetValue(stateKey, tempstate, false);
                }

                tempstage = new SharedData.PlayerData.CourseData.StageData(tempstate, gamemapdesc.StageNumber, gamemapdesc.MapID);

                int storenum = Singleton<GameManager>.Instance.Config.GetValueInt(gamemapdesc.CourseNumber + "_" + gamemapdesc.StageNumber + "_" + gamemapdesc.MapID + "_Point");

                tempstage.CurPoint = storenum;
                tempstage.State = tempstate;

                string storegrade = Singleton<GameManager>.Instance.Config.GetValueString(gamemapdesc.CourseNumber + "_" + gamemapdesc.StageNumber + "_" + gamemapdesc.MapID + "_Grade");

                if (!storegrade.Equals(string.Empty))
                {
                    SharedData.MapGrade tempgrade = (SharedData.MapGrade)System.Enum.Parse(typeof(SharedData.MapGrade), storegrade);
                    tempstage.Grade = tempgrade;
                }
            }


            if (tempcourse == null)
            {
                tempcourse = new SharedData.PlayerData.CourseData();

                tempcourse.CourseID = gamemapdesc.CourseNumber;
                // Only course 1 starts open; a state stored under "Course = n" overrides the
                // default, and a missing one is stored.
                tempcourse.CourseState = gamemapdesc.CourseNumber == 1 ? SharedData.CourseState.Open : SharedData.CourseState.Close;

                if (Singleton<GameManager>.Instance.IsDebugUI)
                {
                    tempcourse.CourseState = SharedData.CourseState.Open;
                }

                string store = Singleton<GameManager>.Instance.Config.GetValueString("Course = " + gamemapdesc.CourseNumber);
                if (!store.Equals(string.Empty))
                {
                    tempstate = (SharedData.CourseState)System.Enum.Parse(typeof(SharedData.CourseState), store);
                }
                else
                {
                    tempstate = tempcourse.CourseState;
                    Singleton<GameManager>.Instance.Config.SetValue("Course = " + gamemapdesc.CourseNumber, tempcourse.CourseState, false);
                }

                tempcourse.CourseState = tempstate;

                temp.Add(tempcourse);
            }

            // Each map adds one stage to its course, in table order.
            tempcourse.StageList.Add(tempstage);
        }

        foreach (GameMapDesc gamemapmanager in Singleton<GameManager>.Instance.GameMapDescManager)
        {
            int getvaluepoint = Singleton<GameManager>.Instance.GamePlayerManager.GetCoursePoint(charid, ModeName, gamemapmanager.CourseNumber);
            if (getvaluepoint != 0)
            {
                Singleton<GameManager>.Instance.Config.SetValue("Course = " + gamemapmanager.CourseNumber + "_Point", getvaluepoint, false);
            }
        }
    }

	/// <summary>
	/// Instantiates the shared player root and the gender's character prefab as its child, then
	/// applies the stored part colours. When user is true, it stores the GamePlayer as
	/// GamePlayerChar. It returns the root, or null when no record exists for UserID.
	/// </summary>
	public static GameObject PlayerModelPrefab(int gender, int UserID, bool user = false)
	{		
		GamePlayerDesc PlayerDesc = Singleton<GameManager>.Instance.GamePlayerDescManager.GetPlayerDesc(gender);
		
		GameObject rootPrefab = Resources.Load("Prefab/GamePlayObject/GamePlayer") as GameObject;
		GameObject root = GameObject.Instantiate(rootPrefab);

        

        GameObject character = Resources.Load("Prefab/GamePlayObject/" + PlayerDesc.PlayerPrefabName) as GameObject;
        GameObject Player = GameObject.Instantiate(character);

        Player.transform.parent = root.transform;

        GamePlayer Playerdata = Player.GetComponent<GamePlayer>();

		SharedData.PlayerData record = Singleton<GameManager>.Instance.GamePlayerManager.FindPlayer(UserID);
		
		if(record == null)
		{
			return null;
		}

		if (user == true)
		{
			Singleton<GameManager>.Instance.GamePlayerChar = Playerdata;
		}

		Playerdata.UserID = UserID;

		// Parts are initialized before colouring, since PartsColor acts on the initialized parts.
		Playerdata.GamePlayerInitParts();

		if (record.Parts != null)
		{
            Playerdata.PartsColor(SharedData.GamePlayerParts.Player_Cap, record.Parts.CapsColor);
            Playerdata.PartsColor(SharedData.GamePlayerParts.Player_UpBody, record.Parts.UpBodyColor);
            Playerdata.PartsColor(SharedData.GamePlayerParts.Player_DownBody, record.Parts.DownBodyColor);
            Playerdata.PartsColor(SharedData.GamePlayerParts.Player_Skin, record.Parts.SkinColor);
            Playerdata.PartsColor(SharedData.GamePlayerParts.Player_Foot, record.Parts.FootColor);
        }

		return root;
	}

	public static void UpdateInvenData(SharedData.INVEN_GROUP group, SharedData.INVEN_SLOT slot, SharedData.INVEN_ITEM_TYPE index, int count)
	{
        SharedData.InvenData data = new SharedData.InvenData(slot, index, count);
		Singleton<GameManager>.Instance.GameInvenManager.UpdateInventoryData(group, data);
	}
    /// <summary>
    /// Finds or creates the board for the collection, clears it and refills it from the score list.
    /// Each packed value is split into score and country by LongToIntegersConvert.
    /// </summary>
    public static void RankUserList(int Collection,List<GooglePlayGames.PlayGamesScore> list)
    {

        SharedData.LeaderboardList leaderboard = null;

        leaderboard = Singleton<GameManager>.Instance.RankBoard.Find(delegate(SharedData.LeaderboardList board) { return board.Collection == Collection; });

        if (leaderboard == null)
        {
            leaderboard = new SharedData.LeaderboardList();
            leaderboard.Collection = Collection;
            Singleton<GameManager>.Instance.RankBoard.Add(leaderboard);
        }

        leaderboard.List.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            SharedData.LeaderboardList.LeaderboardData data = null;

            data = new SharedData.LeaderboardList.LeaderboardData();

            data.Rank = list[i].rank;
            data.UserName = list[i].userID;
            LongToIntegersConvert(list[i].value, ref data.Score, ref data.Country);

            leaderboard.List.Add(data);
        }
    }

    /// <summary>
    /// Scrolls the main texture horizontally by gap and sets the vertical offset to 0. Reading
    /// Renderer.material gives that renderer its own material instance, so other objects sharing
    /// the material are not scrolled.
    /// </summary>
    public void MaterialUVAni(Renderer UV, float gap)
    {
        if (UV == null) 
        {
            return;
        }

        float offsetpos = UV.material.GetTextureOffset("_MainTex").x;
                
        UV.material.SetTextureOffset("_MainTex", new Vector2(offsetpos + gap, 0.0f));
    }

	/// <summary>
	/// Reports whether a touch lands on a visible fog texel. The hit point is mapped into texels
	/// from the collider's world x and y bounds, so the mapping matches only for a fog quad lying
	/// in the XY plane. For example, a hit at x 0 on bounds from -5 with size 10 and a 256-wide
	/// texture gives column 128.
	/// </summary>
	public bool IsTouchWeatherFog(TouchInput input)
	{
        if (UseBrushing == false)
        {
            return false;
        }

		Ray ray = Singleton<GameManager>.Instance.GameCamera.ScreenPointToRay(input.TouchPosition);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit))
		{
			if(hit.collider.gameObject.tag.Equals("Weather_Fog"))
			{
				Renderer render = hit.collider.gameObject.GetComponent<Renderer>();
				
				Texture2D tex  = render.material.mainTexture as Texture2D;
				
				int X = (int)(tex.width * (hit.point.x - hit.collider.bounds.min.x) / hit.collider.bounds.size.x);
				int Y = (int)(tex.height * (hit.point.y - hit.collider.bounds.min.y) / hit.collider.bounds.size.y);

                Color col = tex.GetPixel(X, Y);

                // A fully transparent texel counts as already cleared, so it does not report fog.
                if (col.a == 0.0f)
                {
                    return false;
                }

				return true;
			}
		}
		
		return false;
	}

    /// <summary>
    /// True once FogTextureCopy has created the writable copy for the current fog.
    /// </summary>
    public bool IsWeatherFog()
    {
        if (FogTexture == null) 
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Sets the alpha of every texel that is not already transparent. Erased texels stay at 0 and
	/// remain cleared, and passing 0 clears the whole fog permanently. The texture is uploaded only
	/// when something changed.
	/// </summary>
	public void UpdateFogTexture(float alpha)
	{
		if(FogTexture == null)
		{
			return;
		}

        bool Dirty = false;

		int FogTexWidth = FogTexture.width;
		int FogTexHeight =  FogTexture.height;

        for (int cx = 0; cx < FogTexWidth; cx++)
        {
            for (int cy = 0; cy < FogTexHeight; cy++)
            {
                Color col = FogTexture.GetPixel(cx, cy);

                if (col.a != 0.0f)
                {
                    col.a = alpha;
                    FogTexture.SetPixel(cx, cy, col);
                    Dirty = true;
                }
            }
        }

        if (Dirty)
        {
            FogTexture.Apply();
        }
	}

    /// <summary>
    /// Refills the pool with 0 through iMax - 1; an iMax of 0 or less leaves it empty.
    /// </summary>
    public void NumberList(int iMax)
    {
        RandomNumberList.Clear();

        for(int cx = 0 ; cx < iMax ; cx++)
        {
            RandomNumberList.Add(cx);
        }
    }

    /// <summary>
    /// Draws a random value from the pool and removes it, so each value is returned once until the
    /// pool is refilled. On an empty pool, Random.Range(0, 0) returns 0 and the index access
    /// throws.
    /// </summary>
    public int RandomNumber()
    {
        int iCount = 0;
        int iRand = 0;

        iRand = UnityEngine.Random.Range(0, RandomNumberList.Count);

        iCount = RandomNumberList[iRand];

        // Remove takes the first equal value; values from NumberList are unique, so this removes
        // the drawn entry.
        RandomNumberList.Remove(RandomNumberList[iRand]);

        return iCount;
    }

	/// <summary>
	/// Clears a disc of fog around the touched texel, using the same texel mapping as
	/// IsTouchWeatherFog. It returns true for any fog hit, even when nothing was left to erase.
	/// </summary>
	public bool WeatherFogErase(TouchInput input)
	{
        if (UseBrushing == false)
        {
            return false;
        }

        Ray ray = Singleton<GameManager>.Instance.GameCamera.ScreenPointToRay(input.TouchPosition);
		RaycastHit hit = new RaycastHit();

		if(Physics.Raycast(ray, out hit) && FogTextureTouch)
		{
			if(hit.collider.gameObject.tag.Equals("Weather_Fog"))
			{
				Renderer render = hit.collider.gameObject.GetComponent<Renderer>();

				Texture2D tex  = render.material.mainTexture as Texture2D;
				
				int X = (int)(tex.width * (hit.point.x - hit.collider.bounds.min.x) / hit.collider.bounds.size.x);
				int Y = (int)(tex.height * (hit.point.y - hit.collider.bounds.min.y) / hit.collider.bounds.size.y);
				
                CircleAlgorithm(X, Y, ref tex);

                return true;
			}
		}

        return false;
	}

    /// <summary>
    /// Clears the alpha of texels inside a radius-31 disc centred on the given texel, clipped to
    /// the texture edges. Each texel's centre is tested against the disc, so cx 0 and cy 31 gives
    /// 930.25 + 0.25 = 930.5, within 961. The texture is uploaded once at the end, only if any
    /// texel changed.
    /// </summary>
    public void CircleAlgorithm(int centerX, int centerY, ref Texture2D texture)
    {
        int cy;
        int cx;
        int r = 31;
        bool Dirty = false;

        for (cy = 0; cy < r * 2; cy++)
        {
            for (cx = 0; cx < r * 2; cx++)
            {
                if (((cx + 0.5 - r) * (cx + 0.5 - r) + (cy + 0.5 - r) * (cy + 0.5 - r)) <= r * r)
                {
                    int X = centerX + (cx - r);
                    int Y = centerY + (cy - r);

                    if (X >= 0 && Y >= 0 && X < texture.width && Y < texture.height)
                    {
                        Color col = texture.GetPixel(X, Y);

                        if (col.a != 0.0f)
                        {
                            col.a = 0.0f;
                            texture.SetPixel(X, Y, col);
                            Dirty = true;
                        }
                    }
                }
            }
        }

        if (Dirty)
        {
            texture.Apply();
        }
    }

    /// <summary>
    /// Applies parallax to registered backgrounds other than BG_Sky. Strength starts at 2 and drops
    /// by one per non-sky object in list order, so the first layer moves twice as far as the second
    /// and the third does not move. A horizontal delta of 10 scrolls the first layer's texture by
    /// 0.016.
    /// </summary>
    public void BackGroundCameraMove(Vector3 OriginalPos, Vector3 TargetPos)
    {
        int iRender = 2;

        foreach (BackGroundObject Bgobj in BgList)
        {        
            if (Bgobj.BgObject.tag.Equals("BG_Sky"))
            { 
            }
            else
	        {
                float nDelta = (TargetPos.x - OriginalPos.x);

                MaterialUVAni(Bgobj.BgObject.GetComponent<Renderer>(), iRender * nDelta * 0.0008f);

                float delta = (TargetPos.y - OriginalPos.y);

                Vector3 movepos = Bgobj.BgObject.transform.position;

                movepos.y -= iRender * delta * 0.5f;

                // A new position is applied only at or below the stored centre height, so the
                // layer never rises above where it was registered.
                if (movepos.y <= Bgobj.CenterPos.y)
                {
                    Bgobj.BgObject.transform.position = movepos;
                }

                iRender--;
            }
        }
    }

    /// <summary>
    /// Polls a data manager's load entries each frame for up to waitDuration seconds. Each entry's
    /// progress change is reported through the callback. With lastprovalue 0, each entry is
    /// weighted at 100; otherwise each gets (100 - lastprovalue) divided by the entry count, so 40
    /// with three entries gives 20 each. A null or empty entry list returns at once.
    /// </summary>
    static public IEnumerator WaitForAsyncLoadFinished(Data.DataManager Manager, CallBackFunc func = null, float progressvalue = 0, float lastprovalue = 0, float waitDuration = 10.0f, bool lastLoad = false)
    {
        if (Manager == null)
        {
            yield break;
        }

        float startTime = Time.time;
        float endTime = startTime + waitDuration;

        bool allLoaded = true;

        float tooltiptime = startTime + 3.0f;

        float oneManagerProgress = 0;

        if (Manager.datalist == null)
        {
            yield break;
        }

        if (Manager.datalist.Count == 0)
        {
            yield break;
        }

        oneManagerProgress = lastprovalue == 0 ? 100.0f : (100.0f - lastprovalue) / Manager.datalist.Count;

        while (true)
        {
            if (Time.time > endTime)
            {
                allLoaded = false;
                break;
            }

            // The first tip appears after 3 seconds and is then refreshed every 2 seconds while
            // loading continues.
            if (Time.time >= tooltiptime)
            {
                int RandomToolTipIndex = Random.Range(0, 28);
                Singleton<GameManager>.Instance.LoadingTipComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameToolTip_" + RandomToolTipIndex);
                if (Singleton<GameManager>.Instance.LoadingTipComment == null)
                {
                    Singleton<GameManager>.Instance.LoadingTipComment = string.Empty;
                }
                tooltiptime = Time.time + 2.0f;
            }
            allLoaded = true;

            foreach (Data.DataManager.LoadData data in Manager.datalist)
            {
                if (data.pastprogress != data.progress && !data.isloaded)
                {
                    if (func != null)
                    {
                        yield return Singleton<GameManager>.Instance.StartCoroutine(func(((int)progressvalue).ToString(), progressvalue += ((data.progress - data.pastprogress) * oneManagerProgress)));
                    }

                    data.pastprogress = data.progress;
                }

                // Every entry is checked each frame, and the loop ends only when all report loaded
                // or the time runs out.
                allLoaded &= data.isloaded;
            }


            // All of the registered managers must be complete and loaded for us to exit early.
            if (allLoaded)
            {
                if (func != null)
                {
                    yield return Singleton<GameManager>.Instance.StartCoroutine(func(((int)progressvalue).ToString(), progressvalue));
                }

                break;
            }

            yield return null;
        }
    }

	/// <summary>
	/// Polls asynchronous loaders each frame for up to waitDuration seconds, reporting each
	/// loader's progress change through the callback. Each loader is weighted at 100 when
	/// progressvalue is 0, otherwise at (100 - progressvalue) divided by the loader count. Loaders
	/// still unloaded at the timeout are logged by type.
	/// </summary>
	static public IEnumerator WaitForAsyncLoadFinished(System.Collections.Generic.IEnumerable<IAsyncLoader> asyncAssetManagers, CallBackFunc func = null, string progressstr = null, float progressvalue = 0, float waitDuration = 10.0f, bool lastLoad = false)
	{
		if (asyncAssetManagers == null)
		{
			yield break;
		}

		float startTime = Time.time;
		float endTime = startTime + waitDuration;

		bool allLoaded = true;
		
		float tooltiptime = startTime + 3.0f;

		int loadCount = 0;
		float oneManagerProgress = 0;
		
		// The sequence is enumerated once just to count it, so it must yield the same loaders each
		// time it is enumerated.
		foreach (IAsyncLoader manager in asyncAssetManagers)
		{
			loadCount++;
		}

        oneManagerProgress = progressvalue == 0 ? 100.0f : (100.0f - progressvalue) / loadCount;

        if (Singleton<GameManager>.Instance.LoadingTipComment == null)
        {
            Singleton<GameManager>.Instance.LoadingTipComment = string.Empty;
        }

		while (true)
		{
            float totalProgress = 0.0f;

			if (Time.time > endTime)
			{
				allLoaded = false;
				break;
			}
			
			if (Time.time >= tooltiptime)
			{
				int RandomToolTipIndex = Random.Range(0, 28);
                
                if (Singleton<GameManager>.Instance.GameLocalTextManager != null)
                {
                    Singleton<GameManager>.Instance.LoadingTipComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameToolTip_" + RandomToolTipIndex);
                }

                if (Singleton<GameManager>.Instance.LoadingTipComment == null)
                {
                    Singleton<GameManager>.Instance.LoadingTipComment = string.Empty;
                }

                // Tips here refresh every 3 seconds, unlike the 2-second interval in the data
                // manager overload.
                tooltiptime = Time.time + 3.0f;
			}
            
			allLoaded = true;

			foreach (IAsyncLoader manager in asyncAssetManagers)
			{
                if (manager.PastProgress != manager.LoadProgress)
                {
                    totalProgress += manager.LoadProgress * oneManagerProgress;

                    if (func != null)
                    {                        
                        yield return Singleton<GameManager>.Instance.StartCoroutine(func(((int)progressvalue).ToString(), progressvalue += ((manager.LoadProgress - manager.PastProgress) * oneManagerProgress)));
                    }

                    manager.PastProgress = manager.LoadProgress;
                }

				// Scanning stops at the first unloaded loader, so loaders after it are not checked
				// or reported until it finishes; list order decides the order of progress reports.
				if (!manager.IsLoaded)
				{
					allLoaded = false;
					break;
				}
			}
			
			// All of the registered managers must be complete and loaded for us to exit early.
			if (allLoaded)
			{
                if (func != null)
                {
                    yield return Singleton<GameManager>.Instance.StartCoroutine(func(((int)progressvalue).ToString(), progressvalue));
                }

				break;
			}

			yield return null;
		}

		// After a timeout, each loader still not loaded is logged, and the caller continues
		// without an error.
		if (allLoaded == false)
		{
			foreach (IAsyncLoader manager in asyncAssetManagers)
			{
				if (!manager.IsLoaded)
				{
                    MyDebug.Debug.Log("Load Failed: " + manager.GetType());
				}
			}
		}
	}

	public static bool IsDevelopmentBuild()
	{
		return false;
	}

    public static void MatchStartedEvent(bool success, TurnBasedMatch match)
    {
       
    }
}
