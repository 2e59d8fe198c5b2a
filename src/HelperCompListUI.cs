/*
 * Plays a helper's TweenControl steps one after another. ConvertTweenControl must run first: it
 * rebuilds each step's tween from its settings, hides the step, localizes its label and resets the
 * index. HelperCompListStart shows step 0. Each non-PingPong tween calls NextStepEvent when it
 * finishes, which hides the current step if flagged and activates the next. PingPong steps loop
 * without a finish callback, so NextStepEvent is called at once and they keep running beside the
 * following step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HelperCompListUI : MonoBehaviour
{
	public SharedData.TutorialType type;
	public List<TweenControl> TweenList;
	/// <summary>
	/// Can reach TweenList.Count after the last step, where NextStepEvent does nothing more.
	/// </summary>
	protected int CurCompListIndex = default (int); 

	public void NextStepEvent()
	{
		if(TweenList.Count -1 < CurCompListIndex)
		{
			CurCompListIndex = CurCompListIndex;
		}
		else
		{
			// Hide한놈은 Hide 해준다.
			if(TweenList[CurCompListIndex].HideValue == true )
			{
				// HideObject is optional; when it is unset, the step's own object is hidden
				// instead.
				if(TweenList[CurCompListIndex].HideObject != default(GameObject))
					TweenList[CurCompListIndex].HideObject.SetActive(false);
				else
					TweenList[CurCompListIndex].gameObject.SetActive(false);
			}

			 ++CurCompListIndex;		// 다음 Step으로 간다.

			if(TweenList.Count -1 < CurCompListIndex)
			{
				CurCompListIndex = CurCompListIndex;
			}
			else
			{
				// Example: for steps Alpha, PingPong Scale, Move, the end of Alpha activates
				// Scale, which recurses straight to Move; the end of Move then moves the index to
				// 3.
				TweenList[CurCompListIndex ].gameObject.SetActive(true);
				
				// PingPong은 반복이라 다음 Step을 해준다.
				if(TweenList[CurCompListIndex ].TriggerStyle == UITweener.Style.PingPong )
					NextStepEvent();
			}

		}
	}

	public void ConvertTweenControl()
	{
		// An existing tween of the same kind is destroyed first, so rebuilding never stacks a
		// second finish callback on a step.
		foreach(TweenControl control in TweenList)
		{
			switch(control.CompTweenType)
			{
			case TweenControl.TweenType.TweenAlpha_Type:
				TweenAlpha tweenAlpha  = control.gameObject.GetComponent<TweenAlpha>();
				if(tweenAlpha != default(TweenAlpha))
					Destroy(tweenAlpha);

				tweenAlpha = control.gameObject.AddComponent<TweenAlpha>();
				tweenAlpha.style = control.TriggerStyle;
				// An alpha tween uses only the x component of From and To.
				tweenAlpha.from = control.From.x;
				tweenAlpha.to =control.To.x;
				tweenAlpha.duration = control.Duration;

				if(control.TriggerStyle != UITweener.Style.PingPong )
					tweenAlpha.onFinished.Add( new EventDelegate( NextStepEvent ));

				break;

			case TweenControl.TweenType.TweenScale_Type:
				TweenScale tweenScale  = control.gameObject.GetComponent<TweenScale>();
				if(tweenScale != default(TweenScale))
					Destroy(tweenScale);

				tweenScale = control.gameObject.AddComponent<TweenScale>();
				tweenScale.style = control.TriggerStyle;
				tweenScale.from = control.From;
				tweenScale.to =control.To;
				tweenScale.duration = control.Duration;
				
				if(control.TriggerStyle != UITweener.Style.PingPong )
					tweenScale.onFinished.Add( new EventDelegate( NextStepEvent ));
				
				break;

			case TweenControl.TweenType.TweenMove_Type:
				TweenPosition tweenPosition  = control.gameObject.GetComponent<TweenPosition>();
				if(tweenPosition != default(TweenPosition))
					Destroy(tweenPosition);
				
				tweenPosition = control.gameObject.AddComponent<TweenPosition>();
				tweenPosition.style = control.TriggerStyle;
				tweenPosition.from = control.From;
				tweenPosition.to =control.To;
				tweenPosition.duration = control.Duration;
				// Only the move tween sets this, so it follows Time.timeScale.
				tweenPosition.ignoreTimeScale = false;
				
				if(control.TriggerStyle != UITweener.Style.PingPong )
					tweenPosition.onFinished.Add( new EventDelegate( NextStepEvent ));
				
				break;
			}

			// Each step stays hidden until the sequence reaches it.
			control.gameObject.SetActive(false);

			// Label의 다국어 적용
			UILabel tempLabel = control.gameObject.GetComponent<UILabel>();
			// A label is localized only when the component exists, LocalStringID is non-empty and
			// the text manager is present.
			if( tempLabel != default(UILabel)
				&& !control.LocalStringID.Equals(string.Empty)
				&& Singleton<GameManager>.Instance.GameLocalTextManager != null )
				UIHelper.SetLabelText(tempLabel, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(control.LocalStringID));
		}
		CurCompListIndex = 0;
	}

	public void HelperCompListStart()
	{
		gameObject.SetActive(true);
		CurCompListIndex = 0;
		// Assumes TweenList has at least one entry.
		TweenList[CurCompListIndex ].gameObject.SetActive(true);

		// A PingPong first step loops and has no finish callback, so the next step starts too.
		if(TweenList[CurCompListIndex ].TriggerStyle == UITweener.Style.PingPong )
			NextStepEvent();

	}
}
