// Stand-in for Unity's colliders, physics queries, cameras and renderers, headless engine: see README.
// Nothing is drawn; colliders overlap and are picked on the screen plane (x and y).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>A plain collider is a unit box around its transform, scaled with it.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(s, center), Abs(Vector3.Scale(s, size)));
			}
		}
	}

	public static class Physics
	{
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Runtime.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && !c.destroyed && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		/// <summary>The enabled collider under the ray's origin on the screen plane, nearest the camera (lowest z).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		/// <summary>
		/// The ray's direction and the distance are ignored, and the boxes of trigger colliders
		/// count too. Unlike Unity, which casts along the ray up to the distance, this only counts
		/// the colliders whose box holds the origin on x and y.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Collider best = null;
			foreach (Collider c in LiveColliders())
			{
				Bounds b = c.bounds;
				if (b.Contains(ray.origin) && (best == null || b.center.z < best.bounds.center.z)) best = c;
			}
			if (best == null) return false;
			hitInfo.collider = best;
			hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, best.bounds.center.z);
			return true;
		}

		internal static void Clear() { touching.Clear(); }

		/// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for pairs of overlapping enabled colliders.</summary>
		internal static void Step()
		{
			// Unlike Unity, pairs here need neither a Rigidbody nor isTrigger. Unity sends trigger
			// messages only when one collider is a trigger and one has a Rigidbody, and sends
			// collision messages for non-trigger pairs.
			List<Collider> cols = LiveColliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now)
			{
				string message = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(p.Key, p.Value, message);
			}
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && p.Key && p.Value && p.Key.enabled && p.Value.enabled
					&& p.Key.gameObject.activeInHierarchy && p.Value.gameObject.activeInHierarchy)
					Send(p.Key, p.Value, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && b && a.gameObject.activeInHierarchy) Runtime.Call(c, message, b, true);
			foreach (Component c in b.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && a && b.gameObject.activeInHierarchy) Runtime.Call(c, message, a, true);
		}
	}

	/// <summary>An orthographic camera: screen pixels map to the world around its position.</summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity's default camera is perspective, and its orthographicSize defaults to 5. Here a
		/// camera starts orthographic, sized from the screen height at creation.
		/// </summary>
		public bool orthographic { get; set; } = true;
		/// <summary>Half the height of the view in world units; by default one unit per pixel.</summary>
		public float orthographicSize { get; set; } = Screen.height / 2f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.objects)
					if (go.activeInHierarchy && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			// The orthographic flag and the rotation are never read, unlike Unity, which projects
			// through the camera's full transform and, for a perspective camera, its field of
			// view.
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
			return new Ray(w, Vector3.forward);
		}
	}

	/// <summary>Draws nothing; keeps whether it is enabled.</summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
}
