// Stand-in for the Unity engine, which can't be had here: what the game's scripts call and what laying
// out a scene needs. Engine.Frame runs one frame: Start once, Update, then the coroutines that are due.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, string name, float resume)> waiting = new();

		public static void Reset()
		{
			objects.Clear();
			waiting.Clear();
			Time.time = 0;
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var script in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
				if (!script.enabled || !script.gameObject.activeSelf) continue;
				if (!script.started) {
					script.started = true;
					Call(script, "Start");
				}
				Call(script, "Update");
			}
			foreach (var w in waiting.Where(w => w.resume <= Time.time).ToList()) {
				waiting.Remove(w);
				Step(w.owner, w.routine, w.name);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (owner.gameObject.activeSelf && routine.MoveNext())
				waiting.Add((owner, routine, name, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		internal static void Stop(MonoBehaviour owner, string name) => waiting.RemoveAll(w => w.owner == owner && w.name == name);

		internal static object Call(MonoBehaviour script, string name) =>
			script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
	}

	public static class Time { public static float deltaTime, time; }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public float magnitude => System.MathF.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public class GameObject
	{
		internal readonly List<Component> components = new();
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake and OnEnable on a newly added script at once, but this stub calls
			// neither, so a script's setup only runs through Start on its first frame.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);

		public void LookAt(Vector3 point) => forward = (point - position) * (1 / Vector3.Distance(point, position));
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine, null);
		public void StartCoroutine(string methodName) => Engine.Step(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);
	}

	public class AnimationState { public float speed = 1f; }

	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new();
		string playing;

		/// <summary>
		/// In this stub the clip switches at once, while Unity's CrossFade blends the clips over a
		/// fade time.
		/// </summary>
		public void CrossFade(string name) => playing = name;
		public void Play(string name) => playing = name;
		public bool IsPlaying(string name) => playing == name;
		/// <summary>
		/// An unknown name gets a new state here, while Unity's Animation returns null for it.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
	}

	/// <summary>Moves straight toward the destination at speed units a second (no mesh).</summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3? destination;

		public void SetDestination(Vector3 target) => destination = target;

		void Update()
		{
			if (destination is Vector3 to) {
				float left = Vector3.Distance(to, transform.position), step = speed * Time.deltaTime;
				// Unlike Unity's agent, this stub has no acceleration: it moves at full speed from
				// the first frame and snaps onto the destination once a step would reach it.
				transform.position = left <= step ? to : to - (to - transform.position) * ((left - step) / left);
			}
		}
	}
}
