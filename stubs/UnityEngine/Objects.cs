// A plain stand-in for the engine's objects and components, not the engine: it holds what the
// game's scripts call and what a host program needs to build a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a GameObject can be copied here, since a component fails the cast; Unity instead
		/// copies the component's object and returns the matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Copy((GameObject)original, position, rotation);

		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		/// <summary>
		/// A new object joins the scene; the host takes prefabs out with Engine.Detach.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only sets the flag: scripts get no OnEnable or OnDisable call, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children are searched too, unlike Unity, whose default skips inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
		public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		/// <summary>
		/// Any tag string is accepted and gives null when none matches, unlike Unity, which throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag
		{
			get => gameObject.tag;
			set => gameObject.tag = value;
		}

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;

		public override string ToString() => enabled ? "on" : "off";
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// Holds the world position; children move with their parent, but keep their own rotation and
	/// scale.
	/// </summary>
	public class Transform : Component
	{
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public List<Transform> children = new List<Transform>();
		Vector3 worldPosition;
		Transform parentTransform;

		public Vector3 position
		{
			get => worldPosition;
			set
			{
				Vector3 move = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
					child.position += move;
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
	}

	/// <summary>
	/// A box of the given size, scaled by its object and centred on it, with no rotation.
	/// </summary>
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal Vector3 half => Vector3.Scale(size, transform.localScale) * 0.5f;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	/// <summary>
	/// Moves its object by velocity each fixed step; no gravity and no collision response.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>
		/// Treats the mass as 1, unlike Unity, which divides the force by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force) => velocity += force * Engine.fixedStep;

		public override string ToString() => $"velocity {velocity}";
	}

	public class Renderer : Behaviour
	{
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Canvas : Behaviour
	{
	}

	/// <summary>
	/// Only parameters: no animation plays, and the current state is the name the host sets.
	/// </summary>
	public class Animator : Behaviour
	{
		public string state = "";
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public float GetFloat(string name) => floats.GetValueOrDefault(name);
		public void SetFloat(string name, float value) => floats[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
		public void SetBool(string name, bool value) => bools[name] = value;
		/// <summary>
		/// The trigger stays set until ResetTrigger, unlike Unity, where a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => bools[name] = true;
		public void ResetTrigger(string name) => bools[name] = false;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);

		public override string ToString() => string.Join(" ", floats.Select(p => $"{p.Key}={p.Value:0.###}").Concat(bools.Where(p => p.Value).Select(p => p.Key)));
	}

	public struct AnimatorStateInfo
	{
		string state;

		public AnimatorStateInfo(string state) => this.state = state;

		public bool IsName(string name) => name == state;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>
	/// Plays for the clip's length in unscaled time; nothing is heard.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public float time;
		bool playing;
		bool paused;

		public bool isPlaying => playing && !paused;

		public void Play()
		{
			playing = clip != null;
			paused = false;
			time = 0;
		}

		public void Pause() => paused = true;
		public void UnPause() => paused = false;

		internal void Advance(float seconds)
		{
			if (isPlaying && (time += seconds) >= clip.length)
				playing = false;
		}

		public override string ToString() => $"{clip} volume {volume:0.##} pitch {pitch:0.##}{(isPlaying ? " playing" : "")}";
	}

	/// <summary>
	/// Only its state: no particles are drawn.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float time;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Simulate(float t, bool withChildren, bool restart) => time = (restart ? 0 : time) + t;

		public override string ToString() => isPlaying ? "playing" : "stopped";
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
