using UnityEngine;

public class AudioScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (GetComponent<AudioSource>() == null)
        {
            return;
        }
	    // Once its clip stops, the object destroys itself, including one with no clip that never
	    // started playing.
	    if (GetComponent<AudioSource>().isPlaying == false)
	    {
	        Destroy(gameObject); 
	    }
	}
}
