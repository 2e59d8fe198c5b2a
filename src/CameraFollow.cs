/*
 * Moves the attached camera toward a target transform on each physics step, but only on an axis
 * where the gap exceeds that axis's margin, and keeps the result inside a min/max box. The target
 * comes from a tag lookup or from TargetPlayer. IsCameraMoveEnd reuses the margin checks so
 * callers, such as a scripted camera, can tell when the follow has settled.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Vector2 maxXAndY ; 
	public Vector2 minXAndY ;
	public float xMargin = 1f;		
	public float yMargin = 0.2f;		
	public float xSmooth = 8f;		
	public float ySmooth = 8f;		
	private Transform player;
	public string FollowObjectTag;
	public bool DirectMove = false;
	public bool LimitValue = false;

	void Awake ()
	{
	}

	public void FollowingTargetPlayer()
	{
		GameObject followobject = GameObject.FindGameObjectWithTag (FollowObjectTag);
		player = ( followobject != null ) ? followobject.transform : null;

		if( player == null )
		{
			Debug.Log( "FollowObjectTag Not Find" );
		}
	}

	public void SetDirectMove( bool flag )
	{
		DirectMove = flag;
	}

	public void TargetPlayer( Transform target )
	{
		player = target;
	}

	public Transform GetTargetPlayer()
	{
		return player;
	}

	public void GameCameraMaxMin( Vector2 maxpos , Vector2 minpos )
	{
		maxXAndY = maxpos;
		minXAndY = minpos;
	}

	/// <summary>
	/// With startvalue false, a camera already at either X limit counts as settled even if it is
	/// still far from the target; the clamp only tests the limit and never moves the transform.
	/// Requires a non-null player.
	/// </summary>
	bool CheckXMargin( bool startvalue = true)
	{
		Vector2 camerapos = new Vector2( transform.position.x , transform.position.y );
		camerapos.x = Mathf.Clamp( camerapos.x, minXAndY.x, maxXAndY.x );

		if( !startvalue )
		{
			if( camerapos.x == minXAndY.x || camerapos.x == maxXAndY.x)
			{
				return false;
			}
		}
		return Mathf.Abs( transform.position.x - player.position.x ) > xMargin;
	}

	bool CheckYMargin( bool startvalue = true)
	{
		Vector2 camerapos = new Vector2( transform.position.x , transform.position.y );
		camerapos.y = Mathf.Clamp( camerapos.y, minXAndY.y, maxXAndY.y );

		if( !startvalue )
		{
			if( camerapos.y == minXAndY.y || camerapos.y == maxXAndY.y)
			{
				return false;
			}

		}
		return Mathf.Abs( transform.position.y - player.position.y ) > yMargin;
	}
	
	void FixedUpdate ()
	{
		TrackPlayer ();
	}

	public bool IsCameraMoveEnd( bool startvalue)
	{
		if( !CheckXMargin( startvalue ) && !CheckYMargin( startvalue ) )
		{
			return true;
		}

		return false;
	}
	
	private void TrackPlayer ()
	{
		if (player == null)
		{
			return;
		}

		float targetX = transform.position.x;
		float targetY = transform.position.y;
		
		if (CheckXMargin (true))
		{
			// The lerp factor is xSmooth*deltaTime; for example, 8*0.02 = 0.16 covers 16% of the
			// remaining gap per step, so the movement eases out.
			targetX = Mathf.Lerp (transform.position.x, player.position.x, xSmooth * Time.deltaTime);

		}
		
		if (CheckYMargin (true))
		{
			targetY = Mathf.Lerp (transform.position.y, player.position.y, ySmooth * Time.deltaTime);

		}

		// A direct move replaces the smoothed values and ignores both margins.
		if ( DirectMove )
		{
			targetX = player.position.x;
			targetY = player.position.y;
		}

		// The box clamp is applied only while LimitValue is false.
		if( !LimitValue )
		{
			targetX = Mathf.Clamp( targetX, minXAndY.x, maxXAndY.x );
			targetY = Mathf.Clamp( targetY, minXAndY.y, maxXAndY.y);
		}

		transform.position = new Vector3 (targetX, targetY, transform.position.z);

		// DirectMove is reset so the next step smooths again.
		DirectMove = false;
	}
}
