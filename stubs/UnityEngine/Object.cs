// Stand-in for the Unity engine (UnityEngine.Object): ids, names, Destroy and Instantiate.
namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;

		public virtual string name { get; set; }

		public int GetInstanceID()
		{
			return instanceId;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
				go.DestroyTree();
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null)
				go = ((Component)original).gameObject;
			GameObject copy = go.Copy(null);
			if (original is GameObject)
				return copy;
			return copy.GetComponent(original.GetType());
		}

		internal Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextId;
			return copy;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}
}
