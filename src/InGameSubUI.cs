/*
 * Relays the end of the direction sprite's animation through its own OnAnimationEndEvent, and
 * starts that animation by setting an Animator trigger.
 */
using UnityEngine;
using System;

public class InGameSubUI : MonoBehaviour 
{
	public delegate void OnAnimationEnd();

	[System.Serializable]
	public class InGameSubUIGroup
	{
		public GameObject DirectionSprMember;
		public SpriteAnimationEndEvent DirectionSpr;
	}

	public InGameSubUIGroup				SubUIGroups;

	public enum eDirecitonSpriteType
	{
		PlayDirection,
	}
	public event OnAnimationEnd OnAnimationEndEvent;

	// Use this for initialization
	void Start () 
	{

		// The relay is subscribed only when DirectionSpr is assigned.
		if(SubUIGroups.DirectionSpr)
		{
			SubUIGroups.DirectionSpr.OnAnimationEndEvent+=
				new SpriteAnimationEndEvent.OnAnimationEnd(OnDirectionSprEndEvent);
		}
	}

	void Update()
	{
	}

	public void OnDirectionSprEndEvent ()
	{
		if (OnAnimationEndEvent != null)
		{	// Event로 해당 함수를 호출해준다.
			OnAnimationEndEvent();
		}
	}

	public void SpritePlay(eDirecitonSpriteType type)
	{
		Animator tempAni = SubUIGroups.DirectionSprMember.GetComponent<Animator>();
		if(tempAni)
		{	// 해당 애니메이션 View에서 컨트롤 할수 있게 파라미터를 뺐다.
			// The trigger name is the enum member's name, e.g. "PlayDirection", so a member needs
			// a matching Animator parameter.
			tempAni.SetTrigger(type.ToString());
		}
	}
}
