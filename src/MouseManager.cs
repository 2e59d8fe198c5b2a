// The game's touch source on a desktop: the left mouse button is one touch, the wheel zooms.
using UnityEngine;

public class MouseManager : TouchListenerList
{
	protected Vector3 LastPosition;

	/// <summary>
	/// A press is Begin, a held button that moved is Move, a release is End; a wheel turn is Wheel
	/// with devValue 0 when it turns back (zoom out) and 1 when it turns forward.
	/// </summary>
	public override void UpdateTouch()
	{
		Vector3 position = Input.mousePosition;

		if(Input.GetMouseButtonDown(0))
		{
			SendTouchEvent(TouchEvent.Begin, new TouchInput(position, 0, 0));
		}
		else if(Input.GetMouseButton(0) && position != LastPosition)
		{
			SendTouchEvent(TouchEvent.Move, new TouchInput(position, 0, 0));
		}

		if(Input.GetMouseButtonUp(0))
		{
			SendTouchEvent(TouchEvent.End, new TouchInput(position, 0, 0));
		}

		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if(wheel != 0f)
		{
			SendTouchEvent(TouchEvent.Wheel, new TouchInput(position, 0, wheel < 0f ? 0 : 1));
		}

		LastPosition = position;
	}
}
