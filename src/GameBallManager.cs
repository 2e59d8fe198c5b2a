using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with no behaviour of its own yet.
/// </summary>
public class GameBallManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
			
	}
}
