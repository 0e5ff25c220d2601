// Stand-in for the Unity engine's runtime services: Time (1/30 s frames), Screen (720x1280), Input
// (keys and touches for one frame), Application (Android; LoadLevel at the end of the frame),
// Resources (files under Resources/ beside the program), TextAsset, AudioSource/AudioClip (play
// state over time, no sound), Camera and Debug (to stderr).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return 1f / 30f; }
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 720; }
		}

		public static int height
		{
			get { return 1280; }
		}

		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode
	{
		None,
		Escape,
		A,
		D,
		S
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>A key given by the host is down and up within the one frame it is pressed in.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.s_setKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.s_setKeys.Contains(key);
		}

		public static int touchCount
		{
			get { return Engine.s_lTouches.Count; }
		}

		public static Touch GetTouch(int nIndex)
		{
			return Engine.s_lTouches[nIndex];
		}
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer,
		WindowsEditor
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string loadedLevelName
		{
			get { return Engine.LoadedLevel; }
		}

		public static string persistentDataPath
		{
			get { return Engine.PersistentDataPath; }
		}

		public static void LoadLevel(string strName)
		{
			Engine.RequestLoadLevel(strName);
		}

		public static void Quit()
		{
			Engine.LogServiceCall("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string strUrl)
		{
			Engine.LogServiceCall("Application.OpenURL " + strUrl);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Finds Resources/path.* beside the program: sound files give an AudioClip, anything else a
		/// TextAsset; null when there is no such file.
		/// </summary>
		public static Object Load(string strPath)
		{
			string strFull = Path.Combine(AppContext.BaseDirectory, "Resources", strPath);
			string strDir = Path.GetDirectoryName(strFull);
			if (!Directory.Exists(strDir))
				return null;
			string[] aFiles = Directory.GetFiles(strDir, Path.GetFileName(strFull) + ".*");
			if (aFiles.Length == 0)
				return null;
			string strExt = Path.GetExtension(aFiles[0]).ToLowerInvariant();
			if (strExt == ".wav" || strExt == ".ogg" || strExt == ".mp3")
			{
				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileName(strPath);
				return clip;
			}
			TextAsset asset = new TextAsset();
			asset.name = Path.GetFileName(strPath);
			asset.bytes = File.ReadAllBytes(aFiles[0]);
			return asset;
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds one play lasts; the placeholders carry no samples, so this is fixed.</summary>
		public float length = 0.5f;
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_clip;
		[SerializeField] private bool m_bMute;
		[SerializeField] private bool m_bLoop;
		[SerializeField] private float m_fPitch = 1f;
		private bool m_bPlaying;
		private float m_fPlayedTime;

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public bool mute
		{
			get { return m_bMute; }
			set { m_bMute = value; }
		}

		public bool loop
		{
			get { return m_bLoop; }
			set { m_bLoop = value; }
		}

		public float pitch
		{
			get { return m_fPitch; }
			set { m_fPitch = value; }
		}

		public bool isPlaying
		{
			get { return m_bPlaying; }
		}

		public void Play()
		{
			if (m_clip == null)
				return;
			m_bPlaying = true;
			m_fPlayedTime = 0;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}

		public void Pause()
		{
			m_bPlaying = false;
		}

		internal override void Tick(float fDeltaTime)
		{
			if (!m_bPlaying || m_bLoop)
				return;
			m_fPlayedTime += fDeltaTime * m_fPitch;
			if (m_fPlayedTime >= m_clip.length)
				m_bPlaying = false;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public struct LayerMask
	{
		public int value;
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[error] " + message);
		}
	}
}
