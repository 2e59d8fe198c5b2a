/*
 * Prepares a map scene by finding objects by tag and giving them box colliders, trigger handlers,
 * scrolling textures or side walls, then limits the follow camera to the background bounds and
 * starts the map's background sound. InitializeMap drives this with one MapObjectData pass per
 * tag. The handlers it wires react only to a GameBall: they set its cell type, state or drag,
 * raise the reset-position or hole event and play an effect sound. FixedUpdate scrolls the
 * textures gathered in UVaniList each physics step. The water methods move objects in and out of
 * WaterList and UVaniList when water is frozen or restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMap : MonoBehaviour {
	
	public delegate void OnNormalEvent();
	/// <summary>
	/// Raised by OnOutLineTrigger and OnWaterTrigger after the ball has been marked out.
	/// </summary>
	public event OnNormalEvent OnPlusPointResetPosEventHandler;
	/// <summary>
	/// Raised by OnHolePointTriggerEvent when a ball reaches a hole cell.
	/// </summary>
	public event OnNormalEvent OnHolePointEventHandler;
	
	public enum StartDir{
		Map_StartRight,
		Map_StartLeft,
	}
	
	public enum eMapTyp
	{
		Map_FieldType,
		Map_BlockType,
		Map_LockOnRotateType,
	}
	
	/// <summary>
	/// MapObjectData tests each bit on its own, so one tag can get a collider, a trigger, scrolling
	/// and side walls at once; eMAKE_ALL sets every bit below the sign bit.
	/// </summary>
	[System.FlagsAttribute]
	public enum eMAKE_OBJECT_TYPE
	{
		eMAKE_NONE              = 0,
		eMAKE_COLLIDER          = 1 << 0,
		eMAKE_TRIGGER           = 1 << 1,
	    eMAKE_UVANI             = 1 << 2,
		eMAKE_TRIGGERSCRIPT     = 1 << 3,
		eMAKE_SIDECOLLIDER      = 1 << 4,
		
		eMAKE_ALL               = 0x7fffffff,
	}
	
	public eMapTyp MapType = eMapTyp.Map_FieldType;
	public StartDir MapStartDir = StartDir.Map_StartRight;
	public Bounds GameMapBounds;
	public GameMapDesc CurMapDesc = null;
	/// <summary>
	/// FixedUpdate scales this by 100 and deltaTime, so 0.01 shifts the texture offset by one unit
	/// per second.
	/// </summary>
	public float UVvalue = 0.01f;
	/// <summary>
	/// When true, MapObjectData also retags side-wall objects as Cell_OutLine and gives them the
	/// pass's trigger handler.
	/// </summary>
	public bool LockOnBgValue = false;
	/// <summary>
	/// Kept sorted by CompareList; the order decides which entries FixedUpdate scrolls in reverse.
	/// </summary>
	public List<Renderer> UVaniList = new List<Renderer>();
	/// <summary>
	/// Filled by the water pass in InitializeMap; FreezeWater removes entries and AttachWaterList
	/// adds them back.
	/// </summary>
	public List<GameObject> WaterList = new List<GameObject>();
	public AudioClip BGSoundClip = null;
	
	public List<GameObject> MapDirectionList;
	/// <summary>
	/// Gets every object given a GameMapObjectTrigger and each wall made by AddSideCollider.
	/// </summary>
	public List<GameObject> MapTriggerList = new List<GameObject>();
	/// <summary>
	/// AddSideCollider uses these three as the wall's box size in x, y and z: 60 wide, 3000 tall,
	/// 300 deep.
	/// </summary>
	protected float SideColliderSize = 60.0f;
	protected float SizeY = 300.0f;
	protected float SideColliderLength = 3000.0f;
	
	/// <summary>
	/// Order matters: MapObjectData only sees objects that carry the tag at that moment, so
	/// ChangeCellTag runs after every pass.
	/// </summary>
	public void InitializeMap(GameMapDesc desc) {
		// Stays null, so passes that get it collect nothing; only the water pass gathers objects,
		// into WaterList.
		List<GameObject> maketempObject = null;
		MapObjectData("Cell_Sand", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_COLLIDER);
		MapObjectData("Cell_OutLine", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_TRIGGER, OnOutLineTrigger);
		MapObjectData("Cell_RewindTrigger", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_TRIGGER, OnRewindTrigger);
		MapObjectData("Cell_HolIn", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_COLLIDER | eMAKE_OBJECT_TYPE.eMAKE_TRIGGER, OnHolePointTriggerEvent);
		MapObjectData("Cell_Water", ref WaterList, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_COLLIDER | eMAKE_OBJECT_TYPE.eMAKE_TRIGGER | eMAKE_OBJECT_TYPE.eMAKE_UVANI, OnWaterTrigger);
		MapObjectData("Cell_MoveTex", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_UVANI);
		// Background objects get side walls and set the camera limits; the handler is used only
		// when LockOnBgValue turns them into out-of-bounds triggers.
		MapObjectData("Cell_BackGround", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_SIDECOLLIDER, OnOutLineTrigger);
		// With eMAKE_NONE and a null list these two passes add no components.
		MapObjectData("Cell_Green", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_NONE);
		MapObjectData("Cell_Field", ref maketempObject, LockOnBgValue, eMAKE_OBJECT_TYPE.eMAKE_NONE);
		
		// A null desc keeps the previous CurMapDesc, and the method returns after the retag, so no
		// sound starts.
		if(desc != null)
		{
			CurMapDesc = desc;
			
		}
		
		// Runs after the sand pass, so objects retagged to Cell_Sand here get no sand collider.
		ChangeCellTag("Cell_SandMap", "Cell_Sand");
		
		if(desc == null)
			return;
		
		BGSoundClip = Singleton<GameManager>.Instance.GameSoundManager.BackGroundSoundPlayClip(desc.BgSound, true);
		if(BGSoundClip == null)
			Debug.Log("BG Load Failed");
		
		// The clip is started first and stopped right away when background sound is switched off.
		if(Singleton<GameManager>.Instance.BgSoundFlag == false)
			Singleton<GameManager>.Instance.GameSoundManager.StopBackGroundSound();
	}

	void Start () {
		
	}

	void FixedUpdate()
	{
		// Even positions (0, 2, 4) flip UVvalue before the shift and restore it after, so they
		// scroll opposite to odd ones; with UVvalue 0.01 and deltaTime 0.02, entry 0 moves by
		// -0.02 and entry 1 by +0.02, and y is set to 0.
		int cnt=0;
		foreach(Renderer Mesh in UVaniList)	
		{		
			float offset = Mesh.material.GetTextureOffset("_MainTex").x;
			if(cnt%2 == 0)
				UVvalue = -UVvalue;
			
			Mesh.material.SetTextureOffset("_MainTex", new Vector2(offset + UVvalue*100.0f*Time.deltaTime, 0.0f));
			if(cnt%2 == 0)
				UVvalue = -UVvalue;
			cnt++;
		}
	}
	
	void ChangeCellTag(string tag, string changetag)
	{
		// Unity finds only active objects here, so inactive ones keep their old tag.
		GameObject[] backgrounds = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject background in backgrounds)
		{
			background.tag = changetag;
		}
	}

	/// <summary>
	/// Compares the character code of each name's last character, so Water1 sorts before Water2,
	/// while Water10 ends in '0' and sorts before Water1.
	/// </summary>
	int CompareList(Renderer f0, Renderer f1)
	{
		int i0 = System.Convert.ToInt32(f0.name[f0.name.Length-1]);
		int i1 = System.Convert.ToInt32(f1.name[f1.name.Length-1]);
		return i0.CompareTo(i1);
	}
	
	/// <summary>
	/// Applies the actions chosen by the flags in emaketype to every object carrying tag, then
	/// appends it to makelist when one is given; it always returns true.
	/// </summary>
	bool MapObjectData(string tag, ref List<GameObject> makelist, bool lockonvalue, eMAKE_OBJECT_TYPE emaketype = 0, OnTriggerEnterHandler handler = null)
	{
		GameObject[] mapObjects = GameObject.FindGameObjectsWithTag(tag);
		// Because this stays false, new colliders get a height of 200 below.
		bool bNoHeight = false;
		foreach (GameObject findTargetObject in mapObjects) 
		{
			BoxCollider boxCollider = null;
			// Objects that already have a BoxCollider only get the handler here; their isTrigger
			// setting is left as it is.
			if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_TRIGGER) != 0)
			{
				if(findTargetObject.GetComponent<BoxCollider>() != null 
				&& handler!= null)
				{
					GameMapObjectTrigger mapTrigger = findTargetObject.AddComponent<GameMapObjectTrigger>();
					mapTrigger.OnTriggerEnterEvent += handler;
					MapTriggerList.Add(findTargetObject);
				}
			}
			
			if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_COLLIDER) != 0
			|| (emaketype & eMAKE_OBJECT_TYPE.eMAKE_TRIGGER) != 0)
			{
				// Only objects without a BoxCollider get a new one sized from their renderer.
				if(findTargetObject.GetComponent<BoxCollider>() == null) {
					boxCollider = findTargetObject.AddComponent<BoxCollider>();
					if(boxCollider == null)
						continue;
					
					boxCollider.isTrigger = (emaketype & eMAKE_OBJECT_TYPE.eMAKE_TRIGGER) != 0; 
					Vector3 size = findTargetObject.GetComponent<Renderer>().bounds.size;
					// x is the renderer width, or its depth when the width is under 2; y is 200; z
					// takes the height. Bounds 0.5 x 40 x 80 give a box of 80 x 200 x 40.
					Vector3 backsize = new Vector3((size.x < 2.0f) ? size.z: size.x, (bNoHeight)?size.y : 200.0f, size.y);
					boxCollider.size = backsize;
					
					if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_TRIGGER) != 0)
					{
						GameMapObjectTrigger mapTrigger = findTargetObject.AddComponent<GameMapObjectTrigger>();
						mapTrigger.OnTriggerEnterEvent += handler;
						MapTriggerList.Add(findTargetObject);
					}
				}
			}
			
			if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_SIDECOLLIDER) != 0)
			{
				// Uses the renderer's bounds when one exists, otherwise the collider's.
				Bounds backgroundBounds;
				if(findTargetObject.GetComponent<Renderer>())
				{
					backgroundBounds = findTargetObject.GetComponent<Renderer>().bounds;
				}
				else
				{
					backgroundBounds = findTargetObject.GetComponent<Collider>().bounds;
				}
				
				// Walls sit half a wall width outside each edge at the top of the bounds; bounds x
				// from -500 to 500 put their centres at -530 and 530.
				if(MapType == eMapTyp.Map_FieldType)
				{
					AddSideCollider("Side_ColliderLeft", backgroundBounds, new Vector3(backgroundBounds.min.x - SideColliderSize / 2.0f, backgroundBounds.max.y, backgroundBounds.center.z), findTargetObject, tag);
					AddSideCollider("Side_ColliderRight", backgroundBounds, new Vector3(backgroundBounds.max.x + SideColliderSize / 2.0f, backgroundBounds.max.y, backgroundBounds.center.z), findTargetObject, tag);
				}
				
				// Runs for each background object, so with several, the last one processed sets
				// the camera limits and GameMapBounds.
				GameCameraMaxMinPos(backgroundBounds);
				if(lockonvalue)
				{
					findTargetObject.tag = "Cell_OutLine";
					GameMapObjectTrigger mapTrigger = findTargetObject.AddComponent<GameMapObjectTrigger>();
					mapTrigger.OnTriggerEnterEvent += handler;
					MapTriggerList.Add(findTargetObject);
				}
			}
			
			if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_UVANI) != 0)
			{
				UVaniList.Add(findTargetObject.GetComponent<Renderer>());
				// Sorting after each add keeps UVaniList in CompareList order.
				UVaniList.Sort(CompareList);
			}
			
			if((emaketype & eMAKE_OBJECT_TYPE.eMAKE_TRIGGERSCRIPT) != 0)
			{
				if((findTargetObject.GetComponent<GameTrigger>()) == null)
					findTargetObject.AddComponent<GameTrigger>();
			}
						
			if(makelist != null)
				makelist.Add(findTargetObject);
		}
		return true;
	}
	
	/// <summary>
	/// Returns the bounds of the first Cell_BackGround object found (renderer, else collider); with
	/// none, it returns GameMapBounds as last set by GameCameraMaxMinPos.
	/// </summary>
	public Bounds GetMapSize()
	{
		Bounds bounds = new Bounds();
		GameObject[] findTargetAreaObjects = GameObject.FindGameObjectsWithTag("Cell_BackGround");
		
		{
			foreach (GameObject findTargetObject in findTargetAreaObjects)
			{
				if(findTargetObject.GetComponent<Renderer>())
				{
					return findTargetObject.GetComponent<Renderer>().bounds;
				}
				else
				{
					return findTargetObject.GetComponent<Collider>().bounds;
				}
			}
		}
		
		if(findTargetAreaObjects.Length == 0)
			return GameMapBounds;
		else
			return bounds;
		
	}
	
	/// <summary>
	/// After this retag, later Cell_BackGround lookups such as GetMapSize no longer find these
	/// objects.
	/// </summary>
	public void CurMapBackGroundReset() {
		GameObject[] findTargetAreaObjects = GameObject.FindGameObjectsWithTag("Cell_BackGround");
		foreach (GameObject findTargetObject in findTargetAreaObjects) {
            findTargetObject.tag = "Cell_OutLine";
        }
	}

	/// <summary>
	/// The default false makes water colliders solid; water objects without a BoxCollider are
	/// skipped.
	/// </summary>
	public void WaterListActiveTrigger(bool trigger = false)
	{
		foreach(GameObject water in WaterList)
		{
			BoxCollider boxCollider = water.GetComponent<BoxCollider>();
			if(boxCollider)
				boxCollider.isTrigger = trigger;
		}
	}
	
	/// <summary>
	/// Once removed, the object stops scrolling and WaterListActiveTrigger no longer changes it.
	/// </summary>
	public void DetachWaterList(GameObject obj)
	{
		UVaniList.Remove(obj.GetComponent<Renderer>());
		WaterList.Remove(obj);
	}

	/// <summary>
	/// Needs a Renderer and a BoxCollider on obj: it restores the water texture, trigger collider,
	/// Cell_Water tag and list membership, then resets any GameMoveObject children.
	/// </summary>
	public void AttachWaterList(GameObject obj)
	{
		obj.GetComponent<Renderer>().material.mainTexture = Resources.Load("World/MapTexture/Water_TX02") as Texture;
		obj.GetComponent<BoxCollider>().isTrigger = true;
		obj.tag = "Cell_Water";
		UVaniList.Add(obj.GetComponent<Renderer>());
		WaterList.Add(obj);
		UVaniList.Sort(CompareList);
		
		GameMoveObject[] moveobject = obj.GetComponentsInChildren<GameMoveObject>();
		if(moveobject != null)
		{
			foreach(GameMoveObject move in moveobject)
			{
				move.ResetMoveObject();
			}
		}
	}
	
	/// <summary>
	/// Swaps in the ice texture and drops the object from both lists, then makes every remaining
	/// water collider a trigger; the frozen object's own collider is not changed.
	/// </summary>
	public void FreezeWater(GameObject obj)
	{
		obj.GetComponent<Renderer>().material.mainTexture = Resources.Load("World/MapTexture/Ice_b") as Texture;
		
		DetachWaterList(obj);
		WaterListActiveTrigger(true);
	}
	
	/// <summary>
	/// Builds a solid wall at pos as a child of parent, tagged Cell_OutLine and added to
	/// MapTriggerList.
	/// </summary>
	public void AddSideCollider(string sidename, Bounds bound, Vector3 pos, GameObject parent, string parenttag)
	{
		GameObject SideCollider = new GameObject( sidename );
		BoxCollider boxCollider = SideCollider.AddComponent<BoxCollider>() ; 
		SideCollider.transform.position = pos;
		boxCollider.size = new Vector3(SideColliderSize, SideColliderLength, SizeY);
		boxCollider.isTrigger = false;
		SideCollider.transform.parent = parent.transform;
		SideCollider.tag = "Cell_OutLine";
		MapTriggerList.Add(SideCollider);
	}
	
	/// <summary>
	/// Keeps the camera centre half a screen width inside each side and half a screen height above
	/// the bottom; the top limit is 3000 except on block maps, where it is half a screen below the
	/// top. Bounds x -500 to 500 with a 400-wide screen give x limits -300 to 300. Without a camera
	/// or follow, GameMapBounds is left unchanged.
	/// </summary>
	public void GameCameraMaxMinPos(Bounds bounds)
	{
		if(Singleton<GameManager>.Instance.GameCamera == null)
			return;
		
		CameraFollow follow = Singleton<GameManager>.Instance.Follow;
		if(follow == null)
			return;
		
		float maxYvalue = 3000.0f;
		if(MapType == eMapTyp.Map_BlockType)
			maxYvalue = bounds.max.y - GameManager.GameCameraScreenHeight(0.0f) / 2.0f;
		
		follow.maxXAndY = new Vector2(bounds.max.x - GameManager.GameCameraScreenWidth(0.0f, false) / 2.0f, maxYvalue);
		follow.minXAndY = new Vector2(bounds.min.x + GameManager.GameCameraScreenWidth(0.0f, false) / 2.0f, bounds.min.y + GameManager.GameCameraScreenHeight(0.0f) / 2.0f);
		GameMapBounds = bounds;
	}
	
	/// <summary>
	/// Returns null when the effect manager gives nothing; otherwise unparents and activates the
	/// effect, turns it 180 degrees about y if rotate is set, and moves it to pos keeping its z.
	/// </summary>
	public GameObject LoadMapEffect(string name, Vector2 pos, bool rotate = false)
	{
		GameObject obj = Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect(name);
		if(obj == null) 
		{
			return null; 
		}
		obj.gameObject.transform.parent = null;
		obj.gameObject.SetActive(true);
		if(rotate)
		{
			obj.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		} 
        obj.transform.position = new Vector3(pos.x, pos.y, obj.transform.position.z);
		return obj;
	}
	
	/// <summary>
	/// Reacts only to a GameBall: marks it out, raises the reset event, then plays the "ob" sound.
	/// </summary>
	public void OnOutLineTrigger(Collider collider, GameObject targetobj)
	{
		GameBall gameball = collider.gameObject.GetComponent<GameBall>();
		if(gameball)
		{
			gameball.CurMapCellType = GameBall.eMAP_CELL_TYPE.Cell_OutLine;
			gameball.CurBallState = GameBall.eGAMEBALL_STATE.eGAMEBALL_OUT;
		}
		else
			return;
		
		if(OnPlusPointResetPosEventHandler != null)
		{
			OnPlusPointResetPosEventHandler.Invoke();
		}
		
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("ob");
	}
	
	/// <summary>
	/// For a ball, calls RewindTriggerList on each GameTrigger listed by the target's
	/// GameRewindTrigger; a target without one, or with an empty list, does nothing.
	/// </summary>
	public void OnRewindTrigger(Collider collider, GameObject targetobj)
	{
		GameBall gameball = collider.gameObject.GetComponent<GameBall>();
		
		if(gameball == null)
			return;
		
		GameRewindTrigger rewindTrigger = targetobj.GetComponent<GameRewindTrigger>();
		
		if(rewindTrigger)
		{
			if(rewindTrigger.RewindTriggerList.Count == 0)
				return;
			
			foreach(GameTrigger trigger in rewindTrigger.RewindTriggerList)
			{
				trigger.RewindTriggerList();
			}
		}
	}
	
	/// <summary>
	/// Like the out-of-bounds handler, but also sets the ball's drag to WaterDrag and lets the ball
	/// pick the sound for this cell.
	/// </summary>
	public void OnWaterTrigger(Collider collider, GameObject targetobj)
	{
		GameBall gameball = collider.gameObject.GetComponent<GameBall>();
		if(gameball)
		{
			gameball.CurMapCellType = GameBall.eMAP_CELL_TYPE.Cell_Water;
			gameball.CurBallState = GameBall.eGAMEBALL_STATE.eGAMEBALL_OUT;
			gameball.BallRigid.drag = gameball.WaterDrag;
		}
		else
			return;
		
		if(OnPlusPointResetPosEventHandler != null)
		{
			OnPlusPointResetPosEventHandler.Invoke();
		}
		
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(gameball.GameMapCellMapTypeReflectSound(targetobj, false));
	}
	
	/// <summary>
	/// Sets the hole cell type and HolPointDrag but leaves the ball's state as it is, then raises
	/// the hole event and plays the hole sound.
	/// </summary>
	public void OnHolePointTriggerEvent(Collider collider, GameObject targetobj)
	{
		GameBall gameball = collider.gameObject.GetComponent<GameBall>();
		
		if(!gameball)
			return;
		
		gameball.CurMapCellType = GameBall.eMAP_CELL_TYPE.Cell_HolIn;
		gameball.BallRigid.drag = gameball.HolPointDrag;
		
		if(OnHolePointEventHandler != null)
		{
			OnHolePointEventHandler.Invoke();
		}
		
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("hole_in02");
	}
}
