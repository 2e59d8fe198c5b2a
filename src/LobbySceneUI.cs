/*
 * Drives the lobby's shared top bar and header: currency, heart and level readouts, back and title
 * areas, and a rewarded-ad "get free" button. Start wires the button handlers and sets the initial
 * ad-button state. Update animates the gold, crystal and level readouts and maps the escape key to
 * Back. FixedUpdate runs the ad-button state machine and the heart recharge countdown. Both loops
 * read and write counters kept on GameManager.Instance (PastCoin, PastPoint, PastLevel, PastExp,
 * GetFreeRemainTime, TeeReMainTime) and persist values through its Config. Navigation and shop
 * requests are not handled here; they are raised as events for other code to act on.
 */
using UnityEngine;

public class LobbySceneUI : MonoBehaviour
{	
	#region 인스턴스 생성
	public UIImageButton GetFreeButton;
	public UIImageButton MoreGameButton;
	public UIImageButton GooglePlayButton;
	public UIImageButton OptionButton;
	public TapjoyUnity.TJPlacement  GetFree;

	public AudioClip BackBtnSound;
	
	/// <summary>
	/// Serializable so that Unity shows these references as one group in the inspector, where they
	/// are assigned; every method below dereferences them without null checks.
	/// </summary>
	[System.Serializable]
	public class LobbySceneGroups
	{
		#region 버튼UI
		public UIImageButton BackButton;
		public UIImageButton GameMoney;
		public UIImageButton Cristal;
		public UIImageButton Hearts;
		
		public UIImageButton Option;
		public UIImageButton GooglePlay;
		#endregion
			
		#region 하단퀵버튼
		public QuickButtonInfo Lobby;
		public QuickButtonInfo GM_Shop;
		public QuickButtonInfo Inven;
		public QuickButtonInfo CourseSelect;
		public QuickButtonInfo CharInfo;
		#endregion

		#region 상단 재화 라벨UI
		public UILabel GameMoneyCount;
		public UILabel CristalCount;
		public UILabel HeartsCount;
		public UILabel HeartsRechargeTime;
		#endregion
			
		#region 중간라벨 Ui
		public UILabel TitleName;
		public UISprite TitleColorSpr;
		#endregion
			
		#region 계급 레벨 UI
		public UILabel LevelTitle;
		public UILabel CurLevel;
		public UIProgressBar LevelProgress;
		#endregion
			
		#region 하트 완료 시간 나오는 곳
		public UILabel RemainTime;
		#endregion

		#region 백버튼 UI
		public GameObject CenterBarObj;
		public UILabel SceneTitle;
		public GameObject BackObject;
		public UILabel BackName;
		#endregion
		
		#region 무료광고 UI
		public UILabel GetFreeTime;
		public UILabel AdsNoReady;
		#endregion
	}
	
	public LobbySceneGroups LobbySceneGroup;
	
	public delegate void OnNormalVoidEvent();
	public event OnNormalVoidEvent CashItemTabMove;
	public event OnNormalVoidEvent OnPVPMessageEventHandler;
	public delegate void OnNormalClickEvent(GameObject obj);
	
	public delegate void OnSceneStateEvent(SharedData.LobbyState SceneState, bool ingame = false);
	public event OnSceneStateEvent OnSceneChangeEventHandler;
	public event OnNormalVoidEvent OnBackButtonEventHandler;
	
	public event OnNormalVoidEvent OnGoogleViewEventHandler;
	public event OnNormalVoidEvent OnOptionViewEventHandler;

	public event OnNormalVoidEvent UnityAdsCheckEventHandler;
	public delegate void OnNormalTwoEvent(int type, int count);
	public event OnNormalTwoEvent OnAdsRewardEventHandler;

	protected bool ActiveAds;

	#region 숫자 변화 처리
	/// <summary>
	/// Each Direction flag marks a running count-up animation, and its Time field holds the seconds
	/// accumulated since it began. Each frame adds the remaining gap times that accumulated time,
	/// so the readout moves faster the longer it runs.
	/// </summary>
	protected bool PointDirection;
	protected float PointDirectionTime;
	protected bool CoinDirection;
	protected float CoinDirectionTime;
	protected bool LevelDirection;
	protected float LevelDirectionTime; 

	#endregion

