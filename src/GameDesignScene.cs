/*
 * Builds an in-game tuning scene for ball physics. Awake spawns a test ball from a prefab and
 * prepares the map collider found by tag. Each OnGUI pass draws text fields and toolbars whose raw
 * strings are kept in fields, so nothing changes in the scene until a button is pressed. All four
 * buttons parse those strings into BallFactorGroup and MapFactorGroup through GUIConvertFactor.
 * PlayBall and Simulation then apply them with PhysicFactor and launch either the real ball or a
 * trailed dummy with the same revised force. Save As writes the parsed values through an Option
 * file named after the title field.
 */
using UnityEngine;
using System.Security;
using System.Collections.Generic;

public class GameDesignScene : MonoBehaviour
{
	/// <summary>
	/// Holds the dummy objects spawned by Simulation. They pile up across presses and are destroyed
	/// only when ResetPostion or PlayBall is pressed.
	/// </summary>
	protected List<GameObject>	TrackingList = new List <GameObject>();
	protected GameBall	TestBall ;
	protected GameMap	TestMap ;
	
	/// <summary>
	/// Multiplier applied after PowerRevision to turn typed power into force. With the defaults, a
	/// typed 70 becomes 80 * 350 = 28000.
	/// </summary>
	protected float		MultiShotPower = 350f ;
	
	protected PhysicMaterial	MapPhysic ;
	protected PhysicMaterial	BallPhysic ;
	
	protected Rigidbody	BallRigid ;
	protected SphereCollider	BallCollider ;
	protected MeshCollider	MapCollider ;
	
	/// <summary>
	/// Typed in the Title field. Save As appends .txt to it for the file name, and an empty title
	/// opens no new file.
	/// </summary>
	protected string		TitleName = string.Empty ;
	protected float			BallPosHeight ;
	protected float			BallPosX ;
	/// <summary>
	/// Raw text of the on-screen fields. GUIFactorInterface rewrites these every frame, but only
	/// GUIConvertFactor turns them into numbers, so typing alone changes nothing.
	/// </summary>
	protected string		ballheight = "0" ;
	protected string		ballposx = "0" ;
	public BallPhysicGroups	BallFactorGroup ;
	protected string		ballgroupangle = "0";
	protected string		ballgroupbounciness = "0";
	protected string		ballgroupdynamicfriction = "0";
	protected string		ballgroupstaticfriction = "0" ;
	protected string		ballgrouppower = "0";
	/// <summary>
	/// Defaults to 0.1, so the first parse sets a mass of 0.1 even though BallPhysicData zeroes it.
	/// </summary>
	protected string		ballgroupmass = "0.1" ;
	protected string		ballgroupdrag = "0";
	protected string		ballgroupangulardrag = "0";
	
	public CellPhysicGroups	MapFactorGroup ;
	protected string		mapgroupbounciness = "0" ;
	protected string		mapgroupdynamicfriction = "0" ;
	protected string		mapgroupstaticfriction = "0" ;
	protected string		mapgroupgravity = "0";
	
	/// <summary>
	/// Selected toolbar indices, 0 to 3, each picking one entry of toolbarStrings.
	/// </summary>
	int	BallFrictionCombine	= 0 ;
	int	MapFrictionCombine	= 0 ;
	int	BallBoundCombine		= 0 ;
	int MapBoundCombine		= 0 ;
	/// <summary>
	/// Spelled as PhysicMaterialCombine member names because GUIConvertFactor converts the selected
	/// entry with Enum.Parse. Renaming or reordering entries changes or breaks that mapping.
	/// </summary>
	string[] toolbarStrings	= {"Average", "Multiply", "Minimum", "Maximum"} ;
	
