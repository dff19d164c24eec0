// Part of the stand-in for the Unity engine (UnityEngine): what Unity's serializer does to script fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Unity's serializer as the game sees it: the fields it keeps, the defaults it gives them, and Instantiate's copies.
	internal static class Serializer
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;

		// Public or [SerializeField] fields of a serializable type, not readonly or [NonSerialized].
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Declared))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CanSerialize(f.FieldType))
						yield return f;
		}

		static bool CanSerialize(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| IsClass(t) || t.IsValueType && Ser(t) && !IsSystem(t);

		static bool Ser(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
		static bool IsSystem(Type t) => t.Namespace == "System" || t.Namespace?.StartsWith("System.") == true;

		// A [Serializable] class of the game's own that Unity keeps by value.
		internal static bool IsClass(Type t) => t.IsClass && !t.IsArray && !t.IsAbstract && Ser(t) && !t.IsGenericType && !IsSystem(t)
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null;

		internal static object New(Type t, int depth)
		{
			object o = Activator.CreateInstance(t, true);
			Defaults(o, depth + 1);
			return o;
		}

		// Null fields get what Unity's serializer gives them: "", an empty array or list, a default instance.
		internal static void Defaults(object obj, int depth)
		{
			if (depth == 0 && !(obj is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				Type t = f.FieldType;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
					: t.IsGenericType ? Activator.CreateInstance(t) : IsClass(t) && depth < MaxDepth ? New(t, depth) : null;
				if (v != null) f.SetValue(obj, v);
			}
		}

		// Instantiate: serialized fields copied by value, references into the cloned hierarchy moved to the clone.
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			if (src is Behaviour b) ((Behaviour)dst).on = b.on;
			if (src is MonoBehaviour)
				foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
			else
				for (Type k = src.GetType(); k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(Declared)) f.SetValue(dst, Copy(f.GetValue(src), map, MaxDepth));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object m) ? m : o;
				case AnimationState s:
					return s.Copy();
				case Array a:
					var n = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
					return n;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) nl.Add(Copy(x, map, depth));
					return nl;
			}
			Type t = v.GetType();
			if (depth >= MaxDepth || !IsClass(t)) return v;
			object c = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			return c;
		}
	}
}
