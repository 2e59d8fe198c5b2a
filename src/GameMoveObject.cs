/*
 * Moves an obstacle in one of three ways, chosen by MoveObject.TriggerType: a ping-pong position
 * tween, a rotation tween, or a continuous spin in FixedUpdate. StopMoveObject halts the motion
 * and saves the tween's from, to and duration. It also shows the stop effect, removes the looping
 * sound and can record a history entry. ResetMoveObject rebuilds the tween from those saved
 * values, swaps in a fresh stop effect cloned from the copy made in Start, and restarts the sound.
 * For the spin type, MoveObject.Duration is the spin speed: stopping sets it to zero and resetting
 * restores it from SaveDuration. Start must run before a stop, and a stop before a reset.
 */
using UnityEngine;

public class GameMoveObject : MonoBehaviour
{
	public GameObject     StopEffect = null;
	public GameObject     AniStopEffect = null;
	public GameObject 	  EmpObjectEffect = null;
    public AudioSource    Audio = null;
	public AudioSource    StopSound = null;
	
	/// <summary>
	/// A clone of StopEffect taken in Start. It serves as a template, so a reset can replace an
	/// effect that has already played.
	/// </summary>
	protected GameObject      CopyStopEffect = null;
	protected Transform CopyStopEffectParent;
	
	/// <summary>
	/// Forward vector captured once in Start. It is the axis of the continuous spin.
	/// </summary>
	public Vector3 GameObjectUpVector;
	/// <summary>
	/// True from StopMoveObject until ResetMoveObject.
	/// </summary>
	public bool StopValue = false;
	protected float SaveDuration;

	public GameTrigger.GameTriggerObject MoveObject = new GameTrigger.GameTriggerObject();
	
	/// <summary>
	/// For the rotate type these two hold Euler angles rather than positions.
	/// </summary>
	protected Vector3    SaveFromTweenPos  = Vector3.zero;
	protected Vector3    SaveToTweenPos    = Vector3.zero;
	
	private void  OnCollisionEnter(Collision collision)
	{ 
 	}
	
 	// Use this for initialization
	private void Start()
	{
 
		if(StopEffect != null)
		{
			CopyStopEffect = Instantiate(StopEffect);
			CopyStopEffectParent = StopEffect.transform.parent;
 
 		} 			
					
		switch(MoveObject.TriggerType)
		{
			case GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Position:
				// The position type always adds a new TweenPosition. The rotate type reuses an
				// existing TweenRotation.
				TweenPosition EaseTriggerPos = this.gameObject.AddComponent<TweenPosition>();
				EaseTriggerPos.from = this.transform.localPosition;
				// Axes left at zero in TypeToValue keep the starting coordinate. Example: from
				// (2,1,0) and TypeToValue (5,0,0) give to (5,1,0).
				EaseTriggerPos.to = VerifyZeroFactor(MoveObject.TypeToValue , EaseTriggerPos.from);
				EaseTriggerPos.duration = MoveObject.Duration;
				EaseTriggerPos.style = UITweener.Style.PingPong;
 				EaseTriggerPos.ignoreTimeScale = false;
				break;
			
  			case GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Rotate:
				TweenRotation EaseTriggerRot = this.GetComponent<TweenRotation>();
				Vector3 rotation = this.transform.localEulerAngles;
				if(EaseTriggerRot == null)
					EaseTriggerRot = this.gameObject.AddComponent<TweenRotation>();

				EaseTriggerRot.from = new Vector3(rotation.x, rotation.y, rotation.z);
				EaseTriggerRot.to = VerifyZeroFactor(MoveObject.TypeToValue, EaseTriggerRot.from);
				EaseTriggerRot.duration = MoveObject.Duration;
				EaseTriggerRot.style = MoveObject.TriggerStyle;
				EaseTriggerRot.ignoreTimeScale = false;
				break;
			
			case GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Loop:
				
				break;
		}
 		
		if(MoveObject.TriggerSound != null && Singleton<GameManager>.Instance.GameSoundManager != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(MoveObject.TriggerSound);
			// The returned looping source is kept so a stop can destroy it.
			Audio =	Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(MoveObject.TriggerSound.name, true, 0.9f);		
		}
		
		// The spin axis is taken after any tween setup, from the orientation at Start.
		GameObjectUpVector = this.transform.forward;
	}
	
