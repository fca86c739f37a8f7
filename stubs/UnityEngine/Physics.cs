// Stand-in for Unity's physics, not a physics engine: a CharacterController is a point at its feet
// that lands on the tops of solid BoxColliders and enters trigger boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>
	/// Centred on its object's position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size;
		public bool isTrigger;

		internal float top => transform.position.y + size.y / 2;

		internal bool Over(Vector3 point) => System.Math.Abs(point.x - transform.position.x) <= size.x / 2 && System.Math.Abs(point.z - transform.position.z) <= size.z / 2;

		internal bool Holds(Vector3 point) => Over(point) && point.y <= top && point.y >= top - size.y;
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;
		readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();

		/// <summary>
		/// A downward move that crosses the top of a solid box stops on it and grounds the
		/// controller; any other move leaves it ungrounded.
		/// </summary>
		public void Move(Vector3 motion)
		{
			var from = transform.position;
			var to = from + motion;
			var boxes = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider>()).ToList();
			isGrounded = false;
			foreach (var box in boxes.Where(b => !b.isTrigger && motion.y < 0 && b.Over(to) && from.y >= b.top - 0.001f && to.y <= b.top))
			{
				to.y = box.top;
				isGrounded = true;
			}
			transform.position = to;
			foreach (var box in boxes.Where(b => b.isTrigger))
			{
				if (!box.Holds(to))
					inside.Remove(box);
				else if (inside.Add(box))
					foreach (var behaviour in box.gameObject.GetComponents<MonoBehaviour>())
						behaviour.Call("OnTriggerEnter", this);
			}
		}
	}
}
