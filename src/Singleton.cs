/*
 * Lazily resolves one shared component of type T: an existing scene object first, else T added to
 * a GameObject named after T, created when absent.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
			}
			if (instance == null) {
				GameObject g = GameObject.Find (typeof(T).ToString ());
				if (g == null) {
					g = new GameObject ();
					g.name = typeof(T).ToString ();
				}
				instance = g.AddComponent<T> ();
			}
			return instance;
		}
	}
	protected virtual void OnApplicationQuit() {
		instance = null;	
	}
}