	/// <summary>
	/// Thresholds and offsets read by PowerRevision.
	/// </summary>
	public float maxrevision = 90f ;
	public float lowrevision = 15f ;
	public float middlerevision = 10f ;
	public float highrevision = 5f ;
	/// <summary>
	/// Registered as a touch listener in Start, which also gives it the map type and bounds when a
	/// map was found.
	/// </summary>
	public	GameController					Controller = new GameController();
	/// <summary>
	/// Settings shared by ball and map. GUIConvertFactor fills them and PhysicFactor copies them
	/// onto cloned PhysicMaterial assets.
	/// </summary>
	[System.Serializable]
	public class BasicPhysicMaterial
	{
		public float Bounciness ;
		public float DynamicFriction ;
		public float StaticFriction ;
		public PhysicMaterialCombine	FrictionCombine ;
		public PhysicMaterialCombine	BoundCombine ;
	}
	
	
	/// <summary>
	/// Power is stored as an int, so the power field must hold a whole number.
	/// </summary>
	[System.Serializable]
	public class BallPhysicGroups : BasicPhysicMaterial 
	{
		/// <summary>
		/// Set from the ball's position by PlayBall. The implicit Vector3-to-Vector2 conversion
		/// keeps only X and Y.
		/// </summary>
		public Vector2	BallPos ;
		public float	Angle ;
		public int		Power ;
		public float	Mass ;
		public float	Drag ;
		public float	AngularDrag ;
	}
	
	/// <summary>
	/// Gravity becomes the Y component of the global Physics.gravity, so it affects every rigidbody
	/// in the scene, not only the ball.
	/// </summary>
	[System.Serializable]
	public class CellPhysicGroups : BasicPhysicMaterial 
	{
		public float	Gravity ;
	}
	
