/*
 * Wraps Unity WWW downloads and asynchronous asset-bundle loads in coroutines that run on a
 * borrowed MonoBehaviour, reporting progress through a per-frame callback and the result through a
 * completion callback. LoadFromWww and LoadFromAssetBundle create the request and start the
 * polling coroutine, and the XML, prefab, texture and sound loaders pass their own lambda as the
 * completion callback to turn the raw WWW or AssetBundleRequest into a typed result. Results of a
 * started load arrive on a later frame, not inside the calling method, while the prefab and XML
 * bundle loaders report a null bundle at once. Texture loaders return their Material immediately
 * and fill in its texture only when the load completes.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;
using Debug = MyDebug.Debug;

/// <summary>
/// AssetBundle 로드를 위한 Controller
/// </summary>
public class AssetLoadManager {

    #region Delegate
    public delegate void OnAssetLoading(float progress);
    public delegate void OnWwwLoaded(WWW www);
    public delegate void OnAssetBundleRequsetLoaded(AssetBundleRequest assetReq);
    public delegate void OnSoundLoaded(AudioClip audioClip);
    public delegate void OnPrefabLoaded(GameObject obj);
    public delegate void OnBoolLoaded(bool loaded);
    public delegate void OnTextureLoaded(Texture texture);
    public delegate void OnXmlDocumentLoaded(XmlDocument xmlDocument);
    #endregion

    private Dictionary<string, AssetBundle> _AssetBundleDictionary = null;

    /// <summary>
    /// Hosts every coroutine this class starts, since the manager is not a MonoBehaviour itself;
    /// Unity stops those coroutines if the runner is destroyed or its GameObject is deactivated,
    /// and then no callback fires.
    /// </summary>
    public MonoBehaviour Runner
    {
        get;
        private set;
    }
    public AssetLoadManager(MonoBehaviour runner)
    {
        Runner = runner;
    }

    public void InitLoadAssetBundle()
    {
    }

    // Runner를 이용해 WWW Load
    public void LoadFromWww(string url, int Version, OnAssetLoading onLoading = null, OnWwwLoaded onLoaded = null)
    {
        WWW www;
        // A Version of -1 makes a plain uncached request; any other value goes through
        // LoadFromCacheOrDownload, which keys Unity's cache by url and version so a matching
        // cached copy is reused.
        if (Version != -1)
        {
            www = WWW.LoadFromCacheOrDownload(url, Version);
        }
        else
        {
            www = new WWW(url);
        }
        // Creating the WWW already starts the transfer; the coroutine only polls it once per frame
        // and delivers the outcome.
        Runner.StartCoroutine(LoadFromWwwCoroutine(www, onLoading, onLoaded));
    }

    public void LoadFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading = null, OnAssetBundleRequsetLoaded onLoaded = null)
    {
        // LoadAsync is queued here with type Object so any asset kind under that name matches;
        // each caller casts assetReq.asset to the type it expects.
        AssetBundleRequest assetReq = assetBundle.LoadAsync(name, typeof(UnityEngine.Object));
        Runner.StartCoroutine(LoadFromAssetBundleCoroutine(assetReq, name, onLoading, onLoaded));
    }

    public IEnumerator LoadFromWwwCoroutine(WWW www, OnAssetLoading onLoading, OnWwwLoaded onLoaded)
    {
        if (null == www)
        {
            yield break;
        }
        // onLoading fires once per frame while the transfer runs; no final call is made once
        // isDone turns true, so listeners may last see a value below 1.
        while (!www.isDone)
        {
            if (null != onLoading)
            {
                onLoading(www.progress);
            }
            yield return null;
        }


        // On error the message is logged and onLoaded gets null instead of the WWW, so the loaders
        // built on this treat a null argument as failure.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("<< WWW Error : " + www.error);

            if (null != onLoaded)
            {
                onLoaded(null);
            }
        }
        else
        {
            if (null != onLoaded)
            {
                onLoaded(www);
            }
        }
    }
    
    public void ResourceLoadAsync(SharedData.ResourceAsyncData data , OnAssetLoading onLoading, OnBoolLoaded onLoaded)
    {
        Runner.StartCoroutine(ResourceLoadAsyncCoroutine(data, onLoading, onLoaded));
    }

    /// <summary>
    /// Polls data.isDone each frame and reports AsyncTime as progress; once done it reports 1 and
    /// then true, but both final calls happen only when onLoaded is supplied.
    /// </summary>
    public IEnumerator ResourceLoadAsyncCoroutine(SharedData.ResourceAsyncData data, OnAssetLoading onLoading , OnBoolLoaded onLoaded)
    {
        while (!data.isDone)
        {
            if(null != onLoading)
            {
                onLoading(data.AsyncTime);
            }
            yield return null;
        }
        if(null != onLoaded)
        {
            if (null != onLoading)
            {
                onLoading(1);
            }
            onLoaded(true);

        }
    }


    public IEnumerator LoadFromAssetBundleCoroutine(AssetBundleRequest assetReq, string url, OnAssetLoading onLoading, OnAssetBundleRequsetLoaded onLoaded)
    {
        if (null == assetReq)
        {
            yield break;
        }
        while (!assetReq.isDone)
        {
            if (null != onLoading)
            {
                onLoading(assetReq.progress);
            }
            yield return null;
        }
        if (null != onLoaded)
        {
            onLoaded(assetReq);
        }
    }
    #region XML Access
    // XML (https 통신)
    public void LoadXmlFromWww(string url, int Version, OnAssetLoading onLoading, OnXmlDocumentLoaded onLoaded)
    {
        // onLoaded gets null when the WWW is null or carries an error, or when parsing throws;
        // otherwise it receives the document parsed from the trimmed response text. Because
        // onLoaded runs inside the try, an exception thrown by the caller's handler is logged and
        // onLoaded is then called a second time with null.
        LoadFromWww(url, Version, onLoading, (WWW w) =>
        {
            if (null == w)
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
                return;
            }
            if (!string.IsNullOrEmpty(w.error))
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
            }
            else
            {
                try
                {

                    XmlDocument xmlDocument = Util.Xml.LoadXmlText(w.text.Trim());
                    if (null != onLoaded)
                    {
                        onLoaded(xmlDocument);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (null != onLoaded)
                    {
                        onLoaded(null);
                    }
                }
            }
        });
    }

    public void LoadPrefabFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading, OnPrefabLoaded onLoaded)
    {
        if (null != assetBundle)
        {
            LoadFromAssetBundle(assetBundle, name, onLoading, (AssetBundleRequest assetReq) =>
            {
                // A failed load is logged by name and returns without calling onLoaded, so the
                // caller hears nothing in that case.
                if ((null == assetReq) || (null == assetReq.asset))
                {
                    Debug.LogError("AssetBundle Load Failed = " + name);
                    return;
                }
                // The try also covers onLoaded, so an InvalidCastException for a non-GameObject
                // asset or an exception from the caller's handler is logged here and goes no
                // further.
                try
                {
                    GameObject goPrefab = (GameObject)assetReq.asset;
                    if (null != onLoaded)
                    {
                        onLoaded(goPrefab);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }
        else
        {
            // A null bundle is reported synchronously, before this method returns.
            if (null != onLoaded)
            {
                onLoaded(null);
            }
        }
    }

    public void LoadXmlFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading, OnXmlDocumentLoaded onLoaded)
    {
        if (null != assetBundle)
        {
            LoadFromAssetBundle(assetBundle, name, onLoading, (AssetBundleRequest assetReq) =>
            {
                if ((null == assetReq) || (null == assetReq.asset))
                {
                    Debug.LogError("AssetBundle Load Failed = " + name);
                    return;
                }
                try
                {
                    // The TextAsset bytes are decoded as UTF-8; Encoding.GetString does not strip
                    // a byte-order mark, so one would reach LoadXmlText as a leading character.
                    string strXml = System.Text.Encoding.UTF8.GetString(((TextAsset)assetReq.asset).bytes);
                    XmlDocument xmlDocument = Util.Xml.LoadXmlText(strXml);
                    if (null != onLoaded)
                    {
                        onLoaded(xmlDocument);
                    }
                }
                catch (Exception e)
                {
                    // Parse, cast and handler exceptions are only logged; unlike the null-bundle
                    // path, onLoaded is not called with null here.
                    Debug.LogException(e);
                }
            });
        }
        else
        {
            if (null != onLoaded)
            {
                onLoaded(null);
            }
        }
    }

    #endregion

    #region Texture
    // 텍스쳐 로드 (https 통신)
    public Material LoadTextureFromWww(string url, int Version, OnAssetLoading onLoading, OnTextureLoaded onLoaded = null)
    {
        // The default shader is looked up by name on every call; Shader.Find returns null when
        // that shader is not included in the build.
        Shader shader = Shader.Find("Unlit/Transparent Colored");
        return LoadTextureFromWww(url, Version, shader, onLoading, onLoaded);
    }

    public Material LoadTextureFromWww(string url, int Version, Shader shader, OnAssetLoading onLoading, OnTextureLoaded onLoaded, TextureWrapMode wrapMode = TextureWrapMode.Clamp)
    {
        Material m = new Material(shader);
        LoadFromWww(url, Version, onLoading, (WWW w) =>
        {
            // A null WWW, which LoadFromWww passes on a download error, and a response with no
            // texture both fall to the else branch and report null.
            if ((null != w) && (null != w.texture))
            {
                if (!string.IsNullOrEmpty(w.error))
                {
                    if (null != onLoaded)
                    {
                        onLoaded(null);
                    }
                }
                else
                {
                    
                    Texture2D texture = w.texture;
                    // Filtering is forced to bilinear and wrapping to wrapMode, Clamp by default,
                    // before the texture is bound to the material under _MainTex.
                    texture.filterMode = FilterMode.Bilinear;
                    texture.wrapMode = wrapMode;
                    m.SetTexture("_MainTex", texture);
                    m.mainTexture = texture;

                    if (null != onLoaded)
                    {
                        onLoaded(texture);
                    }
                }
            }
            else
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
            }
        });

        return m;
    }

    // 텍스쳐 로드 (https 통신) for UITexture(NGUI)
    public void LoadTextureFromWww(UITexture uiTexture, string url, int Version, OnAssetLoading onLoading, OnTextureLoaded onLoaded = null)
    {
        // A null widget returns at once without starting a download or calling onLoaded.
        if (null == uiTexture)
        {
            return;
        }

        // The widget stays hidden while its material has no texture; the completion lambda runs
        // onLoaded and then re-enables it whether or not a texture arrived.
        uiTexture.enabled = false;

        uiTexture.material = LoadTextureFromWww(url, Version, onLoading, (Texture texture) =>
        {
            if (null != onLoaded)
            {
                onLoaded(texture);
            }
            uiTexture.enabled = true;
        });
    }

    // 텍스쳐 로드 (AssetBundle)
    public Material LoadTextureFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading, OnTextureLoaded onLoaded = null)
    {       
        Shader shader = Shader.Find("Unlit/Transparent Colored");
        return LoadTextureFromAssetBundle(assetBundle, name, shader, onLoading, onLoaded);
    }

    /// <summary>
    /// Only the presence of the loaded asset is checked; the cast assumes it is a Texture, and the
    /// bundle must not be null because LoadFromAssetBundle calls LoadAsync on it directly.
    /// </summary>
    public Material LoadTextureFromAssetBundle(AssetBundle assetBundle, string name, Shader shader, OnAssetLoading onLoading, OnTextureLoaded onLoaded, TextureWrapMode wrapMode = TextureWrapMode.Clamp)
    {
        Material m = new Material(shader);
        LoadFromAssetBundle(assetBundle, name, onLoading, (AssetBundleRequest assetReq) =>
        {
            if ((null != assetReq) && (null != assetReq.asset))
            {
                Texture texture = (Texture)assetReq.asset;
                texture.filterMode = FilterMode.Bilinear;
                texture.wrapMode = wrapMode;
                m.SetTexture("_MainTex", texture);
                m.mainTexture = texture;

                if (null != onLoaded)
                {
                    onLoaded(texture);
                }
            }
            else
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
            }
        });

        return m;
    }

    // 텍스쳐 로드 (AssetBundle) for UITexture(NGUI)
    public void LoadTextureFromAssetBundle(AssetBundle assetBundle, UITexture uiTexture, string name, OnAssetLoading onLoading, OnTextureLoaded onLoaded)
    {        
        if (null == uiTexture)
        {
            return;
        }
        uiTexture.enabled = false;
        uiTexture.material = LoadTextureFromAssetBundle(assetBundle, name, onLoading, (Texture texture) =>
        {
            if (null != onLoaded)
            {
                onLoaded(texture);
            }
            uiTexture.enabled = true;
        });
    }
    #endregion
    #region Sound
    //사운드 로드 (https 통신)
    public void LoadSoundFromWww(string url, int Version, OnAssetLoading onLoading = null, OnSoundLoaded onLoaded = null)
    {
        // A null WWW or one without an audio clip reports null; a clip is passed on only when the
        // error string is also empty.
        LoadFromWww(url, Version, onLoading, (WWW w) =>
        {
            if ((null != w) && (null != w.audioClip))
            {
                if (!string.IsNullOrEmpty(w.error))
                {
                    UnityEngine.Debug.Log("Null String = " + url);
                    if (null != onLoaded)
                    {
                        onLoaded(null);
                    }
                }
                else
                {
                    if (null != onLoaded)
                    {
                        onLoaded(w.audioClip);
                    }
                }
            }
            else
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
            }
        });
    }

    //사운드 로드 (AssetBundle)
    public void LoadSoundFromAssetBundle(AssetBundle assetBundle, string name, OnAssetLoading onLoading, OnSoundLoaded onLoaded = null)
    {
        // Like the bundle texture loader, this needs a non-null bundle; a missing asset reports
        // null and a present one is cast to AudioClip.
        LoadFromAssetBundle(assetBundle, name, onLoading, (AssetBundleRequest sound) =>
        {
            if ((null != sound) && (null != sound.asset))
            {
                if (null != onLoaded)
                {
                    onLoaded((AudioClip)sound.asset);
                }
            }
            else
            {
                if (null != onLoaded)
                {
                    onLoaded(null);
                }
            }
        });
    }
    #endregion


}