	/// <summary>
	/// FreeReadyCheckValue switches the disabled ad button from cooldown countdown into polling for
	/// ad readiness; FreeReadyCheckTime sums the fixed-step deltas between polls.
	/// </summary>
	protected bool FreeReadyCheckValue;
	protected float FreeReadyCheckTime;	
	#endregion
	
	
	// Use this for initialization
	void Start () 
	{
		// TJPlacement.OnRequestSuccess is a static event, so it is removed in OnDestroy; otherwise
		// the event would keep calling this handler after the object is destroyed.
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		UIHelper.RegisterUIButtonHandler(LobbySceneGroup.GameMoney, this.gameObject, OnPointBuy, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(LobbySceneGroup.Cristal, this.gameObject, OnGoldBuy, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(LobbySceneGroup.Hearts, this.gameObject, OnTeeBuy, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(LobbySceneGroup.BackButton, this.gameObject, OnBackButton, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(GetFreeButton, this.gameObject, GetFreeEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(MoreGameButton, this.gameObject, MoreGameEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(GooglePlayButton, this.gameObject, GooglePlayEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(OptionButton, this.gameObject, OptionEvent, UIButtonMessage.Trigger.OnRelease);
		
		if (GameManager.Instance.GameLocalTextManager != null)
			UIHelper.SetLabelText(LobbySceneGroup.BackName, GameManager.Instance.GameLocalTextManager.GetTextDesc("Back"));

		// A GetFreeEnable of 0 hides the ad button and clears any pending cooldown, so the
		// countdown logic never treats a stale end time as live.
		if (GameManager.Instance.UserDefaultDataManager.GetUserDefaultData().GetFreeEnable == 0)
		{
			GameManager.Instance.GetFreeRemainTime = 0;
			GetFreeButton.gameObject.SetActive(false);
		}
		else
			GetFreeButton.gameObject.SetActive(true);

		string NoReadyAdTimeLabel = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_ADREWARD_OVER");
		UIHelper.SetLabelText(LobbySceneGroup.AdsNoReady, NoReadyAdTimeLabel);
		LobbySceneGroup.AdsNoReady.gameObject.SetActive(false);

		// A nonzero GetFreeRemainTime is a cooldown end time in ticks. Greying and disabling the
		// button here hands it to the countdown branch of UnityAdsCheckUpdate, which re-enables it
		// when that time passes.
		if (GameManager.Instance.GetFreeRemainTime != 0)
        {
        	GetFreeButton.target.color = new Color(103f/255f, 103f/255f, 103f/255f);
        	GetFreeButton.isEnabled = false;
        }
	}

	void OnDestroy()
	{
		TapjoyUnity.TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
	}
	
	public void HandlePlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
    {
		// The placement argument is ignored: any successful placement request shows the GetFree
		// placement's content, if it is ready.
		if (GetFree.IsContentReady())
		{
		    GetFree.ShowContent();
		}
		
		GetFreeButton.enabled = true;
    }

    void GetFreeEvent(GameObject obj)
    {
		AndroidManager.GetInstance().IsNetworkState();

		// When the ad is not ready, the button is greyed and disabled, the not-ready label is
		// shown and polling starts; UnityAdsCheckUpdate then re-checks every 40 seconds.
		if (Singleton<GameUnityAds>.Instance.IsAdsReady("ads0002") == false)
		{
			GetFreeButton.isEnabled = false;
			GetFreeButton.target.color = new Color(103f/255f, 103f/255f, 103f/255f);
			LobbySceneGroup.AdsNoReady.gameObject.SetActive(true);
			FreeReadyCheckValue = true;
			return;
		}
		else
		{
			if (LobbySceneGroup.AdsNoReady.gameObject.activeSelf)
				LobbySceneGroup.AdsNoReady.gameObject.SetActive(false);
		}

		FreeReadyCheckValue = false;

		// ActiveAds is set only when this screen actually shows the ad, and only if the ads
		// singleton's FinishFalg is true. The later reward payout depends on that flag.
		if (Singleton<GameUnityAds>.Instance.FinishFalg == true)
		{
			ActiveAds = true;
			Singleton<GameUnityAds>.Instance.UnityAdsShow("ads0002", true);
			
		}
    }

    void MoreGameEvent(GameObject obj)
    {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=ko");
    }

    void GooglePlayEvent(GameObject obj)
    {
    	if (OnGoogleViewEventHandler != null)
			OnGoogleViewEventHandler();
    }

    void OptionEvent(GameObject obj)
    {
    	if (OnOptionViewEventHandler != null)
			OnOptionViewEventHandler();
    }

    void OnBackButton(GameObject obj)
    {
		if (OnBackButtonEventHandler != null)
			OnBackButtonEventHandler();
    }
    
    void OnPointBuy(GameObject obj)
    {
		// The remembered return state is the current lobby state, except when the current state is
		// the shop, in which case it is the lobby. Opening the shop from inside the shop therefore
		// never makes the shop its own return target.
		GameManager.Instance.PastLobbyState = (GameManager.Instance.CurLobbyState != SharedData.LobbyState.eLobbyScene_Shop_State ) ? GameManager.Instance.CurLobbyState : SharedData.LobbyState.eLobbyScene_Lobby_State;
		GameManager.Instance.SelectGoodState = SharedData.GoodsState.eGoodsState;
		GameManager.Instance.SelectGoodsItemType = SharedData.INVEN_ITEM_TYPE.PointItem;
		
		if (CashItemTabMove != null)
			CashItemTabMove();
    }
    
    /// <summary>
    /// Both objects are toggled only when their state differs. The default show of false hides the
    /// bar. A null title leaves the existing title text unchanged.
    /// </summary>
    public void CenterViewShow(bool show = false, string title = null)
	{
		if (LobbySceneGroup.CenterBarObj.activeSelf != show)
		{
			LobbySceneGroup.CenterBarObj.SetActive(show);
		}
		
		if (LobbySceneGroup.BackObject.activeSelf != show)
		{
			LobbySceneGroup.BackObject.SetActive(show);
		}
		
		if (title == null)
			return;

		UIHelper.SetLabelText(LobbySceneGroup.SceneTitle, title);
	}
    
    public void CenterViewTitle(string name)
    {
    	// Any existing TweenAlpha is replaced with a new one running from 0 to 1, so every new
    	// title fades in from fully transparent.
    	TweenAlpha tween = LobbySceneGroup.SceneTitle.GetComponent<TweenAlpha>();
		if (tween != null)
        	Destroy(tween);
        	
        tween = LobbySceneGroup.SceneTitle.gameObject.AddComponent<TweenAlpha>();
    	tween.from = 0.0f;
    	tween.to = 1.0f;
    
		UIHelper.SetLabelText(LobbySceneGroup.SceneTitle, name);
    }

    void OnGoldBuy(GameObject obj)
    {
		GameManager.Instance.PastLobbyState = (GameManager.Instance.CurLobbyState != SharedData.LobbyState.eLobbyScene_Shop_State ) ? GameManager.Instance.CurLobbyState : SharedData.LobbyState.eLobbyScene_Lobby_State;
		GameManager.Instance.SelectGoodState = SharedData.GoodsState.eGoodsState;
		GameManager.Instance.SelectGoodsItemType = SharedData.INVEN_ITEM_TYPE.golftrix_10coins;
		if (CashItemTabMove != null)
			CashItemTabMove();
    }
    
    void OnTeeBuy(GameObject obj)
    {
		GameManager.Instance.PastLobbyState = (GameManager.Instance.CurLobbyState != SharedData.LobbyState.eLobbyScene_Shop_State ) ? GameManager.Instance.CurLobbyState : SharedData.LobbyState.eLobbyScene_Lobby_State;
		GameManager.Instance.SelectGoodState = SharedData.GoodsState.eGoodsState;
		GameManager.Instance.SelectGoodsItemType = SharedData.INVEN_ITEM_TYPE.TeeItem;
		if (CashItemTabMove != null)
			CashItemTabMove();
    }
    
    /// <summary>
    /// Runs from FixedUpdate, so Time.deltaTime is the fixed step here. With the button disabled,
    /// it either polls ad readiness or counts down the cooldown, chosen by FreeReadyCheckValue.
    /// With the button enabled, it waits for this screen's ad to finish and then pays the reward.
    /// </summary>
    public void UnityAdsCheckUpdate()
    {
    	if (GetFreeButton.isEnabled == false)
    	{
    		if (FreeReadyCheckValue)
			{
				FreeReadyCheckTime += Time.deltaTime;

				// Example: with a 0.02 s fixed step, about 2000 calls pass before each readiness
				// check. A failed check resets the timer and waits another 40 seconds.
				if (FreeReadyCheckTime >= 40.0f)
				{
					if (Singleton<GameUnityAds>.Instance.IsAdsReady("ads0002") == false)
					{
						FreeReadyCheckTime = 0.0f;
					}
					else
					{
						// A reward's cooldown still running keeps the button off: the countdown
						// below enables it when it ends.
						if (GameManager.Instance.GetFreeRemainTime == 0)
						{
							GetFreeButton.isEnabled = true;
							GetFreeButton.target.color = Color.white;
						}
						LobbySceneGroup.AdsNoReady.gameObject.SetActive(false);
						FreeReadyCheckValue = false;
						FreeReadyCheckTime = 0.0f;
					}
				}
			}
			else
			{
				// GetFreeRemainTime is read as DateTime ticks, so the difference from now is the
				// seconds left. A value of 0 gives a far-past date, so time is negative and the
				// button is re-enabled right away.
				System.DateTime startTime = new System.DateTime(GameManager.Instance.GetFreeRemainTime);

				double time = startTime.Subtract(System.DateTime.Now).TotalSeconds;
				double standardTime = time;
				
				// When the cooldown ends, the saved GetFreeUseTime and the in-memory value are
				// both reset to 0. This keeps a restart from reading a stale end time in Start.
				if (time <= 0)
				{
					GameManager.Instance.Config.SetValue("GetFreeUseTime", 0, true);
					GameManager.Instance.GetFreeRemainTime = 0;
					
					GetFreeButton.isEnabled = true;
        			GetFreeButton.target.color = Color.white;
        			
        			LobbySceneGroup.GetFreeTime.gameObject.SetActive(false);
					return;
				}
				
				string timeStr = time.ToString("#");
				
				if (timeStr.Equals(string.Empty))
					timeStr = "0";
	
				// Example: 125.7 seconds left truncates to 125, which shows as 02:05. Minutes are
				// not wrapped at an hour, so 3725 seconds shows as 62:05.
				int minutes = (int)time/60;
				int seconds = (int)time%60;
				timeStr = string.Format("{0:00}:{1:00}", minutes, seconds);
				
				if (LobbySceneGroup.GetFreeTime.gameObject.activeSelf == false)
					LobbySceneGroup.GetFreeTime.gameObject.SetActive(true);
				
				UIHelper.SetLabelText(LobbySceneGroup.GetFreeTime, timeStr);
			}
    	}
    	else
    	{
    		// ActiveAds is set only when this screen starts an ad, and cleared when its reward is
    		// paid. Without it, a finish flag raised elsewhere would pay a reward here.
    		if (ActiveAds == false)
    			return;

			// The finish flag is cleared in the same step as ActiveAds, so one finished ad pays
			// exactly once.
			if (Singleton<GameUnityAds>.Instance.UnityAdsFinish)
			{
				if (GetFreeButton.gameObject.activeSelf)
				{
					GetFreeButton.isEnabled = false;
        			GetFreeButton.target.color = new Color(103f/255f, 103f/255f, 103f/255f);
        			Singleton<GameUnityAds>.Instance.UnityAdsFinish = false;
        			ActiveAds = false;

					// The reward is paid first, which also sets the new cooldown. If no ad is
					// ready afterwards, polling takes priority over the countdown until an ad is
					// ready again.
					AdRewardItemActive();
					
					// 재충전 시간
					if (Singleton<GameUnityAds>.Instance.IsAdsReady("ads0002") == false)
					{
						LobbySceneGroup.AdsNoReady.gameObject.SetActive(true);
						FreeReadyCheckValue = true;
						FreeReadyCheckTime = 0.0f;
					}
				}
			}
    	}
    }
    
    void AdRewardItemActive()
    {
		int giftitem = Random.Range(0, 1000);
		// 당첨된 아이템
		SharedData.INVEN_ITEM_TYPE reward = SharedData.INVEN_ITEM_TYPE.NoneItem;
		// With reward set to golftrix_10coins, the crystal branch is the one that runs, followed
		// by the event and the cooldown.
		reward = SharedData.INVEN_ITEM_TYPE.golftrix_10coins;
		
		if (reward == SharedData.INVEN_ITEM_TYPE.PointItem || reward == SharedData.INVEN_ITEM_TYPE.golftrix_10coins)
		{
			int cashvalue = 0;
			if (reward == SharedData.INVEN_ITEM_TYPE.PointItem)
			{
				// The old total is stored in PastPoint before adding, so that SetGameMoney
				// animates the readout from the old value up to the new one.
				GameManager.Instance.PastPoint = GameManager.Instance.UserPlayerData.Gold;
				cashvalue = Random.Range(50, GameManager.Instance.GamePenaltyDescManager.GetPenaltyDesc().MaxPoint);
				GameManager.Instance.UserPlayerData.Gold += cashvalue;
				GameManager.Instance.Config.SetValue("GameMoney", GameManager.Instance.UserPlayerData.Gold, true);
				SetGameMoney(GameManager.Instance.UserPlayerData.Gold);
			}
			else if (reward == SharedData.INVEN_ITEM_TYPE.golftrix_10coins)
			{
				// As with points, PastCoin keeps the pre-reward crystal count as the starting
				// point of the DirectCoin animation.
				GameManager.Instance.PastCoin = GameManager.Instance.UserPlayerData.Cristal;
				// Unity's integer Random.Range excludes its upper bound. Example: AdRewardCoin 10
				// and MaxCoin 20 give 10 to 19 crystals.
				cashvalue = Random.Range((int)GameManager.Instance.GamePenaltyDescManager.GetPenaltyDesc().AdRewardCoin, GameManager.Instance.GamePenaltyDescManager.GetPenaltyDesc().MaxCoin);
				GameManager.Instance.UserPlayerData.Cristal += cashvalue;
				GameManager.Instance.Config.SetValue("Cristal", GameManager.Instance.UserPlayerData.Cristal, true);
				SetCristal(GameManager.Instance.UserPlayerData.Cristal);
			}
			if (OnAdsRewardEventHandler != null)
				OnAdsRewardEventHandler((int)reward, cashvalue);
			
			// A tick is 100 ns, so RechargeTime seconds times 10,000,000 is the cooldown in ticks.
			// Example: 300 seconds adds 3,000,000,000 ticks to the current time.
			long FreeRemainTime = System.DateTime.Now.Ticks;
			FreeRemainTime += GameManager.Instance.GamePenaltyDescManager.GetPenaltyDesc().RechargeTime * 10000000L;
			GameManager.Instance.GetFreeRemainTime = FreeRemainTime;
			GameManager.Instance.Config.SetValue("GetFreeUseTime", FreeRemainTime, true);
		}
    }
    
	// Update is called once per frame
	void Update ()
	{
		// The three animation steps run every frame; each one returns at once when its Direction
		// flag is off.
		DirectPoint();
		DirectCoin();
		CurLevel();

		// Escape acts exactly like the Back button. The sound is registered with the sound manager
		// before it is played by name.
		if( Input.GetKeyUp("escape"))
		{
			OnBackButton(null);
			GameManager.Instance.GameSoundManager.AddSoundSource(BackBtnSound);
			GameManager.Instance.GameSoundManager.EffSoundPlay(BackBtnSound.name);
			return;
		}
	}

	void FixedUpdate()
	{
        // Player data can be absent, so both the ad logic and the heart logic are skipped until it
        // exists.
        if (GameManager.Instance.UserPlayerData == null)
			return;

		UnityAdsCheckUpdate();
		
		int maxTee = GameManager.Instance.UserPlayerData.MaxTeeCount;
		int currTee = (int)GameManager.Instance.UserPlayerData.Hearts;
		
		// A max heart count of 0 is replaced in Config by the default maximum and the label is
		// refreshed. The local maxTee is still 0 for the rest of this step.
		if (maxTee == 0)
		{
			UserDefaultDataDesc userDesc = GameManager.Instance.UserDefaultDataManager.GetUserDefaultData();
			GameManager.Instance.Config.SetValue("MaxHearts", userDesc.DefaultMaxTeeCount, true);
			SetHearts(userDesc.DefaultMaxTeeCount);
		}
		
		// When hearts are full, the countdown label is hidden once. Later steps return early, so
		// the LastTeeUseTime reset below runs only on the step where the label was still showing.
		if (maxTee <= currTee)
		{
			if (LobbySceneGroup.RemainTime.gameObject.activeSelf)
			{
				LobbySceneGroup.RemainTime.gameObject.SetActive(false);
			}
			else
				return;
	
			long lastTeeTime = GameManager.Instance.Config.GetValueLong("LastTeeUseTime");
			if (lastTeeTime != 0)
			{
				GameManager.Instance.TeeReMainTime = 0;
				GameManager.Instance.Config.SetValue("LastTeeUseTime", 0, true);
				SetHearts(currTee);
			}
		}
		else
		{
			// A TeeReMainTime of 0 means no recharge is scheduled, so the countdown label is
			// hidden and the count is redrawn.
			if (GameManager.Instance.TeeReMainTime == 0)
			{
				if (LobbySceneGroup.RemainTime.gameObject.activeSelf)
				{
					LobbySceneGroup.RemainTime.gameObject.SetActive(false);
					SetHearts(currTee);
				}
				return;
			}
			if (LobbySceneGroup.RemainTime.gameObject.activeSelf == false)
			{
				LobbySceneGroup.RemainTime.gameObject.SetActive(true);
				SetHearts(currTee);
			}
			
			// TeeReMainTime is the tick time at which hearts are full again, so time is the
			// seconds left until full.
			System.DateTime startTime = new System.DateTime(GameManager.Instance.TeeReMainTime);

			double time = startTime.Subtract(System.DateTime.Now).TotalSeconds;
			double standardTime = time;
			double standardMinutesTime = startTime.Subtract(System.DateTime.Now).TotalMinutes;
			
			// Once that time has passed, hearts are set straight to the maximum, both in Config
			// and in memory.
			if (time <= 0)
			{
				GameManager.Instance.Config.SetValue("LastTeeUseTime", 0, true);
				GameManager.Instance.Config.SetValue("Hearts", maxTee, true);
				GameManager.Instance.UserPlayerData.Hearts = maxTee;
				SetHearts(maxTee);
				LobbySceneGroup.RemainTime.gameObject.SetActive(false);
				return;
			}

			string timeStr = time.ToString("#");
			
			if (timeStr.Equals(string.Empty))
				timeStr = "0";
			GameItemDesc gameItemDesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)SharedData.INVEN_ITEM_TYPE.TeeItem);
			if (gameItemDesc == null)
				return;
			
			// The label shows the time to the next single heart: the seconds left modulo one
			// heart's RechargeTime. Example: 1500 seconds left with RechargeTime 600 shows 05:00.
			time %= gameItemDesc.RechargeTime;
			
			int minutes = (int)time/60;
			int seconds = (int)time%60;
			timeStr = string.Format( "{0:00}:{1:00}", minutes, seconds );
			UIHelper.SetLabelText(LobbySceneGroup.RemainTime, timeStr);
			
			// num counts the whole recharge intervals still pending, and the heart count becomes
			// maxTee - (num+1). Example: 1500/600 gives num = 2, so a maximum of 5 shows 2 hearts.
			int num = (int)(standardTime/gameItemDesc.RechargeTime);

			if (maxTee - (num+1) > maxTee)
			{
				GameManager.Instance.Config.SetValue("LastTeeUseTime", 0, true);
				GameManager.Instance.Config.SetValue("Hearts", maxTee, true);
				GameManager.Instance.UserPlayerData.Hearts = maxTee;
				SetHearts(maxTee);
				return;
			}
			else
			{
				// Config and the label are written only when the computed count differs, which
				// avoids a save on every fixed step.
				if (currTee != (maxTee - (num+1)))
				{
					GameManager.Instance.Config.SetValue("Hearts", (maxTee - (num+1)), true);
					GameManager.Instance.UserPlayerData.Hearts = (maxTee - (num+1));
					SetHearts(GameManager.Instance.UserPlayerData.Hearts);
				}
			}
		}
	}
	
	public void OnGooglePlay(GameObject obj)
	{
		GoogleServiceManager.GetInstance().ShowAchievement();
	}

	public void OnNetPlay(GameObject obj)
	{
		Application.OpenURL("http://www.naver.com/");

	}
	
	#region Directing

	/// <summary>
	/// An animation still in progress (PastLevel not 0) keeps showing its own level rather than the
	/// level passed in. The first animation step runs immediately.
	/// </summary>
	public void SetLevel(int level, long exp)
	{
		LevelDirection = true;

		int levelValue = (GameManager.Instance.PastLevel == 0) ? level : (int)GameManager.Instance.PastLevel;

		UIHelper.SetLabelText(LobbySceneGroup.CurLevel, levelValue.ToString());
		
		CurLevel();
	}
	
	/// <summary>
	/// Fills the level bar toward the player's current Exp, measured within the span of the level
	/// being shown. PastLevel is the level being animated, and PastExp is the starting experience.
	/// The fill takes about one second. When it completes, the bar reaches 1, the level is raised,
	/// saved, and the fill repeats for the next level.
	/// </summary>
	public int CurLevel()
	{
		if (LevelDirection == false)
			return -1;
		
		if (GameManager.Instance.PastLevel == 0)
		{
			GameManager.Instance.PastLevel = GameManager.Instance.UserPlayerData.Level;
		}

		int level = (int)GameManager.Instance.PastLevel;

		UserExpTableDesc prevLvInfo = null;
		float currentExp = GameManager.Instance.UserPlayerData.Exp;
		float remainExp = 0f;
		float result = 0f;
		
		UserExpTableDesc userExptableDesc = GameManager.Instance.UserExpTableManager.GetUserExpDesc(level);
		
		if (userExptableDesc == null)
			return -1;

		// A value of 0 or less means the player already has enough experience to pass the shown
		// level, so the bar must fill completely.
		var expToNextLevel = userExptableDesc.NextLevelExp - GameManager.Instance.UserPlayerData.Exp;

		if (level != 1)
		{
			prevLvInfo = GameManager.Instance.UserExpTableManager.GetUserExpDesc(level - 1);

			if (prevLvInfo != null)
			{
				if (expToNextLevel > 0)
				{
					currentExp -= prevLvInfo.NextLevelExp;
				}
				else
				{
					// In that case currentExp is the whole span of the level, so the fill reaches
					// 1 and moves on to the next level.
					currentExp = (userExptableDesc.NextLevelExp - ((prevLvInfo == null) ? 0 : prevLvInfo.NextLevelExp));
				}
			}
		}
		else
		{
			//1레벨인데 다음 레벨에 도달 한 경우
			if (expToNextLevel < 0)
			{
				currentExp = (userExptableDesc.NextLevelExp - ((prevLvInfo == null) ? 0 : prevLvInfo.NextLevelExp));
			}
		}

		remainExp = (userExptableDesc.NextLevelExp - ((prevLvInfo == null) ? 0 : prevLvInfo.NextLevelExp));

		// pastCheck is the starting fill inside the level. Example: previous NextLevelExp 100,
		// this level's 300, Exp 250, PastExp 150. Then remainExp is 200, pastCheck 50, and 100 is
		// left to animate, so the bar moves from 0.25 to 0.75.
		float pastCheck = (GameManager.Instance.PastExp != 0) ? System.Math.Abs(GameManager.Instance.PastExp - ((prevLvInfo == null) ? 0 : prevLvInfo.NextLevelExp)) : 0;
		currentExp -= pastCheck;

		float totalTime = currentExp / 1.0f; //획득 시간
		float animatedExp = 0f;

		// animatedExp is the remaining amount times the accumulated time, so it reaches the full
		// amount after one second of frames.
		animatedExp += totalTime * (LevelDirectionTime += Time.deltaTime);

		if (expToNextLevel > 0 && animatedExp >= currentExp)
			animatedExp = currentExp;
		
		result = (pastCheck + animatedExp) / remainExp;

		// On level-up, PastExp is cleared so the next level's fill starts from its own beginning.
		// The bar resets to 0.
		if (result >= 1.0f)
		{
			GameManager.Instance.PastLevel++;

			LevelDirectionTime = 0f;
			GameManager.Instance.PastExp = 0;
			UIHelper.SetLabelText(LobbySceneGroup.CurLevel, GameManager.Instance.PastLevel.ToString());
			GameManager.Instance.Config.SetValue("[LEVEL_UP_COUNT]", GameManager.Instance.PastLevel, false);
			GameManager.Instance.Config.SetValue("Level", GameManager.Instance.PastLevel, true);
			LobbySceneGroup.LevelProgress.value = 0f;
		}
		else
		{
			LobbySceneGroup.LevelProgress.value = result;
		}

		// The exact float comparison holds because the clamp above assigns currentExp to
		// animatedExp. Clearing PastLevel and PastExp ends the animation.
		if (expToNextLevel > 0 && currentExp == animatedExp)
		{
			LevelDirectionTime = 0f;
			LevelDirection = false;
			GameManager.Instance.PastExp = 0;
			GameManager.Instance.PastLevel = 0;
		}
		return -1;
	}

	public void DirectLv()
	{	
		if (GameManager.Instance.PastLevel == 0)
			return;
	}
	
	/// <summary>
	/// Counts the crystal readout from PastCoin toward UserPlayerData.Cristal. PastCoin 0 means
	/// there is no start value, so the label jumps straight to the total.
	/// </summary>
	public void DirectCoin()
	{
		string result = string.Empty;
		
		if (CoinDirection == false)
			return;
		
		if (GameManager.Instance.PastCoin == 0)
		{
			result = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Cristal);
			UIHelper.SetLabelText(LobbySceneGroup.CristalCount, result);
			GameManager.Instance.PastCoin = 0;
			CoinDirectionTime = 0f;
			CoinDirection = false;
			return;
		}

		var cristalDifference = GameManager.Instance.UserPlayerData.Cristal - GameManager.Instance.PastCoin;
		float totalTime = cristalDifference / 1.0f; //획득 시간
		// Example: with PastCoin 100, Cristal 200 and 0.02 s frames, the first frame adds
		// (long)(100*0.02) = 2. The next adds (long)(98*0.04) = 3. The steps grow until the target
		// is reached or passed.
		GameManager.Instance.PastCoin += (long)(totalTime * (CoinDirectionTime += Time.deltaTime));
		
		if ((cristalDifference < 0 && GameManager.Instance.PastCoin <= GameManager.Instance.UserPlayerData.Cristal) || (cristalDifference > 0 && GameManager.Instance.PastCoin >= GameManager.Instance.UserPlayerData.Cristal))
		{
			GameManager.Instance.PastCoin = GameManager.Instance.UserPlayerData.Cristal;
			CoinDirectionTime = 0f;
			CoinDirection = false;
		}
		
		result = string.Format("{0:n0}", GameManager.Instance.PastCoin);
		UIHelper.SetLabelText(LobbySceneGroup.CristalCount, result);
		
		// Resetting PastCoin to 0 makes the next SetCristal without a new start value show the
		// total immediately. It also ends a zero-difference run on the following frame through the
		// PastCoin == 0 branch.
		if (GameManager.Instance.PastCoin == GameManager.Instance.UserPlayerData.Cristal)
		{
			GameManager.Instance.PastCoin = 0;
		}
	}
	
	/// <summary>
	/// Mirrors DirectCoin for the gold readout, using PastPoint and UserPlayerData.Gold with the
	/// same count-up and clamp rules.
	/// </summary>
	public void DirectPoint()
	{
		string result = string.Empty;
		
		if (PointDirection == false)
			return;
		
		if (GameManager.Instance.PastPoint == 0)
		{
			result = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Gold);
			UIHelper.SetLabelText(LobbySceneGroup.GameMoneyCount, result);
			GameManager.Instance.PastPoint = 0;
			PointDirectionTime = 0f;
			PointDirection = false;
			return;
		}

		var pointDifference = GameManager.Instance.UserPlayerData.Gold - GameManager.Instance.PastPoint;
		float totalTime = pointDifference / 1.0f; //획득 시간
		GameManager.Instance.PastPoint += (long)(totalTime * (PointDirectionTime += Time.deltaTime));
		
		if ((pointDifference < 0 && GameManager.Instance.PastPoint <= GameManager.Instance.UserPlayerData.Gold) || (pointDifference > 0 && GameManager.Instance.PastPoint >= GameManager.Instance.UserPlayerData.Gold))
		{
			GameManager.Instance.PastPoint = GameManager.Instance.UserPlayerData.Gold;
			PointDirectionTime = 0f;
			PointDirection = false;
		}
		
		result = string.Format("{0:n0}", GameManager.Instance.PastPoint);
		UIHelper.SetLabelText(LobbySceneGroup.GameMoneyCount, result);
		
		if (GameManager.Instance.PastPoint == GameManager.Instance.UserPlayerData.Gold)
		{
			GameManager.Instance.PastPoint = 0;
		}
	}
	
	public void DirectTee()
	{
		if (GameManager.Instance.PastTee == 0)
			return;
	}
	
	/// <summary>
	/// The displayed target always comes from UserPlayerData.Gold. This starts the animation and
	/// runs its first step right away.
	/// </summary>
	public void SetGameMoney(double Value)
	{
		PointDirection = true;
		DirectPoint();
	}
	
	public void SetCristal(double Value)
	{
		CoinDirection = true;
		DirectCoin();
	}
	
	/// <summary>
	/// Draws the count over the player's MaxTeeCount, for example 3/5.
	/// </summary>
	public void SetHearts(double Value)
	{
		UIHelper.SetLabelText(LobbySceneGroup.HeartsCount, Value.ToString() + "/" + GameManager.Instance.UserPlayerData.MaxTeeCount.ToString());
	}
	#endregion
	
	#region SceneBtnEvent
		
	/// <summary>
	/// The button name must contain a dot followed by a state fragment. Example: "Btn.Shop" becomes
	/// eLobbyScene_Shop_State. A name without a dot throws IndexOutOfRangeException, and an unknown
	/// fragment makes Enum.Parse throw ArgumentException.
	/// </summary>
	void OnSceneChange(GameObject obj)
	{
		SharedData.LobbyState SceneState = SharedData.LobbyState.eLobbyScene_Lobby_State;

		var n = obj.name;
		string[] vars = n.Split('.');

		Color bColor = obj.GetComponent<QuickButtonInfo>().DisSpr.color;
		bColor.a = 1f;
		
		var objName = "eLobbyScene_" + vars[1] + "_State";
		SceneState = (SharedData.LobbyState) System.Enum.Parse(typeof(SharedData.LobbyState), objName);
		
		// 씬 변경 이벤트
		if (OnSceneChangeEventHandler != null)
			OnSceneChangeEventHandler(SceneState);
	}
	public void ChangeSceneToggle(SharedData.LobbyState state)
	{
	}
	
	#endregion
	
	#region Title
	public void TitleName(string title, bool returncourse = false)
	{
	}
	#endregion
}
