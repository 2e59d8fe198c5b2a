// Stand-in for the Unity engine's player loop and scene registry (engine not rebuilt): a deterministic frame loop, lifecycle messages, coroutines, invokes, destruction, scene and prefab building.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed step in this stub, whatever real time passed,
		/// while Unity measures how long each frame actually took; the frame delta is therefore
		/// always one thirtieth of a second times Time.timeScale.
		/// </summary>
		internal const float FrameSeconds = 1f / 30f;
		const int MaxFillDepth = 7;
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly string[] LoopMessages = { "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" };

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> tracked = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Assembly StubsAssembly = typeof(Engine).Assembly;

		internal static bool buildingAsset;
		static List<Component> suspended;
		static string pendingLevel;
		static bool inFrame;
		static bool loading;

		enum Phase
		{
			Normal,
			Fixed,
			EndOfFrame
		}

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public double time;
			public float repeatRate;
		}

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
			{
				objects.Add(go);
			}
		}

		internal static GameObject[] Objects()
		{
			return objects.FindAll(o => !o.destroyed).ToArray();
		}

		static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				AddSubtree(child.gameObject, list);
			}
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			foreach (Type required in RequiredTypes(type))
			{
				if (go.GetComponent(required) == null)
				{
					AddComponent(go, required);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			Wake(c);
			return c;
		}

		static IEnumerable<Type> RequiredTypes(Type type)
		{
			foreach (object attribute in type.GetCustomAttributes(true))
			{
				if (attribute.GetType().Name != "RequireComponent")
				{
					continue;
				}
				foreach (FieldInfo f in attribute.GetType().GetFields())
				{
					Type t = f.GetValue(attribute) as Type;
					if (t != null)
					{
						yield return t;
					}
				}
				foreach (PropertyInfo p in attribute.GetType().GetProperties())
				{
					Type t = p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 ? p.GetValue(attribute) as Type : null;
					if (t != null)
					{
						yield return t;
					}
				}
			}
		}

		static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (!go.isAsset && HasLoopMessage(c.GetType()))
			{
				tracked.Add(c);
			}
		}

		static bool HasLoopMessage(Type type)
		{
			foreach (string message in LoopMessages)
			{
				if (FindMethod(type, message, 0) != null)
				{
					return true;
				}
			}
			return false;
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabledFlag;
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c.go.isAsset)
			{
				return;
			}
			if (suspended != null)
			{
				suspended.Add(c);
				return;
			}
			if (c.go.activeInHierarchy)
			{
				Awaken(c);
			}
		}

		static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (!c.destroyed && c.go.activeInHierarchy && IsEnabled(c) && !c.enableCalled)
			{
				c.enableCalled = true;
				Call(c, "OnEnable");
			}
		}

		static void Disable(Component c)
		{
			if (c.enableCalled)
			{
				c.enableCalled = false;
				Call(c, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || b.destroyed || b.go.isAsset || !b.awoken || !b.go.activeInHierarchy)
			{
				return;
			}
			if (b.enabledFlag && !b.enableCalled)
			{
				b.enableCalled = true;
				Call(b, "OnEnable");
			}
			else if (!b.enabledFlag)
			{
				Disable(b);
			}
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> states = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject go in Subtree(root))
			{
				states.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			}
			return states;
		}

		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> state in before)
			{
				GameObject go = state.Key;
				bool now = go.activeInHierarchy;
				if (go.isAsset || go.destroyed || now == state.Value)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (now)
					{
						Wake(c);
					}
					else
					{
						Disable(c);
					}
				}
				if (!now)
				{
					StopCoroutinesWhere(co => co.owner.go == go);
				}
			}
		}

		static List<Component> BeginSuspend()
		{
			List<Component> previous = suspended;
			suspended = new List<Component>();
			return previous;
		}

		static void EndSuspend(List<Component> previous)
		{
			List<Component> created = suspended;
			suspended = previous;
			foreach (Component c in created)
			{
				Wake(c);
			}
		}

		// ---- reflection calls ----

		static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(InstanceMembers))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo m in FindMethods(type, name))
			{
				if (m.GetParameters().Length == parameterCount)
				{
					return m;
				}
			}
			return null;
		}

		static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return null;
		}

		/// <summary>
		/// Exceptions thrown by messages, invokes and coroutines are logged to the console as in
		/// Unity, but this stub also adds each one to StandIn.Host.exceptions.
		/// </summary>
		internal static void Report(Exception e)
		{
			StandIn.Host.exceptions.Add(e);
			Debug.LogException(e);
		}

		static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null)
			{
				RunResult(c, Invoke(c, m, null));
			}
		}

		static void RunResult(Component c, object result)
		{
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null)
			{
				StartCoroutine(mb, routine, null);
			}
		}

		internal static bool Deliver(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed)
				{
					continue;
				}
				MethodInfo chosen = null;
				object[] args = null;
				foreach (MethodInfo m in FindMethods(c.GetType(), name))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						chosen = m;
						args = new object[] { value };
						break;
					}
					if (ps.Length == 0 && chosen == null)
					{
						chosen = m;
					}
				}
				if (chosen != null)
				{
					received = true;
					RunResult(c, Invoke(c, chosen, args));
				}
			}
			return received;
		}

		internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object value)
		{
			foreach (MethodInfo m in FindMethods(mb.GetType(), name))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { value };
				try
				{
					return (IEnumerator)m.Invoke(mb, args);
				}
				catch (TargetInvocationException e)
				{
					Report(e.InnerException ?? e);
					return null;
				}
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null.");
				co.done = true;
				return co;
			}
			if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					break;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					co.done = true;
					break;
				}
				if (co.done)
				{
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null && !(yielded is CustomYieldInstruction))
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitingFor = yielded;
				co.yieldFrame = Time.frames;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
				{
					co.resumeTime = Time.gameTime + wait.seconds;
				}
				break;
			}
			if (co.done)
			{
				coroutines.Remove(co);
			}
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			object w = co.waitingFor;
			if (phase == Phase.EndOfFrame)
			{
				return w is WaitForEndOfFrame;
			}
			if (phase == Phase.Fixed)
			{
				return w is WaitForFixedUpdate;
			}
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate || Time.frames <= co.yieldFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.gameTime + 1e-6 >= co.resumeTime;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).done;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			if (w is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)w).keepWaiting;
			}
			return true;
		}

		static void ResumeCoroutines(Phase phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co, phase))
				{
					Advance(co);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			StopCoroutinesWhere(co => co.owner == (object)owner && match(co));
		}

		static void StopCoroutinesWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (match(co))
				{
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.methodName = methodName;
			e.time = Time.gameTime + delay;
			e.repeatRate = repeatRate;
			invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (methodName == null || e.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return invokes.Exists(e => e.owner == (object)owner && (methodName == null || e.methodName == methodName));
		}

		static void RunInvokes()
		{
			InvokeEntry[] due = invokes.FindAll(e => e.time <= Time.gameTime + 1e-6).ToArray();
			Array.Sort(due, (a, b) => a.time.CompareTo(b.time));
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Contains(e))
				{
					continue;
				}
				if (e.owner.destroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.repeatRate < 0f)
				{
					invokes.Remove(e);
				}
				else
				{
					e.time = e.repeatRate > 0f ? e.time + e.repeatRate : Time.gameTime + 1e-3;
				}
				MethodInfo m = FindMethod(e.owner.GetType(), e.methodName, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
					continue;
				}
				RunResult(e.owner, Invoke(e.owner, m, null));
			}
		}

		// ---- the frame ----

		internal static void Step()
		{
			inFrame = true;
			try
			{
				Time.frames++;
				Time.unscaledFrameDelta = FrameSeconds;
				Time.frameDelta = FrameSeconds * Time.timeScale;
				Time.gameTime += Time.frameDelta;
				Time.unscaledGameTime += FrameSeconds;
				StartPass();
				FixedPass();
				LoopPass("Update");
				ResumeCoroutines(Phase.Normal);
				RunInvokes();
				LoopPass("LateUpdate");
				// OnGUI gets exactly one call per frame here, after LateUpdate, while Unity calls
				// it once for each GUI event, often several times in a single frame.
				LoopPass("OnGUI");
				ResumeCoroutines(Phase.EndOfFrame);
				RunDestroys();
				tracked.RemoveAll(c => c.destroyed);
			}
			finally
			{
				inFrame = false;
			}
			ProcessPendingLevel();
			Input.EndFrame();
		}

		static bool Runnable(Component c)
		{
			return !c.destroyed && c.awoken && IsEnabled(c) && c.go.activeInHierarchy;
		}

		static void StartPass()
		{
			foreach (Component c in tracked.ToArray())
			{
				if (!c.started && Runnable(c))
				{
					c.started = true;
					Call(c, "Start");
				}
			}
		}

		static void FixedPass()
		{
			// This loop runs as many fixed steps as the game time allows, with no upper bound,
			// while Unity limits how far it catches up with Time.maximumDeltaTime. Because frames
			// here always last 1/30 s, the difference only shows with a large timeScale. For
			// example, a timeScale of 10 gives a frame of 1/3 s, which runs about 16 FixedUpdate
			// passes when the fixed step is 0.02 s.
			while (Time.fixedGameTime + Time.fixedDeltaTime <= Time.gameTime + 1e-6)
			{
				Time.fixedGameTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					LoopPass("FixedUpdate");
					ResumeCoroutines(Phase.Fixed);
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
		}

		static void LoopPass(string message)
		{
			foreach (Component c in tracked.ToArray())
			{
				if (c.started && Runnable(c))
				{
					Call(c, message);
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.gameTime + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(e => e.Value <= Time.gameTime + 1e-6);
			destroyQueue.RemoveAll(e => e.Value <= Time.gameTime + 1e-6);
			foreach (KeyValuePair<Object, double> e in due)
			{
				DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				DestroyObject(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (c != null)
			{
				Disable(c);
				if (c.awoken)
				{
					Call(c, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
				ForgetDestroyed();
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyObject(GameObject root)
		{
			List<GameObject> all = Subtree(root);
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components.ToArray())
				{
					Disable(c);
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c.awoken && !c.destroyed)
					{
						Call(c, "OnDestroy");
					}
				}
			}
			root.transform.RemoveFromParent();
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.RemoveAll(o => o.destroyed);
			ForgetDestroyed();
		}

		static void ForgetDestroyed()
		{
			StopCoroutinesWhere(co => co.owner.destroyed);
			invokes.RemoveAll(e => e.owner.destroyed);
		}

		// ---- scenes ----

		internal static void RegisterScene(string name, Type rootScript, Type[] cameraScripts)
		{
			List<Type> types = new List<Type>();
			types.Add(rootScript);
			types.AddRange(cameraScripts ?? new Type[0]);
			scenes[name] = types.ToArray();
		}

		internal static bool HasScene(string name)
		{
			return name != null && scenes.ContainsKey(name);
		}

		internal static void RequestLevel(string name)
		{
			if (!HasScene(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
			if (!inFrame)
			{
				ProcessPendingLevel();
			}
		}

		static void ProcessPendingLevel()
		{
			if (loading)
			{
				return;
			}
			loading = true;
			try
			{
				while (pendingLevel != null)
				{
					string name = pendingLevel;
					pendingLevel = null;
					LoadNow(name);
				}
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// Unity reads a scene from its asset file, but this stub builds it instead. It creates a
		/// "Main Camera" with a Camera and puts the registered root script on its own root object
		/// and any other registered scripts on the camera. It then applies the optional text layout
		/// from Assets/Scenes/&lt;name&gt;.prefab and fills the scripts' serialized fields. Awake
		/// and OnEnable for everything created here wait until EndSuspend.
		/// </summary>
		static void LoadNow(string name)
		{
			foreach (GameObject go in Objects())
			{
				if (go.keepOnLoad && go.transform.parent != null && !go.transform.root.gameObject.keepOnLoad)
				{
					go.transform.SetParent(null, true);
				}
			}
			foreach (GameObject go in Objects())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
				{
					DestroyObject(go);
				}
			}
			Application.levelName = name;
			List<Component> previous = BeginSuspend();
			try
			{
				Type[] types = scenes[name];
				GameObject camera = new GameObject("Main Camera");
				camera.tag = "MainCamera";
				camera.AddComponent(typeof(Camera));
				GameObject root = new GameObject(types[0].Name);
				root.AddComponent(types[0]);
				for (int i = 1; i < types.Length; i++)
				{
					camera.AddComponent(types[i]);
				}
				string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Scenes", name + ".prefab");
				Layout layout = File.Exists(file) ? ApplyLayout(root, file) : new Layout();
				FillTree(true, layout, root, camera);
				FillLists(layout);
			}
			finally
			{
				EndSuspend(previous);
			}
			StandIn.Host.RaiseSceneLoaded(name);
		}

		// ---- serialized fields, as a loaded scene or prefab holds them ----

		sealed class Filler
		{
			public bool inScene;
			public readonly List<Component> built = new List<Component>();
			public readonly Dictionary<Component, Component> madeFor = new Dictionary<Component, Component>();
			public Layout layout = new Layout();
			public Component script;
			public readonly Queue<Component> work = new Queue<Component>();
		}

		static bool IsGameScript(Type t)
		{
			return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != StubsAssembly;
		}

		static bool IsFrameworkType(Type t)
		{
			string assembly = t.Assembly.GetName().Name;
			return t.Assembly == typeof(object).Assembly || assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "netstandard" || assembly == "mscorlib";
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>
		/// Unity leaves an unassigned object reference field of a scene or prefab null. This stub
		/// instead fills every empty serialized field of game scripts. It reuses a child of the
		/// field's name or an existing script of that type, and otherwise creates a child object,
		/// component or asset for the field. The only fields left alone are those the layout marks
		/// with "!" or "~", and the scripts of prefab instances the layout placed.
		/// </summary>
		static void FillTree(bool inScene, Layout layout, params GameObject[] roots)
		{
			Filler filler = new Filler();
			filler.inScene = inScene;
			filler.layout = layout;
			foreach (GameObject root in roots)
			{
				foreach (GameObject go in Subtree(root))
				{
					foreach (Component c in go.components)
					{
						Track(filler, c);
					}
				}
			}
			while (filler.work.Count > 0)
			{
				filler.script = filler.work.Dequeue();
				FillFields(filler, filler.script, filler.script.GetType(), filler.script.gameObject, 0, "");
			}
		}

		static void Track(Filler filler, Component c)
		{
			if (filler.built.Contains(c))
			{
				return;
			}
			filler.built.Add(c);
			if (IsGameScript(c.GetType()) && !filler.layout.prefilled.Contains(c))
			{
				filler.work.Enqueue(c);
			}
		}

		static void FillFields(Filler filler, object target, Type type, GameObject owner, int depth, string prefix)
		{
			for (Type t = type; t != null && t.Assembly != StubsAssembly && !IsFrameworkType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceMembers))
				{
					HashSet<string> empty;
					if (!IsSerialized(f) || (filler.layout.leaveEmpty.TryGetValue(owner, out empty) && empty.Contains(prefix + f.Name)))
					{
						continue;
					}
					object current = f.GetValue(target);
					object value = FillValue(filler, f.FieldType, f.Name, current, owner, depth, prefix);
					if (!ReferenceEquals(value, current) || f.FieldType.IsValueType)
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		static object FillValue(Filler filler, Type type, string name, object current, GameObject owner, int depth, string prefix)
		{
			if (type == typeof(string))
			{
				return current ?? "";
			}
			if (type.IsArray)
			{
				return current ?? Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return current ?? Activator.CreateInstance(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				if ((Object)current)
				{
					return current;
				}
				return FillObjectField(filler, type, name, owner, prefix) ?? current;
			}
			if (depth >= MaxFillDepth || IsFrameworkType(type) || type.IsPrimitive || type.IsEnum || type.IsInterface || type.IsAbstract)
			{
				return current;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false))
			{
				return current;
			}
			if (current == null)
			{
				if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				{
					return current;
				}
				current = Activator.CreateInstance(type, true);
			}
			FillFields(filler, current, type, owner, depth + 1, prefix + name + ".");
			return current;
		}

		static Object FillObjectField(Filler filler, Type type, string name, GameObject owner, string prefix)
		{
			bool grouped = prefix.Length > 0;
			GameObject named = FindNamed(owner, name, !filler.inScene);
			GameObject holder = grouped && named == null ? FindNamed(owner, prefix + name + "Holder", false) : null;
			if (holder != null)
			{
				named = FindNamed(holder, name, false);
			}
			if (type == typeof(GameObject))
			{
				return named ?? NewFieldChild(owner, name, prefix);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component own = named == null ? null : named.GetComponent(type);
				if (own != null)
				{
					return own;
				}
				if (IsGameScript(type) && !grouped)
				{
					Component existing = FindExisting(filler, type);
					if (existing != null)
					{
						return existing;
					}
				}
				if (type.IsAbstract)
				{
					return null;
				}
				GameObject child = named ?? NewFieldChild(owner, name, prefix);
				Component c = type.IsAssignableFrom(typeof(Transform)) ? child.transform : child.AddComponent(type);
				foreach (Component added in child.components)
				{
					Track(filler, added);
				}
				filler.madeFor[c] = filler.script;
				return c;
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		// A field of a [Serializable] group gets its own blank holder, named after the group's path, as a widget sits in its own panel in a scene.
		static GameObject NewFieldChild(GameObject owner, string name, string prefix)
		{
			if (prefix.Length > 0)
			{
				owner = FindNamed(owner, prefix + name + "Holder", false) ?? NewChild(owner, prefix + name + "Holder");
			}
			return NewChild(owner, name);
		}

		// A child of that name (in a prefab, the nearest object below: its lines may already declare the field's child).
		static GameObject FindNamed(GameObject owner, string name, bool deep)
		{
			Queue<Transform> queue = new Queue<Transform>(owner.transform.children);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				if (t.name == name)
				{
					return t.gameObject;
				}
				foreach (Transform child in t.children)
				{
					if (deep)
					{
						queue.Enqueue(child);
					}
				}
			}
			return null;
		}

		// A game script of that type already in the prefab or scene being built (or, for a scene, already loaded), other than one made for another field of the same script.
		static Component FindExisting(Filler filler, Type type)
		{
			List<Component> candidates = new List<Component>(filler.built);
			if (filler.inScene)
			{
				foreach (GameObject go in Objects())
				{
					candidates.AddRange(go.GetComponents(type));
				}
			}
			foreach (Component c in candidates)
			{
				Component maker;
				bool ownField = filler.madeFor.TryGetValue(c, out maker) && maker == filler.script;
				if (type.IsInstanceOfType(c) && !c.destroyed && !ownField)
				{
					return c;
				}
			}
			return null;
		}

		static GameObject NewChild(GameObject owner, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			return child;
		}

		// ---- prefabs ----

		// What a layout file (a prefab, or a scene's placeholder content) says beyond objects and components.
		sealed class Layout
		{
			public readonly Dictionary<GameObject, HashSet<string>> leaveEmpty = new Dictionary<GameObject, HashSet<string>>();
			public readonly List<KeyValuePair<GameObject, string>> lists = new List<KeyValuePair<GameObject, string>>();
			public readonly HashSet<Component> prefilled = new HashSet<Component>();
		}

		/// <summary>
		/// A prefab here is a plain text layout file, read line by line by ApplyLayout, rather than
		/// a serialized Unity asset. Objects built from it are marked as assets, so they get no
		/// Awake or other messages and are not tracked for the frame loop.
		/// </summary>
		internal static GameObject LoadPrefab(string file)
		{
			bool previous = buildingAsset;
			buildingAsset = true;
			try
			{
				GameObject root = new GameObject(Path.GetFileNameWithoutExtension(file));
				Layout layout = ApplyLayout(root, file);
				FillTree(false, layout, root);
				FillLists(layout);
				return root;
			}
			finally
			{
				buildingAsset = previous;
			}
		}

		// One line an object, path relative to root (empty = root):
		//   "<path> [Tag]: Component, Component"   the object (made if missing), its tag and components
		//   "<path> ! Field, Group.Field"          those fields of its scripts stay empty
		//   "<path> = Prefab/Path"                 an instance of that prefab, named after the path's last part
		//   "<path> ~ Group.ListField = a/b, a/c"  that list or array field holds the named objects below <path>
		//                                          (a single field the first one; assets by their Resources path; [Serializable] entries as "member=value member=value")
		//   "<path> . Type.member = value; ..."    a value of a component already on that object, or of the object itself as "GameObject.member"
		//                                          (numbers, words, enums, "x y z" vectors and colours, an asset by its Resources path, else an object
		//                                          or component by its path); a member may go on into a list element or a field of it (Type.List.0.field)
		// A path that starts with "/" names an object at the top of the scene (the "Main Camera").
		static Layout ApplyLayout(GameObject root, string file)
		{
			Layout layout = new Layout();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				int tilde = line.IndexOf('~');
				int bang = line.IndexOf('!');
				int equals = line.IndexOf('=');
				int dot = line.StartsWith(". ") ? 0 : line.IndexOf(" . ");
				if (dot >= 0 && tilde < 0 && bang < 0)
				{
					SetValues(root, ChildAt(root, line.Substring(0, dot)), line.Substring(dot + 2), file);
				}
				else if (tilde >= 0 || bang >= 0)
				{
					// A field that the layout sets is left alone by the generic filling.
					int mark = tilde >= 0 ? tilde : bang;
					GameObject owner = ChildAt(root, line.Substring(0, mark));
					string fields = tilde >= 0 ? line.Substring(tilde + 1, line.IndexOf('=', tilde) - tilde - 1) : line.Substring(bang + 1);
					if (tilde >= 0)
					{
						layout.lists.Add(new KeyValuePair<GameObject, string>(owner, line.Substring(tilde + 1)));
					}
					HashSet<string> names;
					if (!layout.leaveEmpty.TryGetValue(owner, out names))
					{
						names = new HashSet<string>();
						layout.leaveEmpty[owner] = names;
					}
					foreach (string field in fields.Split(','))
					{
						names.Add(field.Trim());
					}
				}
				else if (equals >= 0)
				{
					string path = line.Substring(0, equals).Trim().TrimEnd('/');
					int slash = path.LastIndexOf('/');
					GameObject prefab = Resources.Load(line.Substring(equals + 1).Trim()) as GameObject;
					if (prefab == null)
					{
						Debug.LogError(file + ": no prefab for '" + line + "'.");
						continue;
					}
					GameObject copy = (GameObject)Clone(prefab, false, Vector3.zero, Quaternion.identity);
					copy.name = path.Substring(slash + 1);
					layout.prefilled.UnionWith(copy.GetComponentsInChildren<Component>(true));
					copy.transform.SetParent(ChildAt(root, slash < 0 ? "" : path.Substring(0, slash)).transform, false);
				}
				else
				{
					AddLayoutLine(root, file, line);
				}
			}
			return layout;
		}

		static void SetValues(GameObject root, GameObject target, string assignments, string file)
		{
			foreach (string assignment in assignments.Split(';'))
			{
				int equals = assignment.IndexOf('=');
				int dot = assignment.IndexOf('.');
				if (equals < 0 || dot < 0 || dot > equals)
				{
					continue;
				}
				string typeName = assignment.Substring(0, dot).Trim();
				Type type = ResolveComponentType(typeName);
				object c = typeName == "GameObject" ? target : type == null ? null : target.GetComponent(type);
				string[] member = assignment.Substring(dot + 1, equals - dot - 1).Trim().Split('.');
				string raw = assignment.Substring(equals + 1).Trim();
				object holder = c;
				for (int i = 0; i < member.Length - 1 && holder != null; i++)
				{
					holder = Element(holder, member[i]);
				}
				string last = member[member.Length - 1];
				FieldInfo f = holder == null ? null : FindField(holder.GetType(), last);
				PropertyInfo p = holder == null || f != null ? null : holder.GetType().GetProperty(last);
				Type valueType = f != null ? f.FieldType : p != null && p.CanWrite ? p.PropertyType : null;
				if (valueType == null)
				{
					Debug.LogError(file + ": cannot set '" + assignment.Trim() + "'.");
					continue;
				}
				object value = ParseValue(valueType, raw, root);
				if (f != null)
				{
					f.SetValue(holder, value);
				}
				else
				{
					p.SetValue(holder, value);
				}
			}
		}

		// A field's value (a new one in an empty field of a plain class) or a property's, or a list's element by its index (the list grows to hold it, with new elements).
		static object Element(object holder, string name)
		{
			IList list = holder as IList;
			int index;
			if (list == null || !int.TryParse(name, out index))
			{
				FieldInfo f = FindField(holder.GetType(), name);
				if (f != null && f.GetValue(holder) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
				{
					f.SetValue(holder, Activator.CreateInstance(f.FieldType, true));
				}
				PropertyInfo p = f == null ? holder.GetType().GetProperty(name) : null;
				return f != null ? f.GetValue(holder) : p != null ? p.GetValue(holder) : null;
			}
			while (list.Count <= index)
			{
				list.Add(Activator.CreateInstance(list.GetType().GetGenericArguments()[0], true));
			}
			return list[index];
		}

		static object ParseValue(Type type, string raw, GameObject root)
		{
			if (type == typeof(string))
			{
				return raw;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object asset = Resources.Load(raw, type);
				if (asset != null)
				{
					return asset;
				}
				GameObject named = ChildAt(root, raw);
				return type == typeof(GameObject) ? (object)named : named.GetComponent(type);
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, raw, true);
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(raw, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			string[] parts = raw.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			object[] numbers = new object[parts.Length];
			Type[] types = new Type[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				numbers[i] = float.Parse(parts[i], System.Globalization.CultureInfo.InvariantCulture);
				types[i] = typeof(float);
			}
			return type.GetConstructor(types).Invoke(numbers);
		}

		static void AddLayoutLine(GameObject root, string file, string line)
		{
			int colon = line.IndexOf(':');
			string left = (colon < 0 ? line : line.Substring(0, colon)).Trim();
			string right = colon < 0 ? "" : line.Substring(colon + 1);
			string tag = null;
			int open = left.LastIndexOf('[');
			if (left.EndsWith("]") && open >= 0)
			{
				tag = left.Substring(open + 1, left.Length - open - 2).Trim();
				left = left.Substring(0, open).Trim();
			}
			GameObject target = ChildAt(root, left);
			if (tag != null)
			{
				target.tag = tag;
			}
			foreach (string part in right.Split(','))
			{
				string typeName = part.Trim();
				if (typeName.Length == 0)
				{
					continue;
				}
				Type type = ResolveComponentType(typeName);
				if (type == null)
				{
					Debug.LogError(file + ": no component type named '" + typeName + "'.");
					continue;
				}
				target.AddComponent(type);
			}
		}

		// "Group.ListField = a/b, a/c": sets that field of the object's scripts to the named objects (or their component of the element type).
		static void FillLists(Layout layout)
		{
			foreach (KeyValuePair<GameObject, string> entry in layout.lists)
			{
				int equals = entry.Value.IndexOf('=');
				string[] path = entry.Value.Substring(0, equals).Trim().Split('.');
				string[] names = entry.Value.Substring(equals + 1).Split(',');
				foreach (Component script in entry.Key.GetComponents<Component>())
				{
					object holder = script;
					FieldInfo field = null;
					for (int i = 0; i < path.Length && holder != null; i++)
					{
						field = FindField(holder.GetType(), path[i]);
						if (field != null && i < path.Length - 1)
						{
							holder = field.GetValue(holder);
						}
						else if (field == null)
						{
							holder = null;
						}
					}
					if (holder == null || field == null)
					{
						continue;
					}
					bool list = typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType;
					Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : list ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
					IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
					bool placed = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element);
					foreach (string name in names)
					{
						if (placed)
						{
							Transform t = entry.Key.transform.Find(name.Trim());
							if (t != null)
							{
								items.Add(element == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(element));
							}
						}
						else if (typeof(Object).IsAssignableFrom(element))
						{
							items.Add(Resources.Load(name.Trim()));
						}
						else
						{
							items.Add(NewEntry(entry.Key, element, name));
						}
					}
					if (field.FieldType.IsArray)
					{
						Array array = Array.CreateInstance(element, items.Count);
						items.CopyTo(array, 0);
						field.SetValue(holder, array);
					}
					else if (list)
					{
						field.SetValue(holder, items);
					}
					else if (items.Count > 0)
					{
						field.SetValue(holder, items[0]);
					}
				}
			}
		}

		// A [Serializable] list entry written as "member=value member=value".
		static object NewEntry(GameObject root, Type type, string members)
		{
			object entry = Activator.CreateInstance(type, true);
			foreach (string pair in members.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				FieldInfo f = FindField(type, pair.Substring(0, pair.IndexOf('=')));
				f.SetValue(entry, ParseValue(f.FieldType, pair.Substring(pair.IndexOf('=') + 1), root));
			}
			return entry;
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, InstanceMembers);
				if (f != null)
				{
					return f;
				}
			}
			return null;
		}

		static GameObject ChildAt(GameObject root, string path)
		{
			Transform t = root.transform;
			if (path.Trim().StartsWith("/"))
			{
				string top = path.Trim().Substring(1).Split('/')[0];
				t = GameObject.Find("/" + top).transform;
				path = path.Trim().Substring(1 + top.Length);
			}
			foreach (string part in path.Split('/'))
			{
				if (part.Trim().Length == 0)
				{
					continue;
				}
				Transform next = t.Find(part.Trim());
				if (next == null)
				{
					next = NewChild(t.gameObject, part.Trim()).transform;
				}
				t = next;
			}
			return t.gameObject;
		}

		static Type ResolveComponentType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = Array.FindAll(e.Types, t => t != null);
				}
				foreach (Type t in types)
				{
					if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					{
						if (found == null || t.FullName == name)
						{
							found = t;
						}
					}
				}
			}
			typeCache[name] = found;
			return found;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if (source == null)
			{
				Object asset = original.CopyAsset();
				CopyFields(original, asset, new Dictionary<Object, Object>());
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> previous = BeginSuspend();
			GameObject copy;
			try
			{
				copy = CopyObject(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = placed ? position : source.transform.position;
				copy.transform.localRotation = placed ? rotation : source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
			}
			finally
			{
				EndSuspend(previous);
			}
			return component != null ? map[component] : copy;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeFlag = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			copy.transform.CopyLocal(source.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)added).enabledFlag = b.enabledFlag;
				}
				Attach(copy, added);
				map[c] = added;
				Wake(added);
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CopyObject(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				bool gameType = t.Assembly != StubsAssembly;
				foreach (FieldInfo f in t.GetFields(InstanceMembers))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (gameType && !(IsSerialized(f) && IsSerializableType(f.FieldType))))
					{
						continue;
					}
					f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
				}
			}
		}

		// What the engine keeps of a game script's field when it copies it; other fields keep the new instance's own value.
		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			return !IsFrameworkType(t) && (t.Assembly == StubsAssembly && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false));
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CloneValue(item, map, depth));
				}
				return copy;
			}
			if (depth < MaxFillDepth && !IsFrameworkType(type) && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					bool gameType = t.Assembly != StubsAssembly;
					foreach (FieldInfo f in t.GetFields(InstanceMembers))
					{
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (gameType && !(IsSerialized(f) && IsSerializableType(f.FieldType))))
						{
							continue;
						}
						f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
					}
				}
				return copy;
			}
			return value;
		}

		// ---- reset ----

		internal static void ResetAll()
		{
			for (int round = 0; round < 3 && objects.Count > 0; round++)
			{
				foreach (GameObject go in Objects())
				{
					if (!go.destroyed && go.transform.parent == null)
					{
						DestroyObject(go);
					}
				}
			}
			objects.Clear();
			tracked.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			suspended = null;
			buildingAsset = false;
			Time.Reset();
			// Random is seeded with 0 at every reset, so runs repeat exactly, while Unity seeds
			// its generator differently on each start.
			Random.InitState(0);
			Input.Reset();
			Resources.cache.Clear();
			Application.levelName = "";
			// The platform is always reset to Android here, whatever machine runs the code, while
			// Unity reports the platform it is actually running on.
			Application.currentPlatform = RuntimePlatform.Android;
			Application.openedUrls.Clear();
			Application.quitRequested = false;
		}
	}
}
