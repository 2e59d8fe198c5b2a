// The game's touch types: the events, one touch's data, and the listener and source interfaces.
using System.Collections.Generic;
using UnityEngine;

public enum TouchEvent
{
	Begin,
	Move,
	End,
	Wheel,
}

/// <summary>
/// One touch as listeners see it: the screen position, the touch's index among the current touches
/// (GameController reads touch 0 and 1 for the pinch), and a device value (the wheel's direction:
/// 0 zooms out, 1 zooms in).
/// </summary>
public class TouchInput
{
	public Vector3 TouchPosition;
	public int TouchIndex;
	public int devValue;

	public TouchInput(Vector3 position, int touchindex, int devvalue)
	{
		TouchPosition = position;
		TouchIndex = touchindex;
		devValue = devvalue;
	}
}

public interface ITouchListener
{
	void OnTouchEvent(TouchEvent touchEvent, TouchInput touchInput);
}

public interface ITouchInterface
{
	void AddTouchListener(ITouchListener listener);
	void DetachTouchListener(ITouchListener listener);
	void UpdateTouch();
}

/// <summary>
/// The listener list that TouchManager and MouseManager share. A listener is held once; the list is
/// copied before sending, so a listener may detach itself while it handles an event.
/// </summary>
public abstract class TouchListenerList : ITouchInterface
{
	protected List<ITouchListener> Listeners = new List<ITouchListener>();

	public void AddTouchListener(ITouchListener listener)
	{
		if(listener != null && !Listeners.Contains(listener))
		{
			Listeners.Add(listener);
		}
	}

	public void DetachTouchListener(ITouchListener listener)
	{
		Listeners.Remove(listener);
	}

	public abstract void UpdateTouch();

	protected void SendTouchEvent(TouchEvent touchEvent, TouchInput touchInput)
	{
		foreach(ITouchListener listener in Listeners.ToArray())
		{
			listener.OnTouchEvent(touchEvent, touchInput);
		}
	}
}
