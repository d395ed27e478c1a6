// A plain stand-in for the Unity engine, not Unity itself: only the members that MonkeyPP's scripts and its player call.
// Scene runs the frames: Awake, Start, Update, coroutines and invokes in game time, and box physics without rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public	string	name;

		public static void Destroy (GameObject gameObject)
		{
			Scene.destroyed.Add(gameObject);
		}

		public static void DestroyObject (GameObject gameObject)
		{
			Destroy(gameObject);
		}

		public static GameObject Instantiate (GameObject original)
		{
			return Scene.Copy(original, null);
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy											= Instantiate(original);
			copy.transform.position									= position;
			copy.transform.rotation									= rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public	string			tag;
		public	Transform		transform;
		public	List<Component>	components						= new List<Component>();

		public GameObject (string name)
		{
			this.name												= name;
			transform												= AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component												= new T();
			component.gameObject									= this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find (string name)
		{
			// Only an exact name match, unlike Unity, which also takes a path through parents with
			// / and skips inactive objects.
			return Scene.objects.FirstOrDefault(found => found.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return Scene.objects.Where(found => found.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public	GameObject	gameObject;

		public new string name
		{
			get { return gameObject.name; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public Component CopyTo (GameObject copy)
		{
			Component component										= (Component) MemberwiseClone();
			component.gameObject									= copy;
			return component;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// position is a plain field here, so parts such as position.z can be set in place; Unity's
		/// Transform.position is a property, where that does not compile.
		/// </summary>
		public	Vector3			position;
		public	Quaternion		rotation;
		public	Vector3			localScale						= new Vector3(1, 1, 1);
		public	List<Transform>	children						= new List<Transform>();
		private	Transform		parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform										= value;
				value?.children.Add(this);
			}
		}

		public void Rotate (float x, float y, float z)
		{
			// Adds to the stored Euler angles with no wrapping, unlike Unity, whose eulerAngles
			// come back within 0 to 360.
			rotation.eulerAngles									+= new Vector3(x, y, z);
		}

		public void DetachChildren ()
		{
			foreach (Transform child in children.ToArray())
				child.parent										= null;
		}
	}

	public class MonoBehaviour : Component
	{
		public	bool	started;

		public object Send (string method, params object[] arguments)
		{
			MethodInfo found										= GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			return found?.Invoke(this, arguments);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Scene.Run(new Routine { owner = this, body = routine });
		}

		public void Invoke (string method, float time)
		{
			StartCoroutine(Invoking(method, time, 0));
		}

		public void InvokeRepeating (string method, float time, float repeatRate)
		{
			StartCoroutine(Invoking(method, time, repeatRate));
		}

		private IEnumerator Invoking (string method, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			Send(method);
			while (repeatRate > 0)
			{
				yield return new WaitForSeconds(repeatRate);
				Send(method);
			}
		}
	}

	public class WaitForSeconds
	{
		public	float	seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds											= seconds;
		}
	}

	public class Routine
	{
		public	MonoBehaviour	owner;
		public	IEnumerator		body;
		public	float			wake;
	}

	public static class Scene
	{
		public	static	string							name;
		public	static	Dictionary<string, Action>		levels			= new Dictionary<string, Action>();
		public	static	List<GameObject>				objects			= new List<GameObject>();
		public	static	List<GameObject>				destroyed		= new List<GameObject>();
		public	static	List<Routine>					routines		= new List<Routine>();
		public	static	string							nextLevel;

		public static void Load (string level)
		{
			objects.Clear();
			destroyed.Clear();
			routines.Clear();
			name													= level;
			levels[level]();
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
				behaviour.Send("Awake");
			Begin();
		}

		private static void Begin ()
		{
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour>().Where(behaviour => !behaviour.started))
			{
				behaviour.started									= true;
				if (behaviour.Send("Start") is IEnumerator routine)
					behaviour.StartCoroutine(routine);
			}
		}

		public static void Prefab (GameObject prefab)
		{
			Remove(prefab);
		}

		public static void Frame ()
		{
			Routine[] waiting										= routines.ToArray();
			// Each frame lasts a fixed 1/60 second times timeScale, unlike Unity, where deltaTime
			// follows the real frame time.
			Time.deltaTime											= Time.timeScale / 60;
			Begin();
			foreach (Rigidbody body in Find<Rigidbody>())
				Physics.Move(body, Find<Collider>());
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour>())
				behaviour.Send("Update");
			Time.time												+= Time.deltaTime;
			foreach (Routine routine in waiting.Where(routine => routine.wake <= Time.time + 1 / 120f && routines.Contains(routine)))
				Run(routine);
			foreach (GameObject gameObject in destroyed.ToArray())
				Remove(gameObject);
			destroyed.Clear();
			Input.Next();
			if (nextLevel != null)
				Load(nextLevel);
			nextLevel												= null;
		}

		public static T[] Find<T> ()
		{
			return objects.SelectMany(found => found.components).OfType<T>().ToArray();
		}

		public static void Send (GameObject gameObject, string method, params object[] arguments)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send(method, arguments);
		}

		public static void Run (Routine routine)
		{
			if (!routines.Contains(routine))
				routines.Add(routine);
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait										= routine.body.Current as WaitForSeconds;
			routine.wake											= Time.time + (wait == null ? 0 : wait.seconds);
		}

		public static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy											= new GameObject(original.name);
			copy.tag												= original.tag;
			copy.components											= original.components.Select(component => component.CopyTo(copy)).ToList();
			copy.transform											= copy.GetComponent<Transform>();
			copy.transform.children									= new List<Transform>();
			copy.transform.parent									= parent;
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			Send(copy, "Awake");
			return copy;
		}

		private static void Remove (GameObject gameObject)
		{
			objects.Remove(gameObject);
			routines.RemoveAll(routine => routine.owner.gameObject == gameObject);
			foreach (Transform child in gameObject.transform.children)
				Remove(child.gameObject);
		}
	}

	public struct Vector2
	{
		public	float	x;
		public	float	y;
	}

	public struct Vector3
	{
		public	float	x;
		public	float	y;
		public	float	z;

		public	static	readonly	Vector3	zero					= new Vector3(0, 0, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x													= x;
			this.y													= y;
			this.z													= z;
		}

		public float this[int axis]
		{
			get { return axis == 0 ? x : axis == 1 ? y : z; }
			set
			{
				if (axis == 0) x = value;
				else if (axis == 1) y = value;
				else z = value;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		public	Vector3	eulerAngles;
	}

	public static class Mathf
	{
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime)
		{
			float omega												= 2 / smoothTime;
			float offset											= current - target;
			float push												= (currentVelocity + omega * offset) * Time.deltaTime;
			float decay												= (float) Math.Exp(-omega * Time.deltaTime);
			currentVelocity											= (currentVelocity - omega * push) * decay;
			return target + (offset + push) * decay;
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		private	static	System.Random	numbers						= new System.Random();

		public static int Range (int min, int max)
		{
			return numbers.Next(min, max);
		}
	}

	public static class Time
	{
		public	static	float	timeScale							= 1;
		public	static	float	deltaTime;
		public	static	float	time;
	}

	public enum KeyCode
	{
		Space, Escape, Menu, T, U, UpArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		public	static	Vector3				mousePosition;
		public	static	bool				mouseButton;
		public	static	HashSet<KeyCode>	keys					= new HashSet<KeyCode>();
		private	static	bool				lastMouseButton;
		private	static	HashSet<KeyCode>	lastKeys				= new HashSet<KeyCode>();

		public static bool GetMouseButtonDown (int button)
		{
			// The button number is ignored, unlike Unity, where 0, 1 and 2 are separate mouse
			// buttons.
			return mouseButton && !lastMouseButton;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return !mouseButton && lastMouseButton;
		}

		public static bool GetKey (KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return lastKeys.Contains(key) && !keys.Contains(key);
		}

		public static bool GetButtonUp (string jump)
		{
			// The button name is ignored and only Space counts, unlike Unity, which reads the
			// named button from its input settings.
			return GetKeyUp(KeyCode.Space);
		}

		public static float GetAxis (string horizontal)
		{
			// The axis name is ignored and the value jumps straight to -1, 0 or 1, unlike Unity's
			// keyboard axes, which ease toward these values.
			return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		}

		public static void Next ()
		{
			lastMouseButton											= mouseButton;
			lastKeys												= new HashSet<KeyCode>(keys);
		}
	}

	public class Camera : Component
	{
		public	float	orthographicSize;
		public	float	pixelWidth;
		public	float	pixelHeight;

		public static Camera main
		{
			// With no camera tagged MainCamera this throws IndexOutOfRangeException, unlike Unity,
			// which returns null.
			get { return GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>(); }
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			// Always an orthographic, unrotated view, unlike Unity, which also handles perspective
			// cameras.
			float unit												= orthographicSize * 2 / pixelHeight;
			Vector3 offset											= new Vector3(position.x - pixelWidth / 2, position.y - pixelHeight / 2, 0) * unit;
			return new Ray { origin = transform.position + offset, direction = new Vector3(0, 0, 1) };
		}
	}

	public struct Ray
	{
		public	Vector3	origin;
		public	Vector3	direction;
	}

	public struct RaycastHit
	{
		public	Vector3		point;
		public	Transform	transform;
	}

	public class Rigidbody : Component
	{
		public	Vector3	velocity;
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public	Collider	collider;
		public	GameObject	gameObject;

		public Collision (Collider collider)
		{
			this.collider											= collider;
			gameObject												= collider.gameObject;
		}
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo													= new RaycastHit();
			float nearest											= float.MaxValue;
			foreach (Collider collider in Scene.Find<Collider>())
			{
				float distance										= Enter(ray, collider.transform);
				if (distance < 0 || distance >= nearest)
					continue;
				nearest												= distance;
				hitInfo												= new RaycastHit { point = ray.origin + ray.direction * distance, transform = collider.transform };
			}
			return hitInfo.transform != null;
		}

		private static float Enter (Ray ray, Transform box)
		{
			float near												= 0;
			float far												= float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float low											= box.position[axis] - box.localScale[axis] / 2;
				float high											= low + box.localScale[axis];
				if (ray.direction[axis] == 0)
				{
					if (ray.origin[axis] < low || ray.origin[axis] > high)
						return -1;
					continue;
				}
				float first											= (low - ray.origin[axis]) / ray.direction[axis];
				float second										= (high - ray.origin[axis]) / ray.direction[axis];
				near												= Math.Max(near, Math.Min(first, second));
				far													= Math.Min(far, Math.Max(first, second));
			}
			return near <= far ? near : -1;
		}

		public static void Move (Rigidbody body, Collider[] colliders)
		{
			body.transform.position									+= body.velocity * Time.deltaTime;
			foreach (Collider other in colliders.Where(other => other.gameObject != body.gameObject))
			{
				Vector3 position									= body.transform.position;
				Vector3 reach										= (body.transform.localScale + other.transform.localScale) * 0.5f;
				Vector3 overlap										= new Vector3();
				for (int axis = 0; axis < 3; axis++)
					overlap[axis]									= reach[axis] - Math.Abs(position[axis] - other.transform.position[axis]);
				if (overlap.x <= 0 || overlap.y <= 0 || overlap.z <= 0)
					continue;
				int least											= overlap.x < overlap.y ? 0 : 1;
				float side											= position[least] < other.transform.position[least] ? -1 : 1;
				Vector3 velocity									= body.velocity;
				position[least]										+= side * overlap[least];
				velocity[least]										= side * Math.Abs(velocity[least]);
				body.transform.position								= position;
				body.velocity										= velocity;
				Scene.Send(body.gameObject, "OnCollisionEnter", new Collision(other));
				Scene.Send(other.gameObject, "OnCollisionEnter", new Collision(body.gameObject.GetComponent<Collider>()));
			}
		}
	}

	public class TextMesh : Component
	{
		public	string	text;
	}

	public class AudioClip : Object
	{
	}

	public static class AudioSource
	{
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position)
		{
			// Prints the clip name instead of playing it, unlike Unity.
			Console.WriteLine("sound " + clip.name);
		}
	}

	public static class PlayerPrefs
	{
		private	static	Dictionary<string, object>	values			= new Dictionary<string, object>();

		public static int GetInt (string key)
		{
			return values.TryGetValue(key, out object value) ? (int) value : 0;
		}

		public static void SetInt (string key, int value)
		{
			values[key]												= value;
		}

		public static string GetString (string key)
		{
			return values.TryGetValue(key, out object value) ? (string) value : "";
		}

		public static void SetString (string key, string value)
		{
			values[key]												= value;
		}

		public static void DeleteAll ()
		{
			values.Clear();
		}
	}

	public static class Application
	{
		public static void LoadLevel (string name)
		{
			Scene.nextLevel											= name;
		}

		public static void ExternalCall (string functionName, params object[] args)
		{
			// Prints the call instead of calling a script function on the page, as Unity's web
			// player does.
			Console.WriteLine(functionName + " " + string.Join(" ", args));
		}
	}
}
