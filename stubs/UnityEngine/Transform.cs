// Stand-in for Unity's UnityEngine.Transform: parent and children, position/rotation/scale through the parents, Find by name or path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		/// <summary>
		/// localRotation is internal in this stub, as are lossyScale and root below, and
		/// TransformPoint and InverseTransformPoint are private; in Unity all of them are public.
		/// </summary>
		internal Quaternion localRotation { get => lr; set => lr = Normal(value); }
		public Vector3 localScale { get => ls; set => ls = value; }

		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? Normal(value) : Quaternion.Inverse(parentT.rotation) * Normal(value);
		}

		internal Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		internal Transform root => parentT == null ? this : parentT.root;

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// Unity normalizes what is set; a zero quaternion counts as no rotation.
		static Quaternion Normal(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n < 1e-6f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public Transform parent { get => parentT; set => SetParent(value); }

		// Keeps the world position, rotation and scale; activation follows the new parent.
		public void SetParent(Transform parent)
		{
			for (Transform t = parent; (object)t != null; t = t.parentT)
				if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy && gameObject.inScene;
			Detach();
			if ((object)parent != null) Attach(parent);
			position = wp;
			rotation = wr;
			Vector3 ps = parentT == null ? new Vector3(1f, 1f, 1f) : parentT.lossyScale;
			ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			bool now = gameObject.activeInHierarchy && gameObject.inScene;
			if (was != now) GameObject.Activate(gameObject, now);
		}

		internal void Attach(Transform parent)
		{
			parentT = parent;
			parent.children.Add(this);
		}

		internal void Detach()
		{
			parentT?.children.Remove(this);
			parentT = null;
		}

		// Hands place, parent and children over to a replacing transform (AddComponent<RectTransform>).
		internal void MoveTo(Transform t)
		{
			t.lp = lp;
			t.lr = lr;
			t.ls = ls;
			t.parentT = parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			foreach (Transform child in children) child.parentT = t;
			t.children.AddRange(children);
			children.Clear();
			parentT = null;
			destroyed = true;
		}

		public void Translate(float x, float y, float z) => position += TransformDirection(x, y, z);
		public void Rotate(float xAngle, float yAngle, float zAngle) => lr = Normal(lr * Quaternion.Euler(xAngle, yAngle, zAngle));
		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);

		// A direct child by name, or a path of names ("a/b"); inactive children too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;

		// Live, as Unity's: children moved away while iterating are skipped over.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
