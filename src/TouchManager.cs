// The game's touch source on a phone: reads the engine's touches each frame.
using UnityEngine;

public class TouchManager : TouchListenerList
{
	/// <summary>
	/// Hands every touch that began, moved or ended this frame to the listeners; a touch that stays
	/// still sends nothing.
	/// </summary>
	public override void UpdateTouch()
	{
		int count = Input.touchCount;
		for(int i = 0; i < count; i++)
		{
			Touch touch = Input.GetTouch(i);
			TouchEvent touchEvent;
			switch(touch.phase)
			{
				case TouchPhase.Began:
					touchEvent = TouchEvent.Begin;
					break;
				case TouchPhase.Moved:
					touchEvent = TouchEvent.Move;
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					touchEvent = TouchEvent.End;
					break;
				default:
					continue;
			}
			SendTouchEvent(touchEvent, new TouchInput(touch.position, i, touch.fingerId));
		}
	}
}
