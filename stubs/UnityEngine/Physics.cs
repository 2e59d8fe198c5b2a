// Stand-in for UnityEngine's physics types (engine not rebuilt): colliders and rigidbodies hold state, nothing is simulated, raycasts meet the colliders' world bounds; Collision/ContactPoint can be made as the engine would deliver them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public enum PhysicMaterialCombine
	{
		Average = 0,
		Multiply = 1,
		Minimum = 2,
		Maximum = 3
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;
		public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average;
		public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Average;

		public PhysicMaterial()
		{
		}

		public PhysicMaterial(string name)
		{
			this.name = name;
		}

		internal PhysicMaterial Copy(string newName)
		{
			PhysicMaterial m = new PhysicMaterial(newName);
			m.dynamicFriction = dynamicFriction;
			m.staticFriction = staticFriction;
			m.bounciness = bounciness;
			m.frictionCombine = frictionCombine;
			m.bounceCombine = bounceCombine;
			return m;
		}
	}

	public class Collider : Component
	{
		// The material copies that each collider made for itself (kept outside the fields, so a copy of the collider does not own them).
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<PhysicMaterial, Collider> owners = new System.Runtime.CompilerServices.ConditionalWeakTable<PhysicMaterial, Collider>();

		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}

		public bool isTrigger { get; set; }

		public PhysicMaterial sharedMaterial { get; set; }

		// As in Unity, reading material makes the collider's own copy of the shared material, or of
		// the default material when none is set.
		public PhysicMaterial material
		{
			get
			{
				Collider owner;
				if (sharedMaterial == null)
				{
					material = new PhysicMaterial("Default (Instance)");
				}
				else if (!(owners.TryGetValue(sharedMaterial, out owner) && owner == this))
				{
					sharedMaterial = sharedMaterial.Copy(sharedMaterial.name + " (Instance)");
					owners.AddOrUpdate(sharedMaterial, this);
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				if (value != null)
				{
					owners.AddOrUpdate(value, this);
				}
			}
		}

		public Rigidbody attachedRigidbody
		{
			get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody>(); }
		}

		// World bounds from the collider's shape, its transform's position and scale (rotation ignored).
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (t == null)
				{
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				Vector3 scale = Abs(t.lossyScale);
				return new Bounds(t.TransformPoint(LocalCenter), Vector3.Scale(LocalSize, scale));
			}
		}

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalSize
		{
			get { return Vector3.zero; }
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		/// <summary>
		/// This always misses in this stub, whatever the ray, while Unity tests the ray against
		/// this one collider and fills hitInfo on a hit.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return size; }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return Vector3.one * (radius * 2f); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get
			{
				Vector3 s = Vector3.one * (radius * 2f);
				s[direction] = Math.Max(height, radius * 2f);
				return s;
			}
		}
	}

	// No mesh data here: the bounds are a unit cube around the transform.
	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
		public Mesh sharedMesh { get; set; }

		internal override Vector3 LocalSize
		{
			get { return sharedMesh != null ? sharedMesh.bounds.size : Vector3.one; }
		}

		internal override Vector3 LocalCenter
		{
			get { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyConstraints constraints { get; set; }
		bool sleeping;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value)
					constraints |= RigidbodyConstraints.FreezeRotation;
				else
					constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// No simulation: the velocity change that the force gives over one physics step is applied at once.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			sleeping = false;
			velocity += VelocityChange(force, mode);
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
			{
				return;
			}
			sleeping = false;
			// For Force and Impulse the torque is divided by mass, as a force would be, where
			// Unity uses the body's inertia tensor, so the angular velocity gained differs from
			// Unity's.
			angularVelocity += VelocityChange(torque, mode);
		}

		Vector3 VelocityChange(Vector3 f, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return f / m * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / m;
				default: return f;
			}
		}

		/// <summary>
		/// The body moves at once here; in Unity, MovePosition on a rigidbody takes effect during
		/// the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		public bool IsSleeping()
		{
			return sleeping;
		}
	}

	public struct ContactPoint
	{
		Vector3 m_Point;
		Vector3 m_Normal;
		Collider m_ThisCollider;
		Collider m_OtherCollider;
		float m_Separation;

		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation = 0f)
		{
			m_Point = point;
			m_Normal = normal;
			m_ThisCollider = thisCollider;
			m_OtherCollider = otherCollider;
			m_Separation = separation;
		}

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_ThisCollider; } }
		public Collider otherCollider { get { return m_OtherCollider; } }
		public float separation { get { return m_Separation; } }
	}

	// What OnCollisionEnter/Stay/Exit receives: the other collider and the contacts, as seen from the receiver.
	public class Collision
	{
		Collider m_Collider;
		ContactPoint[] m_Contacts;
		Vector3 m_RelativeVelocity;
		Vector3 m_Impulse;

		public Collision(Collider collider, ContactPoint[] contacts, Vector3 relativeVelocity, Vector3 impulse)
		{
			m_Collider = collider;
			m_Contacts = contacts ?? new ContactPoint[0];
			m_RelativeVelocity = relativeVelocity;
			m_Impulse = impulse;
		}

		public Collision(Collider collider, ContactPoint[] contacts, Vector3 relativeVelocity)
			: this(collider, contacts, relativeVelocity, Vector3.zero)
		{
		}

		// One contact at point with normal, between thisCollider (the receiver's) and collider.
		public Collision(Collider collider, Collider thisCollider, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
			: this(collider, new ContactPoint[] { new ContactPoint(point, normal, thisCollider, collider) }, relativeVelocity, Vector3.zero)
		{
		}

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public int contactCount { get { return m_Contacts.Length; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public Vector3 impulse { get { return m_Impulse; } }

		// Unity 4's name for the total impulse of the contact.
		public Vector3 impactForceSum { get { return m_Impulse; } }

		public ContactPoint GetContact(int index)
		{
			return m_Contacts[index];
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < builtIn.Length ? builtIn[layer] : "";
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			return Array.IndexOf(builtIn, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}

	// No physics world: a raycast meets the enabled colliders' world bounds (boxes, no shapes) and
	// answers the nearest; a collider whose bounds hold the ray's origin is not hit, as in Unity.
	// Sphere casts and overlaps find nothing. Layer collision flags are kept.
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;

		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			return RaycastAll(origin, direction).Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray, maxDistance, layerMask).Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Every hit within maxDistance, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.Objects())
			{
				if (go.isAsset || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float distance;
					Vector3 normal;
					if (c.enabled && Enter(c.bounds, ray, out distance, out normal) && distance <= maxDistance)
					{
						RaycastHit hit = new RaycastHit();
						hit.point = ray.GetPoint(distance);
						hit.distance = distance;
						hit.normal = normal;
						hit.collider = c;
						hits.Add(hit);
					}
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		// Where the ray enters the box (slab test), and the normal of the face it enters by.
		static bool Enter(Bounds b, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float far = float.PositiveInfinity;
			bool inside = true;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis], min = b.min[axis], max = b.max[axis];
				inside &= o >= min && o <= max;
				if (d == 0f)
				{
					if (o < min || o > max)
					{
						return false;
					}
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (Math.Max(t1, t2) < far)
				{
					far = Math.Max(t1, t2);
				}
				if (Math.Min(t1, t2) > distance)
				{
					distance = Math.Min(t1, t2);
					normal = Vector3.zero;
					normal[axis] = d > 0f ? -1f : 1f;
				}
			}
			return !inside && distance <= far;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		/// <summary>
		/// Linecasts never hit in this stub, unlike Unity, which tests the segment from start to
		/// end against colliders as a raycast does.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return new Collider[0];
		}

		static int PairKey(int a, int b)
		{
			return Math.Min(a, b) * 32 + Math.Max(a, b);
		}

		/// <summary>
		/// Unity rejects layer numbers outside 0 to 31 with an error; this stub stores any pair.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				ignoredLayerPairs.Add(PairKey(layer1, layer2));
			else
				ignoredLayerPairs.Remove(PairKey(layer1, layer2));
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayerPairs.Contains(PairKey(layer1, layer2));
		}

		/// <summary>
		/// The arguments are ignored here, while Unity stops the two colliders from colliding until
		/// the call is undone.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
		}
	}
}
