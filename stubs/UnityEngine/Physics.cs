// Stand-in for the Unity engine (not the engine): colliders, each a sphere around its object's
// position, their trigger messages, and a flat terrain.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float radiusOfSphere { get { return 0f; } }
		internal bool Overlaps(Vector3 center, float radius)
		{
			return Vector3.Distance(transform.position, center) <= radius + radiusOfSphere;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float radiusOfSphere { get { return radius; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// A box counts as a sphere of half its longest side, so the default 1 by 1 by 1 box has
		/// radius 0.5.
		/// </summary>
		internal override float radiusOfSphere { get { return System.Math.Max(size.x, System.Math.Max(size.y, size.z)) / 2; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		internal override float radiusOfSphere { get { return radius; } }
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public static class Physics
	{
		internal static readonly HashSet<long> touching = new HashSet<long>();

		static List<Collider> Enabled()
		{
			return Engine.Active<Collider>().Where(c => c.enabled).ToList();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Enabled().Where(c => c.Overlaps(position, radius)).ToArray();
		}

		/// <summary>
		/// Two enabled colliders of different objects, at least one a trigger, that begin to overlap
		/// send OnTriggerEnter(other) to both objects.
		/// </summary>
		internal static void SendTriggers()
		{
			List<Collider> colliders = Enabled();
			var entered = new List<Collider[]>();
			var now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Unlike Unity, no Rigidbody is needed on either collider, and this method
					// sends only OnTriggerEnter, while Unity also sends OnTriggerStay and
					// OnTriggerExit.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b.transform.position, b.radiusOfSphere))
						continue;
					long pair = System.Math.Min(a.id, b.id) * (long)int.MaxValue + System.Math.Max(a.id, b.id);
					now.Add(pair);
					if (!touching.Contains(pair))
						entered.Add(new[] { a, b });
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach (Collider[] pair in entered)
			{
				if (pair[0].gameObject.activeInHierarchy)
					Engine.SendAll(pair[0].gameObject, "OnTriggerEnter", pair[1]);
				if (pair[1].gameObject.activeInHierarchy)
					Engine.SendAll(pair[1].gameObject, "OnTriggerEnter", pair[0]);
			}
		}
	}

	/// <summary>Flat: its ground is at its own height.</summary>
	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain
		{
			get { return Engine.Active<Terrain>().FirstOrDefault(t => t.enabled); }
		}
		public float SampleHeight(Vector3 worldPosition) { return transform.position.y; }
	}
}
