// Stand-in for the Unity engine: the members the four scripts call, a sphere for every Collider, and
// Engine, the host's own entry that builds nothing and runs frames as the editor's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.MathF;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
	}

	public struct Color
	{
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public static Color Lerp(Color a, Color b, float t) =>
			new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t));
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public static float Sin(float f) => MathF.Sin(f);
		public static float Max(float a, float b) => MathF.Max(a, b);
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		// The host's fixed frame step.
		public static float deltaTime => 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class Object
	{
		// The scene's prefabs hold no components, so a copy is a new empty object.
		public static GameObject Instantiate(GameObject original) => new GameObject();
		// LoadScene here unloads nothing, so every object already outlives it.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public GameObject() { transform = new Transform { gameObject = this }; Engine.objects.Add(this); }
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position, localEulerAngles;
		// Nothing here has a parent, so local and world positions are one.
		public Vector3 localPosition { get => position; set => position = value; }

		// Rotates by the Euler angles in the engine's order: z, then x, then y.
		public Vector3 TransformDirection(Vector3 v)
		{
			float x = localEulerAngles.x * PI / 180, y = localEulerAngles.y * PI / 180, z = localEulerAngles.z * PI / 180;
			float ax = v.x * Cos(z) - v.y * Sin(z), ay = v.x * Sin(z) + v.y * Cos(z);
			float by = ay * Cos(x) - v.z * Sin(x), bz = ay * Sin(x) + v.z * Cos(x);
			return new Vector3(ax * Cos(y) + bz * Sin(y), by, bz * Cos(y) - ax * Sin(y));
		}
	}

	public class Light : Component { public Color color; }

	public class Texture { }

	public class Material { public Texture mainTexture; }

	public class Renderer : Component { public Material material = new(); }

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { }

	// A sphere of radius about the object's position.
	public class Collider : Component
	{
		public float radius = 0.5f;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction, c = transform.position;
			float dd = d.x * d.x + d.y * d.y + d.z * d.z;
			float t = ((c.x - o.x) * d.x + (c.y - o.y) * d.y + (c.z - o.z) * d.z) / dd;
			float px = o.x + t * d.x - c.x, py = o.y + t * d.y - c.y, pz = o.z + t * d.z - c.z;
			return t >= 0 && t * t * dd <= maxDistance * maxDistance && px * px + py * py + pz * pz <= radius * radius;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal object Call(string method, object value = null)
		{
			var info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				return null;
			var args = value == null ? Array.Empty<object>() : new[] { value };
			// Like the engine, a method is called only with as many arguments as it takes.
			if (info.GetParameters().Length == args.Length)
				return info.Invoke(this, args);
			Debug.Log($"Failed to call {method}: it does not take {args.Length} parameter(s)");
			return null;
		}

		public static void print(object message) => Debug.Log(message);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
		public void StartCoroutine(string methodName, object value = null) => Engine.Step((IEnumerator)Call(methodName, value));
	}

	// The host's part: each frame advances Time, calls Start once and then Update on the behaviours
	// of every active object, then runs due Invoke calls and coroutines whose wait is over.
	public static class Engine
	{
		internal static List<GameObject> objects = new();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new();
		static List<(IEnumerator routine, float time)> routines = new();
		static int frame;

		// Empties the scene and sets the clock and the active scene back to 0.
		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			Time.time = frame = 0;
			SceneManagement.SceneManager.LoadScene(0);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
			{
				Time.time = ++frame * Time.deltaTime;
				var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
				foreach (var behaviour in behaviours.Where(b => !b.started))
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
				foreach (var behaviour in behaviours)
					behaviour.Call("Update");
				foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
				{
					invokes.Remove(due);
					due.behaviour.Call(due.method);
				}
				foreach (var due in routines.Where(r => r.time <= Time.time).ToList())
				{
					routines.Remove(due);
					Step(due.routine);
				}
			}
		}

		internal static void Step(IEnumerator routine)
		{
			if (routine?.MoveNext() == true)
				routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; }

	public static class SceneManager
	{
		static int active;
		public static Scene GetActiveScene() => new Scene { buildIndex = active };
		public static void LoadScene(int sceneBuildIndex) => active = sceneBuildIndex;
	}
}

namespace UnityEngine.UI { }
