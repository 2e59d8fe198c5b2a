/*
 * Shows tutorial helpers one at a time from a queue. AddStartHelperFromType picks a helper from
 * AllHelperList by tutorial type, prepares its tweens and queues it. InGameHelperStart shows the
 * front helper under a localized, fading-in title. OnExitEvent drops the front helper and either
 * starts the next one or raises OnNextStepEventHandler when none remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HelpUI : MonoBehaviour 
{
	public delegate void OnNormalVoidEvent();
	/// <summary>
	/// Raised when exit empties the queue, or when exit is pressed while the queue is already
	/// empty.
	/// </summary>
	public event OnNormalVoidEvent OnNextStepEventHandler;

	public List<HelperCompListUI> AllHelperList = default(List<HelperCompListUI>);
	public UILabel HelperTitle;
	public UIImageButton ExitButton;

	 /// <summary>
	 /// Index 0 is always the helper on screen.
	 /// </summary>
	 protected List<HelperCompListUI> InGameHelperList = new List<HelperCompListUI>();

	void Start () 
	{
		// Btn Event Delegate
		UIHelper.RegisterUIButtonHandler(ExitButton, gameObject,OnExitEvent, UIButtonMessage.Trigger.OnClick );
	}

	public int InGameHelperListCount()
	{
		if(InGameHelperList == default(List<HelperCompListUI>))
			return 0;
		else
			return InGameHelperList.Count;
	}

	/// <summary>
	/// Rebuilding each helper's tweens also hides all of its steps and resets its step index.
	/// </summary>
	public void InitAllHelperList() 
	{
		foreach(HelperCompListUI helpers in AllHelperList)
		{
			helpers.ConvertTweenControl();
		}
	}


	public void OnExitEvent(GameObject obj ) 
	{
		// Example: with two helpers queued, exit removes the first and restarts with the second; a
		// second exit leaves zero and raises the event.
		gameObject.SetActive(false);

		// 남은 Helper가 있으면 Helper만 지워주자
		if(InGameHelperList.Count != 0)
		{
			InGameHelperList[0].gameObject.SetActive(false);
			InGameHelperList.RemoveAt(0);
			if(InGameHelperList.Count == 0 )
			{
				if(OnNextStepEventHandler != null)
				{
					OnNextStepEventHandler();
				}
			}
			else
			{
				InGameHelperStart();
			}
		}
		else
		{
			if(OnNextStepEventHandler != null)
			{
				OnNextStepEventHandler();
			}
		}
	}

	public void AddStartHelperFromType(SharedData.TutorialType type)
	{
		// Find returns the first helper with a matching type, or null; queuing the same type twice
		// queues the same instance twice.
		HelperCompListUI finder = AllHelperList.Find(delegate (HelperCompListUI temp)
		                                             {
															return (temp.type == type); 
														}
													 );

		if(finder != default(HelperCompListUI))
		{
			finder.ConvertTweenControl();
			InGameHelperList.Add(finder);
		}
	}

	public void InGameHelperStart()
	{
		if(InGameHelperList.Count == 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			InGameHelperList[0].HelperCompListStart();
			string statement = string.Empty;
			// A type with no case leaves statement empty, and that empty key is still passed to
			// GetTextDesc.
			switch(InGameHelperList[0].type)
			{
			case SharedData.TutorialType.eTutorial_WEATHER:
				statement = "HELP_SubTitle5";
				break;
			case SharedData.TutorialType.eTutorial_BLOWING:
				statement = "HELP_SubTitle4";
				break;
			case SharedData.TutorialType.eTutorial_GAME_CONTROL1:
				statement = "HELP_SubTitle1";
				break;
			case SharedData.TutorialType.eTutorial_GAME_CONTROL2:
				statement = "HELP_SubTitle2";
				break;
			case SharedData.TutorialType.eTutorial_TRIGGER:
				statement = "HELP_SubTitle6";
				break;
			case SharedData.TutorialType.eTutorial_VIEW_CONTROL:
				statement = "HELP_SubTitle3";
				break;
			case SharedData.TutorialType.eTutorial_Recording:
				statement = "HELP_SubTitle7";
				break;
				
			}

			statement = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(statement);

			UIHelper.SetLabelText(HelperTitle,statement );

			// 알파가 풀렸으면 풀게 시키자
			TweenAlpha alpha =  HelperTitle.GetComponent<TweenAlpha>();
			if(alpha != default(TweenAlpha))
				Destroy(alpha);
			// A fresh 0-to-1 TweenAlpha replaces any earlier one, so the title fades in again for
			// each helper.
			alpha = HelperTitle.gameObject.AddComponent<TweenAlpha>();
			alpha.from = 0.0f;
			alpha.to = 1.0f;
		}
	}
}