	/// <summary>
	/// Runs on every GUI event. The factor fields are drawn first at fixed rects, then the buttons
	/// and help labels are laid out in a vertical GUILayout group.
	/// </summary>
	public void OnGUI()
	{
		GUIFactorInterface() ;
		
		GUILayout.BeginVertical();
		
		// Scales sizes with screen height in integer math, multiplying before dividing. On a
		// 900-pixel-high screen, scaled(50) is 150 and scaled(20) is 60.
		System.Func<int,int> scaled = ( int a ) => { return a * Screen.height / 300  ; } ;
		
		GUILayout.BeginHorizontal(  ) ;
		if(GUILayout.Button("ResetPostion", GUILayout.Width(scaled(50)), GUILayout.Height(scaled(20)))) 
		{
			// Clears the trails left by Simulation so a reset starts without preview dummies.
			foreach (GameObject item in TrackingList)
			{
				Destroy(item) ;
			}
			TrackingList.Clear() ;
			
			Vector3 pos = Vector3.zero ; 
			
			// The text fields must be parsed before BallPosX and BallPosHeight are read below.
			GUIConvertFactor() ;
			// Without a map collider the ball stays where it is, and only the camera target and
			// stop option below are reset.
			if(MapCollider != null)
			{
				// Starts from the map's bounds center and casts down from there. The position read
				// back afterwards has X replaced by the typed value and the typed height added to
				// Y. With X 2 and height 3, a read-back y of 1 becomes (2, 4, z).
				TestBall.transform.position = MapCollider.bounds.center;
				TestBall.RayCastPosition(Vector3.down, TestBall.transform.position.y) ;
				
				pos = TestBall.transform.position ;
			
				pos.x = BallPosX ;
				pos.y += BallPosHeight ;
				
				TestBall.transform.position = pos;
			}
			
			if(TestBall == null ) return ;
			Singleton<GameManager>.Instance.Follow.TargetPlayer(TestBall.transform) ;
			TestBall.BallStopOption(false) ;
		}
		GUILayout.EndHorizontal( ) ;
		
		GUILayout.BeginHorizontal(  ) ;
		// Shooting the real ball also clears earlier dummy trails.
		if(GUILayout.Button("PlayBall", GUILayout.Width(scaled(50)), GUILayout.Height(scaled(20)))) 
		{
			foreach (GameObject item in TrackingList)
			{
				Destroy(item) ;
			}
			TrackingList.Clear() ;
			
			if(TestBall == null) return ;
			
			BallFactorGroup.BallPos = TestBall.transform.position ;
			// The order matters: text is parsed, then applied to materials, rigidbody and gravity,
			// and only then is the shot fired. This way the shot uses the values shown on screen.
			GUIConvertFactor() ;
			PhysicFactor() ;
			
			Singleton<GameManager>.Instance.Follow.TargetPlayer(TestBall.transform) ;
			TestBall.SetShotAngle(BallFactorGroup.Angle) ;
			// Uses the same force formula TrackingLoad gives its dummy, so the two match for the
			// same inputs.
			TestBall.OnShotBallAction(PowerRevision(BallFactorGroup.Power) * MultiShotPower, false) ;
		}
		GUILayout.EndHorizontal( ) ;
		
		GUILayout.BeginHorizontal(  ) ;
		// Unlike PlayBall, this neither clears TrackingList nor shoots the real ball, so repeated
		// presses leave several colored trails for comparison. PhysicFactor still updates the real
		// ball's materials and the global gravity.
		if(GUILayout.Button("Simulation", GUILayout.Width(scaled(50)), GUILayout.Height(scaled(20)))) 
		{
			if(TestBall == null) return ;
			
			GUIConvertFactor() ;
			PhysicFactor() ;
			
			TrackingLoad() ;
		}
		GUILayout.EndHorizontal() ;
		
		GUILayout.BeginHorizontal(  ) ;
		if(GUILayout.Button("Save As..", GUILayout.Width(scaled(50)), GUILayout.Height(scaled(20)))) 
		{
			GUIConvertFactor() ;
			// A non-empty title opens a fresh Option on TitleName.txt in either branch, replacing
			// any earlier one. An empty title keeps the Option from an earlier save, and with no
			// earlier save nothing is written.
			if(!TitleName.Equals(string.Empty))
			{
				if(FactorData == null )
				{
					FactorData = new Option() ;
					FactorData.Open(TitleName + ".txt", true) ;
				}
				else 
				{
					FactorData = null ;
					FactorData = new Option() ;
					FactorData.Open(TitleName + ".txt", true) ;
				}
			}
			
			if(FactorData != null)
			{
				// Keys are written exactly as spelled here, including the leading space on most of
				// them, so any reader of the file must use the same strings. The ball position and
				// the X and height fields are not saved.
				FactorData.SetValue("BallFactorGroup Angle",  BallFactorGroup.Angle, false)  ;
				FactorData.SetValue(" Power",  BallFactorGroup.Power, false)  ;
				FactorData.SetValue(" Mass",  BallFactorGroup.Mass, false)  ;
				FactorData.SetValue(" Drag",  BallFactorGroup.Drag, false)  ;
				FactorData.SetValue(" AngularDrag",  BallFactorGroup.AngularDrag, false)  ;
				FactorData.SetValue(" Bounciness",  BallFactorGroup.Bounciness, false)  ;
				FactorData.SetValue(" DynamicFriction",  BallFactorGroup.DynamicFriction, false)  ;
				FactorData.SetValue(" StaticFriction",  BallFactorGroup.StaticFriction, false)  ;
				FactorData.SetValue(" FrictionCombine",  BallFactorGroup.FrictionCombine, false)  ;
				FactorData.SetValue(" BoundCombine",  BallFactorGroup.BoundCombine, false)  ;
				FactorData.SetValue("MapFactorGroup Gravity",  MapFactorGroup.Gravity, false)  ;
				FactorData.SetValue(" MapBounciness",  MapFactorGroup.Bounciness, false)  ;
				FactorData.SetValue(" MapDynamicFriction",  MapFactorGroup.DynamicFriction, false)  ;
				FactorData.SetValue(" MapStaticFriction",  MapFactorGroup.StaticFriction, false)  ;
				FactorData.SetValue(" MapFrictionCombine",  MapFactorGroup.FrictionCombine, false)  ;
				FactorData.SetValue(" MapBoundCombine",  MapFactorGroup.BoundCombine, false)  ;
				// The file is written once, with every value set.
				FactorData.Save() ;
			}
		}
		GUILayout.EndHorizontal( ) ;
		
		GUILayout.BeginVertical();
		// Static help text. Its ranges, such as Power 0 to 120 and Bounciness 0 to 1, are guidance
		// only, since parsing clamps nothing.
		GUILayout.Label("BallFactorGroup : \n" + 
						"0.Angle - 날리는 방향\n" +
						"1.Power - 날리는 힘 (0~120)\n" +
						"2.Mass - 질량\n" +
						"3.Drag - 저항\n" +
						"4.AngularDrag - 회전저항") ;
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("CellPhysicGroups : \n" + 
						"0.Bounciness - 반발력 (0~1)\n" +
						"1.DynamicFriction - 이동시마찰력 (0~1)\n" +
						"2.StaticFriction - 정지마찰력\n" +
						"3.Gravity - 프로젝트중력 (-500)") ;
		GUILayout.EndVertical();
		
		GUILayout.EndVertical();
		
	}
	
	/// <summary>
	/// The Option opened by the most recent titled Save As. It is null until the first such save.
	/// </summary>
	public Option	FactorData { get; private set ; }

