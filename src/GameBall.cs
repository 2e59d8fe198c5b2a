/*
 * Controls a shot ball's Rigidbody. A shot pushes the ball with AddForce, and Unity's collision
 * and trigger callbacks then sort each contact by the other object's tag into eMAP_CELL_TYPE,
 * which picks the drag, impact effect, sound and parent for that surface. CheckBallStop decides
 * when a slow contact on a nearly flat top counts as a stop; it freezes the body through
 * BallStopOption(false) and raises events for subscribers. A trigger the ball hits is held in
 * CurTrigger or AfterTrigger and played out as a callback chain through OnTriggerFinish and
 * OnAfterTriggerListFinish, which restores play state and clears those references. In windy
 * weather, FixedUpdate adds sideways force each physics step while the wind trigger object is
 * inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBall : MonoBehaviour
{
	/// <summary>
	/// Only FLY, STOP and TRIGGER are assigned in this class; OUT is only read, in
	/// OnCollisionEnter, where it makes the ball ignore contacts.
	/// </summary>
	public enum	eGAMEBALL_STATE
	{
		eGAMEBALL_FLY,
		eGAMEBALL_OUT,
		eGAMEBALL_TRIGGER,
		eGAMEBALL_STOP,
	}
	/// <summary>
	/// Member names must match GameObject tags exactly, because GetCollisionType turns a tag into
	/// this enum with Enum.Parse. Untagged is listed so that Unity's default tag still parses.
	/// </summary>
	public enum eMAP_CELL_TYPE
	{
		Untagged,
		Cell_None,
		Cell_Field,
		Cell_Sand,
		Cell_Water,
		Cell_Ice,
		Cell_HolIn,
		Cell_Green,
		Cell_Trigger,
		Cell_MoveObject,
		Cell_BackGround,
		Cell_Object,
		Cell_MoveTex,
		Cell_Block,
		Cell_Item,
		Cell_Sticky,
		Cell_OutLine,
		Cell_Metal,
		Cell_Snow,
		Cell_StoolTrigger,
		Cell_Machine,
		Cell_Wood,
		Cell_SandMap,
		BallWindTrigger,
		Cell_WindTrigger,
		Cell_EnviTrigger,
		Cell_Collider,
		Cell_JigsItem,
		Cell_RewindTrigger,
		Cell_SubGreen,
	}
	/// <summary>
	/// The ball starts stopped. AddForce sets FLY, CheckBallStop, AttachObjectCheck and
	/// ResetSaveData set STOP, and AfterTriggerStop sets TRIGGER.
	/// </summary>
	public	eGAMEBALL_STATE		CurBallState			= eGAMEBALL_STATE.eGAMEBALL_STOP;
	/// <summary>
	/// Holds the last surface type the ball touched. CellMapTypeShotSound and LoadMapEffect read
	/// it, so the collision handlers must set it before effects or the next shot's sound are
	/// chosen.
	/// </summary>
	public	eMAP_CELL_TYPE		CurMapCellType			= eMAP_CELL_TYPE.Cell_Field;

	public	int					CurrentVelocity;
	public	float				CurrentRadian;

	public GameObject 			ParentObject;

	public	GameObject			BallEffect;
	public	GameObject			SheildEffect;
	public	GameObject			BallTailEffect;

	public	GameObject			SceneObject;
	public	int		     		UserID;

	/// <summary>
	/// Awake fills this field; ResetBallPhysic and AddForce fetch it again lazily if it is null.
	/// </summary>
	public	Rigidbody			BallRigid;
	/// <summary>
	/// A trigger whose AfterSwitch is true waits here until the ball stops; its AttachValue decides
	/// whether the ball stays parented to what it lands on.
	/// </summary>
	public	GameTrigger			AfterTrigger;
	/// <summary>
	/// A trigger whose AfterSwitch is false is stored here and runs at once.
	/// OnAfterTriggerListFinish clears both trigger references.
	/// </summary>
	public	GameTrigger			CurTrigger;
	public	GameStoolTrigger	StoolTrigger;
	public	Vector3				AutoTrakingEndPos;

	public	List<Material>		TailMaterList;
	/// <summary>
	/// SaveParent fills this and AttachParent restores it; nothing else here writes it.
	/// </summary>
	public	Transform			SaveParentTrans;

	protected	Vector3				OrigScale;
	protected	GameBallDesc		CurBallDesc;

	/// <summary>
	/// Drag captured from the Rigidbody in Awake or ResetBallData. Every release (AddForce,
	/// BallStopOption(true), most contacts) returns the body to this value.
	/// </summary>
	public		float				OriginalDrag;
	public		float				WaterDrag				= 30f;
	public		float				SnowDrag				= 10f;
	/// <summary>
	/// Besides sticky surfaces, this high drag is also the "frozen" drag that BallStopOption(false)
	/// and a normal stop apply.
	/// </summary>
	public		float				StickyDrag				= 100;
	public		float				HolPointDrag			= 1000;

	protected	float				Radius;
	protected   float				DefaultScale;

	/// <summary>
	/// Default contact-force limit for a stop in CheckBallStop. GetPhysicsMaterialStopForce returns
	/// it for a missing material and for any material other than BlockMapPhysic.
	/// </summary>
	public		float				DefaultStopValue		= 10;

	/// <summary>
	/// Filled by OnTriggerItemObjectList and emptied of random-enabled entries by
	/// TakeItemRandomCreate.
	/// </summary>
	public		List<GameItemObject>	TakeItemList			= new List<GameItemObject>();

	/// <summary>
	/// Stays -1 until SelectBall finds a description. AttachObjectCheck reloads CurBallDesc from
	/// this id on every contact.
	/// </summary>
	public	int			CurrentBallID			= -1;
	protected	int		DefaultBall				= 1;

	/// <summary>
	/// Set by OnItemTakeTriggerEvent for Explosion and BigBallItem. FixedUpdate counts
	/// ScaleRadiusTime up to 0.2 s, then clears the flag and restores the collider radius to
	/// Radius.
	/// </summary>
	protected	bool						ScaleRadius				= false;
	protected   float						ScaleRadiusTime			= 0f;

	/// <summary>
	/// Awake looks this object up by its "BallWindTrigger" tag. Its active flag switches the
	/// per-step wind push in FixedUpdate: inactive means push.
	/// </summary>
	public		GameObject					BallWindTrigger;
	public		float						WindForce;

	public delegate void  OnNormalEvent();
	public delegate void  OnTriggerEvent( Collider collider );
	public delegate void  OnBoolTypeEvent( bool show );
	public delegate void  OnCollisionAttachEvent( Collision collision );
	public delegate void  OnItemTakeEvent( int itemvalue, bool alarm );
	public delegate void  OnMapBounsEvent( GameObject obj );

	/// <summary>
	/// Each raise site null-checks its event first, so an event with no subscriber is skipped
	/// silently.
	/// </summary>
	public event OnNormalEvent					  OnGameBallStopEventHandler;
	public event OnNormalEvent					  OnDetachParentEventHandler;
	public event OnNormalEvent					  OnCameraResizeEventHandler;
	public event OnBoolTypeEvent				  OnUIEnableEventHandler;
	public event OnNormalEvent					  OnSandEventHandler;
	public event OnNormalEvent					  OnSnowEventHandler;
	public event OnNormalEvent					  OnMagnetismEventHandler;
	public event OnItemTakeEvent				  OnTimeItemEventHandler;
	public event OnItemTakeEvent				  OnPointItemEventHandler;
	public event OnItemTakeEvent				  OnGemItemEventHandler;
	public event OnItemTakeEvent				  OnStringItemEventHandler;
	public event OnItemTakeEvent				  OnCalcItemEventHandler;
	public event OnCollisionAttachEvent			  OnFreezeEventHandler;
	public event OnCollisionAttachEvent			  OnAttachEventHandler;
	public event OnCollisionAttachEvent			  OnElectEventHandler;
	public event OnBoolTypeEvent				  OnPlayerShowEventHandler;
	public event OnMapBounsEvent				  OnMapBoundsUpdateEventHandler;
	public event OnNormalEvent					  OnTriggerEndEventHandler;
	public event OnNormalEvent					  OnTriggerStartEventHandler;

	//#############################################################################################################
	public Bounds MapBound {get; set;}
	//#############################################################################################################
	public void	 SelectBall( int	itemtype )
	{
		// An unknown itemtype stores null here and returns. CurrentBallID keeps its old value, so
		// the next AttachObjectCheck reloads the previous ball's description.
		CurBallDesc				   = Singleton<GameManager>.Instance.GameBallDescManager.GetBallDesc( itemtype );
		if( CurBallDesc			   == null )
			return;

		// Both sounds are registered ahead of time so the sound manager already holds them when a
		// shot plays them.
		LoadBallSound(CurBallDesc.shotSound);
		LoadBallSound(CurBallDesc.powerSound);

		CurrentBallID			   = itemtype;
		LoadBallEffect( CurBallDesc.EffectPrefabName );

		// Switching balls drops any tail left from a previous flight; AddForce loads the new
		// ball's tail on the next shot.
		DeleteTailEffect();
		return;
	}
	//########################################################################
	public void AddShieldEffect()
	{
		// An existing shield is only switched back on rather than loaded a second time.
		if( SheildEffect != null )
		{
			SheildEffect.SetActive( true );
			return;
		}

		SheildEffect	= Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect( "Shield" );
		if( SheildEffect == null )
			return;

		SheildEffect.SetActive( true );
		// The shield is placed on the ball in x and y but keeps the prefab's own z, then parented
		// so it follows the ball.
		SheildEffect.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y, SheildEffect.transform.position.z );
		SheildEffect.transform.parent	= gameObject.transform;

		return;
	}
	//########################################################################
	public void DeleteShieldEffect()
	{
		if( SheildEffect != null )
			SheildEffect.SetActive( false );
	}
//#############################################################################################################
	public void	 SaveParent()
	{
		// Pairs with AttachParent: call this before re-parenting the ball, so the original parent
		// can be restored later.
		SaveParentTrans = gameObject.transform.parent;
	}
	//#############################################################################################################
	public void AttachParent()
	{
		gameObject.transform.parent = SaveParentTrans;
	}
	//#############################################################################################################
	public void FallBallPhysics()
	{
		// Only a GravityBall is released here. Any other ball type keeps its current physics
		// state. A null CurBallDesc throws.
		if( CurBallDesc.BallType == SharedData.INVEN_ITEM_TYPE.GravityBall )
			BallStopOption( true );
	}
	//#############################################################################################################
	public string ShotEffectName( bool power = false )
	{
		if( CurBallDesc == null )
			return null;

		return power ? CurBallDesc.PowerShotEffectName : CurBallDesc.ShotEffectName;
	}
	//#############################################################################################################
	public void RayCastPosition( Vector3 dir, float dist = 90)
	{
		// Drops the ball onto the first collider along dir within dist and attaches it there. The
		// physics reset runs whether or not anything is hit.
		RaycastHit hit;
		Vector3 ballpos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

		if (Physics.Raycast(ballpos, dir, out hit, dist))
		{
			ballpos.y = hit.point.y;
			// Backs the ball off the hit point along dir by half the collider radius times the y
			// scale. For example, radius 1 and scale 2 give an offset of 1 unit.
			transform.position = hit.point - dir * GetComponent<SphereCollider>().radius * 0.5f * transform.localScale.y;

			// Parsing the hit object's tag throws if the tag is not an eMAP_CELL_TYPE name.
			CurMapCellType = GetCollisionType(hit.collider.gameObject);
			transform.parent = hit.collider.gameObject.transform;
		}
		ResetBallPhysic();
	}
	//#############################################################################################################
	public void	LoadBallEffect( string effect  )
	{
		// The old effect is destroyed before the name is checked, so an empty name leaves the ball
		// with no effect. A null name throws at Equals.
		if( BallEffect != null )
			Destroy( BallEffect );

		if( effect.Equals( string.Empty ) )
			return;	   

		BallEffect		  = Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect( effect );
		if( BallEffect == null )
			return;

		BallEffect.gameObject.SetActive (true );
		// Keeps the prefab's z depth and takes the ball's x and y; parenting afterwards keeps it
		// on the ball.
		BallEffect.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y, BallEffect.transform.position.z );
		BallEffect.transform.parent   = gameObject.transform;

		return;
	}
	//#############################################################################################################
	public void LoadBallEffectTail( string tail )
	{
		// Works like LoadBallEffect, but for the tail effect, which DeleteTailEffect removes when
		// the ball stops.
		if( BallTailEffect != null )
			Destroy( BallTailEffect );

		if( tail.Equals( string.Empty ) )
			return;	   

		BallTailEffect = Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect( tail );
		if( BallTailEffect == null )
			return;

		BallTailEffect.gameObject.SetActive( true );
		BallTailEffect.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y, BallTailEffect.transform.position.z );
		BallTailEffect.transform.parent   = gameObject.transform;

		return;
	}
	//#############################################################################################################
	public void LoadCell_TypeEffect( string effect, Collision collision, bool rotate = false, bool scale = false )
	{
		if( Singleton<GameManager>.Instance.GameEffectManager == null )
			return;

		// Each call spawns a new effect object; this method never keeps or destroys it.
		GameObject eff	  = Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect( effect );

		if( eff == null )
			return;
		eff.SetActive (true);

		Vector3 Normal			= new Vector3();
		Vector3 Point			= new Vector3();

		// Takes the last contact whose otherCollider is the collision's collider. If no contact
		// matches, Point and Normal stay at zero and the effect is placed at the origin in x and
		// y.
		for( int index = 0; index < collision.contacts.Length; ++index )
		{
			if( collision.collider != collision.contacts[index].otherCollider )
				continue;

			Normal		 = collision.contacts[index].normal;
			Point		 = collision.contacts[index].point;

		}

		if( scale )
		{			
			// Centres the effect on the struck object's renderer in x. Its size scales with that
			// width by 38/192: a width of 192 gives scale 38, and a width of 96 gives 19.
			Point.x = collision.gameObject.GetComponent<Renderer>().bounds.center.x;
			float size		 = 38.0f * collision.gameObject.GetComponent<Renderer>().bounds.size.x / 192.0f;
			eff.transform.localScale = new Vector3 (size, size, size);
		}

		eff.transform.position = new Vector3( Point.x, Point.y, eff.transform.position.z );

		if( rotate )
		{
			Vector3 localNormal   = SceneObject.transform.InverseTransformPoint( Normal );
			// The local normal is turned into a z rotation. For example, (0, 1) gives 0° and (-1,
			// 0) gives 90°, so the effect lines up with the struck surface.
			float result		    = Mathf.Atan2( -localNormal.x, localNormal.y ) * Mathf.Rad2Deg;

			eff.transform.localEulerAngles = new Vector3( 0, 0, result );
		}
		return;
	}
	//#############################################################################################################
	public void	LoadMapEffect( Collision collision, bool makeice = false, bool scale = false )
	{
		// Chooses the impact effect from CurMapCellType, so callers set the type first. Types not
		// listed here get no effect.
		switch( CurMapCellType )
		{
		case eMAP_CELL_TYPE.Cell_Sand :
			LoadCell_TypeEffect( "Impact_Sand", collision );
		break;
		case eMAP_CELL_TYPE.Cell_Ice :
			LoadCell_TypeEffect( "Impact_Cold_Air", collision, false , true);
			// Hitting ice also stops every GameMoveObject under the struck object.
			GameMoveObject[] moveobjects = collision.gameObject.GetComponentsInChildren<GameMoveObject>();
			if (moveobjects != null)
			{
				foreach (GameMoveObject go in moveobjects)
				{
					go.StopMoveObject(false, null);
				}
			}
		break;
		case eMAP_CELL_TYPE.Cell_Metal :
			LoadCell_TypeEffect( "Impact_Metal_hit", collision, true );
		break;
		case eMAP_CELL_TYPE.Cell_Wood :
		case eMAP_CELL_TYPE.Cell_Block :
			LoadCell_TypeEffect( "Impact_Ground_hit", collision, true );
		break;
		case eMAP_CELL_TYPE.Cell_Field :
			LoadCell_TypeEffect( "Impact_Grass", collision, true );
		break;
		case eMAP_CELL_TYPE.Cell_Snow:
			LoadCell_TypeEffect( "Impact_Snow", collision, true );
		break;
		}
	}
	//#############################################################################################################
	public void DeleteTailEffect()
	{
		// Unity's Destroy takes effect at the end of the frame, so the field still refers to the
		// dying object until then.
		if( BallTailEffect != null )
			Destroy( BallTailEffect );
	}
	//#############################################################################################################
	public void DeleteBallEffect()
	{
		if( BallEffect != null )
			Destroy( BallEffect );

		DeleteTailEffect();
	}
	//#############################################################################################################
	public void LoadBallSound( string sound )
	{
		// A sound already registered is skipped. Otherwise the clip is loaded from Resources under
		// "GameSound/" plus the given name and added to the manager.
		if( Singleton<GameManager>.Instance.GameSoundManager.FindSoundSource( sound ) )
			return;

		AudioClip clip		= Resources.Load( "GameSound/" + sound ) as AudioClip;
		Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource( clip );
	}
	//#############################################################################################################
	public bool IsBallType( SharedData.INVEN_ITEM_TYPE type )
	{
		// Returns false when no ball is selected, so ball-type checks are safe before SelectBall
		// has succeeded.
		if( CurBallDesc == null )
			return false;

		if( CurBallDesc.BallType == type )
			return true;

		return false;
	}
	//#############################################################################################################
	public bool IsCurMapType( eMAP_CELL_TYPE	type )
	{
		if( CurMapCellType == type )
			return true;	

		return false;
	}
	//#############################################################################################################
	public void ResetBallPhysic()
	{
		
		// Stops all motion and turns gravity off so the ball hangs in place. Drag is left
		// unchanged.
		if( BallRigid           == null )
			BallRigid 			 = GetComponent<Rigidbody>();
		
		BallRigid.velocity       = Vector3.zero;
		BallRigid.angularVelocity= Vector3.zero;
		BallRigid.useGravity	 = false;
	}
	//#############################################################################################################
	public void ResetSaveData( bool usegravity, eMAP_CELL_TYPE	type)
	{
		// A sticky surface overrides the requested gravity. For example, (true, Cell_Sticky) gives
		// no gravity and StickyDrag, while (true, Cell_Field) keeps gravity on and leaves drag
		// untouched.
		BallRigid.useGravity	 = ( type == eMAP_CELL_TYPE.Cell_Sticky && usegravity ) ? false : usegravity;
		CurMapCellType			 = type;

		if( !BallRigid.useGravity )
			BallRigid.drag		 = StickyDrag;

		// The restored ball counts as stopped with no pending trigger. BallRigid must already be
		// set, or this method throws.
		CurBallState			 = eGAMEBALL_STATE.eGAMEBALL_STOP;
		AfterTrigger			 = null;
	}
	//#############################################################################################################
	public void SetShotAngle( float angle )
	{
		// Stores the angle in radians. OnShotBallAction and AutoTracking read it as the launch
		// direction.
		CurrentRadian = Mathf.Deg2Rad * angle;
	}
	//#############################################################################################################
	public void OnShotBallAction( float power, bool powershot = false)
	{
		// Builds the unit direction (cos, sin, 0). For example, 90° gives (0, 1, 0) and 45° gives
		// about (0.707, 0.707, 0); the force is that vector times power.
		Vector3 direction					= new Vector3( 1, 1, 0 );
		direction.x						   *= Mathf.Cos( CurrentRadian );
		direction.y						   *= Mathf.Sin( CurrentRadian );

		if( Singleton<GameManager>.Instance != null )
		{
			// Every shot counts toward both shot counters. SetBallHistory keys its records on
			// TotalShotCount.
			Singleton<GameManager>.Instance.CurShotCount++;
			Singleton<GameManager>.Instance.TotalShotCount++;
		}
		
		AddForce( direction * power, powershot );		
		return;
	}
	//#############################################################################################################
	public void AddForce( Vector3 force ,bool	power = false, bool sound = true, ForceMode mode = ForceMode.Force )
	{
		// Lazy setup if the body was never fetched: it captures OriginalDrag, Radius and
		// DefaultScale the same way Awake does.
		if( BallRigid			  == null )
		{
			BallRigid			  = GetComponent<Rigidbody>();
			OriginalDrag		  = BallRigid.drag;

			Radius				  = GetComponent<SphereCollider>().radius;
			DefaultScale		  = transform.localScale.y;
		}
		// Every push releases the ball from any frozen or sticky drag and turns gravity back on
		// before applying force.
		BallRigid.drag		  = OriginalDrag;
		BallRigid.useGravity  = true;
		BallRigid.AddForce( force, mode );
	
		// Wind pushes pass sound=false. This skips both the tail effect and the shot sound, but
		// the state still becomes FLY.
		if( sound && CurBallDesc != null )
		{
			LoadBallEffectTail( CurBallDesc.EffectTailPrefabName );			
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(CellMapTypeShotSound(power));
		}

		CurBallState			= eGAMEBALL_STATE.eGAMEBALL_FLY;
    }
	//#############################################################################################################
	void Awake()
	{
		// Captures the body's starting drag, radius and scale, then leaves the ball motionless
		// with gravity off until the first AddForce.
		BallRigid					= GetComponent<Rigidbody>();
		OriginalDrag				= BallRigid.drag;
		
		Radius						= GetComponent<SphereCollider>().radius;
		DefaultScale				= transform.localScale.y;

		BallRigid.AddForce(Vector3.zero);
		BallRigid.useGravity = false;
		BallRigid.velocity = Vector3.zero;
		BallRigid.angularVelocity = Vector3.zero;

		// OrigScale is captured only here; DetachGameBall restores it after the ball leaves a
		// scaled parent.
		OrigScale					= transform.localScale;
		BallWindTrigger				= GameObject.FindGameObjectWithTag("BallWindTrigger");

		// Turns off contacts between layers 9 and 15 for the whole physics scene, not just for
		// this ball.
		Physics.IgnoreLayerCollision(9, 15, true);
	}
	//#############################################################################################################
	public void ResetBallData()
	{
		BallRigid					= GetComponent<Rigidbody>();
		// OriginalDrag is read from the body's current drag. Calling this while frozen therefore
		// captures StickyDrag as the new release drag.
		OriginalDrag				= BallRigid.drag;
		
		Radius						= GetComponent<SphereCollider>().radius;
		DefaultScale				= transform.localScale.y;

		BallRigid.AddForce(Vector3.zero);
		BallRigid.useGravity = false;
		BallRigid.velocity = Vector3.zero;
		BallRigid.angularVelocity = Vector3.zero;

		Physics.IgnoreLayerCollision(9, 15, true);
	}
	//#############################################################################################################
	public void OnCollisionExit( Collision collisioninfo )
	{
		// A stopped ball keeps its parent when contact ends.
		if( CurBallState == eGAMEBALL_STATE.eGAMEBALL_STOP )
				return;

		if( CurMapCellType == eMAP_CELL_TYPE.Cell_MoveObject )
		{
			GameMoveObject moveObject	   = collisioninfo.gameObject.GetComponent<GameMoveObject>();

			// Leaving a position-type move object only restores drag; the ball stays parented to
			// it.
			if( moveObject && moveObject.MoveObject.TriggerType == GameTrigger.GameTriggerObject.eTRIGGER_TYPE.OBJ_Position )
			{
				BallRigid.drag		   = OriginalDrag;
				return;
			}
		}	   

		// The ball is unparented unless a pending after-trigger asks it to stay attached. Passing
		// true skips OnDetachParentEventHandler.
		if( AfterTrigger == null || ( AfterTrigger != null &&( AfterTrigger.AttachValue == false ) ) )
			DetachGameBall( true );
		
		BallRigid.drag = OriginalDrag;		
	}
	//#############################################################################################################
	public void OnCollisionEnter( Collision CollisionObj )
	{
		// A Player tag anywhere in the name ends handling before any checks run.
		if(	CollisionObj.gameObject.tag.Contains( "Player" ) )			 
			 return;

		GameMagnetism magnetism  = CollisionObj.collider.gameObject.GetComponent<GameMagnetism>();
		if( magnetism )
		{
			// The magnet and the breakable object read the first contact normal. This happens
			// before any state check, so it still runs while the ball is stopped or out.
			magnetism.OwnNormal  = CollisionObj.contacts[0].normal;
			if( OnMagnetismEventHandler != null )
				OnMagnetismEventHandler();
		}

		GameBrokenObject brokenObject  = CollisionObj.collider.gameObject.GetComponent<GameBrokenObject>();
		if( brokenObject )
		{
			brokenObject.OwnNormal	  = CollisionObj.contacts[0].normal;
		}

		if( BallRigid == null )
			return;		

		if( CurBallState == eGAMEBALL_STATE.eGAMEBALL_OUT )
			return;

		// The stop test comes before the STOP check. A ball already at rest is frozen again by
		// CheckBallStop and returns here.
		if( CheckBallStop( CollisionObj ) == true )
			return;

		if( CurBallState == eGAMEBALL_STATE.eGAMEBALL_STOP )
			return;

		// Turning the wind trigger back on at every contact halts the per-step wind push in
		// FixedUpdate.
		if( BallWindTrigger != null )
				BallWindTrigger.SetActive( true );

		BallRigid.drag = OriginalDrag;
		// Dispatches on the tag, which throws for tags outside eMAP_CELL_TYPE. Each handler
		// updates CurMapCellType and drag as needed.
		switch ( GetCollisionType( CollisionObj.gameObject ) )
		{
			case eMAP_CELL_TYPE.Cell_Field:
				   OnGrassCollisionEvent( CollisionObj );
			break;	   		   
			case eMAP_CELL_TYPE.Cell_Sand:
				   OnSandCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_Ice:
				   OnIceCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_Water:
				   OnWaterCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_HolIn:
				   OnHolePointCollisionEvent( );
			break;
			case eMAP_CELL_TYPE.Cell_Green:
					OnHolinCollisionEvent();
			break;
			case eMAP_CELL_TYPE.Cell_SubGreen:
				OnSubCollisionEvent();
				break;
			case eMAP_CELL_TYPE.Cell_Trigger:
				   OnGameTriggerCollisionEvent( CollisionObj.gameObject );
			break;
			case eMAP_CELL_TYPE.Cell_Block:
				   OnBlockCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_Metal:
                   OnMetalCollisionEvent( CollisionObj );
			break;		
			case eMAP_CELL_TYPE.Cell_Snow:
		           OnSnowCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_StoolTrigger:
		           OnStoolCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_Machine:
				   OnMachineCollisionEvent( CollisionObj );
			break;
			case eMAP_CELL_TYPE.Cell_Item:
		           OnTriggerItemObjectList( CollisionObj.gameObject );
			break;
			default:
			break;
		}

		// Each non-stopping contact also reparents the ball to what it hit and applies glue or
		// sticky rules.
		AttachObjectCheck( CollisionObj );
		return;				
	}
	//#############################################################################################################
	public void OnTriggerEnter( Collider collider )
	{
		// Trigger entries skip the state and stop checks that collisions go through, so items and
		// triggers register even while the ball is stopped.
		if( collider.gameObject.tag.Contains( "Player" ) )			 
			 return;

		GameMagnetism magnetism	   = collider.gameObject.GetComponent<GameMagnetism>();

		if( magnetism )
		{
			if( OnMagnetismEventHandler != null )
					OnMagnetismEventHandler();
		}
		switch ( GetCollisionType( collider.gameObject ) )
		{									
			case eMAP_CELL_TYPE.Cell_Item:
		        OnTriggerItemObjectList( collider.gameObject );
			break;
			case eMAP_CELL_TYPE.BallWindTrigger:
		        OnBallWindTrigger( collider );
			break;
			case eMAP_CELL_TYPE.Cell_Trigger:
				OnGameTriggerCollisionEvent( collider.gameObject );
			break;
		}
	}
	//#############################################################################################################
	public void OnBallWindTrigger( Collider collider )
	{
		// This depends on the weather enum order: values below eWeatherRightWind mean no wind and
		// return at once.
		if( Singleton<GameManager>.Instance.CurWeather < SharedData.eWeatherType.eWeatherRightWind )
			return;

		if( BallWindTrigger == null )
			BallWindTrigger		= collider.gameObject;
		
		// Gives one push, then deactivates the trigger; that deactivation is what lets FixedUpdate
		// keep pushing on later physics steps.
		AddForce( GetWindForce(), false, false );
		BallWindTrigger.SetActive( false );
	}
	//#############################################################################################################
	public void OnTriggerItemObjectList(GameObject item )
	{
		GameItemObject itemObject				= item.GetComponent<GameItemObject>();

		if( itemObject == null )
			return;

		// Only these five item kinds are recorded, and there is no duplicate check. Entering the
		// same item twice lists it twice.
		if( itemObject.itemtype == GameItemObject.ItemType.NumberItem   ||
			itemObject.itemtype == GameItemObject.ItemType.StringItem   ||
			itemObject.itemtype == GameItemObject.ItemType.SymbolItem	 ||
			itemObject.itemtype == GameItemObject.ItemType.Explosion	 ||
			itemObject.itemtype == GameItemObject.ItemType.BigBallItem )
		{
			TakeItemList.Add(itemObject);
		}
	}
	//#############################################################################################################
	public void TakeItemRandomCreate()
	{
		if( TakeItemList.Count == 0 )
			return;

		
		// Every taken item is loaded before any entries are filtered out.
		foreach( GameItemObject item in TakeItemList )
		{
			item.GameItemObjectLoad();
		}

		// Entries are collected first and removed in a second loop, because removing from a List
		// inside its own foreach throws InvalidOperationException.
		List<GameItemObject>	RandomItem		= new List<GameItemObject>();
		foreach( GameItemObject item in TakeItemList )
		{
			if( item.RandomEnable == true )
			  RandomItem.Add( item );

		}

		foreach( GameItemObject item in RandomItem )
		{
			TakeItemList.Remove( item );
		}

		if( TakeItemList.Count == 0 )
			TakeItemList.Clear();
	}
	//#############################################################################################################
	public void OnMachineCollisionEvent( Collision collision )
	{
		// The surface type is recorded for every ball type, but only an EMPBall affects the
		// machine.
		CurMapCellType					 = eMAP_CELL_TYPE.Cell_Machine;
		if( IsBallType( SharedData.INVEN_ITEM_TYPE.EMPBall ) == false )
			return;

		GameMoveObject moveObject			= collision.gameObject.GetComponent<GameMoveObject>();
		// The elect event and sound fire only while the move object is still running. Without a
		// stop sound on the object, "machine_on02" plays.
		if( moveObject && moveObject.IsStopMoveObject() == false )
		{
			if( OnElectEventHandler != null )
					OnElectEventHandler( collision );
			
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay( moveObject.StopSound == null ? "machine_on02" :moveObject.StopSound.name );		
		}
	}
	//#############################################################################################################
	public void OnStoolCollisionEvent( Collision collision )
	{
		CurMapCellType					 = eMAP_CELL_TYPE.Cell_StoolTrigger;

		// The stool is kept until OnAfterTriggerListFinish. Its finish callback re-enters the same
		// trigger chain as button triggers.
		StoolTrigger					 = collision.gameObject.GetComponent<GameStoolTrigger>();
		if( StoolTrigger )
		{
			StoolTrigger.OnFinish		 = new EventDelegate( OnTriggerFinish );
		}
	}
	//#############################################################################################################
	public void OnGrassCollisionEvent( Collision collision = null )
	{
		CurMapCellType					 = eMAP_CELL_TYPE.Cell_Field;
		BallRigid.drag					 = OriginalDrag;

		// Impact effects appear only for hard hits; see ForceCheck for how the 200 threshold is
		// measured.
		if( ForceCheck( collision ) >= 200f )
		{
			LoadMapEffect( collision , true );
		}

		return;
	}
	//#############################################################################################################
	public void DetachGameBall( bool onlyball = false )
	{
		// The scale is reset because a parent's scale changes the ball's local scale while it is
		// attached.
		transform.parent			 = null;
		transform.localScale		 = OrigScale;

		if( onlyball == false && OnDetachParentEventHandler != null )
			OnDetachParentEventHandler();
	}
	//#############################################################################################################
	public void OnGameTriggerCollisionEvent( GameObject	collision	)
	{
		// A GlueBall never activates triggers.
		if( IsBallType( SharedData.INVEN_ITEM_TYPE.GlueBall ) == true )
		{
			return;
		}
		GameTrigger trigger			= collision.GetComponent<GameTrigger>();

		// The trigger may live on the parent of the struck child object, and that child is passed
		// to the trigger.
		if( trigger == null && collision.transform.parent != null )
		{
			trigger					= collision.transform.parent.GetComponent<GameTrigger>();
			if( trigger != null )
				trigger.ChildObject	= collision.gameObject;
		}

		if( trigger == null )
				 return;		

		// The third argument is true only for triggers that run immediately; after-switch triggers
		// wait for AfterTriggerStop.
		trigger.ActiveTriggerAni( collision,  new EventDelegate(OnTriggerFinish) , !trigger.AfterSwitch  );

		if( trigger.AfterSwitch == false )
			CurTrigger				 = trigger;
		else
			AfterTrigger			 = trigger;

		// The struck object is retagged so that later contacts take the metal path instead of
		// firing the trigger again.
		collision.tag				 ="Cell_Metal";

		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay( trigger.ActiveSound == null ? "button_hit" : trigger.ActiveSound.name );
		
		if( OnUIEnableEventHandler	 != null )
			OnUIEnableEventHandler( false );

		if( OnTriggerStartEventHandler != null )
			OnTriggerStartEventHandler();

		// DirectionState is later read by AfterTriggerStop to decide whether the trigger event
		// still needs to start.
		Singleton<GameManager>.Instance.CurGameSate  = SharedData.InGameState.DirectionState; 
	}
	//#############################################################################################################
	public void OnItemTakeTriggerEvent( GameItemObject.ItemType itemtype, int itemvalue, bool noalarm = false )
	{
		// Routes a taken item to its event. RandomBoxItem and JigSawItem do nothing here.
		switch( itemtype )
		{
			case GameItemObject.ItemType.TimeItem :
				if( OnTimeItemEventHandler != null )
					OnTimeItemEventHandler( itemvalue, noalarm  );
			break;
			case GameItemObject.ItemType.PointItem :
				if( OnPointItemEventHandler != null )
					OnPointItemEventHandler( itemvalue , noalarm );
			break;
			case GameItemObject.ItemType.RandomBoxItem :
			break;
			case GameItemObject.ItemType.GemItem :
				if( OnGemItemEventHandler != null )
						OnGemItemEventHandler( itemvalue, noalarm );
			break;
			case GameItemObject.ItemType.StringItem :
				if( OnStringItemEventHandler != null )
						OnStringItemEventHandler( itemvalue, noalarm );
			break;
			case GameItemObject.ItemType.NumberItem :
			case GameItemObject.ItemType.SymbolItem :
				if( OnCalcItemEventHandler != null )
						OnCalcItemEventHandler( itemvalue, noalarm );
			break;
			case GameItemObject.ItemType.Explosion  :
			case GameItemObject.ItemType.BigBallItem  :
					// Starts the short timer in FixedUpdate that restores the collider radius
					// after 0.2 s.
					ScaleRadius		= true;
			break;
			case GameItemObject.ItemType.JigSawItem:
			break;
		}
	}
	//#############################################################################################################
	public void OnSnowCollisionEvent( Collision collision )
	{
		// The snow event fires only on entering snow from a different surface; repeated snow
		// contacts only reapply drag and effects.
		if( CurMapCellType != eMAP_CELL_TYPE.Cell_Snow )
		{
		    if( OnSnowEventHandler != null )
					OnSnowEventHandler();	
		}

		CurMapCellType				= eMAP_CELL_TYPE.Cell_Snow;
		BallRigid.drag				= SnowDrag;

		if( ForceCheck( collision ) >= 200f )
		{
			LoadMapEffect( collision, true );
		}
	}
	//#############################################################################################################
	public void OnSandCollisionEvent( Collision collision )
	{
		if( CurMapCellType != eMAP_CELL_TYPE.Cell_Sand )
		{
		    if( OnSandEventHandler != null )
					OnSandEventHandler();		
		}

		CurMapCellType				= eMAP_CELL_TYPE.Cell_Sand;
		// Sand uses the SnowDrag value; the event, like snow's, fires only on first contact.
		BallRigid.drag				= SnowDrag;

		if( ForceCheck( collision ) >= 200f )
		{
			LoadMapEffect( collision, true );
		}
	}
	//#############################################################################################################
	public void OnWaterCollisionEvent( Collision collision )
	{
		// The first water contact turns the surface into ice: it is retagged, given the Ice physic
		// material, and recorded as Cell_Ice before LoadMapEffect runs. That makes LoadMapEffect
		// take its ice branch, which shows cold air and stops move objects.
		if( CurMapCellType != eMAP_CELL_TYPE.Cell_Ice )
		{
			CurMapCellType = eMAP_CELL_TYPE.Cell_Ice;

			LoadMapEffect( collision, true );

			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay( "frozen_water" );

			collision.gameObject.tag		 = "Cell_Ice";
			collision.collider.material		 = Resources.Load( "PhysicMaterials/Ice") as PhysicMaterial;
		}

		// Runs on every water contact. A null CurBallDesc throws here.
		if( CurBallDesc.BallType == SharedData.INVEN_ITEM_TYPE.IceBall )
		{
			if( OnFreezeEventHandler != null )
					OnFreezeEventHandler( collision );
		}

	}
	//#############################################################################################################
	public void OnMetalCollisionEvent( Collision collision )
	{
		CurMapCellType				 = eMAP_CELL_TYPE.Cell_Metal;

		if( ForceCheck( collision ) >= 200f ) 
		{
			LoadMapEffect( collision );
		}
	}
	//#############################################################################################################
	public void OnBlockCollisionEvent( Collision collision )
	{
		CurMapCellType				 = eMAP_CELL_TYPE.Cell_Block;

		if( ForceCheck( collision ) >= 200f )
		{
			LoadMapEffect( collision );
		}
	}
	//#############################################################################################################
	public float ForceCheck( Collision collision )
	{
		float		force			= 0f;
		float		clashforce		= 0f;

		for( int index = 0; index < collision.contacts.Length; ++index )
		{
			// The force is the largest component of relative velocity along any contact normal.
			// For example, velocity (300, -100, 0) against normal (0, 1, 0) gives 100, which is
			// under the 200 effect threshold.
			clashforce		= Vector3.Project( collision.relativeVelocity,  collision.contacts[index].normal).magnitude;

			if( force < clashforce )
				force		 = clashforce;
		}
		return force;
	}
	//#############################################################################################################
	public void OnIceCollisionEvent( Collision collision )
	{
		CurMapCellType				 = eMAP_CELL_TYPE.Cell_Ice;		
	}
	//#############################################################################################################
	public void OnHolePointCollisionEvent()
	{
	}

	//#############################################################################################################
	public void OnSubCollisionEvent()
	{
		CurMapCellType				 = eMAP_CELL_TYPE.Cell_SubGreen;
	}

	//#############################################################################################################
	public void OnHolinCollisionEvent()
	{
		CurMapCellType				 = eMAP_CELL_TYPE.Cell_Green;
	}

	//#############################################################################################################
	private bool CheckBallStop( Collision collision )
	{
		// The contact sound plays for every contact, stopping or not, with force/1000 passed on; a
		// force of 250 passes 0.25. An out-of-bounds contact passes a null name, because collision
		// is true.
		float force					 = ForceCheck( collision );

		if( CurBallDesc != null)
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay( CellMapTypeReflectSound( collision, true ), false, force / 1000.0f);

		float velocity				 = Mathf.Abs( BallRigid.velocity.magnitude );

		// A stop needs all three conditions. The force must be at most 10, or 40 on
		// BlockMapPhysic. The speed must be under 3.7, or 4 with no material, or 30 on
		// BlockMapPhysic. The contact normal must point nearly straight up.
		if( force <= GetPhysicsMaterialStopForce( collision.collider.material )
			&& velocity < GetPhysicsMaterialVelocityForce( collision.collider.material )
			&& ColliderNormalStopCheck(collision.contacts[0].normal ) )
		{
			DeleteTailEffect();

			// A ball that was already stopped is frozen again and the contact is consumed, without
			// events firing twice.
			if( CurBallState		== eGAMEBALL_STATE.eGAMEBALL_STOP )
			{
				BallStopOption( false );
				return true;
			}

			CurBallState			= eGAMEBALL_STATE.eGAMEBALL_STOP;

			// A pending after-trigger starts now. AfterTriggerStop changes the state to TRIGGER,
			// so the STOP just set does not survive.
			if( AfterTrigger		!= null )
					AfterTriggerStop();

			if( AfterTrigger		!= null && (AfterTrigger.AttachValue == true ))
				AttachObjectCheck( collision );

			// Without a pending trigger, the normal stop path attaches the ball, announces the
			// stop and shows the player. It runs only when someone listens for the stop.
			if( AfterTrigger		== null )
			{
				if(OnGameBallStopEventHandler != null )
				{
					AttachObjectCheck( collision );
					OnGameBallStopEventHandler();
					BallRigid.drag		= StickyDrag;

					if (OnPlayerShowEventHandler != null)
						OnPlayerShowEventHandler(true);
				}
			}
			
			// Freezes the body and moves the wind trigger onto the ball.
			BallStopOption( false );
			return true;
		}
		return false;
	}
	//#############################################################################################################
	private bool ColliderNormalStopCheck(Vector3 normal)
	{
		float up					 = normal.y;
		// Accepts normals near straight up. For example, (0, 1, 0) passes, (0.2, 0.98, 0) fails on
		// x, and (0, 0.7, 0.7) fails on y, so walls and steep slopes never stop the ball.
		if( up <= 1.1f && up >= 0.8f && normal.x >= -0.1f && normal.x <= 0.1f )
			return true;

		return false;
	}
	//#############################################################################################################
	private void AfterTriggerStop()
	{
		CurBallState				 = eGAMEBALL_STATE.eGAMEBALL_TRIGGER;
		// A non-attaching trigger unparents the ball and raises the detach event.
		if( AfterTrigger.AttachValue == false )
				DetachGameBall( false );				

		// If a trigger hit already put the game in DirectionState, only the trigger is told the
		// ball stopped; otherwise its event coroutine starts now.
		if( Singleton<GameManager>.Instance.CurGameSate != SharedData.InGameState.DirectionState )
			StartCoroutine( AfterTrigger.ActiveTriggerEvent( new EventDelegate(OnTriggerFinish) ) );
		else
			AfterTrigger.BallStopAfterTriggerAniOver();

		if (AfterTrigger.noTarget == true && OnPlayerShowEventHandler != null)
			OnPlayerShowEventHandler(false);

	}
	//#############################################################################################################
	private bool AttachObjectCheck( Collision collision )
	{
		if( Singleton<GameManager>.Instance.GameBallDescManager == null )
			return false;
		
		// The description is reloaded from CurrentBallID on each call, so a missing description or
		// manager makes the method return false before anything is attached.
		CurBallDesc					= Singleton<GameManager>.Instance.GameBallDescManager.GetBallDesc( CurrentBallID );
		if( CurBallDesc				== null )
			return false;	

		// Inactive objects are never used as a parent.
		if( collision.gameObject.transform.gameObject.activeSelf == false )
			return false;

		// The ball is parented unless a pending after-trigger has AttachValue false.
		if( AfterTrigger			== null || ( AfterTrigger != null && AfterTrigger.AttachValue == true ) )
		{
		  transform.parent			= collision.gameObject.transform;
		  ParentObject				= collision.gameObject;
		}

		if( CurBallDesc != null )
		{
			if( CurBallDesc.BallType	== SharedData.INVEN_ITEM_TYPE.GlueBall 
			|| CellMapTypeReflectionType( collision.gameObject )			== eMAP_CELL_TYPE.Cell_Sticky)
			{	

				// A sticky surface records Cell_Sticky, which later makes OnAfterTriggerListFinish
				// leave the ball frozen.
				if( CellMapTypeReflectionType( collision.gameObject )		== eMAP_CELL_TYPE.Cell_Sticky)
					CurMapCellType											= eMAP_CELL_TYPE.Cell_Sticky;

				if( CurMapCellType == eMAP_CELL_TYPE.Cell_Sticky || CurBallDesc.BallType	== SharedData.INVEN_ITEM_TYPE.GlueBall )
				{
					if( AfterTrigger										!= null )
					{
						AfterTriggerStop( );
					}
				}

				// On glue or sticky contact the ball stops at once, except on magnets, whose own
				// handling takes over.
				if( collision.gameObject.GetComponent<GameMagnetism>()			== null)
				{
					CurBallState		= eGAMEBALL_STATE.eGAMEBALL_STOP;
					DeleteTailEffect();

					BallStopOption( false );
				}
			}		
		}	   

		if( OnAttachEventHandler != null )
	    		OnAttachEventHandler( collision );

		return true;
	}
	//#############################################################################################################
	public void OnTriggerFinish()
	{
		if( OnTriggerEndEventHandler != null )
				OnTriggerEndEventHandler();

		// With no trigger held, the chain ends straight away.
		if(  CurTrigger == null && AfterTrigger == null )
		{
			StartCoroutine( OnAfterTriggerListFinish() );
		}
		else
		{
			GameTrigger trigger		= null;

			if( CurTrigger != null)
				trigger				= CurTrigger;
			else if( AfterTrigger != null )
				trigger				= AfterTrigger;


			// Each finish detaches a link target and re-enters this method through
			// ActiveTriggerEvent. The chain ends once TriggerLinkList.Count reaches zero. That
			// branch returns early, so OnCameraResizeEventHandler is not raised for it.
			trigger.DetachTriggerLinkTarget();

			if( trigger.TriggerLinkList.Count == 0 )
			{
				StartCoroutine(OnAfterTriggerListFinish());
				return;
			}
			else 
			{
				StartCoroutine(trigger.ActiveTriggerEvent(new EventDelegate(OnTriggerFinish)));
			}
		}

		if( OnCameraResizeEventHandler != null )
				OnCameraResizeEventHandler();
	}
	//#############################################################################################################
	public IEnumerator OnAfterTriggerListFinish()
	{
		if( AfterTrigger != null )
		{
			// The trigger's delay coroutine must finish before its button is stopped.
			if( AfterTrigger.delaytime > 0 )
				yield return StartCoroutine( AfterTrigger.DelayTime( ) );


			AfterTrigger.DetachTriggerLinkTarget();
			AfterTrigger.StopTriggerButton();
		}
		else if( CurTrigger != null )
		{
			if( CurTrigger.delaytime > 0 )
				yield return StartCoroutine( CurTrigger.DelayTime( )  );
			CurTrigger.StopTriggerButton( );
		}
		// A glue ball or a sticky surface stays frozen after the trigger; in every other case
		// gravity and OriginalDrag come back.
		if( CurBallDesc.BallType == SharedData.INVEN_ITEM_TYPE.GlueBall ||
			IsCurMapType( eMAP_CELL_TYPE.Cell_Sticky )== true)
		{
			
		}
		else
			BallStopOption( true );

		Singleton<GameManager>.Instance.Follow.TargetPlayer( transform );
		if( OnUIEnableEventHandler != null )
			OnUIEnableEventHandler( true );

		// Play control returns here, undoing the DirectionState set when the trigger was hit.
		Singleton<GameManager>.Instance.CurGameSate  = SharedData.InGameState.PlayState;

		// After a stool trigger, the camera stops following the ball, the map bounds move to the
		// stool's background plane, and the stool is re-enabled. Otherwise the camera is set to
		// move directly.
		if( StoolTrigger && OnMapBoundsUpdateEventHandler != null )
		{
			Singleton<GameManager>.Instance.Follow.TargetPlayer( null );

			if( StoolTrigger.BgPlane )
				OnMapBoundsUpdateEventHandler( StoolTrigger.BgPlane );

			StoolTrigger.EnableTrigger		 = true;

		}
		
		if( StoolTrigger == null )
			Singleton<GameManager>.Instance.Follow.DirectMove = true;

		StoolTrigger    = null;

		// Clearing both references here means the next trigger hit starts a fresh chain.
		AfterTrigger	= null;
		CurTrigger		= null;
		yield return null;
	}
	//#############################################################################################################
	void  FixedUpdate()
	{	 
		if( ScaleRadius == true  )		
		{
            // Inside FixedUpdate, Unity returns the fixed timestep from Time.deltaTime, so the 0.2
            // s radius timer counts physics steps.
            ScaleRadiusTime			 += Time.deltaTime;

			if( ScaleRadiusTime >= 0.2f )
			{
				ScaleRadiusTime	  = 0.0f;
				ScaleRadius       = false;

				if( GetComponent<SphereCollider>().radius != Radius )
						GetComponent<SphereCollider>().radius = Radius;
			}
		}

		if( BallWindTrigger			== null )
			return;

		// The wind push repeats every physics step, but only while the ball is in flight with
		// gravity and the wind trigger is inactive. It stops when a contact or a stop reactivates
		// the trigger.
		if( BallWindTrigger.gameObject.activeSelf	== false 
			&& Singleton<GameManager>.Instance.CurWeather >= SharedData.eWeatherType.eWeatherRightWind 
			&& BallRigid.useGravity							== true 
			&& CurBallState									== eGAMEBALL_STATE.eGAMEBALL_FLY )
		{
			AddForce( GetWindForce(), false, false );
		}
	}
	//#############################################################################################################
	Vector3 GetWindForce()
	{
		SharedData.eWeatherType	 weather  = Singleton<GameManager>.Instance.CurWeather;
		Vector3					 vector	  = Vector3.zero;

		// Both wind strengths of each direction use the same unit vector; any other weather gives
		// a zero vector, so the push adds nothing.
		switch( weather )
		{
		case SharedData.eWeatherType.eWeatherRightWind:	
		case SharedData.eWeatherType.eWeatherRightWindx2:
		case SharedData.eWeatherType.eWeatherRightWindx3:
			
			vector		  = Vector3.right;
		break;
		case SharedData.eWeatherType.eWeatherLeftWind:
		case SharedData.eWeatherType.eWeatherLeftWindx2:
		case SharedData.eWeatherType.eWeatherLeftWindx3:
             
			vector		  = Vector3.left;

		break;
		}
		// The magnitude comes from WindPenalty. For example, a penalty of 50 with right wind gives
		// (50, 0, 0).
		float force		  = Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().WindPenalty;

		return vector * force;
	}
	//#############################################################################################################
	public void AutoTracking( Vector3 endpos )
	{
		// Aims horizontally toward endpos: a ball right of the target uses 180°, giving direction
		// (-1, ~0, 0), and it is pushed with a fixed force of 3500.
		if( gameObject.transform.position.x > endpos.x )
				SetShotAngle( 180 );
		else
				SetShotAngle( 0 );			
		
		Vector3 direction					= new Vector3( 1, 1, 0 );
		direction.x						   *= Mathf.Cos( CurrentRadian );
		direction.y						   *= Mathf.Sin( CurrentRadian );
		
		AddForce(direction * 3500, false);		
		
		return;
	}
	//#############################################################################################################
	public eMAP_CELL_TYPE GetCollisionType( GameObject obj )
	{
		// Enum.Parse throws ArgumentException when the tag matches no member name.
		return (eMAP_CELL_TYPE)System.Enum.Parse( typeof( eMAP_CELL_TYPE ), obj.tag );
	}
	//#############################################################################################################
	public enum ePhysicsMaterialType
	{
		Default,
		RealIce,
		Ice,
		Bouncy,
		GolfBall_PhysicMaterial,
		BlockMapPhysic,
		TestMapMaterial,
		Rubber_Ball,
		No_DF,
		SteelBall,
		mud,
	}
	//#############################################################################################################
	public ePhysicsMaterialType GetPhysicsMaterialType( PhysicMaterial physic )
	{

		string name									= physic.name;
		// Only the text before the first '(' is parsed, so a parenthesised suffix on the material
		// name is dropped. A name that matches no member makes Enum.Parse throw.
		string[]  split				                = name.Split(new char[]{'('});

		return (ePhysicsMaterialType)System.Enum.Parse( typeof( ePhysicsMaterialType ), split[0] );
	}
	//#############################################################################################################
	public string	CellMapTypeShotSound( bool power )
	{
		// Sand and green surfaces override the ball's own shot sounds. Otherwise the ball
		// description supplies them, and null comes back when none is selected.
		switch ( CurMapCellType )
		{
		case eMAP_CELL_TYPE.Cell_Sand :
			return power ? "bunker_powershot_mix" : "bunker_shot";
		case eMAP_CELL_TYPE.Cell_Green:
		case eMAP_CELL_TYPE.Cell_SubGreen:
			return  "putt" ;
		default :
			if( CurBallDesc == null)
				return null;
			return power    ? CurBallDesc.powerSound : CurBallDesc.shotSound ;
		}
	}
	public eMAP_CELL_TYPE CellMapTypeReflectionType( GameObject collobj)
	{
		// Another ball counts as Cell_None, so its tag is never parsed as a surface.
		if( collobj.GetComponent<GameBall>() )
			return eMAP_CELL_TYPE.Cell_None;		
		
		return GetCollisionType( collobj );
	}
	public void BallWindTriggerPos()
	{
		BallWindTrigger.transform.position		= gameObject.transform.position;
	}
	//#############################################################################################################
	public void BallStopOption( bool option )
	{
		// true releases the ball with gravity and OriginalDrag. false freezes it with no gravity
		// and StickyDrag, and parks the active wind trigger on the ball, which also halts the wind
		// push.
		BallRigid.velocity						= Vector3.zero;
		BallRigid.angularVelocity				= Vector3.zero;

		BallRigid.useGravity					= option;
		BallRigid.drag							= option ? OriginalDrag : StickyDrag;

		if( option == false && BallWindTrigger != null )
		{
			 BallWindTrigger.transform.position	= gameObject.transform.position;
			 BallWindTrigger.SetActive(true);	
		}
	}
	//#############################################################################################################
	public void BalloonBallPhysicOption()
	{
		// Releases the ball as usual, then swaps in a light drag of 0.3 instead of OriginalDrag.
		BallStopOption( true );
		BallRigid.drag						= 0.3f;
	}
	//#############################################################################################################
	public string	GameMapCellMapTypeReflectSound( GameObject collobj, bool collision = false )
	{
		// Works like CellMapTypeReflectSound, but from a GameObject, so it cannot check the
		// green's physic material. A glue ball overrides every surface.
		if( CurBallDesc.BallType			== SharedData.INVEN_ITEM_TYPE.GlueBall )
				return "glue_on";

		switch ( GetCollisionType( collobj ) )
		{
		case eMAP_CELL_TYPE.Cell_Sand :
			return "bunker_on";
		case eMAP_CELL_TYPE.Cell_Green :
		case eMAP_CELL_TYPE.Cell_SubGreen:
			return "green_on";
		case eMAP_CELL_TYPE.Cell_Water :
			return "water_splash";
		case eMAP_CELL_TYPE.Cell_Block :
			return "stone_on";
		case eMAP_CELL_TYPE.Cell_Sticky :
			return  "glue_on";
		case eMAP_CELL_TYPE.Cell_Ice :
			return "ice_on";
		case eMAP_CELL_TYPE.Cell_OutLine :
			// The collision form gives no sound for an outline contact; the plain call returns
			// "ob".
			return collision ? null : "ob";
		case eMAP_CELL_TYPE.Cell_Metal :
		case eMAP_CELL_TYPE.Cell_Machine:
			return "metal_on";
		case eMAP_CELL_TYPE.Cell_Wood :
			return "woodboard_on";
		default :
			return "fairway_on";
		}
	}
	//#############################################################################################################
	public string	CellMapTypeReflectSound( Collision collobj, bool collision = false )
	{
		if( CurBallDesc.BallType	== SharedData.INVEN_ITEM_TYPE.GlueBall )
				return "glue_on";

		switch ( GetCollisionType( collobj.gameObject ) )
		{
		case eMAP_CELL_TYPE.Cell_Sand :
			return "bunker_on";
			case eMAP_CELL_TYPE.Cell_Green:
			case eMAP_CELL_TYPE.Cell_SubGreen:
				// A green using the RealIce material sounds like ice; any other green material
				// plays the green sound.
				ePhysicsMaterialType phymat = GetPhysicsMaterialType(collobj.collider.material);
				switch (phymat)
				{
				case ePhysicsMaterialType.RealIce:
					return "ice_on";
				default:
					break;
				}
				return "green_on";
		case eMAP_CELL_TYPE.Cell_Water :
			return "water_splash";
		case eMAP_CELL_TYPE.Cell_Block :
			return "stone_on";
		case eMAP_CELL_TYPE.Cell_Sticky :
			return  "glue_on";
		case eMAP_CELL_TYPE.Cell_Ice :
			return "ice_on";
		case eMAP_CELL_TYPE.Cell_OutLine :
			return collision ? null : "ob";
		case eMAP_CELL_TYPE.Cell_Metal :
		case eMAP_CELL_TYPE.Cell_Machine :
			return "metal_on";
		case eMAP_CELL_TYPE.Cell_Wood :
			return "woodboard_on";
		default :
			return "fairway_on";
		}
	}
	//#############################################################################################################
	public float GetPhysicsMaterialStopForce( PhysicMaterial physic )
	{
		// A collider with no material falls back to DefaultStopValue.
		if( physic == null )
				return DefaultStopValue;

		ePhysicsMaterialType	type				= GetPhysicsMaterialType( physic );

		switch( type )
		{
			case ePhysicsMaterialType.BlockMapPhysic :
				return 40.0f;
		}
		return DefaultStopValue;
	}
	//#############################################################################################################
	public float GetPhysicsMaterialVelocityForce( PhysicMaterial physic )
	{
		// Speed thresholds for CheckBallStop: 4 without a material, 30 on BlockMapPhysic, 3.7
		// otherwise.
		if( physic == null )
				return 4f;

		ePhysicsMaterialType	type				= GetPhysicsMaterialType( physic );

		switch( type )
		{
			case ePhysicsMaterialType.BlockMapPhysic :
				return 30f;
		}
		return 3.7f;
	}
	//#############################################################################################################
	public float GetPhysicsMaterialVelocityMinForce(PhysicMaterial physic , Collision Obj)
	{
		return 0f;
	}
	//#############################################################################################################
	public void SetBallHistory( eMAP_CELL_TYPE type = eMAP_CELL_TYPE.Cell_None, bool penalty = false )
	{
		GameHistory.GameBallHistoryData record = null;

		// One record per shot, keyed on TotalShotCount; an existing record for this shot is reused
		// and overwritten.
		record			= Singleton<GameManager>.Instance.GameHistoryList.FindHistoryData( Singleton<GameManager>.Instance.TotalShotCount,
																						  GameHistory.HistoryDataType.GameBallType) as GameHistory.GameBallHistoryData;
		if( record		== null )
			record		= new GameHistory.GameBallHistoryData();

		// Cell_None means "use the current surface". A missing Rigidbody is recorded as using
		// gravity.
		record.SetHistoryData(  GameHistory.HistoryDataType.GameBallType,
								transform.parent == null ? null : transform.parent.gameObject,
								null,
								transform,
								type == eMAP_CELL_TYPE.Cell_None ? CurMapCellType : type,
								BallRigid == null ? true : BallRigid.useGravity,
								penalty
								);

		Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData( Singleton<GameManager>.Instance.TotalShotCount, record, false );
	}
}
