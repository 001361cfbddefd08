// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders have world bounds; Raycast, OverlapSphere
// and trigger enter/exit work on them; a rigidbody moves where it is told and by its velocity, falls and rests on the
// ground, and is driven by its grounded wheels; no other dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		public Collider collider { get { return this; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>Distance along the ray to where it enters, or -1; as in the engine, a ray that starts inside misses.</summary>
		internal virtual float Cast(Ray ray, out Vector3 normal)
		{
			Bounds b = bounds;
			float tmin = 0f, tmax = float.MaxValue;
			normal = Vector3.zero;
			if (b.Contains(ray.origin)) return -1f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ray.direction[i]) < 1e-8f) { if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]) return -1f; continue; }
				float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = -Mathf.Sign(ray.direction[i]); }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return -1f;
			}
			return tmin;
		}
		internal virtual bool Overlaps(Vector3 centre, float radius) { return bounds.SqrDistance(centre) <= radius * radius; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The rotated box's eight corners are wrapped in an axis-aligned box, so casts and
		/// overlaps test that larger box, whereas Unity tests the oriented box itself.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * worldRadius * 2f); } }
		internal override float Cast(Ray ray, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center), o = ray.origin - c;
			float r = worldRadius, b = Vector3.Dot(o, ray.direction), q = o.sqrMagnitude - r * r, d = b * b - q;
			normal = Vector3.zero;
			if (d < 0f) return -1f;
			float t = -b - Mathf.Sqrt(d);
			if (t < 0f) t = -1f;
			if (t >= 0f) normal = (ray.GetPoint(t) - c).normalized;
			return t;
		}
		internal override bool Overlaps(Vector3 p, float r) { return (transform.TransformPoint(center) - p).magnitude <= r + worldRadius; }
	}

	/// <summary>
	/// None of these fields is read. Casts and overlaps use the base Collider's box at the
	/// transform's position, sized by its lossy scale, whereas Unity uses the capsule's shape.
	/// </summary>
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1; }
	/// <summary>
	/// The mesh is not used either, and the collider is the base box from the transform.
	/// </summary>
	public class MeshCollider : Collider { public bool convex; }

	public class TerrainCollider : Collider
	{
		public TerrainData terrainData;
		public override Bounds bounds
		{
			get { Vector3 s = terrainData != null ? terrainData.size : Vector3.zero; return new Bounds(transform.position + s * 0.5f, s); }
		}
		float GroundAt(Vector3 p) { return transform.position.y + terrainData.GetInterpolatedHeight((p.x - transform.position.x) / terrainData.size.x, (p.z - transform.position.z) / terrainData.size.z); }
		internal override float Cast(Ray ray, out Vector3 normal)
		{
			normal = Vector3.up;
			if (terrainData == null) return -1f;
			Bounds b = bounds;
			b.Encapsulate(b.max + Vector3.up);
			float step = Mathf.Max(terrainData.size.x / Mathf.Max(terrainData.heightmapResolution, 2), 0.25f);
			for (float t = 0f; t < 10000f; t += step)
			{
				Vector3 p = ray.GetPoint(t);
				if (!b.Contains(p)) { if (t > 0f && (p - b.center).sqrMagnitude > (ray.origin - b.center).sqrMagnitude) break; continue; }
				if (p.y <= GroundAt(p))
				{
					float lo = Mathf.Max(0f, t - step), hi = t;
					for (int i = 0; i < 16; i++) { float m = (lo + hi) * 0.5f; if (ray.GetPoint(m).y <= GroundAt(ray.GetPoint(m))) hi = m; else lo = m; }
					p = ray.GetPoint(hi);
					normal = new Vector3(GroundAt(p - Vector3.right * step) - GroundAt(p + Vector3.right * step), 2f * step,
						GroundAt(p - Vector3.forward * step) - GroundAt(p + Vector3.forward * step)).normalized;
					return hi;
				}
			}
			return -1f;
		}
		internal override bool Overlaps(Vector3 p, float r) { return terrainData != null && bounds.SqrDistance(p) <= r * r && p.y - r <= GroundAt(p); }
	}

	public struct JointSpring { public float spring, damper, targetPosition; }
	public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }
	public struct WheelHit { public Vector3 point, normal, forwardDir, sidewaysDir; public float force, forwardSlip, sidewaysSlip; public Collider collider; }

	/// <summary>Grounded when a collider lies within its radius below it; turns at the rate its rigidbody moves; its torques and
	/// steer angle drive the body in Physics.Step.</summary>
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.1f, mass = 1f, motorTorque, brakeTorque, steerAngle;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		public float rpm
		{
			get
			{
				Rigidbody r = attachedRigidbody;
				return r == null ? 0f : Vector3.Dot(r.velocity, transform.forward) / (2f * Mathf.PI * radius) * 60f;
			}
		}
		public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			RaycastHit rh;
			Vector3 p = transform.TransformPoint(center);
			if (!Physics.RaycastAll(new Ray(p, -transform.up), radius + suspensionDistance, -1).Where(h => h.collider.attachedRigidbody != attachedRigidbody).Any()) return false;
			Physics.Raycast(p, -transform.up, out rh, radius + suspensionDistance);
			hit.point = rh.point;
			hit.normal = rh.normal;
			hit.collider = rh.collider;
			hit.forwardDir = transform.forward;
			hit.sidewaysDir = transform.right;
			return true;
		}
		internal override float Cast(Ray ray, out Vector3 normal) { normal = Vector3.zero; return -1f; }
	}

	/// <summary>
	/// Acceleration and Impulse share the value 1 here, so AddForce, which checks Impulse first,
	/// treats Acceleration as an impulse. In Unity, Acceleration is 5 and is a mass-free change
	/// applied over the fixed step.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	/// <summary>The body goes where it is moved and, unless kinematic, by its velocity, gravity and wheels each fixed step.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// drag, angularDrag and maxAngularVelocity are never read, and angularVelocity does not
		/// turn the body, whereas Unity damps and spins bodies with them.
		/// </summary>
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
		public Vector3 centerOfMass, inertiaTensor = Vector3.one;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode.VelocityChange ? f : mode == ForceMode.Impulse ? f / mass : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : f / mass * Time.fixedDeltaTime;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
		/// <summary>
		/// The point is ignored and only the force is applied, whereas Unity also adds the torque
		/// it produces about the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForce(f); }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode) { AddForce(f, mode); }
		public void AddExplosionForce(float force, Vector3 p, float radius) { AddExplosionForce(force, p, radius, 0f); }
		public void AddExplosionForce(float force, Vector3 p, float radius, float upwardsModifier, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = position - p;
			if (d.magnitude <= radius) AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * force * (1f - d.magnitude / radius), mode);
		}
		/// <summary>
		/// The torque methods do nothing here, whereas Unity changes the angular velocity.
		/// </summary>
		public void AddTorque(Vector3 t) { }
		public void AddTorque(Vector3 t, ForceMode mode) { }
		public void AddRelativeTorque(Vector3 t) { }
		public void AddRelativeTorque(Vector3 t, ForceMode mode) { }
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() { }
		/// <summary>
		/// The point is ignored and the linear velocity is returned, whereas Unity adds the part
		/// due to angular velocity.
		/// </summary>
		public Vector3 GetPointVelocity(Vector3 p) { return velocity; }
		public Vector3 GetRelativePointVelocity(Vector3 p) { return velocity; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, IgnoreRaycastLayer = 4, AllLayers = -1;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static IEnumerable<Collider> All(int layerMask)
		{
			return Engine.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in All(layerMask))
			{
				if (c.isTrigger) continue;
				Vector3 n;
				float d = c.Cast(ray, out n);
				if (d >= 0f && d <= distance) hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			// Hits are sorted nearest first here, whereas Unity gives RaycastAll results in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return All(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();
		}

		/// <summary>After each FixedUpdate: bodies move by their velocity; triggers and contacts are reported.</summary>
		internal static void Step()
		{
			var bodies = Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
			var all = All(AllLayers).ToList();
			foreach (Rigidbody r in bodies)
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * Time.fixedDeltaTime;
				Drive(r, all.OfType<WheelCollider>().Where(w => w.attachedRigidbody == r && w.isGrounded).ToList());
				if (r.velocity != Vector3.zero) r.position += r.velocity * Time.fixedDeltaTime;
				if (r.useGravity) Rest(r, all.Where(c => c.attachedRigidbody == r && !c.isTrigger && !(c is WheelCollider)).ToList());
			}
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Rigidbody r in bodies)
				foreach (Collider mine in all.Where(c => c.attachedRigidbody == r && !(c is WheelCollider)))
					foreach (Collider other in all)
					{
						if (other.attachedRigidbody == r || other is WheelCollider || !(mine.isTrigger || other.isTrigger) && other.attachedRigidbody != null && bodies.IndexOf(other.attachedRigidbody) < bodies.IndexOf(r)) continue;
						if (!mine.bounds.Intersects(other.bounds) || other is TerrainCollider && !other.Overlaps(mine.bounds.center, mine.bounds.extents.y)) continue;
						var pair = new KeyValuePair<Collider, Collider>(mine, other);
						if (mine.isTrigger || other.isTrigger)
						{
							now.Add(pair);
							if (!touching.Contains(pair)) Tell(mine, other, "OnTriggerEnter");
						}
						else
						{
							// Solid overlaps give only OnCollisionStay, on each step they overlap,
							// with contacts left unset. Unity also sends OnCollisionEnter and
							// OnCollisionExit and resolves the contact, which nothing here does
							// beyond Rest setting a body onto what lies below it.
							mine.gameObject.SendMessage("OnCollisionStay", new Collision { collider = other, relativeVelocity = r.velocity }, SendMessageOptions.DontRequireReceiver);
							other.gameObject.SendMessage("OnCollisionStay", new Collision { collider = mine, relativeVelocity = -r.velocity }, SendMessageOptions.DontRequireReceiver);
						}
					}
			foreach (var gone in touching.Where(p => !now.Contains(p)).ToArray())
				if (gone.Key && gone.Value) Tell(gone.Key, gone.Value, "OnTriggerExit");
			touching = now;
		}
		/// <summary>Grounded wheels: motor torque speeds the body along the wheel's forward, brake torque slows it, and the steer
		/// angle turns the body, and its velocity with it, at the rate a wheel that far from the centre turns it.</summary>
		static void Drive(Rigidbody r, List<WheelCollider> wheels)
		{
			if (wheels.Count == 0) return;
			float turn = 0f;
			foreach (WheelCollider w in wheels)
			{
				float speed = Vector3.Dot(r.velocity, w.transform.forward), arm = r.transform.InverseTransformPoint(w.transform.position).z;
				float slower = Mathf.MoveTowards(speed, 0f, w.brakeTorque / w.radius / r.mass * Time.fixedDeltaTime);
				r.velocity += w.transform.forward * (slower - speed + w.motorTorque / w.radius / r.mass * Time.fixedDeltaTime);
				if (Mathf.Abs(arm) > 0.01f) turn += speed * Mathf.Sin(w.steerAngle * Mathf.Deg2Rad) / arm * Mathf.Rad2Deg / wheels.Count;
			}
			Quaternion yaw = Quaternion.AngleAxis(turn * Time.fixedDeltaTime, r.transform.up);
			r.rotation = yaw * r.rotation;
			r.velocity = yaw * r.velocity;
		}
		/// <summary>A body whose colliders reach the collider beneath it stops falling and stands on it, its up along the
		/// ground's normal and its heading kept.</summary>
		static void Rest(Rigidbody r, List<Collider> mine)
		{
			if (mine.Count == 0) return;
			Bounds b = Around(mine);
			var ray = new Ray(new Vector3(b.center.x, b.max.y, b.center.z), Vector3.down);
			RaycastHit ground = RaycastAll(ray, b.size.y, AllLayers).FirstOrDefault(h => h.collider.attachedRigidbody != r);
			if (ground.collider == null || ground.distance == 0f) return;
			if (ground.normal != Vector3.zero)
			{
				Vector3 forward = r.transform.forward;
				r.rotation = Quaternion.LookRotation(forward - ground.normal * Vector3.Dot(forward, ground.normal), ground.normal);
				b = Around(mine);
			}
			r.position += Vector3.up * (ground.point.y - b.min.y - 0.001f);
			if (r.velocity.y < 0f) r.velocity = new Vector3(r.velocity.x, 0f, r.velocity.z);
		}
		static Bounds Around(List<Collider> colliders)
		{
			Bounds b = colliders[0].bounds;
			foreach (Collider c in colliders) b.Encapsulate(c.bounds);
			return b;
		}
		static void Tell(Collider a, Collider b, string message)
		{
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = a.attachedRigidbody;
			if (r != null && r.gameObject != a.gameObject) r.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class SplatPrototype { public Texture2D texture, normalMap; public Vector2 tileSize = new Vector2(15, 15), tileOffset; }
	public class DetailPrototype { public GameObject prototype; public Texture2D prototypeTexture; }
	public class TreePrototype { public GameObject prefab; }

	/// <summary>Heights (0..1 of size.y) and alphamaps held as set.</summary>
	public class TerrainData : Object
	{
		float[,] heights = new float[1, 1];
		float[,,] alphamaps = new float[1, 1, 1];
		public Vector3 size = new Vector3(1000, 600, 1000);
		public int alphamapResolution = 512, detailResolution, baseMapResolution = 1024;
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
		public DetailPrototype[] detailPrototypes = new DetailPrototype[0];
		public TreePrototype[] treePrototypes = new TreePrototype[0];
		public int heightmapResolution { get { return heights.GetLength(0); } set { heights = new float[value, value]; } }
		public int heightmapWidth { get { return heights.GetLength(1); } }
		public int heightmapHeight { get { return heights.GetLength(0); } }
		public int alphamapLayers { get { return alphamaps.GetLength(2); } }
		public void SetHeights(int xBase, int yBase, float[,] h)
		{
			for (int y = 0; y < h.GetLength(0) && y + yBase < heights.GetLength(0); y++)
				for (int x = 0; x < h.GetLength(1) && x + xBase < heights.GetLength(1); x++)
					heights[y + yBase, x + xBase] = h[y, x];
		}
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var h = new float[height, width];
			for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) h[y, x] = heights[y + yBase, x + xBase];
			return h;
		}
		public float GetHeight(int x, int y) { return heights[Mathf.Clamp(y, 0, heightmapHeight - 1), Mathf.Clamp(x, 0, heightmapWidth - 1)] * size.y; }
		/// <summary>x and y in 0..1 across the terrain.</summary>
		public float GetInterpolatedHeight(float x, float y)
		{
			float fx = Mathf.Clamp01(x) * (heightmapWidth - 1), fy = Mathf.Clamp01(y) * (heightmapHeight - 1);
			int ix = Mathf.Min((int)fx, heightmapWidth - 2 < 0 ? 0 : heightmapWidth - 2), iy = Mathf.Min((int)fy, heightmapHeight - 2 < 0 ? 0 : heightmapHeight - 2);
			float tx = fx - ix, ty = fy - iy;
			float a = Mathf.Lerp(GetHeight(ix, iy), GetHeight(ix + 1, iy), tx), b = Mathf.Lerp(GetHeight(ix, iy + 1), GetHeight(ix + 1, iy + 1), tx);
			return Mathf.Lerp(a, b, ty);
		}
		/// <summary>
		/// x and y are ignored here. The whole map is replaced by a copy of maps, and GetAlphamaps
		/// returns a copy of the whole map whatever region is asked for, whereas Unity writes and
		/// reads only the region at that offset.
		/// </summary>
		public void SetAlphamaps(int x, int y, float[,,] maps) { alphamaps = (float[,,])maps.Clone(); }
		public float[,,] GetAlphamaps(int x, int y, int width, int height) { return (float[,,])alphamaps.Clone(); }
		public void SetDetailResolution(int resolution, int resolutionPerPatch) { detailResolution = resolution; }
		public void RefreshPrototypes() { }
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public float heightmapPixelError = 5f, basemapDistance = 1000f, treeDistance = 5000f, detailObjectDistance = 80f;
		public bool castShadows = true;
		public Material materialTemplate;
		public Terrain left, right, top, bottom;
		public static Terrain activeTerrain { get { return (Terrain)Object.FindObjectOfType(typeof(Terrain)); } }
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
		public void Flush() { }
		public float SampleHeight(Vector3 p)
		{
			Vector3 o = transform.position;
			return terrainData.GetInterpolatedHeight((p.x - o.x) / terrainData.size.x, (p.z - o.z) / terrainData.size.z);
		}
	}
}
