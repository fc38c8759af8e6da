// Stand-in for the Unity engine: GameObject, its components, activation, messages, and the scene
// wiring that stands in for scene and prefab files (blank placeholders for serialized fields).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool placeholder;
		internal bool destroyed;
		bool active = true;
		Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.owner = this;
			components.Add(trans);
			all.Add(this);
		}

		internal override bool IsDestroyed
		{
			get { return destroyed; }
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Notify(!was);
		}

		void Notify(bool enable)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || destroyed)
					continue;
				if (enable)
					Wake(b);
				else
				{
					if (b.enabled)
						PlayerLoop.Call(b, "OnDisable");
					PlayerLoop.StopAll(b);
				}
			}
			foreach (Transform child in trans.children.ToArray())
			{
				if (child.gameObject.active)
					child.gameObject.Notify(enable);
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				PlayerLoop.Call(b, "Awake");
			}
			if (b.enabled && !b.gameObject.destroyed)
				PlayerLoop.Call(b, "OnEnable");
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return trans;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			Wire(c);
			if (c is MonoBehaviour && activeInHierarchy)
				Wake((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			// A placeholder stands in for missing art: it answers with a blank component.
			return placeholder ? AddComponent(type) : null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>
		/// Only whole names are compared, so "Root/Child" matches just an object named exactly
		/// that, unlike Unity, which walks the hierarchy for a name containing a slash.
		/// </summary>
		public static GameObject Find(string name)
		{
			for (int i = all.Count - 1; i >= 0; --i)
			{
				if (all[i].name == name && all[i].activeInHierarchy)
					return all[i];
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName, value);
				if (m == null)
					continue;
				received = true;
				PlayerLoop.Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Each serialized field that the scene would fill gets a blank child object named after it.
		static void Wire(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
						continue;
					Type ft = f.FieldType;
					// An array field gets three placeholders named after the field plus 0, 1 and
					// 2, whereas in Unity its length and contents come only from the serialized
					// scene data.
					if (ft.IsArray && IsWired(ft.GetElementType()))
					{
						Array items = Array.CreateInstance(ft.GetElementType(), 3);
						for (int i = 0; i < 3; ++i)
							items.SetValue(c.gameObject.Placeholder(f.Name + i, ft.GetElementType()), i);
						f.SetValue(c, items);
					}
					else if (IsWired(ft))
					{
						f.SetValue(c, c.gameObject.Placeholder(f.Name, ft));
					}
				}
			}
		}

		static bool IsWired(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		object Placeholder(string childName, Type type)
		{
			GameObject child = new GameObject(childName);
			child.placeholder = true;
			child.transform.parent = trans;
			if (type == typeof(GameObject))
				return child;
			return child.GetComponent(type);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.placeholder = placeholder;
			copy.active = active;
			copy.trans.parent = parent;
			copy.trans.localPosition = trans.localPosition;
			copy.trans.localScale = trans.localScale;
			copy.trans.localEulerAngles = trans.localEulerAngles;
			foreach (Component c in components)
			{
				if (c is Transform)
					continue;
				Component k = (Component)c.CloneObject();
				k.owner = copy;
				MonoBehaviour b = k as MonoBehaviour;
				if (b != null)
					b.awoken = b.started = false;
				copy.components.Add(k);
			}
			foreach (Transform child in trans.children.ToArray())
				child.gameObject.Copy(copy.trans);
			if (parent == null && copy.activeInHierarchy)
				copy.Notify(true);
			return copy;
		}

		internal void DestroyTree()
		{
			if (destroyed)
				return;
			bool was = activeInHierarchy;
			foreach (Transform child in trans.children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !b.awoken)
					continue;
				if (was && b.enabled)
					PlayerLoop.Call(b, "OnDisable");
				PlayerLoop.Call(b, "OnDestroy");
				PlayerLoop.StopAll(b);
			}
			destroyed = true;
			all.Remove(this);
			trans.parent = null;
		}
	}
}
