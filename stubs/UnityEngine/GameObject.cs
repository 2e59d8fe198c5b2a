// Stand-in for UnityEngine's GameObject (engine not rebuilt): components, tags, activation, Find and messages, held in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		internal bool activeFlag = true;
		string tagName = "Untagged";
		Transform ownTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			ownTransform = new Transform();
			ownTransform.go = this;
			this.components.Add(ownTransform);
			Engine.Register(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagName; }
			set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		/// <summary>
		/// Any int is stored here as the layer. Unity differs: it accepts only layers 0 to 31 and
		/// logs an error for any other value.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// In this stub, a tag that was never defined simply compares unequal. Unity logs an error
		/// when asked to compare against an undefined tag.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return tagName == tag;
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = ownTransform.parent;
				return activeFlag && !destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
			{
				return;
			}
			List<KeyValuePair<GameObject, bool>> before = Engine.ActiveStates(this);
			activeFlag = value;
			Engine.ApplyActiveChanges(before);
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return Collect<Component>(type, false, false, false);
		}

		public T[] GetComponents<T>()
		{
			return Collect<T>(typeof(T), false, false, false);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = Collect<Component>(type, true, false, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect<Component>(type, true, false, includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Collect<T>(typeof(T), true, false, includeInactive);
		}

		public Component GetComponentInParent(Type type)
		{
			Component[] all = Collect<Component>(type, false, true, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			return Collect<Component>(type, false, true, includeInactive);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return Collect<T>(typeof(T), false, true, includeInactive);
		}

		T[] Collect<T>(Type type, bool children, bool parents, bool includeInactive)
		{
			List<T> found = new List<T>();
			if (children)
			{
				CollectChildren(this, type, includeInactive, found);
			}
			else if (parents)
			{
				for (Transform t = ownTransform; t != null; t = t.parent)
				{
					if (includeInactive || t.gameObject.activeInHierarchy)
					{
						AddOwn(t.gameObject, type, found);
					}
				}
			}
			else
			{
				AddOwn(this, type, found);
			}
			return found.ToArray();
		}

		static void CollectChildren<T>(GameObject go, Type type, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			AddOwn(go, type, found);
			foreach (Transform child in go.ownTransform.children.ToArray())
			{
				CollectChildren(child.gameObject, type, includeInactive, found);
			}
		}

		static void AddOwn<T>(GameObject go, Type type, List<T> found)
		{
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					found.Add((T)(object)c);
				}
			}
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Objects())
			{
				if (go.activeInHierarchy && MatchesPath(go, parts, fromRoot))
				{
					return go;
				}
			}
			return null;
		}

		static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
		{
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i])
				{
					return false;
				}
				t = t.parent;
			}
			return !fromRoot || t == null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		/// <summary>
		/// In this stub, a tag that was never defined gives an empty array here, and FindWithTag
		/// then returns null. Unity throws UnityException for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
			{
				if (go.activeInHierarchy && go.tagName == tag)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.Deliver(this, methodName, value);
			Engine.CheckReceiver(received, methodName, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			Engine.CheckReceiver(received, methodName, options);
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool received = Engine.Deliver(go, methodName, parameter);
			foreach (Transform child in go.ownTransform.children.ToArray())
			{
				received |= Broadcast(child.gameObject, methodName, parameter);
			}
			return received;
		}

		// Poses the object from a clip: animation playback is not rebuilt, so nothing moves.
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
	}
}
