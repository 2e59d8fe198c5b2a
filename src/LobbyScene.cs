/*
 * Prepares the lobby. Start passes the color lists to GameManager, then runs its init coroutine
 * with ProgressCallBack feeding the loading bar. Once init finishes, it hides the loading UI,
 * builds the lobby UI, starts looping background music (stopped at once when sound is off) and
 * clears the course-change flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyScene : MonoBehaviour
{
    public LobbyUI LobbyUI;
    public List<Color> PartsColorList;
    public List<Color> SkinColorList;
    protected bool NetWorkState;
    public string BgSound = "bgm_logo";

    // Use this for initialization
    void Start ()
    {
        Singleton<GameManager>.Instance.PlayerColorList(PartsColorList, SkinColorList);

        StartCoroutine(GameManager.InitCoroutine(() =>
        {
            this.LobbyUI.LoadingUIShow(false);
            this.LobbyUI.InitializeUI();

            //사운드 로딩
            if(BgSound != null)
            {
                Singleton<GameManager>.Instance.GameSoundManager.BackGroundSoundPlay(BgSound,true);
                // The music is started then stopped, so BgSound is already set up when sound is
                // switched back on.
                if(!Singleton<GameManager>.Instance.BgSoundFlag)
                {
                    Singleton<GameManager>.Instance.GameSoundManager.StopBackGroundSound();
                }
            }

            //인게임 이동및 코스이동 바운더리변경
            if(Singleton<GameManager>.Instance.CourseChange)
            {
                Singleton<GameManager>.Instance.CourseChange = false;
            }

        }, ProgressCallBack));
    }
    
    public System.Collections.IEnumerator ProgressCallBack(string comment, float progress)
    {
        LobbyUI.ProgressbarEvent(comment, progress);

        // With the loading screen showing and progress at 100 or more, the bar is held one second
        // and redrawn full; the loop body runs once because of yield break.
        if (LobbyUI.LobbyUIGroups.LoadingBg.gameObject.activeSelf)
        {
            while(progress >= 100)
            {
                yield return new WaitForSeconds(1.0f);

                LobbyUI.ProgressbarEvent("100", 100);
                yield break;
            }
        }
        else
        {
            // Below 100 on the loading screen the coroutine ends without yielding; elsewhere it
            // waits one frame.
            yield return null;
        }
    }

    /// <summary>
    /// Has no body; calling it does nothing.
    /// </summary>
    public void Destroy()
    {

    }
}
