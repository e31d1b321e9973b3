// A plain stand-in for the engine's player loop and physics, not the engine: a host program builds
// a scene, then runs frames here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float fixedStep = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		public static int exceptions;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static float fixedTime;

		/// <summary>
		/// Ends the scene's objects, lets the host build the next one, then wakes it.
		/// </summary>
		public static void Load(Action build)
		{
			objects.Clear();
			coroutines.Clear();
			Physics.touching.Clear();
			build();
			Wake(objects);
		}

		/// <summary>
		/// Takes an object and its children out of the scene, so that it serves as a prefab.
		/// </summary>
		public static void Detach(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
				Detach(child.gameObject);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / fixedStep); i++)
				Frame();
		}

		/// <summary>
		/// One frame of 1/50 s: fixed steps for the scaled time, then Update, then coroutines.
		/// </summary>
		public static void Frame()
		{
			Coroutine[] running = coroutines.ToArray();
			Send(null);
			Time.unscaledDeltaTime = fixedStep;
			for (fixedTime += fixedStep * Time.timeScale; fixedTime >= fixedStep * 0.999f; fixedTime -= fixedStep)
			{
				Time.deltaTime = fixedStep;
				Send("FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = fixedStep * Time.timeScale;
			Send("Update");
			foreach (Coroutine coroutine in running)
				if ((coroutine.wait -= Time.deltaTime) <= 0 && !Step(coroutine))
					coroutines.Remove(coroutine);
			foreach (AudioSource source in Active<AudioSource>(objects))
				source.Advance(fixedStep);
		}

		/// <summary>
		/// Sends a message to the enabled scripts of active objects, each started first.
		/// </summary>
		public static void Send(string message)
		{
			foreach (MonoBehaviour script in Active<MonoBehaviour>(objects))
				if (script.enabled)
				{
					if (!script.started)
					{
						script.started = true;
						Call(script, "Start");
					}
					if (message != null)
						Call(script, message);
				}
		}

		internal static T[] Active<T>(IEnumerable<GameObject> list) => list.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		/// <summary>
		/// Calls the script's method of that name, public or not; one that returns IEnumerator runs
		/// as a coroutine. An exception is printed and counted, and the frame goes on.
		/// </summary>
		internal static void Call(MonoBehaviour script, string message, object argument = null)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try
			{
				if (method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument }) is IEnumerator routine)
					script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Report(script, message, e.InnerException);
			}
		}

		static void Report(MonoBehaviour script, string message, Exception e)
		{
			exceptions++;
			Console.Error.WriteLine($"{script.GetType().Name}.{message}: {e.GetType().Name}: {e.Message}");
		}

		static void Wake(IEnumerable<GameObject> list)
		{
			MonoBehaviour[] scripts = Active<MonoBehaviour>(list);
			foreach (MonoBehaviour script in scripts)
				Call(script, "Awake");
			foreach (MonoBehaviour script in scripts)
				if (script.enabled)
					Call(script, "OnEnable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			if (Step(coroutine))
				coroutines.Add(coroutine);
			return coroutine;
		}

		/// <summary>
		/// Runs a coroutine to its next yield; WaitForSeconds counts scaled time, null waits a frame.
		/// </summary>
		static bool Step(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.routine.MoveNext())
					return false;
				coroutine.wait = (coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0;
				return true;
			}
			catch (Exception e)
			{
				Report(coroutine.owner, "coroutine", e);
				return false;
			}
		}

		/// <summary>
		/// A copy of the original and its children, whose references into the original point at the
		/// copy, placed where asked and woken at once.
		/// </summary>
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component component && component is not Transform)
					CopyFields(component, (Component)pair.Value, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Wake(copies.Values.OfType<GameObject>());
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.parent = parent;
			foreach (Component component in original.components.Skip(1))
				copies[component] = copy.AddComponent(component.GetType());
			foreach (Transform child in original.transform.children.ToArray())
				Clone(child.gameObject, copy.transform, copies);
			return copy;
		}

		/// <summary>
		/// Copies values, strings, engine objects and arrays; other objects stay the copy's own.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(from);
					if (value is Array array)
					{
						array = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++)
							array.SetValue(Map(array.GetValue(i), copies), i);
						field.SetValue(to, array);
					}
					else if (value == null || value is ValueType || value is string || value is Object)
						field.SetValue(to, Map(value, copies));
				}
		}

		static object Map(object value, Dictionary<Object, Object> copies) => value is Object original && copies.TryGetValue(original, out Object copy) ? copy : value;

		internal static void Contact(Collider self, Collider other, bool trigger)
		{
			foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
				if (trigger)
					Call(script, "OnTriggerEnter", other);
				else
					Call(script, "OnCollisionEnter", new Collision { gameObject = other.gameObject, collider = other });
		}
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Moves the rigidbodies, then tells both objects of each pair of colliders that begins to
		/// overlap.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.Active<Rigidbody>(Engine.objects))
				body.transform.position += body.velocity * Engine.fixedStep;
			Collider[] colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
					if (Overlap(colliders[i], colliders[j]))
						now.Add((colliders[i], colliders[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now)
				if (!before.Contains((a, b)))
				{
					Engine.Contact(a, b, a.isTrigger || b.isTrigger);
					Engine.Contact(b, a, a.isTrigger || b.isTrigger);
				}
		}

		static Collider[] Colliders() => Engine.Active<Collider>(Engine.objects).Where(c => c.enabled).ToArray();

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 distance = a.transform.position - b.transform.position;
			Vector3 reach = a.half + b.half;
			return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
		}

		/// <summary>
		/// True when the ray enters a collider within the distance; a box that holds the origin does
		/// not count.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			foreach (Collider collider in Colliders())
			{
				Vector3 from = origin - collider.transform.position;
				Vector3 half = collider.half;
				float near = 0, far = maxDistance;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= Math.Abs(from[i]) < half[i];
					if (direction[i] == 0)
					{
						if (Math.Abs(from[i]) > half[i])
							far = -1;
						continue;
					}
					float enter = (-half[i] - from[i]) / direction[i], leave = (half[i] - from[i]) / direction[i];
					near = Math.Max(near, Math.Min(enter, leave));
					far = Math.Min(far, Math.Max(enter, leave));
				}
				if (!inside && near <= far)
					return true;
			}
			return false;
		}
	}
}
