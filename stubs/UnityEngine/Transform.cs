// Stand-in for UnityEngine.Transform: a real parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (!was && gameObject.activeInHierarchy) gameObject.Awaken();
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// The loop runs over a copy of the children taken when enumeration starts, so children
		/// reparented or removed during a foreach are still visited; Unity's enumerator reads the
		/// live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
		public void RotateAroundLocal(Vector3 axis, float radians) { localRotation = localRotation * Quaternion.AngleAxis(radians * Mathf.Rad2Deg, axis); }

		public new T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public new T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		public new T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		void Collect<T>(List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return;
			found.AddRange(gameObject.GetComponents<T>());
			foreach (Transform c in children) c.Collect(found, includeInactive);
		}
	}
}
