/*
 * Keeps a list of AudioClips with one clip per name and plays them by name, either as one-shot
 * effects or as the single tracked background sound. Clips come from asset bundles downloaded
 * through GameManager's AssetLoadManager, from cached bundles, or from Resources under GameSound.
 * LoadAssetBundle tracks each download in the inherited datalist and sets IsLoaded once every
 * entry is marked loaded. Each play creates a new GameObject with an AudioSource, and the
 * background Stop, Play and volume methods act only on the most recently started background
 * source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 게임 사운드 매니저
/// </summary>
[System.Serializable]
public class GameSoundManager : Data.DataManager, IAsyncLoader
{
    /// <summary>
    /// Holds the most recent background source; each new background play replaces it without
    /// stopping the previous one.
    /// </summary>
    private AudioSource _playBackgroundSound = null;

    /// <summary>
    /// Clip registry searched by exact name; AddSoundSource rejects a name that is already present.
    /// </summary>
    public List<AudioClip> _SoundSources = new List<AudioClip>();

    public int LoadSoundCount { get; set; }

    public System.Action OnLoadedSound { get; set; }

    /// <summary>
    /// Used by background plays only; effects take their own Volume argument.
    /// </summary>
    public float _Volume = 0.9f;


    /// <summary>
    /// LoadFromBundle returns at once while this dictionary is empty.
    /// </summary>
    protected Dictionary<string, AssetBundle> AssetBundleDataList = new Dictionary<string, AssetBundle>();

    public AssetBundle AssetBundleData { get; private set; }

    public bool IsLoaded { get; set; }

    public float LoadProgress { get; private set; }

    public float PastProgress { get; set; }

    /// <summary>
    /// 생성자
    /// </summary>
    public GameSoundManager()
    {
        Initialize();
    }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
        // For "a/b/bgm.unity3D" the prefix is "a/b/" and the tracked name becomes "bgm"; the
        // extension match is case-sensitive.
        string serverurl = url.Substring(0, url.LastIndexOf('/') + 1);

        string path = url.Replace(serverurl, string.Empty);
        path = path.Replace(".unity3D", string.Empty);

        // The entry is added before the download starts, so IsLoaded stays false until its
        // completion marks it.
        Data.DataManager.LoadData assetdata = new Data.DataManager.LoadData(path, false);

        datalist.Add(assetdata);

        Singleton<GameManager>.Instance.AssetLoadManager.LoadFromWww(url, Version, (float progress) =>
        {
            assetdata.progress = progress;
        },
        (WWW sound) =>
        {
            if (sound != null)
            {
                // The bundle's main asset is the clip, and its name must equal the tracked name
                // for the datalist entry below to be found and marked loaded.
                if (_SoundSources.Find((AudioClip find)=>find.name.Equals(sound.assetBundle.mainAsset.name)) == null)
                {
                    AddSoundSource(sound.assetBundle.mainAsset as AudioClip);
                }
                
                Data.DataManager.LoadData find = datalist.Find((Data.DataManager.LoadData temp) => temp.dataname.Equals(sound.assetBundle.mainAsset.name));

                if(find != null)
                {
                    find.isloaded = true;
                }
            }

            // IsLoaded becomes true only when every entry in datalist is loaded, so one pending
            // download keeps it false.
            if (datalist == null)
            {
                IsLoaded = true;
            }
            else
            {
                bool check = true;

                foreach (LoadData a in datalist)
                {
                    if (a.isloaded == false)
                    {
                        check = false;
                        break;
                    }
                }

                IsLoaded = check;
            }

        });
    }

    public void LoadFromBundle(string filePath)
    {
        // With no cached bundles IsLoaded is left as it was; with an unknown filePath it is left
        // false.
        if (AssetBundleDataList.Count == 0)
        {
            return;
        }

        AssetBundle asset = null;

        IsLoaded = false;
        if (AssetBundleDataList.TryGetValue(filePath, out asset) == false)
        {
            return;
        }

        // A clip already registered under filePath leads to the generic resource wait instead of
        // another bundle load.
        if (_SoundSources.Find((AudioClip find) => find.name.Equals(filePath)) != null)
        {
            LoadingAsync();
        }
        else
        {
            Singleton<GameManager>.Instance.AssetLoadManager.LoadSoundFromAssetBundle(AssetBundleData, filePath, (float progress) =>
            {
                LoadProgress = progress;
            },
            (AudioClip audioclip) =>
            {
                // IsLoaded becomes true on completion even when no clip comes back.
                if (audioclip != null)
                {
                    AddSoundSource(audioclip);
                }

                IsLoaded = true;
            });
        }
    }

    public void LoadingAsync()
    {
        // Resets the shared GameManager.ResourceAsync state before handing it to
        // ResourceLoadAsync; IsLoaded then takes the result reported on completion.
        Singleton<GameManager>.Instance.ResourceAsync.isDone = false;
        Singleton<GameManager>.Instance.ResourceAsync.AsyncValue = 2;

        Singleton<GameManager>.Instance.AssetLoadManager.ResourceLoadAsync(Singleton<GameManager>.Instance.ResourceAsync, (float progress) =>
        {
            LoadProgress = progress;
        },
        (bool result) =>  
        {
            IsLoaded = result;
        });
    }

    public void AddSoundSource(AudioClip data)
    {
        // Null clips, unnamed clips and names already present are ignored, so the first clip added
        // under a name stays.
        if (data == null)
        {
            return;
        }

        if (data.name.Equals(string.Empty))
        {
            return;
        }

        if (_SoundSources.Find((AudioClip find) => find.name.Equals(data.name)) != null)
        {
            return;
        }

        _SoundSources.Add(data);
    }

    public bool FindSoundSource(string sound)
    {
        if (_SoundSources.Find((AudioClip find) => find.name.Equals(sound)) != null)
        {
            return true;
        }

        return false;
    }

    ///////////////// 기본 메서드 ////////////////
    /// <summary>
    /// 초기화
    /// </summary>
    public void Initialize()
    {
        
    }

    public void OnDestroy()
    {
        // Clears only the list; AudioSources that are already playing keep their own clip
        // references.
        _SoundSources.Clear();
    }

    public void Update()
    {
    }

    /// <summary>
    /// 효과음 재생 메서드 
    /// </summary>
    /// <param name="filename"></param>
    public void EffSoundPlay(string filename)
    {
        EffSoundPlay(filename, false);
    }

    /// <summary>
    /// 효과음 재생메서드 루프여부
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="loop"></param>
    /// <param name="Volume"></param>
    public AudioSource EffSoundPlay(string filename, bool loop, float Volume = 0.9f)
    {
        // When GameManager's effect sound flag is off, nothing is created and null is returned.
        if (Singleton<GameManager>.Instance.EffectSoundFlag == false)
        {
            return null;
        }

        // Only the first clip with an exact name match plays; an unknown name returns null.
        foreach (AudioClip ac in _SoundSources)
        {
            if (ac != null && ac.name == filename)
            {
                // Each call makes a new GameObject named after the clip, with an AudioScript
                // attached; this method does not destroy it.
                GameObject obj = new GameObject(filename);
                AudioSource audio = obj.AddComponent<AudioSource>();
                obj.AddComponent<AudioScript>();
                audio.volume = Volume;
                audio.clip = ac;
                audio.loop = loop;
                // Linear rolloff to 5000 units with ignoreListenerVolume makes loudness depend on
                // Volume and distance rather than AudioListener.volume.
                audio.maxDistance = 5000;
                audio.rolloffMode = AudioRolloffMode.Linear;
                audio.ignoreListenerVolume = true;

                audio.Play();

                return audio;
            }
        }

        return null;
    }

    /// <summary>
    /// 배경음 재생메서드
    /// </summary>
    /// <param name="filename"></param>
    public GameObject BackGroundSoundPlay(string filename, bool loop)
    {
        // A matching clip plays at _Volume and becomes the tracked background; a non-looping one
        // is destroyed after the clip's length in seconds.
        GameObject model = null;
        foreach (AudioClip ac in _SoundSources)
        {
            if (ac != null && ac.name == filename)
            {
                model = new GameObject(ac.name);
                AudioSource audio = model.AddComponent<AudioSource>();
                audio.loop = loop;
                audio.clip = ac;
                audio.maxDistance = 5000;
                audio.volume = _Volume;
                audio.rolloffMode = AudioRolloffMode.Linear;
                audio.ignoreListenerVolume = true;
                audio.Play();
                _playBackgroundSound = audio;

                if (!loop)
                    GameObject.Destroy(model, ac.length);

                return model;
            }
        }

        // Reached when no registered clip matched: the clip is loaded from Resources under
        // GameSound, played and registered for later calls.
        AudioClip find = _SoundSources.Find((AudioClip temp) => temp.name.Equals(filename));

        if(find == null)
        {
            // A missing resource leaves the clip null; the source is still created and plays
            // nothing, and a non-looping one is destroyed right away.
            find = Resources.Load("GameSound/" + filename) as AudioClip;

            model = new GameObject(filename);
            AudioSource audio = model.AddComponent<AudioSource>();
            audio.loop = loop;
            audio.clip = find;
            audio.maxDistance = 5000;
            audio.volume = _Volume;
            audio.rolloffMode = AudioRolloffMode.Linear;
            audio.ignoreListenerVolume = true;
            audio.Play();
            _playBackgroundSound = audio;

            if (!loop)
                GameObject.Destroy(model, find != null ? find.length : 0f);

            AddSoundSource(find);
        }
        
        return model;
    }

    /// <summary>
    /// 배경음 재생 클립 얻기
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    public AudioClip BackGroundSoundPlayClip(string filename, bool loop)
    {
        // Same lookup and playback as BackGroundSoundPlay, but returns the clip, which is null
        // when neither the list nor Resources has it.
        foreach (AudioClip ac in _SoundSources)
        {
            if (ac != null && ac.name == filename)
            {
                GameObject model = new GameObject(ac.name);
                AudioSource audio = model.AddComponent<AudioSource>();
                audio.loop = loop;
                audio.clip = ac;
                audio.maxDistance = 5000;
                audio.volume = _Volume;
                audio.rolloffMode = AudioRolloffMode.Linear;
                audio.ignoreListenerVolume = true;
                audio.Play();
                _playBackgroundSound = audio;

                if (!loop)
                    GameObject.Destroy(model, ac.length);

                return ac;
            }
        }

        AudioClip find = _SoundSources.Find((AudioClip temp) => temp.name.Equals(filename));

        if (find == null)
        {
            find = Resources.Load("GameSound/" + filename) as AudioClip;

            GameObject model = new GameObject(filename);
            AudioSource audio = model.AddComponent<AudioSource>();
            audio.loop = loop;
            audio.clip = find;
            audio.maxDistance = 5000;
            audio.volume = _Volume;
            audio.rolloffMode = AudioRolloffMode.Linear;
            audio.ignoreListenerVolume = true;
            audio.Play();
            _playBackgroundSound = audio;

            if (!loop)
                GameObject.Destroy(model, find != null ? find.length : 0f);

            AddSoundSource(find);
        }

        return find;
    }

    /// <summary>
    /// 볼륨 설정
    /// </summary>
    /// <param name="volume"></param>
    public void SetVolume(float volume)
    {
        // Affects only background sounds started after this call; BackGroundSoundVolume changes
        // the one already playing.
        _Volume = volume;
    }

    /// <summary>
    /// 배경음 볼륨 조정
    /// </summary>
    /// <param name="volume"></param>
    public void BackGroundSoundVolume(float volume = 0.9f)
    {
        // Acts on the last background source started; once a non-looping one is destroyed after
        // its length, the reference compares equal to null and the call does nothing.
        if (_playBackgroundSound != null)
        {
            _playBackgroundSound.volume = volume;
        }
    }

    /// <summary>
    /// 배경음 플레이
    /// </summary>
    public void PlayBackGroundSound()
    {
        if (_playBackgroundSound != null)
        {
            // After Stop, Play starts the clip again from its beginning.
            _playBackgroundSound.Play();
        }
    }

    /// <summary>
    /// 배경음 정지
    /// </summary>
    public void StopBackGroundSound()
    {
        if (_playBackgroundSound != null)
        {
            _playBackgroundSound.Stop();
        }
    }
}
