/*
 * Turns touch and wheel input into camera panning and zooming over a map, using the limits
 * computed by ScreenSizeCameraSize. A touch Begin decides whether a drag may start: hits on UI or
 * player objects, or an existing DirectionCamera, leave PastTouchPos at zero, and CameraMove
 * refuses to pan while it is zero. One-finger moves pan by the touch delta and two-finger moves
 * pinch-zoom. Each accepted zoom recomputes the limits and re-clamps the camera, then clears
 * PastTouchPos so panning must restart from a new Begin.
 */
using UnityEngine;
using SharedData;

public class GameController : ITouchListener
{
	public Bounds GameMapBounds { get; set; }
	public float MinOrthoSize = 0.0f;
	public CameraFollow GameCameraFollow = null;
	public Transform TargetObj = null;
	public Vector3 PastTouchPos = Vector3.zero;
	public Vector2 MaxCameraSize = Vector2.zero;
	public Vector2 MinCameraSize = Vector2.zero;	
	public Vector2 FirstCurTouch;
	public Vector2 FirstLastTouch;
	public Vector2 SecondCurTouch;
	public Vector2 SecondLastTouch;
	public GameMap.eMapTyp MapType = GameMap.eMapTyp.Map_FieldType;
	public float TouchCurGap = 0.0f;
	public float TouchLastGap = 0.0f;

	public void SetMapType( GameMap.eMapTyp type )
	{
		MapType = type;
	}

	/// <summary>
	/// The first call fetches the follow camera and fixes MinOrthoSize at 170. The limits are the
	/// map edges pulled in by half the visible width or height, so the view edge, not the centre,
	/// stays inside the map; for example, a map spanning x 0 to 2000 with an 800-wide view gives x
	/// limits of 400 to 1600. Field maps use a fixed upper Y of 3000.
	/// </summary>
	public void ScreenSizeCameraSize( Bounds mapbounds )
	{
		if( GameCameraFollow == null )
		{
			GameCameraFollow = Singleton<GameManager>.Instance.Follow;
			MinOrthoSize = 170f;
			TargetObj = GameCameraFollow.GetTargetPlayer();
		}

		float maxYPos = 3000f;

		if( MapType == GameMap.eMapTyp.Map_BlockType )
		{
			maxYPos = mapbounds.max.y - GameManager.GameCameraScreenHeight( 0 ) / 2f;
		}

		MaxCameraSize = new Vector2( mapbounds.max.x - GameManager.GameCameraScreenWidth( 0 ,false ) /2f,
		                            maxYPos );
		MinCameraSize = new Vector2( mapbounds.min.x + GameManager.GameCameraScreenWidth( 0 ,false ) /2f,
		                            mapbounds.min.y + GameManager.GameCameraScreenHeight(0) /2f );
		GameCameraFollow.GameCameraMaxMin( MaxCameraSize , MinCameraSize);
		GameMapBounds = mapbounds;
	}

