/*
 * Pushes a GameBall away when it hits or enters this object, unless it is an EMPBall. A collision
 * pushes along the contact normal or along OwnNormal, depending on BoundType, and restarts the
 * parent's animation. A trigger pushes straight out from this object's centre and records the
 * sphere radius. FixedUpdate then keeps pushing every physics step while the ball stays inside
 * that radius. gameball, radius, GapDistance and triggerstart are shared by the handlers and
 * FixedUpdate.
 */
using UnityEngine;
 
public class GameMagnetism : MonoBehaviour
{
	public float MinForce = 1000f;     
	public float MaxForceValue = 2000f;
	/// <summary>
	/// Set by trigger entry and collision exit. Cleared by FixedUpdate once the ball is outside the
	/// scaled radius.
	/// </summary>
	protected   bool      triggerstart = false;
	
	public      AudioClip AreaSound = null;
	public      AudioClip BoundSound = null;
	
	public      Vector3   OwnNormal = Vector3.zero;
	
	public enum eBoundType
	{
		eNoNormalBoundType = 0,
		eNormalBoundType = 1,
		eTriggerBoundType = 2,
		
	};
	public eBoundType BoundType = eBoundType.eNormalBoundType; 
	

  	/// <summary>
  	/// The last ball that touched this object. It is kept so FixedUpdate can go on pushing it.
  	/// </summary>
  	protected   GameBall gameball = null;
	protected   float radius;
	/// <summary>
	/// Inside this distance the push gains MaxForceValue. Collisions set it to zero, so they always
	/// push with MinForce alone.
	/// </summary>
	protected   float GapDistance;
	
	protected   Animation  PlayAni;
	
	public void OnCollisionEnter(Collision collision)
	{
	 	gameball = collision.collider.gameObject.GetComponent<GameBall>();
		if(gameball == null)
			return;		
		gameball.DetachGameBall();
		if(gameball.IsBallType(SharedData.INVEN_ITEM_TYPE.EMPBall))
			return;
		GapDistance = 0f;
		PushBall(BoundType, collision);
 		
		
		if(BoundSound != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BoundSound);
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BoundSound.name);
		}	
		
		if(PlayAni == null)
			return;
		// Sampling the clip at time 0 before rewinding and playing makes each hit replay the
		// animation from its first frame.
		PlayAni.Stop();
		if(PlayAni.clip != null)
			this.gameObject.SampleAnimation(PlayAni.clip, 0);
		
		PlayAni.Rewind();
		PlayAni.Play();
	}
	
	public void OnCollisionExit(Collision collision)
	{
 		triggerstart = true;
		if(gameball != null)
			gameball.DetachGameBall();
	}
	
	
	public void OnTriggerEnter(Collider collider)
	{
 	 	gameball = collider.gameObject.GetComponent<GameBall>();
		if(gameball == null)
			return;
		
		if(gameball.IsBallType(SharedData.INVEN_ITEM_TYPE.EMPBall))
			return;
		
		triggerstart = true;
		if(this.GetComponent<SphereCollider>() != null)
		{ 	radius = this.GetComponent<SphereCollider>().radius ;
		}
		
		// The scaled radius times two thirds. Example: radius 1.5 under a parent with x scale 2
		// gives 3 × 2/3 = 2 units.
		GapDistance = radius * (this.transform.parent != null ? this.transform.parent.localScale.x : 1f) * 0.6666666666666666666666666666667f; 
 		PushBall(eBoundType.eTriggerBoundType);
		
		if(BoundSound != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BoundSound);
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BoundSound.name);
		}	
		
 	}
	
	/// <summary>
	/// The default type with no collision leaves hitnormal at zero. A zero vector normalizes to
	/// zero, so no push results.
	/// </summary>
	public void PushBall(eBoundType type = eBoundType.eNoNormalBoundType, Collision collision = null)
	{
		if(gameball == null)
			return;
		
		Vector3 ballposition = gameball.transform.position;
 		Vector3 hitnormal = Vector3.zero; 
		
		if(type == eBoundType.eTriggerBoundType)
		{	
			hitnormal = ballposition - this.transform.position;	
		}
		else if(type == eBoundType.eNoNormalBoundType && collision != null)
		{	
 			if(OwnNormal == Vector3.zero)
			{
  				// The contact normal is negated so the push points along it reversed.
  				hitnormal = collision.contacts[0].normal;
 				
				hitnormal *= -1;
			} 
			else 
			{
				hitnormal = OwnNormal;
			} 
			 
			hitnormal = collision.rigidbody.velocity;
 		}
		if( type == eBoundType.eNormalBoundType)
		{
			if(OwnNormal == Vector3.zero)
			{
  				hitnormal = collision.contacts[0].normal;
 				
				hitnormal *= -1;
			} 
			else 
			{
				hitnormal = OwnNormal;
			} 
 
		}
 		// Example: MinForce 1000 and MaxForceValue 2000 give 1000, or 3000 when the ball is closer
 		// than GapDistance.
 		float boundforce = MinForce;
 		float distance = Mathf.Abs(Vector3.Distance(ballposition , this.transform.position));
	 	
		if(distance < GapDistance)
		{
			boundforce += MaxForceValue;
		}
 		// Normalizing keeps the push magnitude equal to boundforce whatever the offset length.
 		gameball.AddForce(hitnormal.normalized * boundforce, false, false, ForceMode.VelocityChange);
				
 	}
	
	// Use this for initialization
	private void Start()
	{
		// The area sound is started looping at volume 0.9 for as long as the scene plays it.
		if(AreaSound != null && Singleton<GameManager>.Instance.GameSoundManager != null)
		{
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(AreaSound);
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(AreaSound.name, true, 0.9f);
		}	
		
		if(this.gameObject.transform.parent != null)
		{
		 	PlayAni = this.gameObject.transform.parent.gameObject.GetComponent<Animation>();		
		}
 	}
	 
	private void FixedUpdate()
	{
		if(gameball == null)
			return;
		
		if(triggerstart == false)
			return;
		
		// radius stays zero until a trigger with a SphereCollider records it, so collision-only
		// setups never push here.
		if(radius == 0f)
	 		return	;
 
		// Same scaled radius as in OnTriggerEnter, without the two-thirds factor. Leaving it ends
		// the repeated pushing.
		if(Mathf.Abs(Vector3.Distance(gameball.transform.position , this.transform.position)) <= radius * (this.transform.parent != null ? this.transform.parent.localScale.x : 1f))
		{
		 	PushBall(eBoundType.eTriggerBoundType);	
		} 
		else
		{
 			triggerstart = false;
		}
	}
    


}
