/*
 * Switches EnableObject on and off every EnableTime seconds, starting from StartEnable. While a
 * GameBall sits under it, the switching pauses. If the object is then hidden and the ball's
 * gravity is off, BallStopOption(true) is called on every step.
 */
using UnityEngine;
 
public class GameTimeEnableTrigger : MonoBehaviour
{
	public bool StartEnable;
	public float EnableTime;
 	public GameObject EnableObject;
 	
	protected float DelayTime;
 	
	// Use this for initialization
	void Start ()
	{
		EnableObject.SetActive(StartEnable);
	}
	
	void FixedUpdate()
	{
 		DelayTime += Time.deltaTime;
		if(DelayTime >= EnableTime)
		{
			GameBall ExceptBall = EnableObject.GetComponentInChildren<GameBall>();
			if(ExceptBall == null)
			{
				// The timer restarts only when the object actually switches.
				DelayTime = 0f;
				EnableObject.SetActive(!EnableObject.active);
			}
			else
			{
				if(EnableObject.active == false && ExceptBall.BallRigid.useGravity == false)
					ExceptBall.BallStopOption(true);
			}
		}

	}
}
