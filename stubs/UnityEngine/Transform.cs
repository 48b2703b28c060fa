// Stand-in for the Unity engine (not Unity's code): Transform, a position and rotation in a parent/child tree.
// World position = parent's world position + parent's world rotation * localPosition (scale is not applied
// down the chain); world rotation = parent's world rotation * local rotation.
// Setting parent keeps localPosition and the local rotation as they are (Unity would keep the world pose).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentLink;

		public Transform parent
		{
			get { return parentLink; }
			set
			{
				if ((object)parentLink == (object)value)
					return;
				if ((object)parentLink != null)
					parentLink.children.Remove(this);
				parentLink = value;
				if ((object)value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return (object)parentLink == null ? localPosition : parentLink.position + parentLink.rotation * localPosition; }
			set { localPosition = (object)parentLink == null ? value : Quaternion.Inverse(parentLink.rotation) * (value - parentLink.position); }
		}

		public Quaternion rotation
		{
			get { return (object)parentLink == null ? localRotation : parentLink.rotation * localRotation; }
			set { localRotation = ((object)parentLink == null ? value : Quaternion.Inverse(parentLink.rotation) * value).Normalized(); }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

		public int childCount { get { return children.Count; } }

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		// Turns forward towards the point, with up as close to worldUp as it can be; no change when the point is here.
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// Euler angles in degrees, about the object's own axes.
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = (localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z)).Normalized();
		}

		// Turns position and rotation by angle degrees about the world axis through point.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Child by its GameObject's name; "a/b" walks down the path. Null when not found.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) {
						next = c;
						break;
					}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}
	}
}
