// Stand-in for the Unity engine and its UI and post-processing packages: only the members the
// scripts in src/ call, and the engine's own part of a frame (Engine.Step). Rotation is not
// modelled: every object keeps the identity rotation, so a local-space Translate is a plain move.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> Scene = new List<GameObject>();
		internal static double time;
		static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			time += dt;
			for (int i = 0; i < Scene.Count; i++)
				foreach (Component c in Scene[i].components)
					if (!c.started)
					{
						c.started = true;
						Call(c, "Start");
					}
			Call("FixedUpdate");
			List<GameObject> bodies = Scene.FindAll(o => o.GetComponent<Rigidbody>() != null);
			foreach (GameObject o in bodies)
				if (o.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.None)
					o.transform.position += o.GetComponent<Rigidbody>().velocity * dt;
			// Objects within half a unit in x and z touch; they are told once, when they meet.
			var touching = new HashSet<(GameObject, GameObject)>();
			foreach (GameObject a in bodies)
				foreach (GameObject b in bodies)
				{
					Vector3 p = a.transform.position, q = b.transform.position;
					if (a != b && Math.Abs(p.x - q.x) < 0.5f && Math.Abs(p.z - q.z) < 0.5f && touching.Add((a, b)) && !contacts.Contains((a, b)))
						foreach (Component c in a.components)
							Call(c, "OnCollisionEnter", new Collision { gameObject = b });
				}
			contacts = touching;
			Call("Update");
			Scene.RemoveAll(o => o.destroyAt <= time);
			Input.buttons.Clear();
		}

		static void Call(string method)
		{
			foreach (GameObject o in Scene.ToArray())
				foreach (Component c in o.components)
					if (c.started)
						Call(c, method);
		}

		static void Call(Component c, string method, params object[] args)
		{
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
		}
	}

	public class Object
	{
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = new GameObject();
			copy.components = (original as GameObject).components.ConvertAll(c => (Component)c.MemberwiseClone());
			copy.components.ForEach(c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			return copy as T;
		}

		public static void Destroy(Object obj, float t)
		{
			GameObject o = (GameObject)obj;
			o.destroyAt = Math.Min(o.destroyAt, Engine.time + t);
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		internal double destroyAt = double.PositiveInfinity;

		public GameObject()
		{
			Engine.Scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public void Translate(Vector3 translation) => position += translation;
		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) => this.position = position;
	}

	public struct Quaternion { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public enum RigidbodyConstraints { None, FreezeAll }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		// The body flies off at explosionForce units a second, straight away from the explosion.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position + explosionPosition * -1;
			// explosionRadius is ignored and the speed does not fall off with distance, unlike
			// Unity, where the force weakens with distance and bodies beyond the radius get none.
			velocity = away * (explosionForce / (float)Math.Sqrt(away.x * away.x + away.y * away.y + away.z * away.z));
		}
	}

	public class Animator : Component
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => (float)values.GetValueOrDefault(name, 0f);
		public void SetBool(string name, bool value) => values[name] = value;
		public bool GetBool(string name) => (bool)values.GetValueOrDefault(name, false);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		/// <summary>
		/// An axis never set reads 0 and an unknown button reads false here, unlike Unity, which
		/// throws an ArgumentException for names not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		/// <summary>
		/// Math.Clamp throws when min is above max, unlike Unity's Mathf.Clamp, which does not
		/// throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.PostProcessing
{
	public class PostProcessingProfile
	{
		public VignetteModel vignette = new VignetteModel();
	}

	public class VignetteModel
	{
		public Settings settings;

		public struct Settings
		{
			public float intensity;
		}
	}
}
