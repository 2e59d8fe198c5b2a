// The game's map switch: a button that, once the ball hits it, plays its linked tweens on their targets one by one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A switch on the map. The ball's hit presses it (ActiveTriggerAni); its event then plays the
/// first link of TriggerLinkList as a tween on the link's target (the trigger itself when the link
/// names none) and reports the end through the EventDelegate. GameBall drops the played link
/// (DetachTriggerLinkTarget) and runs the event again until the list is empty, then stops the
/// trigger. A press is recorded in the game history, so a mulligan or a rewind zone can put the
/// switch, its list and its targets back.
/// </summary>
public class GameTrigger : MonoBehaviour
{
	public enum Trigger_State
	{
		eNoneTriggerState,
		// Pressed, its event not yet begun (an after-switch trigger waits for the ball to stop).
		eStartTriggerState,
		eActiveTriggerState,
		eEndTriggerState,
	}

	[Serializable]
	public class GameTriggerObject
	{
		public enum eTRIGGER_TYPE
		{
			OBJ_Position,
			OBJ_Rotate,
			OBJ_Loop,
		}

		// The object this link moves; none moves the trigger's own object.
		public GameObject Target;
		public eTRIGGER_TYPE TriggerType;
		// The end position or angles; an axis left at 0 keeps its start value. For OBJ_Loop, the
		// angles turned each Duration, over and over.
		public Vector3 TypeToValue;
		public float Duration;
		public UITweener.Style TriggerStyle;
		public AudioClip TriggerSound;
	}

	public Trigger_State TriggerState = Trigger_State.eNoneTriggerState;
	// True: the event waits until the ball stops; false: it plays on the hit.
	public bool AfterSwitch = false;
	// True: the ball stays parented to what it landed on while the event plays.
	public bool AttachValue = false;
	public bool noTarget = false;
	public float delaytime = 0f;
	public GameObject ChildObject = null;
	public AudioClip ActiveSound = null;
	public List<GameTriggerObject> TriggerLinkList = new List<GameTriggerObject>();

	protected class SavedPose
	{
		public Transform Target;
		public Vector3 Position;
		public Quaternion Rotation;
	}

	protected GameObject PressedObject;
	protected string PressedTag;
	protected EventDelegate PendingFinish;
	protected List<GameTriggerObject> OriginalList;
	protected List<SavedPose> OriginalPoses;
	protected List<SavedPose> PressPoses;
	protected List<UITweener> LinkTweens = new List<UITweener>();
	// Raised by every stop and rewind, so an event coroutine that GameBall still runs ends silently.
	protected int RunVersion = 0;

	/// <summary>
	/// The ball pressed the switch (button is the object it hit). The state before the press is
	/// recorded; with immediate the event starts now, otherwise it waits for the ball to stop
	/// (BallStopAfterTriggerAniOver or GameBall's own ActiveTriggerEvent).
	/// </summary>
	public void ActiveTriggerAni(GameObject button, EventDelegate onFinish, bool immediate)
	{
		if(OriginalList == null)
		{
			OriginalList = new List<GameTriggerObject>(TriggerLinkList);
			OriginalPoses = SavePoses();
		}
		PressPoses = SavePoses();
		PressedObject = button;
		PressedTag = button.tag;
		PendingFinish = onFinish;
		TriggerState = Trigger_State.eStartTriggerState;

		GameHistory.GameTriggerHistoryData history = new GameHistory.GameTriggerHistoryData(
			GameHistory.HistoryDataType.GameTriggerType, gameObject, this, TriggerLinkList);
		Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(Singleton<GameManager>.Instance.TotalShotCount, history);

		if(immediate)
		{
			StartCoroutine(ActiveTriggerEvent(onFinish));
		}
	}

	/// <summary>
	/// The ball stopped while a trigger was directing the scene: a pressed switch whose event has
	/// not begun starts it now; one already playing is left alone.
	/// </summary>
	public void BallStopAfterTriggerAniOver()
	{
		if(TriggerState == Trigger_State.eStartTriggerState)
		{
			StartCoroutine(ActiveTriggerEvent(PendingFinish));
		}
	}

	/// <summary>
	/// Plays the first link and, when its first pass is over, calls onFinish. An empty list
	/// finishes a frame later, once GameBall has recorded the press.
	/// </summary>
	public IEnumerator ActiveTriggerEvent(EventDelegate onFinish)
	{
		int version = RunVersion;
		TriggerState = Trigger_State.eActiveTriggerState;

		if(TriggerLinkList.Count > 0)
		{
			GameTriggerObject link = TriggerLinkList[0];
			PlayLinkSound(link);
			UITweener tween = PlayLinkTween(link);
			if(tween != null && tween.style == UITweener.Style.Once)
			{
				while(version == RunVersion && tween != null && tween.enabled)
					yield return null;
			}
			else if(link.Duration > 0f)
			{
				yield return new WaitForSeconds(link.Duration);
			}
		}
		else
		{
			yield return null;
		}

		if(version != RunVersion)
			yield break;

		if(onFinish != null)
			onFinish.Execute();
	}

