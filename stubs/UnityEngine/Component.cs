// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour (coroutines included) and
// Transform (parent, children, local and world position without rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return gameObject.GetComponents<T>();
		}

		public void SendMessage(string strMethod, object value)
		{
			gameObject.SendMessage(strMethod, value);
		}

		public void SendMessage(string strMethod, SendMessageOptions options)
		{
			gameObject.SendMessage(strMethod, options);
		}

		/// <summary>Called by the engine once a frame, after Update, for stand-ins that advance with time.</summary>
		internal virtual void Tick(float fDeltaTime)
		{
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if (this is MonoBehaviour && gameObject.activeInHierarchy)
					Engine.OnEnabledChanged((MonoBehaviour)this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;

		public Coroutine StartCoroutine(string strMethod)
		{
			IEnumerator routine = (IEnumerator)Engine.Call(this, strMethod, null);
			return StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.StartCoroutine(co);
			return co;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float fSeconds)
		{
			m_fSeconds = fSeconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal float m_fResumeTime;
		internal bool m_bEndOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}

	public class Transform : Component
	{
		[SerializeField] private Vector3 m_v3LocalPosition = Vector3.zero;
		[SerializeField] private Vector3 m_v3LocalScale = new Vector3(1, 1, 1);
		[SerializeField] private Vector3 m_v3LocalEuler = Vector3.zero;
		internal Transform m_trParent;
		internal List<Transform> m_lChildren = new List<Transform>();

		public Vector3 localPosition
		{
			get { return m_v3LocalPosition; }
			set { m_v3LocalPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_v3LocalScale; }
			set { m_v3LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_trParent == null ? m_v3LocalScale : Vector3.Scale(m_trParent.lossyScale, m_v3LocalScale); }
		}

		public Vector3 position
		{
			// World position here is the parent's position plus the local position scaled by the
			// parent's lossy scale, with no rotation; Unity's position also applies each parent's
			// rotation.
			get { return m_trParent == null ? m_v3LocalPosition : m_trParent.position + Vector3.Scale(m_trParent.lossyScale, m_v3LocalPosition); }
			set
			{
				if (m_trParent == null)
					m_v3LocalPosition = value;
				else
				{
					Vector3 v3Scale = m_trParent.lossyScale;
					Vector3 v3Offset = value - m_trParent.position;
					m_v3LocalPosition = new Vector3(v3Offset.x / v3Scale.x, v3Offset.y / v3Scale.y, v3Offset.z / v3Scale.z);
				}
			}
		}

		public Transform parent
		{
			get { return m_trParent; }
			set { Engine.SetParent(this, value); }
		}

		/// <summary>
		/// Only direct children whose name matches exactly are found; Unity's Transform.Find also
		/// follows a path such as "a/b" down through descendants.
		/// </summary>
		public Transform Find(string strName)
		{
			foreach (Transform trChild in m_lChildren)
				if (trChild.name == strName)
					return trChild;
			return null;
		}

		public Transform FindChild(string strName)
		{
			return Find(strName);
		}

		/// <summary>
		/// Rotate only adds to the stored Euler angles, which nothing here reads; in Unity it turns
		/// the transform and carries its children with it.
		/// </summary>
		public void Rotate(Vector3 v3Euler)
		{
			m_v3LocalEuler += v3Euler;
		}
	}
}
