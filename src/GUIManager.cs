/*
 * Attaches no behavior: its Start and Update methods are both empty.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	void Start ()
    {
	
	}	

	void Update ()
    {
	
	}
}
