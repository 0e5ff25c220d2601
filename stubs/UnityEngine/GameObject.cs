// Stand-in for the Unity engine's GameObject: name, tag, active flag, components, Find of active
// objects and SendMessage by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> m_lComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bPrefab;
		private Transform m_transform;

		public GameObject(string strName)
		{
			name = strName;
			m_transform = new Transform();
			m_transform.gameObject = this;
			m_lComponents.Add(m_transform);
			Engine.AddRoot(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_bActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed || m_bPrefab || !m_bActiveSelf)
					return false;
				Transform trParent = m_transform.parent;
				return trParent == null ? Engine.IsRoot(this) : trParent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool bActive)
		{
			if (m_bActiveSelf == bActive)
				return;
			bool bWasActive = activeInHierarchy;
			m_bActiveSelf = bActive;
			if (bWasActive != activeInHierarchy)
				Engine.OnActiveChanged(this, bActive);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_lComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> lFound = new List<T>();
			foreach (Component c in m_lComponents)
				if (c is T)
					lFound.Add((T)c);
			return lFound.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string strClassName)
		{
			return AddComponent(Engine.FindComponentType(strClassName));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			m_lComponents.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public static GameObject Find(string strName)
		{
			// Only each object's own name is compared, so a path such as "Panel/Label" finds
			// nothing here, while Unity's GameObject.Find follows it through the hierarchy.
			foreach (GameObject go in Engine.ActiveObjects())
				if (go.name == strName)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string strTag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.ActiveObjects())
				if (go.tag == strTag)
					return go;
			return null;
		}

		public void SendMessage(string strMethod)
		{
			SendMessage(strMethod, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string strMethod, SendMessageOptions options)
		{
			SendMessage(strMethod, null, options);
		}

		public void SendMessage(string strMethod, object value)
		{
			SendMessage(strMethod, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string strMethod, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, strMethod, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + strMethod + " has no receiver on " + name);
		}
	}
}
