/*
 * Drives a physics dummy whose path is sampled: DummyAddForce places it and pushes it, and
 * FixedUpdate records its position every fourth physics step while it moves. Recording ends after
 * 40 points or once the collision limit is passed. With TrailValue set, sampling is off and
 * passing the collision limit halts the body outright instead.
 */
using UnityEngine;
using System.Collections.Generic;


public class TrackinItem : MonoBehaviour	
{
	public bool TrailValue;
	
	public List<Vector3> CollisionObjList = new List<Vector3>();
	public List<Vector3> TrackingList = new List<Vector3>();
	
	public Rigidbody DummyRigid;
	
	public int DelayTick;
	
	public int CollisionCount;
	public int LimitCount = 3;
	
	public bool TrackingStop;
	// Use this for initialization
	void Start () {
		
		if(DummyRigid == null)
		{
			DummyRigid = GetComponent<Rigidbody>();
		}
		
		// Turns off collisions between layers 10 and 15 for the whole physics scene, not just this
		// object.
		Physics.IgnoreLayerCollision(10, 15, true);
	}
	
	public void OnCollisionExit(Collision collision)
	{
		// A LimitCount of 100 never stops. With the default 3, exits one to three only count up,
		// and the fourth exit sets TrackingStop.
		if(CollisionCount >= LimitCount && LimitCount != 100)
		{
			TrackingStop = true;
			if(TrailValue)
			{
				StopTracking();
			}
		}
		
		if(CollisionCount < LimitCount)
		{
			 CollisionCount++;
		}
	}

	public void StopTracking()
	{
		DummyRigid.useGravity = false;
		DummyRigid.velocity = Vector3.zero;
		DummyRigid.angularVelocity = Vector3.zero;
		DummyRigid.drag = 100;
		// Leaving CollisionCount at LimitCount makes the next collision exit stop tracking too.
		CollisionCount = LimitCount;
	}
	
	public void DummyRigidData(float mass,float drag , float angulardrag)
	{
		if(DummyRigid == null)
		{
			DummyRigid = GetComponent<Rigidbody>();
		}
		
		DummyRigid.angularDrag = angulardrag;
		DummyRigid.drag = drag;
		DummyRigid.mass = mass;
	}


	public void DummyRigidData(float origdrag,Rigidbody data)
	{
		if(DummyRigid == null)
		{
			DummyRigid = GetComponent<Rigidbody>();
		}

		DummyRigid.angularDrag = data.angularDrag;
		DummyRigid.drag = origdrag;
		DummyRigid.mass = data.mass;
	}
	
	public void DummyAddForce(Vector3 pos, float calcangle, float Power)
	{
		// The angle is in degrees: 0 pushes along +x and 90 along +y; for example, 45 with Power
		// 10 gives a force of about (7.07, 7.07, 0).
		float fradian = Mathf.Deg2Rad * calcangle;
		Vector3 dir = new Vector3(1f, 1f, 0);
		Vector3 trajectory = Vector3.zero;
		trajectory.x = dir.x * Mathf.Cos(fradian);
		trajectory.y = dir.y * Mathf.Sin(fradian);
		
		DummyAddForce(pos,Power * trajectory);
	}
	
	public void DummyAddForce(Vector3 ballpos, Vector3 Force)
	{
		if(DummyRigid == null)
		{
			DummyRigid = GetComponent<Rigidbody>();
		}
		// The dummy is moved to the start point before the force is added.
		transform.position = ballpos;
		DummyRigid.AddForce(Force);
		
	}
	
	void FixedUpdate()
	{
		
		if(TrailValue)
			return;
		
		if(DummyRigid == null)
			return;
		
		if(DummyRigid.velocity == Vector3.zero )
			return;
		
		if(TrackingStop)
			return;
		
		if(TrackingList.Count >= 40)
		{
			StopTracking();
			return;
		}
		
		// Points are taken on ticks 0, 4, 8 and so on, so the 40th point comes at tick 156 and the
		// next step stops tracking.
		if(DelayTick % 4 == 0)
		{
			TrackingList.Add(transform.position);
		}
			
		DelayTick ++;
		
	}
}
