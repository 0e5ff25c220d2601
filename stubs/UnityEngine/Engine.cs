// Stand-in for the part of the Unity engine that runs a scene: the host registers a builder per
// scene, and Engine loads it (Awake, OnApplicationPause(false) and OnEnable at once, Start before
// the first Update), runs frames (Start, Update, stand-in ticks, coroutines, end-of-frame Destroy
// and LoadLevel), sends messages by reflection and copies objects for Instantiate. Exceptions
// thrown by scripts are logged, as the engine does, and kept in Errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Exceptions thrown by scripts, as the engine's console would show them.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Calls that reached the stand-ins of outside services, in order.</summary>
		public static readonly List<string> ServiceCalls = new List<string>();
		public static string PersistentDataPath = ".";
		public static bool QuitRequested;

		private static List<GameObject> s_lRoots = new List<GameObject>();
		private static List<MonoBehaviour> s_lStartPending = new List<MonoBehaviour>();
		private static List<Coroutine> s_lCoroutines = new List<Coroutine>();
		private static List<Object> s_lDestroyPending = new List<Object>();
		private static string s_strLoadedLevel = "";
		private static string s_strPendingLevel;
		private static bool s_bBuilding;
		internal static HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>();
		internal static List<Touch> s_lTouches = new List<Touch>();
		internal static float s_fTime;
		internal static int s_nFrameCount;

		public static string LoadedLevel
		{
			get { return s_strLoadedLevel; }
		}

		/// <summary>Forgets every scene object and all frame state, as a new start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_lRoots.ToArray())
				MarkDestroyed(go);
			s_lRoots.Clear();
			s_lStartPending.Clear();
			s_lCoroutines.Clear();
			s_lDestroyPending.Clear();
			s_setKeys.Clear();
			s_lTouches.Clear();
			Errors.Clear();
			ServiceCalls.Clear();
			s_strLoadedLevel = "";
			s_strPendingLevel = null;
			s_fTime = 0;
			s_nFrameCount = 0;
			QuitRequested = false;
		}

		public static void LogServiceCall(string strCall)
		{
			ServiceCalls.Add(strCall);
			Console.Error.WriteLine("[service] " + strCall);
		}

		internal static void RequestLoadLevel(string strName)
		{
			s_strPendingLevel = strName;
		}

		/// <summary>Unloads the current scene, builds the named one and wakes its objects in order.</summary>
		public static void LoadScene(string strName)
		{
			foreach (GameObject go in s_lRoots.ToArray())
				DestroyNow(go);
			s_lRoots.Clear();
			s_lStartPending.Clear();
			s_lCoroutines.Clear();
			s_lDestroyPending.Clear();
			s_strLoadedLevel = strName;
			s_bBuilding = true;
			try
			{
				Scenes[strName]();
			}
			finally
			{
				s_bBuilding = false;
			}
			foreach (GameObject go in s_lRoots.ToArray())
				if (go.activeInHierarchy)
					WakeTree(go);
		}

		public static void PressKey(KeyCode key)
		{
			s_setKeys.Add(key);
		}

		public static void TouchBegan(float x, float y)
		{
			s_lTouches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
		}

		/// <summary>One frame: pending Starts, Update, stand-in ticks, coroutines, then the end of the frame.</summary>
		public static void Frame()
		{
			s_nFrameCount++;
			s_fTime += Time.deltaTime;
			RunPendingStarts();
			// Only Update is sent each frame; Unity also calls FixedUpdate and LateUpdate, which
			// scripts never receive here.
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.m_lComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_bStarted && IsRunning(mb))
						Call(mb, "Update", null);
				}
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.m_lComponents.ToArray())
					if (!c.m_bDestroyed && go.activeInHierarchy)
						Guard(() => c.Tick(Time.deltaTime));
			RunCoroutines(false);
			RunCoroutines(true);
			s_setKeys.Clear();
			s_lTouches.Clear();
			foreach (Object obj in s_lDestroyPending.ToArray())
				DestroyNow(obj);
			s_lDestroyPending.Clear();
			if (s_strPendingLevel != null)
			{
				string strLevel = s_strPendingLevel;
				s_strPendingLevel = null;
				LoadScene(strLevel);
				// the new scene's first frame runs before any input reaches it
				Frame();
			}
		}

		/// <summary>Sends OnApplicationPause to every active script, as when the app loses or regains focus.</summary>
		public static void ApplicationPause(bool bPause)
		{
			foreach (GameObject go in ActiveObjects())
				SendMessage(go, "OnApplicationPause", bPause);
		}

		// ---- scene graph ----

		internal static void AddRoot(GameObject go)
		{
			s_lRoots.Add(go);
		}

		internal static bool IsRoot(GameObject go)
		{
			return s_lRoots.Contains(go);
		}

		/// <summary>Takes an object out of the scene: a prefab is only copied, never run or found.</summary>
		public static void MakePrefab(GameObject go)
		{
			s_lRoots.Remove(go);
			SetPrefab(go);
		}

		private static void SetPrefab(GameObject go)
		{
			go.m_bPrefab = true;
			foreach (Transform trChild in go.transform.m_lChildren)
				SetPrefab(trChild.gameObject);
		}

		internal static void SetParent(Transform tr, Transform trParent)
		{
			if (tr.m_trParent != null)
				tr.m_trParent.m_lChildren.Remove(tr);
			else
				s_lRoots.Remove(tr.gameObject);
			tr.m_trParent = trParent;
			if (trParent != null)
			{
				trParent.m_lChildren.Add(tr);
				if (trParent.gameObject.m_bPrefab)
					SetPrefab(tr.gameObject);
			}
			else if (!tr.gameObject.m_bPrefab)
				s_lRoots.Add(tr.gameObject);
		}

		/// <summary>Every active object of the scene, depth first, in scene order.</summary>
		public static List<GameObject> ActiveObjects()
		{
			List<GameObject> lObjects = new List<GameObject>();
			foreach (GameObject go in s_lRoots.ToArray())
				CollectActive(go, lObjects);
			return lObjects;
		}

		private static void CollectActive(GameObject go, List<GameObject> lObjects)
		{
			if (go.m_bDestroyed || !go.m_bActiveSelf)
				return;
			lObjects.Add(go);
			foreach (Transform trChild in go.transform.m_lChildren.ToArray())
				CollectActive(trChild.gameObject, lObjects);
		}

		private static void CollectAll(GameObject go, List<GameObject> lObjects)
		{
			lObjects.Add(go);
			foreach (Transform trChild in go.transform.m_lChildren)
				CollectAll(trChild.gameObject, lObjects);
		}

		internal static Type FindComponentType(string strName)
		{
			foreach (Type type in typeof(Engine).Assembly.GetTypes())
				if (type.Name == strName && typeof(Component).IsAssignableFrom(type))
					return type;
			throw new ArgumentException("no component class " + strName);
		}

		// ---- life cycle ----

		private static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.m_bDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		private static void WakeTree(GameObject go)
		{
			List<GameObject> lObjects = new List<GameObject>();
			CollectActive(go, lObjects);
			foreach (GameObject goWake in lObjects)
				foreach (Component c in goWake.m_lComponents.ToArray())
					if (c is MonoBehaviour)
						Wake((MonoBehaviour)c);
		}

		private static void Wake(MonoBehaviour mb)
		{
			if (mb.m_bDestroyed || !mb.gameObject.activeInHierarchy)
				return;
			if (!mb.m_bAwoken)
			{
				mb.m_bAwoken = true;
				Call(mb, "Awake", null);
				// as the engine does, each script hears OnApplicationPause(false) after its Awake
				Call(mb, "OnApplicationPause", false);
			}
			if (mb.enabled && !mb.m_bDestroyed)
			{
				Call(mb, "OnEnable", null);
				if (!mb.m_bStarted && !s_lStartPending.Contains(mb))
					s_lStartPending.Add(mb);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !s_bBuilding && c.gameObject.activeInHierarchy)
				Wake(mb);
		}

		internal static void OnActiveChanged(GameObject go, bool bActive)
		{
			if (s_bBuilding)
				return;
			if (bActive)
				WakeTree(go);
			else
			{
				// the object's own flag is already off: its children that were on are disabled with it
				List<GameObject> lObjects = new List<GameObject>();
				lObjects.Add(go);
				foreach (Transform trChild in go.transform.m_lChildren.ToArray())
					CollectActive(trChild.gameObject, lObjects);
				foreach (GameObject goOff in lObjects)
				{
					foreach (Component c in goOff.m_lComponents.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_bAwoken && mb.enabled)
							Call(mb, "OnDisable", null);
					}
				}
			}
		}

		internal static void OnEnabledChanged(MonoBehaviour mb, bool bEnabled)
		{
			if (s_bBuilding)
				return;
			if (bEnabled)
				Wake(mb);
			else if (mb.m_bAwoken)
				Call(mb, "OnDisable", null);
		}

		private static void RunPendingStarts()
		{
			while (true)
			{
				List<MonoBehaviour> lRun = new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in s_lStartPending)
					if (IsRunning(mb) || mb.m_bDestroyed)
						lRun.Add(mb);
				if (lRun.Count == 0)
					return;
				foreach (MonoBehaviour mb in lRun)
				{
					if (!mb.m_bDestroyed && !IsRunning(mb))
						continue;
					s_lStartPending.Remove(mb);
					if (mb.m_bDestroyed || mb.m_bStarted)
						continue;
					mb.m_bStarted = true;
					Call(mb, "Start", null);
				}
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_bDestroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of " + obj.name);
				return;
			}
			if (!s_lDestroyPending.Contains(obj))
				s_lDestroyPending.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_bDestroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				MonoBehaviour mbOne = c as MonoBehaviour;
				if (mbOne != null && mbOne.m_bAwoken)
				{
					if (mbOne.enabled && c.gameObject.activeInHierarchy)
						Call(mbOne, "OnDisable", null);
					Call(mbOne, "OnDestroy", null);
				}
				c.gameObject.m_lComponents.Remove(c);
				c.m_bDestroyed = true;
				return;
			}
			List<GameObject> lObjects = new List<GameObject>();
			CollectAll(go, lObjects);
			foreach (GameObject goOne in lObjects)
			{
				bool bActive = goOne.activeInHierarchy;
				foreach (Component c in goOne.m_lComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.m_bAwoken)
						continue;
					if (bActive && mb.enabled)
						Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
			}
			if (go.transform.m_trParent != null)
				go.transform.m_trParent.m_lChildren.Remove(go.transform);
			else
				s_lRoots.Remove(go);
			MarkDestroyed(go);
		}

		private static void MarkDestroyed(GameObject go)
		{
			List<GameObject> lObjects = new List<GameObject>();
			CollectAll(go, lObjects);
			foreach (GameObject goOne in lObjects)
			{
				goOne.m_bDestroyed = true;
				foreach (Component c in goOne.m_lComponents)
					c.m_bDestroyed = true;
			}
		}

		// ---- coroutines ----

		internal static void StartCoroutine(Coroutine co)
		{
			if (Step(co))
				s_lCoroutines.Add(co);
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		private static bool Step(Coroutine co)
		{
			bool bMore = false;
			Guard(() => bMore = co.m_routine.MoveNext());
			if (!bMore)
				return false;
			object yielded = co.m_routine.Current;
			co.m_bEndOfFrame = yielded is WaitForEndOfFrame;
			// Any yielded value other than WaitForSeconds or WaitForEndOfFrame, a nested Coroutine
			// included, resumes at the next coroutine pass, so the outer routine does not wait for
			// the nested one to end as in Unity. A routine started during Update that yields null
			// is stepped again in that same frame's RunCoroutines(false), where Unity resumes it
			// in the next frame.
			co.m_fResumeTime = yielded is WaitForSeconds ? s_fTime + ((WaitForSeconds)yielded).m_fSeconds : s_fTime;
			return true;
		}

		private static void RunCoroutines(bool bEndOfFrame)
		{
			foreach (Coroutine co in s_lCoroutines.ToArray())
			{
				if (co.m_owner.m_bDestroyed || !co.m_owner.gameObject.activeInHierarchy)
				{
					s_lCoroutines.Remove(co);
					continue;
				}
				if (co.m_bEndOfFrame != bEndOfFrame || co.m_fResumeTime > s_fTime + 0.0001f)
					continue;
				if (!Step(co))
					s_lCoroutines.Remove(co);
			}
		}

		// ---- messages ----

		private static MethodInfo FindMethod(Type type, string strMethod)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == strMethod && mi.GetParameters().Length <= 1)
						return mi;
			return null;
		}

		public static bool HasMethod(GameObject go, string strMethod)
		{
			foreach (Component c in go.m_lComponents)
				if (c is MonoBehaviour && FindMethod(c.GetType(), strMethod) != null)
					return true;
			return false;
		}

		/// <summary>Calls the method on every script of an active object; false when none has it.</summary>
		internal static bool SendMessage(GameObject go, string strMethod, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool bFound = false;
			foreach (Component c in go.m_lComponents.ToArray())
				if (c is MonoBehaviour && !c.m_bDestroyed && FindMethod(c.GetType(), strMethod) != null)
				{
					bFound = true;
					Call((MonoBehaviour)c, strMethod, value);
				}
			return bFound;
		}

		internal static object Call(MonoBehaviour mb, string strMethod, object value)
		{
			MethodInfo mi = FindMethod(mb.GetType(), strMethod);
			if (mi == null)
				return null;
			object result = null;
			Guard(() => result = mi.Invoke(mb, ConvertArguments(mi, value)));
			return result;
		}

		private static object[] ConvertArguments(MethodInfo mi, object value)
		{
			ParameterInfo[] aParams = mi.GetParameters();
			if (aParams.Length == 0)
				return null;
			Type type = aParams[0].ParameterType;
			if (value == null || type.IsInstanceOfType(value))
				return new object[] { value };
			if (type.IsEnum)
				return new object[] { Enum.ToObject(type, value) };
			if (type == typeof(string))
				return new object[] { value.ToString() };
			return new object[] { Convert.ChangeType(value, type) };
		}

		private static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Errors.Add(inner.ToString());
				Console.Error.WriteLine("[exception] " + inner);
			}
		}

		// ---- instantiate ----

		internal static GameObject Instantiate(GameObject original, Vector3? v3Position)
		{
			Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>();
			List<Component> lSources = new List<Component>();
			GameObject goClone = CloneTree(original, dicMap, lSources);
			foreach (Component cSource in lSources)
				CopyFields(cSource, (Component)dicMap[cSource], dicMap);
			if (v3Position.HasValue)
				goClone.transform.localPosition = v3Position.Value;
			if (goClone.activeInHierarchy && !s_bBuilding)
				WakeTree(goClone);
			return goClone;
		}

		private static GameObject CloneTree(GameObject goSource, Dictionary<Object, Object> dicMap, List<Component> lSources)
		{
			bool bTop = dicMap.Count == 0;
			GameObject goClone = new GameObject(bTop ? goSource.name + "(Clone)" : goSource.name);
			if (!bTop)
				s_lRoots.Remove(goClone);
			goClone.tag = goSource.tag;
			goClone.m_bActiveSelf = goSource.m_bActiveSelf;
			dicMap[goSource] = goClone;
			dicMap[goSource.transform] = goClone.transform;
			lSources.Add(goSource.transform);
			foreach (Component c in goSource.m_lComponents)
			{
				if (c is Transform)
					continue;
				Component cClone = (Component)Activator.CreateInstance(c.GetType());
				cClone.gameObject = goClone;
				goClone.m_lComponents.Add(cClone);
				dicMap[c] = cClone;
				lSources.Add(c);
			}
			foreach (Transform trChild in goSource.transform.m_lChildren)
			{
				GameObject goChild = CloneTree(trChild.gameObject, dicMap, lSources);
				goChild.transform.m_trParent = goClone.transform;
				goClone.transform.m_lChildren.Add(goChild.transform);
			}
			return goClone;
		}

		/// <summary>Copies the fields the engine serializes: public ones and those marked SerializeField.</summary>
		private static void CopyFields(Component cSource, Component cClone, Dictionary<Object, Object> dicMap)
		{
			for (Type t = cSource.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool bSerialized = (fi.IsPublic && !fi.IsInitOnly && !fi.IsNotSerialized) || fi.IsDefined(typeof(SerializeField), false);
					if (bSerialized && IsSerializable(fi.FieldType))
						fi.SetValue(cClone, CopyValue(fi.GetValue(cSource), dicMap));
				}
		}

		private static bool IsSerializable(Type type)
		{
			if (type.IsArray)
				return IsSerializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsSerializable;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> dicMap)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
				return dicMap.ContainsKey(obj) ? dicMap[obj] : obj;
			Array aSource = value as Array;
			if (aSource != null)
			{
				Array aCopy = (Array)aSource.Clone();
				for (int i = 0; i < aCopy.Length; i++)
					aCopy.SetValue(CopyValue(aSource.GetValue(i), dicMap), i);
				return aCopy;
			}
			IList lSource = value as IList;
			if (lSource != null && value.GetType().IsGenericType)
			{
				IList lCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in lSource)
					lCopy.Add(CopyValue(item, dicMap));
				return lCopy;
			}
			// Any other reference, such as an instance of a [Serializable] class or a Dictionary,
			// is handed to the clone as the same object the source holds. Unity's Instantiate
			// gives the clone its own copy of serialized class instances and leaves unserialized
			// fields as the clone's constructor set them.
			return value;
		}
	}
}