	/// Move Object Trigger
	public bool IsStopMoveObject()
	{
		// The position type counts as stopped once StopMoveObject has removed its tween. The
		// rotate and spin types count as stopped only when Duration is zero, and StopMoveObject
		// sets that only for the spin type.
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Position)
 			return this.GetComponent<TweenPosition>() == null;
 		
  		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Rotate &&
			MoveObject.Duration == 0)
			return true;
		
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Loop &&
			MoveObject.Duration == 0)
			return true;
		
	 	return false;
	}
	
	public void StopMoveObject(bool elect = false , EventDelegate OnFinish = null)
	{
 		StopValue = true;
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Position)
		{
			TweenPosition exPos = this.gameObject.GetComponent<TweenPosition>();
 			// The tween's endpoints are saved before it is destroyed, because ResetMoveObject
 			// rebuilds from them.
 			SaveFromTweenPos = exPos.from;
			SaveToTweenPos = exPos.to;
			SaveDuration = MoveObject.Duration;
			Destroy(this.gameObject.GetComponent<TweenPosition>());
			
			if(MoveObject.TriggerSound != null)
			{
			 	if(Audio)
					Destroy(Audio);
			}
						
			if(StopEffect)
			{
				ParticleSystem StopParticle = StopEffect.GetComponent<ParticleSystem>();
				if(StopParticle != null)
				{// For Particle Effect
					// Clearing before playing restarts the particles from empty.
					StopEffect.GetComponent<ParticleSystem>().Clear();
					StopEffect.GetComponent<ParticleSystem>().Play();
					
					if(EmpObjectEffect != null)
						EmpObjectEffect.SetActive(false);
					
					StopEffect.SetActive(true);	
				}
				else
				{
					StopEffect.SetActive(true);	
					
					if(EmpObjectEffect != null)
						EmpObjectEffect.SetActive(false);
				}
 			}
 		}
		else if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Rotate)
		{
			SaveDuration = MoveObject.Duration;
			Vector3 rotation = this.transform.localEulerAngles;
			Vector3 fixorient = Vector3.zero;
			if(this.gameObject.GetComponent<TweenRotation>() != null)
			{
				TweenRotation exRot = this.gameObject.GetComponent<TweenRotation>();
				SaveFromTweenPos = exRot.from;
				SaveToTweenPos = exRot.to;
				SaveDuration = MoveObject.Duration;
				
				Destroy(this.gameObject.GetComponent<TweenRotation>());
			}
			
			// Only axes that the tween animates are snapped to the nearest multiple of 90.
			// Example: x = 130 gives (int)(130/90) = 1 with remainder 40 ≤ 45, so 90. x = 140 has
			// remainder 50, which adds 1, so 180.
			if(MoveObject.TypeToValue.x != 0)
			{
				if(rotation.x % 90.0f != 0f)
				{
					fixorient.x = 90 * ((int)(rotation.x / 90f) +((rotation.x % 90.0f) <= 45f ? 0 :(rotation.x < 0) ? -1 : 1));
 				}
				else
					fixorient.x = rotation.x;
				// A snapped zero becomes 0.01 because VerifyZeroFactor reads 0 as "keep the
				// current angle". Without it, the axis would not rotate back to zero.
				if(fixorient.x == 0)
					fixorient.x = 0.01f;
			}	
			
			if(MoveObject.TypeToValue.y != 0)
			{
				if(rotation.y % 90.0f != 0f)
				{
					fixorient.y = 90 * ((int)(rotation.y / 90f) + ((rotation.y % 90.0f) <= 45f ? 0 : (rotation.y < 0) ? -1 : 1));
 				}	
				else
					fixorient.y = rotation.y;
				if(fixorient.y == 0)
					fixorient.y = 0.01f;
			} 
			
			if(MoveObject.TypeToValue.z != 0)
			{
				if(rotation.z % 90.0f != 0f)
				{
					fixorient.z = 90 * ((int)(rotation.z / 90f) +((rotation.z % 90.0f) <= 45f ? 0 : (rotation.z < 0) ? -1 : 1));
				}	
				else
					fixorient.z = rotation.z;
				if(fixorient.z == 0)
					fixorient.z = 0.01f;
			}		
			// The snap tween is built only when a callback is given. It runs once over 2 seconds
			// and then calls OnFinish. Without a callback the object stays at the angle where it
			// stopped.
			if(OnFinish != null)
			{	
				TweenRotation CurRotationTween = this.gameObject.AddComponent<TweenRotation>();
				Vector3 tweenrotation = this.transform.localEulerAngles;
				CurRotationTween.from = new Vector3(tweenrotation.x, tweenrotation.y, tweenrotation.z);
				CurRotationTween.to = VerifyZeroFactor(fixorient, CurRotationTween.from);
				CurRotationTween.duration = 2f;
				CurRotationTween.style = UITweener.Style.Once;
				CurRotationTween.ignoreTimeScale = false;
				
				
				CurRotationTween.onFinished.Add(OnFinish);
			}
			
			if(MoveObject.TriggerSound != null)
			{
				if(Audio)
					Destroy(Audio);
			}
						
			if(StopEffect)
			{
 				if(StopEffect.GetComponent<ParticleSystem>())
				{// For Particle Effect
					StopEffect.GetComponent<ParticleSystem>().Clear();
					StopEffect.GetComponent<ParticleSystem>().Play();
  				}
				StopEffect.SetActive(true);	
				if(EmpObjectEffect != null)
					EmpObjectEffect.SetActive(false);
			}
		}
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Loop)
		{
			// The spin type has no settle motion, so the callback runs at once.
			if(OnFinish != null)
				OnFinish.Execute();	
			 
			if(AniStopEffect != null)
			{
				AniStopEffect.SetActive(false);					
			}
			
			if(EmpObjectEffect != null)
			{
				EmpObjectEffect.SetActive(false);
			}
			
			SaveDuration = MoveObject.Duration;
			// Zero speed halts the spin in FixedUpdate and makes IsStopMoveObject report stopped.
			MoveObject.Duration = 0f; 
		}
		
		// With elect set, the stop is recorded in the game history.
		if(elect == true)
		{
			HistoryMoveObject();
 		}
	}
	
	
	public void ResetMoveObject()
	{
		StopValue = false;
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Position)
		{
			if(this.gameObject.GetComponent<TweenPosition>() != null)
			{
				TweenPosition EaseTriggerPos = this.gameObject.GetComponent<TweenPosition>();				
				Destroy(EaseTriggerPos);
			}
			
			// The tween is rebuilt from the values saved by the last stop. Without an earlier stop
			// they are still Vector3.zero. The duration is read fresh from MoveObject.
			TweenPosition RsEaseTriggerPos = this.gameObject.AddComponent<TweenPosition>();
			RsEaseTriggerPos.from = SaveFromTweenPos;
			RsEaseTriggerPos.to = SaveToTweenPos;
			RsEaseTriggerPos.duration = MoveObject.Duration;
			RsEaseTriggerPos.style = UITweener.Style.PingPong;
			RsEaseTriggerPos.ignoreTimeScale = false;
			
			if(CopyStopEffect != null)
			{
				// The stop effect that has already played is destroyed. A new clone is placed
				// under the original parent with an identity local transform and left hidden until
				// the next stop.
				Destroy(StopEffect);
				StopEffect = Instantiate(CopyStopEffect);
				StopEffect.transform.parent = CopyStopEffectParent;
				StopEffect.transform.localPosition= Vector3.zero;
				StopEffect.transform.localRotation = Quaternion.identity;
				StopEffect.transform.localScale = Vector3.one;
				StopEffect.SetActive(false);
			} 
			
			if(EmpObjectEffect != null)
			{
				EmpObjectEffect.SetActive(true);
			}
					
 		}
		else if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Rotate)
		{
			if(this.gameObject.GetComponent<TweenRotation>() != null)
			{
				TweenRotation EaseTriggerRot = this.gameObject.GetComponent<TweenRotation>();				
				Destroy(EaseTriggerRot);
			}
			
				TweenRotation RsEaseTriggerRot = this.gameObject.AddComponent<TweenRotation>();
				RsEaseTriggerRot.from = SaveFromTweenPos;
				RsEaseTriggerRot.to = SaveToTweenPos;
				RsEaseTriggerRot.duration = MoveObject.Duration;
				RsEaseTriggerRot.style = MoveObject.TriggerStyle;
				RsEaseTriggerRot.ignoreTimeScale = false;
				if(CopyStopEffect != null)
				{
					Destroy(StopEffect);
					StopEffect = Instantiate(CopyStopEffect);
					StopEffect.transform.parent = CopyStopEffectParent;
					StopEffect.transform.localPosition = Vector3.zero;
					StopEffect.transform.localRotation = Quaternion.identity;
					StopEffect.transform.localScale = Vector3.one;
					StopEffect.SetActive(false);
				} 
			
				if(EmpObjectEffect != null)
				{
					EmpObjectEffect.SetActive(true);
				}
		}
		
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Loop)
		{
			if(AniStopEffect != null)
			{
				AniStopEffect.SetActive(true);					
			}
			
			// Restores the spin speed that the stop set to zero.
			MoveObject.Duration = SaveDuration;	
		}

		
 		
		if(MoveObject.TriggerSound != null && Singleton<GameManager>.Instance.GameSoundManager != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(MoveObject.TriggerSound);
			Audio =	Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(MoveObject.TriggerSound.name, true, 0.9f);
		}		
	}
	
	public void	HistoryMoveObject()
	{
 		// The entry is filed under the current shot count.
 		GameHistory.GameElectronicHistoryData ElectronicObjectType = new GameHistory.GameElectronicHistoryData(GameHistory.HistoryDataType.GameElectroicType, this);
		Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(Singleton<GameManager>.Instance.TotalShotCount, ElectronicObjectType);
		    
	}
	
	/// <summary>
	/// Replaces each component equal to check with the matching component of original.
	/// </summary>
	private Vector3 VerifyZeroFactor(Vector3 value, Vector3 original, float check = 0)
	{
		return new Vector3(value.x == check ? original.x : value.x,
								value.y == check ? original.y : value.y,
								value.z == check ? original.z : value.z);
	}
	
	private void FixedUpdate()
	{
		if(MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Loop)
		{
			if(MoveObject.Duration == 0)
				return;
									
			// Duration is scaled by frame time as a per-second rate, applied as Euler angles along
			// the reversed forward vector from Start in world space. Example: Duration 90 applies
			// about 90 degrees per second.
			this.gameObject.transform.Rotate(GameObjectUpVector * -1 * MoveObject.Duration * Time.deltaTime, Space.World);
		}
 	}
	
}
