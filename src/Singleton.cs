using UnityEngine;

/// <summary>
/// Lazy singleton: it uses a scene instance if one exists, and otherwise creates a GameObject named
/// after the type and adds the component.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T Static;

	public static T Instance {
		get {
			if (Static == null) {
				Static = (T)FindObjectOfType (typeof(T));
			}
			if (Static == null) {
				GameObject g = GameObject.Find (typeof(T).ToString ());
				if (g == null) {
					g = new GameObject ();
					g.name = typeof(T).ToString ();
				}
				Static = g.AddComponent<T> ();
			}
			return Static;
		}
	}
	/// <summary>
	/// The cached reference is cleared on quit so the next editor play session does not keep a
	/// destroyed instance.
	/// </summary>
	protected virtual void OnApplicationQuit() {
		Static = null;	
	}
}