	#region ITouchListener implementation
	public void OnTouchEvent (TouchEvent touchEvent, TouchInput touchInput)
	{
		switch( touchEvent )
		{
			case TouchEvent.Begin:
			{
				if( Singleton<GameManager>.Instance.UICamera != null )
				{
					Ray uiray = Singleton<GameManager>.Instance.UICamera.ScreenPointToRay( touchInput.TouchPosition );
					
					RaycastHit uihit;
					
					if( Physics.Raycast( uiray, out uihit ) )
					{
						// A hit on a collider outside layer 8 shifts the UI camera's parent down
						// by that collider's height. A layer 8 hit ends the touch and sets
						// ShotController if the collider is the shot or putting control.
						if( !uihit.collider.gameObject.layer.Equals( 8 ) )
						{
							Vector3 uipos = Singleton<GameManager>.Instance.UICamera.transform.parent.position;
							uipos.y -= uihit.collider.bounds.size.y;
							Singleton<GameManager>.Instance.UICamera.transform.parent.position = uipos;
						}
						else
						{
							if( uihit.collider.name.Equals( "ShotController" ) || uihit.collider.name.Equals( "PuttingController" ) )
							{
								Singleton<GameManager>.Instance.ShotController = true;
							}
							PastTouchPos = Vector3.zero;
							return;
						}
					}
				}

				Singleton<GameManager>.Instance.FogTextureTouch = Singleton<GameManager>.Instance.IsTouchWeatherFog( touchInput );



				if( Singleton<GameManager>.Instance.GameCamera != null )
				{
					Ray ray = Singleton<GameManager>.Instance.GameCamera.ScreenPointToRay( touchInput.TouchPosition );
					
					RaycastHit hit;
					
					if( Physics.Raycast( ray, out hit ) )
					{
						// A touch that erases fog still lets the drag start; a touch on a
						// Player-tagged object blocks it.
						if( Singleton<GameManager>.Instance.WeatherFogErase(touchInput) )
						{
						}
						else if( hit.collider.gameObject.tag.Contains( "Player" ) )
						{
							PastTouchPos = Vector3.zero;
							return;
						}
					}
				}

				DirectionCamera gamedirectioncamera = Singleton<GameManager>.Instance.GameCamera != null ? Singleton<GameManager>.Instance.GameCamera.GetComponent<DirectionCamera>() : null;
				// Any DirectionCamera on the game camera blocks panning for this touch.
				if( gamedirectioncamera != null )
				{
					return;
				}
				PastTouchPos = touchInput.TouchPosition;
			}
			break;
			
			case TouchEvent.Move:
			{
				// Input.touchCount picks pan or pinch on every move, so adding a second finger
				// switches modes mid-gesture.
				if( Input.touchCount < 2 )
				{					
					CameraMove(touchInput);
				}
				else
				{
					ZoomInOut(touchInput);
				}
			}
			break;
			case TouchEvent.End:
				Singleton<GameManager>.Instance.FogTextureTouch = false;
				break;
			case TouchEvent.Wheel:
				MouseWheelZoomInOut(touchInput.devValue);
				break;
		}
	}
	#endregion

	public void CameraMove( TouchInput input ) 
	{
		if(Singleton<GameManager>.Instance.CurGameSate == InGameState.PauseState || Singleton<GameManager>.Instance.CurGameSate == InGameState.DirectionState )
		{
			return;
		}

		if( PastTouchPos == Vector3.zero )
		{
			return;
		}

		if( Singleton<GameManager>.Instance.WeatherFogErase( input ) )
		{
			return;
		}

		if (GameCameraFollow == null)
		{
			return;
		}
		
		// Clearing the follow target makes CameraFollow's TrackPlayer return early, so it stops
		// pulling the camera back.
		GameCameraFollow.TargetPlayer( null );

		// Refreshes the limits in case the orthographic size has changed.
		ScreenSizeCameraSize( GameMapBounds );

		Vector3 currentpos = Singleton<GameManager>.Instance.GameCamera.transform.position;

		float targetX = currentpos.x;
		float targetY = currentpos.y;
		
		// Lerp with t = 1 returns the end value, so this is plain subtraction: a finger moving 10
		// units right moves the camera 10 units left.
		targetX = Mathf.Lerp( currentpos.x, currentpos.x + ( PastTouchPos.x - input.TouchPosition.x ), 1f );
		targetY = Mathf.Lerp( currentpos.y, currentpos.y + ( PastTouchPos.y - input.TouchPosition.y ), 1f );

		targetX = Mathf.Clamp( targetX, MinCameraSize.x, MaxCameraSize.x);
		targetY = Mathf.Clamp( targetY, MinCameraSize.y, MaxCameraSize.y);

		Singleton<GameManager>.Instance.GameCamera.transform.position = new Vector3 (targetX, targetY, currentpos.z);

		PastTouchPos = input.TouchPosition;
	}

