// Stand-in for the UnityEngine game engine, which cannot be had here: only the members that src/
// calls, and what the start (FinalScene/Program.cs) needs to play the engine's part, each in its
// plainest working form. Nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine names: game objects, components and loaded assets.
	/// </summary>
	public class Object
	{
		public string name;
	}

	/// <summary>
	/// An object of the open scene with its components; Find sees only the active ones.
	/// </summary>
	public class GameObject : Object
	{
		/// <summary>The open scene's objects, in the order made; the start clears it to load a scene.</summary>
		internal static readonly List<GameObject> scene = new List<GameObject>();

		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			scene.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public static GameObject Find(string name)
		{
			return scene.Find(o => o.activeSelf && o.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Calls the method of that name, private too, on each MonoBehaviour of this object, as the
		/// engine calls Start and Update.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T[] GetComponents<T>() where T : Component
		{
			return gameObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// Where an object stands and faces, relative to its parent when it has one.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		/// <summary>Turns by the given angles in degrees about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		/// <summary>Turns the forward axis (z) to the target, with the world's y axis kept up.</summary>
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			double yaw = Math.Atan2(d.x, d.z);
			double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	/// <summary>
	/// A rotation as a unit quaternion.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0, 0, 0, 1); }
		}

		/// <summary>Turns about z, then x, then y, by the angles in degrees.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		private static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	/// <summary>
	/// Keeps each integer parameter; there are no animation clips, so every state lasts one second.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			integers.TryGetValue(name, out value);
			return value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { length = 1 };
		}
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds, from the WAV file's header.</summary>
		public float length;
	}

	public class Sprite : Object
	{
	}

	/// <summary>
	/// Plays its clip from Time.time until Stop or until the clip's length has passed; no sound is made.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		private float started;
		private bool playing;

		public bool isPlaying
		{
			get { return playing && clip != null && Time.time < started + clip.length; }
		}

		public void Play()
		{
			if (clip != null)
			{
				started = Time.time;
				playing = true;
			}
		}

		public void Stop()
		{
			playing = false;
		}
	}

	/// <summary>
	/// Reads Resources/&lt;path&gt;.wav as an AudioClip or Resources/&lt;path&gt;.png as a Sprite, from
	/// beside the program; null where there is no such file.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".wav"))
			{
				return new AudioClip { name = Path.GetFileName(path), length = WavSeconds(File.ReadAllBytes(file + ".wav")) };
			}
			if (File.Exists(file + ".png"))
			{
				return new Sprite { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		/// <summary>The data chunk's size over the format chunk's bytes per second.</summary>
		private static float WavSeconds(byte[] wav)
		{
			int bytesPerSecond = 0;
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
			{
				string chunk = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				if (chunk == "fmt ")
				{
					bytesPerSecond = BitConverter.ToInt32(wav, at + 16);
				}
				else if (chunk == "data")
				{
					return (float)BitConverter.ToInt32(wav, at + 4) / bytesPerSecond;
				}
			}
			return 0;
		}
	}

	public static class Time
	{
		/// <summary>Seconds since the player started; the start sets it each frame.</summary>
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		/// <summary>The keys that went down this frame; the start fills it.</summary>
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	/// <summary>
	/// Records what was asked of the player, for the start to act on at the end of the frame.
	/// </summary>
	public static class Application
	{
		internal static bool quitAsked;
		internal static string levelAsked;

		public static void Quit()
		{
			quitAsked = true;
		}

		public static void LoadLevel(string name)
		{
			levelAsked = name;
		}
	}

	/// <summary>
	/// Writes to standard error, the player's log.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>An int from min to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
}
