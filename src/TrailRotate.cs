/*
 * Spins the object about its own z axis at Duration degrees per second, in the negative direction.
 */
using UnityEngine;

public class TrailRotate : MonoBehaviour 
{
	public float Duration = 1000;
	
	// Use this for initialization
	void Start () 
	{
		
	}

	void FixedUpdate()
	{
		gameObject.transform.Rotate (Vector3.forward * -1 * Duration * Time.deltaTime);
	}
}
