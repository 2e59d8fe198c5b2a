/*
 * Turns a target object around the up axis of a pivot (LockOn) until an angle check passes. It
 * then snaps the target to the final yaw, runs OnFinish and plays the end sound. StartTrigger or
 * InitTriggerData stores the target and starts the StartStoolTrigger coroutine. FixedUpdate does
 * the turning while Target is set, and the coroutine clears Target to stop it. ResetTrigger puts
 * back the yaw and bounds saved at the start. Both start calls do nothing while EnableTrigger is
 * true.
 */
using UnityEngine;
using System.Collections;
 
public class GameStoolTrigger : MonoBehaviour
{
	public float RotateAngle = 90;
	public float Duration = 0f;
	
	public GameObject BgPlane = null;
	public EventDelegate OnFinish;
	public bool EnableTrigger = false;
	public AudioClip TriggerSound;
	public AudioClip EndTriggerSound;	
	
	/// <summary>
	/// Holds the angle applied in the latest physics step. The coroutine overwrites it with
	/// RotateAngle when it finishes.
	/// </summary>
	protected float DeltaAngle;
	
	protected GameObject Target;
	protected GameObject LockOn;
	
	protected float PastAngle;
	/// <summary>
	/// The angle as configured, kept because StartTrigger rewrites RotateAngle into a relative
	/// amount.
	/// </summary>
	protected float OriginalAngle;
	
	public GameObject CheckObject = null;
	
	public Bounds CurBackGroundBound;
	
	public delegate void OnNormalEvent();
	
	public event OnNormalEvent OnCameraResizeEventHandler = null;
	
	public void InitTriggerData(GameObject target, GameObject lockon, float duration, float angle, Bounds bound, EventDelegate onfinish)
	{
		if(EnableTrigger == true)
			return;
		
		LockOn = lockon;
		Target = target;
		
		Duration = duration;
		RotateAngle = angle;
		OnFinish = onfinish;
		OriginalAngle = RotateAngle;
		// The yaw before turning, used both for the final snap and for ResetTrigger.
		PastAngle = Target.transform.localEulerAngles.y;
	
		CurBackGroundBound = bound;
		
		StartCoroutine(StartStoolTrigger());			
 	} 
	
	public void MapCenterMove(GameObject target, float center)
	{
		Vector3 position = target.transform.position;
		// Copies this object's local x into the target's world x. The other axes are unchanged.
		position.x = this.gameObject.transform.localPosition.x;
		target.transform.position = position;
	}
	
 	public void StartTrigger(GameObject target, GameObject lockon, Bounds bound)
	{
		if(EnableTrigger == true)
			return;
		
		LockOn = lockon;
		Target = target;
		CurBackGroundBound = bound;
		OriginalAngle = RotateAngle;
		// A negative angle is wrapped into 0 to 360 and then made relative to the current yaw.
		// Example: -90 becomes 270, and with a yaw of 30 it becomes 240.
		RotateAngle = (RotateAngle < 0) ? 360 + RotateAngle : RotateAngle;
		RotateAngle = RotateAngle - Target.transform.localEulerAngles.y;
		PastAngle = Target.transform.localEulerAngles.y;
		
	 	HistoryStoolTrigger();    
		
		StartCoroutine(StartStoolTrigger());	
		
		if(TriggerSound != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(TriggerSound);
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(TriggerSound.name);
		}
		// Puts the game into its direction state while the target turns.
		Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.DirectionState;
 	}

 	public void HistoryStoolTrigger()
	{
 		GameHistory.GameStoolTriggerHistoryData CurStoolTrigger = new GameHistory.GameStoolTriggerHistoryData(GameHistory.HistoryDataType.GameStoolTriggerType, this,  Target, CurBackGroundBound);
		Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(Singleton<GameManager>.Instance.TotalShotCount , CurStoolTrigger);
		    
	}
	
	public void ResetTrigger(GameObject target)
	{
 		EnableTrigger = false;
		RotateAngle = OriginalAngle;
		target.transform.localEulerAngles = new Vector3(0.0f, PastAngle, 0.0f);
    	// Needs a GameMap on the target, to restore the background bounds saved when the turn
    	// started.
    	target.GetComponent<GameMap>().GameMapBounds = CurBackGroundBound;	
		
		if(OnCameraResizeEventHandler != null)
			OnCameraResizeEventHandler();	
		
		if(CheckObject != null)
			CheckObject.SetActive(true);
		
	}
	
	public IEnumerator StartStoolTrigger()
	{
		while(true)
		{
			// The magnitude of the whole Euler vector is compared, not only the yaw.
			float angle = Target.transform.localEulerAngles.magnitude;
			
			// Example: RotateAngle 90 gives compareangle 270, so the turn ends once the angle
			// reaches 270. RotateAngle 240 gives checkangle 360 − angle, so it ends once the angle
			// falls to 120 or below.
			float checkangle =  (Mathf.Abs(RotateAngle) >= 180 ? 360 - angle : angle);
			float compareangle = (Mathf.Abs(RotateAngle) <= 180  ? 360 - (Mathf.Abs(RotateAngle)) : (Mathf.Abs(RotateAngle)));
			
			if(checkangle >= compareangle)
			{
				DeltaAngle = RotateAngle;
				// Snapping to the configured angle plus the starting yaw removes any overshoot and
				// zeroes x and z.
				Target.transform.localEulerAngles =  new Vector3(0.0f, OriginalAngle + PastAngle, 0.0f);
    			OnFinish.Execute();
				OnFinish = null;
				// Clearing Target stops the turning in FixedUpdate.
				Target = null;
				
				if(CheckObject != null)
					CheckObject.SetActive(false);
				
				if(EndTriggerSound != null)
				{
					Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(EndTriggerSound);
					Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(EndTriggerSound.name);
				}
				yield break;
			}
			yield return null;
		}
	}
	
	void FixedUpdate() 
	{
		if(Target == null)
			return;
 		
		// Duration acts as degrees per second. DeltaAngle is overwritten with each step's angle.
		Target.transform.RotateAround(LockOn.transform.position, LockOn.transform.up, DeltaAngle = Time.deltaTime * Duration);
		
	}
	
}