	public void ZoomInOut( TouchInput input)
	{
		if(Singleton<GameManager>.Instance.CurGameSate == InGameState.PauseState )
		{
			return;
		}

		// Each finger's move event updates only that finger's current and previous positions from
		// Unity's touch array.
		switch( input.TouchIndex )
		{
			case 0:
			{
				FirstCurTouch = Input.GetTouch( 0 ).position;
				FirstLastTouch = FirstCurTouch - Input.GetTouch( 0 ).deltaPosition;
			}
			break;
			case 1:
			{
				SecondCurTouch = Input.GetTouch( 1 ).position;
				SecondLastTouch = SecondCurTouch - Input.GetTouch( 1 ).deltaPosition;
			}
			break;
		}
		
		// The gaps are computed only on the second finger's event; a first-finger event zeroes
		// both, which gives a zoomvalue of 0.
		if( input.TouchIndex >= 1 )
		{
			TouchCurGap = Vector2.Distance( FirstCurTouch, SecondCurTouch );
			TouchLastGap = Vector2.Distance( FirstLastTouch, SecondLastTouch );
		}
		else
		{
			TouchCurGap = 0;
			TouchLastGap = 0;
		}

		// Spreading the fingers makes the last gap smaller than the current one, so zoomvalue is
		// negative and the orthographic size shrinks (zoom in). The clamp caps each event at ±30;
		// for example, a 50-unit spread gives -30.
		float zoomvalue = Mathf.Clamp( TouchLastGap - TouchCurGap , -30f, 30f );

		float cameraorthographsize = Singleton<GameManager>.Instance.GameCamera.orthographicSize;
		
		float pastmaxx = GameMapBounds.max.x - GameManager.GameCameraScreenWidth( cameraorthographsize + zoomvalue, false ) / 2f;
		float pastminx = GameMapBounds.min.x + GameManager.GameCameraScreenWidth( cameraorthographsize + zoomvalue, false ) / 2f;
		float pastmaxy = GameMapBounds.max.y - GameManager.GameCameraScreenHeight( cameraorthographsize + zoomvalue ) / 2f;
		float pastminy = GameMapBounds.min.y + GameManager.GameCameraScreenHeight( cameraorthographsize + zoomvalue ) / 2f;

		if( MapType == GameMap.eMapTyp.Map_FieldType )
		{
			pastmaxy = 3000f;
		}

		// The new size is tested before it is applied. The zoom is refused if the view would be
		// wider than the map, if the size would fall below MinOrthoSize, or if the vertical range
		// would be empty.
		if( pastminx > pastmaxx )
		{
			PastTouchPos = Vector3.zero;
			return;
		}
		else if( pastmaxx >= 0 && cameraorthographsize + zoomvalue >= MinOrthoSize && pastmaxy >= pastminy )
		{
			Singleton<GameManager>.Instance.GameCamera.orthographicSize += zoomvalue;
			
			ScreenSizeCameraSize( GameMapBounds );
			
			Vector3 currentpos = Singleton<GameManager>.Instance.GameCamera.transform.position;
			
			float targetX = currentpos.x;
			float targetY = currentpos.y;
			
			targetX = Mathf.Clamp( targetX, MinCameraSize.x, MaxCameraSize.x ); 
			targetY = Mathf.Clamp( targetY, MinCameraSize.y, MaxCameraSize.y); 
			
			Singleton<GameManager>.Instance.GameCamera.transform.position = new Vector3 (targetX, targetY, currentpos.z);
		}

		PastTouchPos = Vector3.zero;
	}

	void MouseWheelZoomInOut( int iValue )
	{
		// A wheel value of 0 zooms out by 5, and any other value zooms in by 5; the acceptance
		// test is the same as for the pinch.
		float zoomvalue = ( iValue == 0 ) ? 5f : -5f;
		
		float cameraorthographsize = Singleton<GameManager>.Instance.GameCamera.orthographicSize;
		
		float pastmaxx = GameMapBounds.max.x - GameManager.GameCameraScreenWidth( cameraorthographsize + zoomvalue, false ) / 2f;
		float pastminx = GameMapBounds.min.x + GameManager.GameCameraScreenWidth( cameraorthographsize + zoomvalue, false ) / 2f;
		float pastmaxy = GameMapBounds.max.y - GameManager.GameCameraScreenHeight( cameraorthographsize + zoomvalue ) / 2f;
		float pastminy = GameMapBounds.min.y + GameManager.GameCameraScreenHeight( cameraorthographsize + zoomvalue ) / 2f;
		
		if( MapType == GameMap.eMapTyp.Map_FieldType )
		{
			pastmaxy = 3000f;
		}
		
		if( pastminx > pastmaxx )
		{
			PastTouchPos = Vector3.zero;
			return;
		}
		else if( pastmaxx >= 0 && cameraorthographsize + zoomvalue >= MinOrthoSize && pastmaxy >= pastminy )
		{
			Singleton<GameManager>.Instance.GameCamera.orthographicSize += zoomvalue;
			
			ScreenSizeCameraSize( GameMapBounds );
			
			Vector3 currentpos = Singleton<GameManager>.Instance.GameCamera.transform.position;
			
			float targetX = currentpos.x;
			float targetY = currentpos.y;
			
			targetX = Mathf.Clamp( targetX, MinCameraSize.x, MaxCameraSize.x ); 
			targetY = Mathf.Clamp( targetY, MinCameraSize.y, MaxCameraSize.y); 
			
			Singleton<GameManager>.Instance.GameCamera.transform.position = new Vector3 (targetX, targetY, currentpos.z);
		}
	}
}
