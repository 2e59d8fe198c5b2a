using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using MyDebug;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Debug = MyDebug.Debug;
public class GoogleServiceManager : MonoBehaviour
{
    private static GoogleServiceManager instance = null;
    public GoogleAnalyticsV3 GoogleAnalytics = null;
    public bool IsSave = false;
    protected bool Authenticated = false;
    public enum eGoogleState
    {
        eGoogle_AuthCallFailed,
        eGoogle_AuthCall,
        eGoogle_AuthLoginSucc,
        eAppEngineAuthCall,
        eAppEngineAuthResult,
        eGoogle_LeaderBoardInit,
        eGoogle_LearderBoardLoad,
        eGoogle_LeaderBoardLoadComplete,
        eGoogle_LeaderBoardLoadFailed,
        eGoogle_NoneState,
    }

    public eGoogleState GoogleState = eGoogleState.eGoogle_NoneState;

    public enum eGoogleNetState
    {
        eGoogle_NoneNetState,             
        eGoogle_QuickMatchState,
        eGoogle_NetCloseState,
    }

    public bool IsAuthenticated()
    {
        GooglePlayGames.PlayGamesPlatform gp = (GooglePlayGames.PlayGamesPlatform)Social.Active;

        return gp.IsAuthenticated();
    }

    public static GoogleServiceManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("GoogleManager").AddComponent<GoogleServiceManager>();
            DontDestroyOnLoad(instance);
            instance.GoogleAnalyticLoad();
            return instance;
        }

        return instance;
    }

    public Invitation IncomingInvitation = null;
    public SharedData.CloudState CloudState;
    public float TimeOut;
    protected Texture2D Snap;

    public delegate void NormalVoidEvent();

    protected BannerView bannerView;
    public event NormalVoidEvent BannerRequestEvent;
    protected BannerView MainBannerView;
    public event NormalVoidEvent MainBannerRequestEvent;
    protected InterstitialAd interstitialAd;

    public void Start()
    {
        instance.GooglePlayServiceActive();
    }

    public void GooglePlayServiceActive()
    {
        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

    }

    public void OnApplicationQuit()
    {
        if (PlayGamesPlatform.Instance == null)
            return;

        if (GoogleAnalytics != null)
        {
            GoogleAnalytics.StopSession();
        }
    }

    public void OnApplicationPause(bool pause)
    {
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            
        }
    }

    public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        IncomingInvitation = invitation;
    }

    private void OnGotMatch(TurnBasedMatch match, bool shouldAutoLaunch)
    {

    }

    public void InComingInvit()
    {

    }

    public void DeclineInvit()
    {
        if (IncomingInvitation == null)
            return;
    }

    public void RandomMatch(uint GameVariant = 0,uint MinOpponents = 1,uint MaxOpponents = 2)
    {
        if (IsAuthenticated() == false)
            return;

        PlayGamesPlatform.Instance.TurnBased.CreateQuickMatch( MinOpponents, MaxOpponents, GameVariant, GameManager.MatchStartedEvent);
    }

    public void NetGameCreateRoom(uint GameVariant = 0, uint MinOpponents = 1, uint MaxOpponents = 2)
    {
        if (IsAuthenticated() == false)
            return;
    }

    public void NetClose()
    {
        if (IsAuthenticated() == false)
            return;
    }

    public void NetGameJoin()
    {
        if (IsAuthenticated() == false)
            return;
    }

    public void SendMessageGoogleNet(byte[] data)
    {
        if (IsAuthenticated() == false)
            return;

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);
    }

    public void SendMessageGoogleNet(string id,byte[] data)
    {
        if (IsAuthenticated() == false)
            return;

        PlayGamesPlatform.Instance.RealTime.SendMessage(true, id, data);
    }

    public void GoogleAnalyticsScreen(string name)
    {
        if (GoogleAnalytics != null)
            GoogleAnalytics.LogScreen(name);
    }

    public void GoogleTransaction(string id, double revenue)
    {
        if(GoogleAnalytics != null)
        {
            GoogleAnalytics.LogTransaction(id, "Cash_Shop", revenue, 0.0, 0.0);
        }
    }

    public void GooglePlayServiceAuthenticate()
    {
        if (Social.localUser.authenticated == true)
        {
            LoginSuccLoadData();
            return;
        }

        GoogleState = eGoogleState.eGoogle_AuthCall;

        Singleton<GameManager>.Instance.LoadingComment = "Authenticate...";
        Social.localUser.Authenticate((bool success) =>
        {
            if(success == false)
            {
                GoogleState = eGoogleState.eGoogle_AuthCallFailed;
                return;
            }
            GoogleState = eGoogleState.eGoogle_AuthLoginSucc;
            GoogleAnalyticLoad();
        });
    }

    public void FixedUpdate()
    {
    }

    private bool GoogleAnalyticLoad()
    {
        if (GoogleAnalytics != null)
            return false;

        //GA
        GameObject prefabGA = Resources.Load("Prefab/Etc/GAv3") as GameObject;
        GameObject goGA = Instantiate(prefabGA);
        GoogleAnalytics = goGA.GetComponent<GoogleAnalyticsV3>();
        GoogleAnalytics.StartSession();
        DontDestroyOnLoad(GoogleAnalytics);

        return true;
    }

    public void LoginSuccLoadData()
    {
        Singleton<GameManager>.Instance.LoadingComment = "Authenticate Succ...";


        if (GoogleAnalyticLoad() == false)
            return;
    }

    #region Authenticate Sequence Cor

    public IEnumerator StartWaitAuthLoad()
    {
        yield return StartCoroutine(WaitAuthenticateLoad());
    }

    public IEnumerator WaitAuthenticateLoad()
    {
        for (; ; )
        {
            if (IsAuthenticated() == true)
            {
                LoadToCloud();
                yield break;
            }
            yield return null;
        }
    }
    #endregion

    #region GooglePlayGame Service - SaveData

    public void SaveToCloud()
    {
        IsSave = true;
        SaveDataOpen();
    }

    public void LoadToCloud()
    {
        if (IsAuthenticated() == true)
        {
            IsSave = false;

            SaveDataOpen();
        }
    }

    /// <summary>
    /// SavedGame Functions
    /// </summary>
    public void SaveDataOpen()
    {
        string Name = "GolfTrix_SaveData";
        
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(Name, DataSource.ReadCacheOrNetwork,ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);

        CloudState = SharedData.CloudState.CloudOpenState;
        Singleton<GameManager>.Instance.LoadingComment = "UserDataOpen ... ";
    }

    public void SavedGameOpened(SavedGameRequestStatus status , ISavedGameMetadata game)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            GooglePlayServiceLogOut();
            GoogleState = eGoogleState.eGoogle_AuthCall;
            return;
        }

        if (Snap == null)
        {
            UnityEngine.Object iconSource = Resources.Load("GUI/InGameUI/Source/icon");
            Snap = Instantiate(iconSource) as Texture2D;
        }

        Singleton<GameManager>.Instance.LoadingComment = "UserSaveDataOpen ... ";


        //Load
        if (game.Description.Contains("null") && IsSave == false)
        {
            Singleton<GameManager>.Instance.Config.FromString(null);
            GameManager.SetDefaultData();

            CloudState = SharedData.CloudState.CloudSuccState;
        }
        else if (IsSave == true)
        {
            GameSaveCloud(game);
        }
        else
            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoad);
    }

    private void GameSaveCloud(ISavedGameMetadata game)
    {
        byte[] pngData = Snap.EncodeToPNG();
        byte[] data = Singleton<GameManager>.Instance.Config.ToBytes();

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder.WithUpdatedPlayedTime(TimeSpan.Zero)
            .WithUpdatedDescription("Saved Game at " + DateTime.Now);
        builder = builder.WithUpdatedPngCoverImage(pngData);
        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, SavedGameWritten);
        // The save stays open until its commit reports success in SavedGameWritten.
        CloudState = SharedData.CloudState.CloudOpenState;
    }

    /// <summary>
    /// Load UserConfig
    /// </summary>
    public void SavedGameLoad(SavedGameRequestStatus status, byte[] Data)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            GooglePlayServiceLogOut();
            GoogleState = eGoogleState.eGoogle_AuthCall;
            return;
        }

        Singleton<GameManager>.Instance.Config.FromBytes(Data);
        Singleton<GameManager>.Instance.LoadingComment = "UserSaveDataOpenComplete .. ";
        CloudState = SharedData.CloudState.CloudSuccState;
    }

    public void SavedGameWritten(SavedGameRequestStatus status , ISavedGameMetadata game)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            return;
        }

        CloudState = SharedData.CloudState.CloudSuccState;
    }
    #endregion

    #region Authenticate LogOut
    public void GooglePlayServiceLogOut()
    {
        GooglePlayGames.PlayGamesPlatform gp = (GooglePlayGames.PlayGamesPlatform)Social.Active;

        gp.SignOut();
    }
    #endregion

    #region Achievement LeaderBoard Logic
    public void UnLockAchievement(string name, float progress = 100.0f)
    {
        Social.ReportProgress(name, progress, (bool success) =>
        {
        });
    }

    public void ShowAchievement()
    {
        if (IsAuthenticated() == true)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            GooglePlayServiceAuthenticate();
        }
    }

    public void ShowLeaderBoard()
    {
        if (IsAuthenticated() == true)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            GooglePlayServiceAuthenticate();
        }
    }

    public void LeaderBoardScore(Int64 score , Int32 country , string leaderboardid)
    {
        if(IsAuthenticated() == true)
        {
            Social.ReportScore(score, leaderboardid, (bool result) =>
            {
                if (result)
                {
                }
            });
        }
    }

    public void LeaderBoardData(string id , int maxcount , NormalVoidEvent EndEventCallback)
    {
        if (GoogleState != eGoogleState.eGoogle_NoneState)
            return;

        GoogleState = eGoogleState.eGoogle_LearderBoardLoad;
    }

    public void LoadCurrentLeaderBoardScore(string courseleaderboardid , int Collection ,NormalVoidEvent Callback = null)
    {
    }

    public void LoadCurrentLeaderBoardTopScore(string courseleaderboardid,int Collection, int rankcount , NormalVoidEvent Callback = null)
    {
    }
    #endregion

    #region Ad Mob Logic

    public void RequestBanner()
    {
        #if UNITY_ANDROID
        string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
        #elif UNITY_IPHONE
                string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE_";
        #else
                string adUnitId = "unexpected_platform";
        #endif

        // Create a banner at the bottom left of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.BottomLeft);

        // Register for ad events.
        bannerView.AdLoaded += HandleAdLoaded;
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }

    public void RequestMainBanner()
    {
        #if UNITY_ANDROID
        string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
        #elif UNITY_IPHONE
                string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE_";
        #else
                string adUnitId = "unexpected_platform";
        #endif

        // Create a banner at the bottom left of the screen.
        MainBannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.BottomLeft);

        // Register for ad events.
        MainBannerView.AdLoaded += HandleMainAdLoaded;
        MainBannerView.AdFailedToLoad += HandleMainAdFailedToLoad;
        MainBannerView.AdOpened += HandleMainAdOpened;
        MainBannerView.AdClosing += HandleMainAdClosing;
        MainBannerView.AdClosed += HandleMainAdClosed;
        MainBannerView.AdLeftApplication += HandleMainAdLeftApplication;

        // Load a banner ad.
        MainBannerView.LoadAd(CreateAdRequest());
    }

    public void AdmobMainBannerShow()
    {
        if (MainBannerView == null)
        {
            RequestMainBanner();
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
            MainBannerView.Show();
    }

    public void AdmobMainBannerHide()
    {
        if (MainBannerView == null)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
            MainBannerView.Hide();
    }

    public void AdmobMainBannerDestroy()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            MainBannerView.Destroy();
            // The next AdmobMainBannerShow requests a new banner.
            MainBannerView = null;
        }
    }

    public void AdmobBannerShow()
    {
        if (bannerView == null)
        {
            RequestBanner();
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
            bannerView.Show();
    }

    public void AdmobBannerHide()
    {
        if (bannerView == null)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
            bannerView.Hide();
    }

    public void AdmobBannerDestroy()
    {
    }

    public void RequestInterstitial()
    {

        #if UNITY_ANDROID
        string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
        #elif UNITY_IPHONE
                    string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
        #else
                    string adUnitId = "unexpected_platform";
        #endif

        // Initialize an InterstitialAd.
        interstitialAd = new InterstitialAd(adUnitId);
        // Register for ad events.
        interstitialAd.AdLoaded += HandleInterstitialLoaded;
        interstitialAd.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitialAd.AdOpened += HandleInterstitialOpened;
        interstitialAd.AdClosing += HandleInterstitialClosing;
        interstitialAd.AdClosed += HandleInterstitialClosed;
        interstitialAd.AdLeftApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitialAd.LoadAd(CreateAdRequest());
    }

    // Returns a plain ad request.
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .Build();
    }

    public void ShowInterstitial()
    {
        if (interstitialAd == null)
            return;

        if (interstitialAd.IsLoaded())
        {
            TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
            if (tween != null)
                Destroy(tween);

            tween = this.gameObject.AddComponent<TweenPosition>();
            tween.from = Vector3.zero;
            tween.to = new Vector3( 2, 0 , 0);
            tween.style = UITweener.Style.PingPong;
            interstitialAd.Show();
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
        if (BannerRequestEvent != null)
        {
            BannerRequestEvent();
        }
        else
          AdmobBannerHide();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    #endregion

    #region Main Banner callback handlers

    public void HandleMainAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
        if (MainBannerRequestEvent != null)
        {
            MainBannerRequestEvent();
        }
        else
            AdmobMainBannerHide();
    }

    public void HandleMainAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
        AdmobMainBannerDestroy();
    }

    public void HandleMainAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleMainAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleMainAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleMainAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");

        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");

        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }
    #endregion
    #endregion
}
