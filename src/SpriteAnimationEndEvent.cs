using UnityEngine;

public class SpriteAnimationEndEvent : MonoBehaviour {
	 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public delegate void OnAnimationEnd();	
	public event OnAnimationEnd OnAnimationEndEvent;
	/// <summary>
	/// Invoked by name, usually through an animation event, and forwards to the subscribers.
	/// </summary>
	void OnSpriteAnimationEnd()
	{
		if (OnAnimationEndEvent != null)
			OnAnimationEndEvent ();
	}
}
