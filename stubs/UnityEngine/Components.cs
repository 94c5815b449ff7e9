// Stand-in for the Unity engine, not Unity's code: components, and the engine's calls of the
// scripts' own methods by name (Awake, OnEnable, Start, Update, OnDisable, coroutines).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// This object's components and those of its children, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}

		private static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children)
			{
				Collect(child, found, includeInactive);
			}
		}

		internal void Send(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
			}
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		private bool awoken;

		public bool enabled
		{
			get { return isEnabled; }
			set { Change(new[] { this }, () => isEnabled = value); }
		}

		internal bool isLive
		{
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Makes the change, then calls OnEnable (after Awake, the first time) on the behaviours
		/// that it brought to life and OnDisable on those that it ended.
		/// </summary>
		internal static void Change(IEnumerable<Behaviour> behaviours, System.Action change)
		{
			Behaviour[] all = behaviours.ToArray();
			bool[] wasLive = all.Select(b => b.isLive).ToArray();
			change();
			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].isLive && !wasLive[i])
				{
					if (!all[i].awoken)
					{
						all[i].awoken = true;
						all[i].Send("Awake");
					}
					all[i].Send("OnEnable");
				}
				else if (wasLive[i] && !all[i].isLive)
				{
					all[i].Send("OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private class Routine
		{
			public IEnumerator steps;
			public float wait;
		}

		private readonly List<Routine> routines = new List<Routine>();
		internal bool started;

		/// <summary>
		/// Runs the routine to its first yield at once; the frames resume it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { steps = routine };
			if (Step(r))
			{
				routines.Add(r);
			}
		}

		internal void RunCoroutines(float deltaTime)
		{
			foreach (Routine r in routines.ToArray())
			{
				r.wait -= deltaTime;
				if (r.wait <= 0 && !Step(r))
				{
					routines.Remove(r);
				}
			}
		}

		private static bool Step(Routine r)
		{
			if (!r.steps.MoveNext())
			{
				return false;
			}
			WaitForSeconds w = r.steps.Current as WaitForSeconds;
			r.wait = w != null ? w.seconds : 0f;
			return true;
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Behaviour.Change(GetComponentsInChildren<Behaviour>(true), () =>
				{
					if (parentTransform != null)
					{
						parentTransform.children.Remove(this);
					}
					parentTransform = value;
					if (value != null)
					{
						value.children.Add(this);
					}
				});
			}
		}

		/// <summary>
		/// Finds a child by its relative path, such as "Child/Grandchild", inactive ones too.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