	/// <summary>
	/// Both steps run in Awake so TestBall exists when Start reads its transform, and the ball is
	/// created before the map is prepared.
	/// </summary>
	void Awake()
	{
		BallPhysicData() ;
		MapPhysicData() ;
	}
	
	void Start ()
	{
		Singleton<GameManager>.Instance.Follow.TargetPlayer(TestBall.transform) ;
	
		// Uses touch input on Android and iOS players and mouse input everywhere else. Either way,
		// the Controller is registered on the chosen interface.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Singleton<GameManager>.Instance.TouchInterface = new TouchManager() ;
		}
		else 
		{
			Singleton<GameManager>.Instance.TouchInterface = new MouseManager() ;
			
		}
		
		Singleton<GameManager>.Instance.TouchInterface.AddTouchListener(this.Controller) ;
		
		// TestMap stays null when Awake found no object tagged Cell_Collider. In that case the
		// controller gets no map type or camera sizing.
		if(TestMap != null)
		{
			Controller.SetMapType(TestMap.MapType) ;
			Controller.ScreenSizeCameraSize(TestMap.GameMapBounds) ;
		}
	}
	
	/// <summary>
	/// Maps the typed power to a boosted value before the caller scales it by MultiShotPower. 0–60
	/// adds lowrevision (50 becomes 65), above 60 to 80 adds middlerevision (70 becomes 80), above
	/// 80 to maxrevision adds 5 (85 becomes 90), and above 90 to 95 is clamped to 95. Negative
	/// values and values above 95 are returned unchanged. With the defaults, a power of 50 ends up
	/// as 65 * 350 = 22750.
	/// </summary>
	float PowerRevision(float power)
	{
		// The second to fourth branches compare against the literals 60, 80 and 90 rather than the
		// fields, so raising maxrevision to 100 makes 95 map to 100 through the third branch. The
		// ranges meet, but outputs do not rise steadily: 60 gives 75 while 61 gives 71.
		if(power >= 0f && power <= 60f)
		{
			return power + lowrevision ;
		}
		else if(power > 60f && power <= 80f)
		{
			return power + middlerevision ;
		}
		else if(power > 80f && power <= maxrevision)
		{
			return power + 5f ;
		}
		else if(power > 90f && power <= maxrevision + highrevision)
		{
			return maxrevision + highrevision ;
		}
		return power ;
		
	}
	
	void BallPhysicData()
	{
		// Loads the ball prefab from Resources and keeps its GameBall, SphereCollider and
		// Rigidbody. PhysicFactor later writes to the collider and rigidbody fetched here.
		GameObject testball = Resources.Load("Prefab/GamePlayObject/GameBall") as GameObject ;
		GameObject instanceBall = Instantiate(testball) ;
		TestBall = instanceBall.GetComponent<GameBall>() ;
		
		BallCollider = instanceBall.GetComponent<SphereCollider>() ;
		BallRigid = instanceBall.GetComponent<Rigidbody>() ;
		
		GameObject trailPrefab = Resources.Load("Prefab/Effect/DefaultTrail") as GameObject ;
		GameObject trail = Instantiate(trailPrefab) ; 
		// Parented to the ball so the trail moves with it.
		trail.transform.parent = TestBall.transform ;
		
		TestBall.ResetBallData() ;
		TestBall.BallStopOption(false) ;
		// These zeroed values are overwritten by the first GUIConvertFactor call.
		BallFactorGroup.Mass = 0f ;
		BallFactorGroup.Drag = 0f ;
		BallFactorGroup.AngularDrag = 0f ;
	
	}
	
	void MapPhysicData()
	{
		// Everything about the map hangs off the first object tagged Cell_Collider. When there is
		// none, TestMap and MapCollider stay null.
		GameObject MapObject = GameObject.FindGameObjectWithTag("Cell_Collider") ;
		if(MapObject == null )return ;
		
		// The GameMap is looked up on the tagged object's parent, added there if missing, then set
		// to the block map type.
		TestMap = MapObject.transform.parent.gameObject.GetComponent<GameMap>() ;
		if(TestMap == null ) TestMap = MapObject.transform.parent.gameObject.AddComponent<GameMap>() ;
		TestMap.MapType = GameMap.eMapTyp.Map_BlockType ;
		// Turns the map half a turn around Y before InitializeMap runs.
		TestMap.transform.localEulerAngles = new Vector3(0f, 180f, 0f) ;
		
		TestMap.InitializeMap(null) ;
		
		// Adds a MeshCollider when missing, so MapCollider is non-null whenever the tagged object
		// exists.
		MapCollider = MapObject.GetComponent<MeshCollider>() ;
		if(MapCollider == null ) MapCollider = MapObject.AddComponent<MeshCollider>() ;
		
	}
	
	/// <summary>
	/// Spawns one trailed dummy that copies the parsed ball settings. It is launched from the
	/// ball's current position at the set angle with the same revised force as PlayBall.
	/// </summary>
	void TrackingLoad()
	{
		GameObject dummy = Resources.Load("Prefab/GamePlayObject/TrackingItemDummy") as GameObject ;
		GameObject instance = Instantiate(dummy) ;
		
		TrackinItem item = instance.GetComponent<TrackinItem>() ;
		item.TrailValue = true ;
		
		PhysicMaterial mat = Resources.Load("PhysicMaterials/TestBallMaterial") as PhysicMaterial ;
		// Cloned so each dummy gets its own settings without touching the shared asset or the real
		// ball's material.
		PhysicMaterial matinst = Instantiate(mat) as PhysicMaterial;
		
		SphereCollider dummycol = instance.GetComponent<SphereCollider>() ;
		TrailRenderer trail = instance.GetComponent<TrailRenderer>() ;
		
		// Random.Range with int arguments excludes the upper bound, so each channel is 0 to 254
		// before dividing, giving 0 to about 0.996.
		trail.material.SetColor("_Color", new Color(Random.Range(0, 255) / 255f, Random.Range(0, 255) / 255f, Random.Range(0, 255) / 255f)) ;
		
		matinst.bounciness = BallFactorGroup.Bounciness ;
		matinst.bounceCombine = BallFactorGroup.BoundCombine ;
		matinst.staticFriction = BallFactorGroup.StaticFriction ;
		matinst.dynamicFriction = BallFactorGroup.DynamicFriction ;
		matinst.frictionCombine = BallFactorGroup.FrictionCombine ;
		dummycol.material = matinst ;
		
		item.LimitCount = 100 ;
		item.DummyRigidData(BallFactorGroup.Mass, BallFactorGroup.Drag, BallFactorGroup.AngularDrag) ;
		item.DummyAddForce(TestBall.transform.position, BallFactorGroup.Angle, 
												PowerRevision(BallFactorGroup.Power) * MultiShotPower) ;
		// Reads the drag from the dummy's Rigidbody after DummyRigidData has configured it.
		TestBall.OriginalDrag = item.DummyRigid.drag ;
		
		// Tracked so the next ResetPostion or PlayBall destroys it.
		TrackingList.Add(instance) ;
	}
	

	void FixedUpdate()
	{	

	}
	
	/// <summary>
	/// Applies the parsed groups to the scene. The ball and map each get a fresh clone of their
	/// material asset, the ball Rigidbody gets mass and drags, and global gravity is replaced. Each
	/// call creates new material instances rather than editing the previous ones.
	/// </summary>
	void PhysicFactor()
	{
		if(TestBall == null )return ;
		
		PhysicMaterial mat = Resources.Load("PhysicMaterials/TestBallMaterial") as PhysicMaterial ;
		BallPhysic = Instantiate(mat) as PhysicMaterial ;
		BallPhysic.bounciness = BallFactorGroup.Bounciness ;
		BallPhysic.bounceCombine = BallFactorGroup.BoundCombine ;
		BallPhysic.staticFriction = BallFactorGroup.StaticFriction ;
		BallPhysic.dynamicFriction = BallFactorGroup.DynamicFriction ;
		BallPhysic.frictionCombine = BallFactorGroup.FrictionCombine ;
		
		BallRigid.mass = BallFactorGroup.Mass ;
		BallRigid.drag = BallFactorGroup.Drag ;
		BallRigid.angularDrag = BallFactorGroup.AngularDrag ;
		BallCollider.material = BallPhysic ;
		// Taken after the new drag is set, so it equals the typed drag.
		TestBall.OriginalDrag = BallRigid.drag ;
		
		// Replaces gravity on all axes. With the field default of 0 there is no gravity until a
		// value such as -500 is typed.
		Physics.gravity = new Vector3(0f, MapFactorGroup.Gravity, 0f) ;
		
		PhysicMaterial map = Resources.Load("PhysicMaterials/TestMapMaterial") as PhysicMaterial ;
		MapPhysic = Instantiate(map) as PhysicMaterial ;
		MapPhysic.bounciness = MapFactorGroup.Bounciness ;
		MapPhysic.bounceCombine = MapFactorGroup.BoundCombine	;
		MapPhysic.staticFriction = MapFactorGroup.StaticFriction ;
		MapPhysic.dynamicFriction = MapFactorGroup.DynamicFriction ;
		MapPhysic.frictionCombine = MapFactorGroup.FrictionCombine ;
		MapCollider.material = MapPhysic ;
	}
	
	/// <summary>
	/// Parses every field in one pass with no checks. An empty or non-numeric field makes
	/// float.Parse throw, which ends the button handler there with the earlier fields already
	/// updated. Power goes through Convert.ToInt32, so text such as 12.5 also throws.
	/// </summary>
	void GUIConvertFactor()
	{
		BallPosHeight = float.Parse(ballheight) ;
		BallPosX = float.Parse(ballposx) ;
		BallFactorGroup.Angle = float.Parse(ballgroupangle) ;
		BallFactorGroup.Bounciness = float.Parse(ballgroupbounciness) ;
		BallFactorGroup.DynamicFriction = float.Parse(ballgroupdynamicfriction) ;
		BallFactorGroup.StaticFriction = float.Parse(ballgroupstaticfriction) ;
		BallFactorGroup.Power = System.Convert.ToInt32(ballgrouppower) ;
		BallFactorGroup.Mass = float.Parse(ballgroupmass) ;
		BallFactorGroup.Drag = float.Parse(ballgroupdrag) ;
		BallFactorGroup.AngularDrag = float.Parse(ballgroupangulardrag) ;
		// The selected index picks a name from toolbarStrings, and Enum.Parse turns it into the
		// matching combine mode. For example, index 1 gives Multiply.
		BallFactorGroup.FrictionCombine = (PhysicMaterialCombine)System.Enum.Parse(typeof(PhysicMaterialCombine), toolbarStrings[BallFrictionCombine]) ;
		BallFactorGroup.BoundCombine = (PhysicMaterialCombine)System.Enum.Parse(typeof(PhysicMaterialCombine), toolbarStrings[BallBoundCombine]) ;
			
		MapFactorGroup.Bounciness = float.Parse(mapgroupbounciness) ;
		MapFactorGroup.DynamicFriction = float.Parse(mapgroupdynamicfriction) ;
		MapFactorGroup.StaticFriction = float.Parse(mapgroupstaticfriction) ;
		MapFactorGroup.Gravity = float.Parse(mapgroupgravity) ;
		MapFactorGroup.FrictionCombine = (PhysicMaterialCombine)System.Enum.Parse(typeof(PhysicMaterialCombine), toolbarStrings[MapFrictionCombine]) ;
		MapFactorGroup.BoundCombine = (PhysicMaterialCombine)System.Enum.Parse(typeof(PhysicMaterialCombine), toolbarStrings[MapBoundCombine]) ;
	}
	
	/// <summary>
	/// Draws the ball and map panels at fixed pixel offsets from the right edge, and the position
	/// and title fields near the top center. Each edited value is written back into its string
	/// field, and text fields accept at most 10 characters.
	/// </summary>
	void GUIFactorInterface()
	{
		GUI.Label(new Rect(Screen.width - 250, 0, 150, 30), "- BallGroupsFactor") ;
		
		// Power
		GUI.Label(new Rect(Screen.width - 200 , 30, 100, 20), "파워") ;
		ballgrouppower = GUI.TextField(new Rect(Screen.width - 150, 30, 100, 20), ballgrouppower,10) ;
		// Angle
		GUI.Label(new Rect(Screen.width - 200 , 60, 100, 20), "방향") ;
		ballgroupangle = GUI.TextField(new Rect(Screen.width - 150, 60, 100, 20), ballgroupangle,10) ;
		// Bounciness
		GUI.Label(new Rect(Screen.width - 200, 90, 100, 20), "반발력") ;
		ballgroupbounciness = GUI.TextField( new Rect(Screen.width - 150, 90, 100, 20), ballgroupbounciness,10) ;
		// DynamicFriction
		GUI.Label(new Rect(Screen.width - 220, 120, 100, 20), "이동마찰력") ;
		ballgroupdynamicfriction = GUI.TextField(new Rect(Screen.width - 150, 120, 100, 20), ballgroupdynamicfriction,10) ;
		// StaticFriction
		GUI.Label(new Rect(Screen.width - 220, 150, 100, 20), "정지마찰력") ;
		ballgroupstaticfriction = GUI.TextField(new Rect(Screen.width - 150, 150, 100, 20), ballgroupstaticfriction,10) ;
		// Mass
		GUI.Label(new Rect(Screen.width - 200, 180, 100, 20), "질량") ;
		ballgroupmass = GUI.TextField( new Rect(Screen.width - 150, 180, 100, 20), ballgroupmass,10) ;
		// Drag
		GUI.Label(new Rect(Screen.width - 200, 210, 100, 20), "저항") ;
		ballgroupdrag = GUI.TextField(new Rect(Screen.width - 150, 210, 100, 20), ballgroupdrag,10) ;
		// AngularDrag
		GUI.Label(new Rect(Screen.width - 220, 240, 100, 20), "회전저항") ;
		ballgroupangulardrag = GUI.TextField( new Rect(Screen.width - 150, 240, 100, 20), ballgroupangulardrag,10) ;
		// FrictionCombine
		GUI.Label(new Rect(Screen.width - 220, 270, 100, 20), "마찰력산출") ;
		BallFrictionCombine = GUI.Toolbar(new Rect(Screen.width - 250 , 300, 250, 30), BallFrictionCombine, toolbarStrings);
		// BoundCombine	
		GUI.Label(new Rect(Screen.width - 220, 340, 100, 20), "반발력산출") ;
		BallBoundCombine = GUI.Toolbar(new Rect(Screen.width - 250 , 370, 250, 30), BallBoundCombine, toolbarStrings);
		
		GUI.Label(new Rect(Screen.width - 250, 400, 150, 30), "- MapGroupsFactor") ;
		// Bounciness
		GUI.Label(new Rect(Screen.width - 200, 430, 100, 20), "반발력") ;
		mapgroupbounciness = GUI.TextField( new Rect(Screen.width - 150, 430, 100, 20), mapgroupbounciness,10) ;
		// DynamicFriction
		GUI.Label(new Rect(Screen.width - 220, 460, 100, 20), "이동마찰력") ;
		mapgroupdynamicfriction = GUI.TextField(new Rect(Screen.width - 150, 460, 100, 20), mapgroupdynamicfriction,10) ;
		// StaticFriction
		GUI.Label(new Rect(Screen.width - 220, 490, 100, 20), "정지마찰력") ;
		mapgroupstaticfriction = GUI.TextField(new Rect(Screen.width - 150, 490, 100, 20), mapgroupstaticfriction,10) ;
		// Gravity
		GUI.Label(new Rect(Screen.width - 200, 520, 100, 20), "중력") ;
		mapgroupgravity = GUI.TextField( new Rect(Screen.width - 150, 520, 100, 20), mapgroupgravity,10) ;
		// FrictionCombine
		GUI.Label(new Rect(Screen.width - 220, 550, 100, 20), "마찰력산출") ;
		MapFrictionCombine = GUI.Toolbar(new Rect(Screen.width - 250 , 580, 250, 30), MapFrictionCombine, toolbarStrings);
		// BoundCombine	
		GUI.Label(new Rect(Screen.width - 220, 630, 100, 20), "반발력산출") ;
		MapBoundCombine = GUI.Toolbar(new Rect(Screen.width - 250 , 660, 250, 30), MapBoundCombine, toolbarStrings);
		
		// ball position	
		GUI.Label(new Rect(Screen.width/2 - 150, 10, 100, 20), "X")  ;
		ballposx = GUI.TextField(new Rect(Screen.width / 2 - 130, 10, 100, 20), ballposx,10) ;
		
		// ball hight
		GUI.Label(new Rect(Screen.width/2 + 10, 10, 100, 20), "높이") ;
		ballheight = GUI.TextField(new Rect(Screen.width / 2 + 50, 10, 100, 20), ballheight, 10) ;
		
		// mapmarker title
		GUI.Label(new Rect(Screen.width/2 - 300, 10, 100, 20), "Title") ;
		TitleName = GUI.TextField(new Rect(Screen.width / 2 - 270, 10, 100, 20), TitleName, 10) ; 
	}
}
