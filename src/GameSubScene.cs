/*
 * Shows a short transition between games. After GameManager initialises, it hides the banner ad,
 * sets the camera, waits one second, swaps the waiting panel for the logo, and loads InGameScene.
 * For consecutive play it first advances SelectMapID to the next stage of the same course. Update
 * keeps the time scale at 1 throughout.
 */
using UnityEngine;
using System.Collections;

public class GameSubScene : MonoBehaviour
{
    public InGameSubUI SubUI;

    public GameObject Logo;
    public GameObject AdsWaiting;
    public UILabel AdsWaitLabel;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(GameManager.InitCoroutine(delegate
        {
            GoogleServiceManager.GetInstance().AdmobBannerHide();

            Singleton<GameManager>.Instance.CameraSet();

            StartCoroutine(SubViewWait());

        }, null));
    }

    public IEnumerator SubViewWait()
    {
        // The one-second wait keeps the waiting panel on screen before the logo.
        yield return new WaitForSeconds(1.0f);

        AdsWaiting.SetActive(false);
        Logo.SetActive(true);

        UIDirectionAnimationEnd();
    }
	
    void Update()
    {
        //timeScale자동 1프레임 셋팅
        if(Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
    }

    //연출 끝났을 시에 InGameScene이동
    void UIDirectionAnimationEnd()
    {
        // For consecutive play, course 2 stage 3 moves on to course 2 stage 4.
        if (Singleton<GameManager>.Instance.ConsecutivelyStageCount != 0)
        {
            GameMapDesc mapdata = Singleton<GameManager>.Instance.GameMapDescManager.GetMapDesc(Singleton<GameManager>.Instance.SelectMapID);
            if (mapdata == null) {
                // With no current or next stage the method returns and the scene stays loaded.
                return;
            }

            int courseNumber = mapdata.CourseNumber;
            int stageNumber = mapdata.StageNumber;
            mapdata = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(courseNumber, stageNumber+1);
            if (mapdata == null) {
                return;
            }

            Singleton<GameManager>.Instance.SelectMapID = mapdata.MapID;
        }

        GoogleServiceManager.GetInstance().AdmobBannerHide();

        // Resets time before loading, in case play ended paused or slowed.
        Time.timeScale = 1f;

        Application.LoadLevel("InGameScene");
    }
}
