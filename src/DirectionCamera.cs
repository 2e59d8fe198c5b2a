/*
 * Runs a one-time scripted camera move: it points a CameraFollow at a target, then a coroutine
 * polls IsCameraMoveEnd every frame until the follow settles.
 */
using System.Collections;
using UnityEngine;

public class DirectionCamera : MonoBehaviour
{
	public enum DirectionType
	{
		MoveCamera,
		ZoomInCamera,
		ZoomOutCamera,
	}

	public Transform Target = null;
	public CameraFollow Follow = null;
	public bool StartFlag = false;
	public bool StartValue = true;

	public void InitializeDirectionCamera( CameraFollow follow , Transform target , bool directmove = false )
	{
		Follow = follow;
		Target = target;
		if( Target != null )
		{
			Follow.TargetPlayer( target );
		}
		// The direct-move flag is set even when target is null, in which case the follow snaps to
		// whatever target it already has.
		Follow.SetDirectMove( directmove );
	}	

	void Start()
	{
	}

	public IEnumerator StartDirectionCamera () 
	{
		if( !StartFlag )
		{
			yield return StartCoroutine( DirectionCameraStart() );
		}
		else
		{
			yield return null;
		}
	}
	
	public IEnumerator DirectionCameraStart()
	{
		while( true )
		{
			if( Follow.IsCameraMoveEnd( StartValue ) )
			{
				StartFlag = true;
				StartValue = true;
				break;
			}
			// After the first unsettled frame, StartValue false lets a camera pinned at a map
			// limit count as finished. Both flags are reset once the move ends, and StartFlag
			// stops later calls from running it again.
			StartValue = false;
			yield return null;
		}
	}
}
