// Stand-in for the Unity engine's Object: a destroyed object compares equal to null and is false as
// a bool; Instantiate makes a deep copy of a GameObject and its children; Destroy takes effect at the
// end of the frame. The work is done by Engine (Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		private string m_strName;

		public virtual string name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_bDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate((GameObject)original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate((GameObject)original, position);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> lFound = new List<Object>();
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if (type.IsAssignableFrom(typeof(GameObject)))
					lFound.Add(go);
				else
					foreach (Component c in go.m_lComponents)
						if (type.IsInstanceOfType(c))
							lFound.Add(c);
			}
			Array aResult = Array.CreateInstance(type, lFound.Count);
			for (int i = 0; i < lFound.Count; i++)
				aResult.SetValue(lFound[i], i);
			return (Object[])aResult;
		}
	}

	/// <summary>Marks a non-public field that Instantiate copies, as the engine's serializer does.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class ScriptableObject : Object
	{
	}

	public class AssetBundle : Object
	{
	}
}
