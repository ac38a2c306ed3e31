// Stand-in for Unity 4's Transform: a node of the object tree with real parent/child math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		private Vector3 localPos = Vector3.zero;
		private Quaternion localRot = Quaternion.identity;
		private Vector3 localScl = Vector3.one;
		private Transform parentNode;
		internal List<Transform> children = new List<Transform>();

		internal void SetLocal(Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
			localScl = from.localScl;
		}

		internal void Attach(Transform newParent)
		{
			if (parentNode != null) parentNode.children.Remove(this);
			else Host.roots.Remove(gameObject);
			parentNode = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (gameObject.inScene) Host.roots.Add(gameObject);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		internal Vector3 lossyScale
		{
			// Multiplies the scales down the chain axis by axis and ignores every parent's
			// rotation, so a rotated parent with uneven scale gives a different value here than
			// Unity's lossyScale, which takes rotation into account.
			get { return parentNode == null ? localScl : Vector3.Scale(parentNode.lossyScale, localScl); }
		}

		public Vector3 position
		{
			get { return parentNode == null ? localPos : parentNode.TransformPoint(localPos); }
			set { localPos = parentNode == null ? value : parentNode.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentNode == null ? localRot : parentNode.rotation * localRot; }
			set { localRot = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		/// <summary>
		/// Keeps the world position, rotation and scale, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return parentNode; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
		}

		public int childCount { get { return children.Count; } }

		public int GetChildCount() { return children.Count; }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Finds a child, active or not, by name or by a path of names.
		/// </summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}

		/// <summary>
		/// Unity 4's obsolete form: turns about the axis through the object's own position, the angle
		/// in radians.
		/// </summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}
	}
}
