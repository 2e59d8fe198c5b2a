/*
 * Runs the opening sequence. Start hands shared materials to GameManager and, on Android, sets up
 * network monitoring and requests a banner ad. The fade methods form a chain through tween finish
 * callbacks: the store logos fade out, then the company logo fades in and out, then LobbyScene
 * loads, about three seconds in all once OnGooglePlayShow is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroScene : MonoBehaviour
{
    public UISprite GooglePlaySpr;
    public UISprite SubGooglePlaySpr;
    public UISprite CompanySpr;

    public List<Material> SharedMatList;

	// Use this for initialization
	void Start ()
    {
        if (SharedMatList.Count != 0)
        {
            foreach (var t in SharedMatList)
            {
                Singleton<GameManager>.Instance.SharedMaterialList.Add(t);
                // Keeps the GameManager object alive across scene loads so the registered
                // materials survive.
                DontDestroyOnLoad(Singleton<GameManager>.Instance);
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // android네트워크 체크
            AndroidManager.GetInstance();
            // Keeps AndroidManager across scenes so the network handler added next stays
            // subscribed.
            DontDestroyOnLoad(AndroidManager.GetInstance());
            AndroidManager.GetInstance().OnNetWorkStateEventHandler += Singleton<GameManager>.Instance.OnNetWorkStateEvent;
            AndroidManager.GetInstance().IsNetworkState();
            AndroidManager.GetInstance().CallJavaFunc("CallAndroid_GetLocalCountry");

            if (Application.platform == RuntimePlatform.Android)
            {
                GoogleServiceManager.GetInstance().RequestMainBanner();
            }
        }
    }

    public void OnGooglePlayShow()
    {
        // Any leftover tween is removed before a fresh one is added, so each fade starts from its
        // own from value.
        TweenAlpha AddTweenAlpha = GooglePlaySpr.GetComponent<TweenAlpha>();
        if (AddTweenAlpha != null)
            Destroy(AddTweenAlpha);

        AddTweenAlpha = GooglePlaySpr.gameObject.AddComponent<TweenAlpha>();
        AddTweenAlpha.from = 1f;
        AddTweenAlpha.to = 0f;
        AddTweenAlpha.duration = 1f;
        // Only the main sprite's tween continues the chain; the sub sprite fades alongside without
        // a callback.
        AddTweenAlpha.onFinished.Add(new EventDelegate(OnGooglePlayEnd));

        AddTweenAlpha = SubGooglePlaySpr.GetComponent<TweenAlpha>();
        if (AddTweenAlpha != null)
            Destroy(AddTweenAlpha);

        AddTweenAlpha = SubGooglePlaySpr.gameObject.AddComponent<TweenAlpha>();
        AddTweenAlpha.from = 1f;
        AddTweenAlpha.to = 0f;
        AddTweenAlpha.duration = 1f;
    }

    public void OnGooglePlayEnd()
    {
        TweenAlpha AddTweenAlpha = GooglePlaySpr.GetComponent<TweenAlpha>();
        if (AddTweenAlpha != null)
            Destroy(AddTweenAlpha);

        AddTweenAlpha = CompanySpr.GetComponent<TweenAlpha>();
        if (AddTweenAlpha != null)
            Destroy(AddTweenAlpha);

        AddTweenAlpha = CompanySpr.gameObject.AddComponent<TweenAlpha>();
        AddTweenAlpha.from = 0;
        AddTweenAlpha.to = 1;
        AddTweenAlpha.duration = 1;
        AddTweenAlpha.onFinished.Add(new EventDelegate(OnCompanyPlayShow));

        // The company sprite is activated only now, after its fade-in starts from zero alpha.
        CompanySpr.gameObject.SetActive(true);
    }

    public void OnCompanyPlayShow()
    {
        TweenAlpha AddTweenAlpha = CompanySpr.GetComponent<TweenAlpha>();
        if (AddTweenAlpha != null)
            Destroy(AddTweenAlpha);

        AddTweenAlpha = CompanySpr.gameObject.AddComponent<TweenAlpha>();
        AddTweenAlpha.from = 1;
        AddTweenAlpha.to = 0;
        AddTweenAlpha.duration = 1;
        AddTweenAlpha.onFinished.Add(new EventDelegate(LobbySceneChange));
    }

    public void LobbySceneChange()
    {
        Application.LoadLevel("LobbyScene");
    }
}
