// Stand-in for the Unity engine: only the members the game calls. The host (examples/host) plays
// the engine's part: it creates the component, calls Start, then Update once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// The host advances started coroutines once a frame: `yield return 0` waits one frame,
	// `yield return www` waits until the download is done.
	public class MonoBehaviour
	{
		public readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine)
		{
			coroutines.Add(routine);
		}
	}

	public class GameObject
	{
		public Transform transform = new Transform();

		// the scene holds no objects here
		static public GameObject Find(string name)
		{
			return null;
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}
	}

	public enum SystemLanguage
	{
		English,
		Japanese,
	}

	public enum KeyCode
	{
		None,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Return,
		Escape,
	}

	// The host sets what is held this frame: keys, and the mouse (a touch) with its position.
	// As in the engine, mousePosition counts y from the bottom of the screen.
	static public class Input
	{
		static public readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static public bool mouse_held;
		static bool mouse_held_before;
		static public Vector3 mousePosition;

		// the host calls this once a frame, after Update, so "down" means pressed this frame
		static public void next_frame()
		{
			mouse_held_before = mouse_held;
		}

		static public bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		static public bool GetMouseButton(int button)
		{
			return button == 0 && mouse_held;
		}

		static public bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouse_held && !mouse_held_before;
		}
	}

	static public class Time
	{
		static public float time;
		static public float realtimeSinceStartup;
	}

	static public class Resources
	{
		static public void UnloadUnusedAssets()
		{
		}
	}

	static public class Application
	{
		static public readonly List<string> opened = new List<string>();
		// set by the host from its settings
		static public string persistentDataPath = "";
		static public SystemLanguage systemLanguage = SystemLanguage.English;

		static public void OpenURL(string url)
		{
			opened.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
	}
}
