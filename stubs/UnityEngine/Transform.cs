// Stand-in for Unity (UnityEngine): Transform, position, rotation and scale in a hierarchy
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3? eulerHint;

		internal Transform () { }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }

		public Quaternion localRotation {
			get { return localRotationValue; }
			set { localRotationValue = value; eulerHint = null; }
		}

		public Vector3 localEulerAngles {
			get { return eulerHint ?? localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); eulerHint = value; }
		}

		public Vector3 position {
			get { return (object)parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
			set { localPositionValue = (object)parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
			set { localRotation = (object)parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies local scales straight down the parent chain and ignores rotation; Unity
		/// derives lossyScale from the world matrix, so the two can differ under rotated,
		/// non-uniformly scaled parents.
		/// </summary>
		public Vector3 lossyScale {
			get { return (object)parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); }
		}

		public Transform parent {
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return (object)parentRef == null ? this : parentRef.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent (Transform p) { SetParent(p, true); }

		/// <summary>
		/// Sends no OnTransformParentChanged or OnTransformChildrenChanged messages, which Unity
		/// sends after a reparent; only the active-state sync at the end runs.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays) {
			if ((object)p == parentRef) return;
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			if ((object)parentRef != null) parentRef.children.Remove(this);
			parentRef = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays) {
				rotation = worldRotation;
				position = worldPosition;
				if ((object)p != null) {
					Vector3 s = p.lossyScale;
					localScale = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
				} else {
					localScale = worldScale;
				}
			}
			Host.SyncTree(go);
		}

		static float Div (float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScale, p);
			return (object)parentRef == null ? local : parentRef.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 local = (object)parentRef == null ? p : parentRef.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
			Vector3 s = localScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate (Vector3 eulers) { localRotation = localRotationValue * Quaternion.Euler(eulers); }
		public void Rotate (float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Transform Find (string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.go.objName == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}


		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
	}
}
