// Stand-in for Unity's UnityEngine.Object: name, "fake null" once destroyed, Destroy and Instantiate (copying as Unity's serializer does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName = "";
		internal bool destroyed;
		internal bool dying; // Destroy called: no more Start or updates, as in Unity

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.objectName : objectName; }
			set { if (this is Component c && c.go != null) c.go.objectName = value; else objectName = value; }
		}

		static bool Alive(Object o) => (object)o != null && !o.destroyed;

		public static implicit operator bool(Object o) => Alive(o);

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return !Alive(b);
			if ((object)b == null) return !Alive(a);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Uses reference equality here; Unity's Equals compares as == does, so there a destroyed
		/// object equals null.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// Takes effect at the end of the frame in which t seconds of game time have passed.
		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj == null) return;
			Host.destroys.Add((obj, Time.time + t));
			if (t <= 0f) obj.dying = true;
		}

		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj, true);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, false, Vector3.zero, Quaternion.identity);

		static Object Copy(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A plain object is copied shallowly here and shares its reference fields with the
				// original; Unity copies the serialized data into a new object.
				Object clone = (Object)original.MemberwiseClone();
				clone.objectName = original.name + "(Clone)";
				return clone;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = placed ? position : source.transform.position;
			copy.transform.rotation = placed ? rotation : source.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			foreach (Object c in map.Values)
				if (c is MonoBehaviour) Defaults(c, 0);
			if (copy.activeInHierarchy) GameObject.Activate(copy, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.active = source.active;
			if (source.transform.GetType() != typeof(Transform)) g.Add(source.transform.GetType(), false);
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) g.transform.Attach(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = g.Add(c.GetType(), false);
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		// Scripts: public and [SerializeField] fields of serializable types. Engine components: all their own fields.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			if (from is Behaviour b) ((Behaviour)to).enabledSelf = b.enabledSelf;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				CopyDeclared(t, from, to, map, script, 0);
		}

		static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, bool script, int depth)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				if (CopyValue(f.FieldType, f.GetValue(from), map, script, depth, out object v)) f.SetValue(to, v);
			}
		}

		// As Unity's serializer does, a script's serialized field is never null: "", an empty array or list, a new instance.
		internal static void Defaults(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.GetValue(o) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1 && !typeof(Delegate).IsAssignableFrom(ft.GetElementType())) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (depth < 3 && ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft)
						&& ft.IsDefined(typeof(SerializableAttribute), false) && !(ft.Namespace ?? "").StartsWith("System")
						&& ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object inner = Activator.CreateInstance(ft);
						Defaults(inner, depth + 1);
						f.SetValue(o, inner);
					}
				}
		}

		static bool CopyValue(Type t, object v, Dictionary<Object, Object> map, bool script, int depth, out object result)
		{
			result = v;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v != null && map.TryGetValue((Object)v, out Object copy)) result = copy;
				return true;
			}
			if (depth > 7) return false;
			Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null)
			{
				if (element.IsArray || element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)) return false;
				if (v == null) return true;
				var items = (IList)v;
				IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++)
				{
					if (!CopyValue(element, items[i], map, script, depth + 1, out object item)) return false;
					if (t.IsArray) list[i] = item; else list.Add(item);
				}
				result = list;
				return true;
			}
			string ns = t.Namespace ?? "";
			if (ns.StartsWith("UnityEngine") && (t.IsValueType || !script)) return true;
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsAbstract || t.IsGenericType || t.IsInterface
				|| ns.StartsWith("System") || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (v == null) return true;
			object deep = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? (t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t)) : Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				CopyDeclared(bt, v, deep, map, script, depth + 1);
			result = deep;
			return true;
		}
	}
}