	/// <summary>
	/// Drops the link that has just played; the next event plays the one after it.
	/// </summary>
	public void DetachTriggerLinkTarget()
	{
		if(TriggerLinkList.Count > 0)
		{
			TriggerLinkList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Ends the trigger: looping tweens stop where they are and the switch stays pressed.
	/// </summary>
	public void StopTriggerButton()
	{
		RunVersion++;
		foreach(UITweener tween in LinkTweens)
		{
			if(tween != null && tween.style != UITweener.Style.Once)
				tween.enabled = false;
		}
		PendingFinish = null;
		TriggerState = Trigger_State.eEndTriggerState;
	}

	public IEnumerator DelayTime()
	{
		yield return new WaitForSeconds(delaytime);
	}

	/// <summary>
	/// Releases a switch that was pressed but whose event never played (the ball went out first):
	/// it can be hit again.
	/// </summary>
	public void RewindTriggerButton()
	{
		RunVersion++;
		ReleaseButton();
	}

	/// <summary>
	/// A rewind zone: the switch, its whole list and its targets go back to how they were before
	/// the first press.
	/// </summary>
	public void RewindTriggerList()
	{
		if(OriginalList == null)
			return;

		Rewind(OriginalList, OriginalPoses);
	}

	/// <summary>
	/// A mulligan: the switch, its list and its targets go back to the press that history recorded.
	/// </summary>
	public void RewindTriggerList(GameHistory.GameTriggerHistoryData data)
	{
		if(data == null)
			return;

		Rewind(data.TriggerList, PressPoses);
	}

	protected void Rewind(List<GameTriggerObject> list, List<SavedPose> poses)
	{
		RunVersion++;
		foreach(UITweener tween in LinkTweens)
		{
			if(tween != null)
				Destroy(tween);
		}
		LinkTweens.Clear();

		if(poses != null)
		{
			foreach(SavedPose pose in poses)
			{
				pose.Target.localPosition = pose.Position;
				pose.Target.localRotation = pose.Rotation;
			}
		}
		TriggerLinkList = new List<GameTriggerObject>(list);
		ReleaseButton();
	}

	protected void ReleaseButton()
	{
		if(PressedObject != null)
			PressedObject.tag = PressedTag;

		PressedObject = null;
		PendingFinish = null;
		TriggerState = Trigger_State.eNoneTriggerState;
	}

	protected GameObject LinkTarget(GameTriggerObject link)
	{
		return link.Target != null ? link.Target : gameObject;
	}

	protected List<SavedPose> SavePoses()
	{
		List<SavedPose> poses = new List<SavedPose>();
		foreach(GameTriggerObject link in TriggerLinkList)
		{
			Transform target = LinkTarget(link).transform;
			if(poses.Exists(pose => pose.Target == target))
				continue;

			SavedPose saved = new SavedPose();
			saved.Target = target;
			saved.Position = target.localPosition;
			saved.Rotation = target.localRotation;
			poses.Add(saved);
		}
		return poses;
	}

	protected void PlayLinkSound(GameTriggerObject link)
	{
		if(link.TriggerSound == null || Singleton<GameManager>.Instance.GameSoundManager == null)
			return;

		Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(link.TriggerSound);
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(link.TriggerSound.name);
	}

	/// <summary>
	/// Starts the link's tween on its target, from where the target is now.
	/// </summary>
	protected UITweener PlayLinkTween(GameTriggerObject link)
	{
		GameObject target = LinkTarget(link);
		UITweener tween;

		if(link.TriggerType == GameTriggerObject.eTRIGGER_TYPE.OBJ_Position)
		{
			TweenPosition move = target.AddComponent<TweenPosition>();
			move.from = target.transform.localPosition;
			move.to = KeepZeroAxes(link.TypeToValue, move.from);
			tween = move;
			tween.style = link.TriggerStyle;
		}
		else
		{
			TweenRotation turn = target.AddComponent<TweenRotation>();
			turn.from = target.transform.localEulerAngles;
			if(link.TriggerType == GameTriggerObject.eTRIGGER_TYPE.OBJ_Rotate)
			{
				turn.to = KeepZeroAxes(link.TypeToValue, turn.from);
				turn.style = link.TriggerStyle;
			}
			else
			{
				turn.to = turn.from + link.TypeToValue;
				turn.style = UITweener.Style.Loop;
			}
			tween = turn;
		}

		tween.duration = link.Duration;
		tween.ignoreTimeScale = false;
		LinkTweens.Add(tween);
		return tween;
	}

	protected static Vector3 KeepZeroAxes(Vector3 value, Vector3 original)
	{
		return new Vector3(value.x == 0f ? original.x : value.x,
		                   value.y == 0f ? original.y : value.y,
		                   value.z == 0f ? original.z : value.z);
	}
}
