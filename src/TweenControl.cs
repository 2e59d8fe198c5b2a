using UnityEngine;

/// <summary>
/// One step of a helper's tween list: the tween HelperCompListUI builds on this object, and the
/// label text and the object to hide when the step ends.
/// </summary>
public class TweenControl : MonoBehaviour
{
	public enum TweenType
	{
		TweenAlpha_Type,
		TweenScale_Type,
		TweenMove_Type,
	}

	public TweenType CompTweenType;
	public UITweener.Style TriggerStyle;
	public Vector3 From;
	public Vector3 To;
	public float Duration;
	public bool HideValue;
	public GameObject HideObject;
	public string LocalStringID;
}
