// Stand-in for the Unity engine, not Unity's code: the scene of GameObjects, with only the members
// that the game's scripts call. Every GameObject made is in the scene until it is destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Takes the object and its children out of the scene at once, after their OnDisable.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			Transform[] all = obj.transform.GetComponentsInChildren<Transform>(true);
			Behaviour.Change(obj.transform.GetComponentsInChildren<Behaviour>(true), () =>
			{
				foreach (Transform t in all)
				{
					t.gameObject.inScene = false;
					GameObject.scene.Remove(t.gameObject);
				}
			});
			obj.transform.parent = null;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		private bool activeSelf = true;

		public string name;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool active
		{
			get { return activeSelf; }
			set { Behaviour.Change(transform.GetComponentsInChildren<Behaviour>(true), () => activeSelf = value); }
		}

		internal bool activeInHierarchy
		{
			get { return inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string tagName)
		{
			return tag == tagName;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			components.Add(component);
			Behaviour.Change(component is Behaviour b ? new[] { b } : new Behaviour[0], () => component.gameObject = this);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.Find(c => c is T) as T;
		}

		/// <summary>
		/// Calls the method of that name, with the argument, on every component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				c.Send(methodName, value);
			}
		}

		/// <summary>
		/// Finds an active object by its name or by the end of its path, such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name)
		{
			return scene.Find(g => g.activeInHierarchy && ("/" + g.Path()).EndsWith("/" + name));
		}

		private string Path()
		{
			return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
		}
	}
}
