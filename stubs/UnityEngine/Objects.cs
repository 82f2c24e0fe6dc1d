// Stand-in for Unity, not Unity: objects, game objects, components and transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool Alive => !destroyed;

		public static implicit operator bool(Object o) => (object)o != null && o.Alive;
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);
		public static void Destroy(Object obj) => Engine.destroying.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
		}

		internal IEnumerable<GameObject> Family() =>
			new[] { this }.Concat(Engine.objects.Where(o => o.transform.parent == transform).SelectMany(o => o.Family()));

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		internal override bool Alive => gameObject.Alive;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component =>
			gameObject.Family().SelectMany(g => g.components.OfType<T>()).ToArray();

		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent != null ? parent.position + localPosition : localPosition; }
			set { localPosition = parent != null ? value - parent.position : value; }
		}

		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Translate(Vector3 translation) => position += rotation * translation;

		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			if (axis.sqrMagnitude > 0)
				rotation = rotation * Quaternion.AngleAxisRadians(axis.normalized, angle);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = (worldPosition - position).normalized;
			if (forward.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(forward);
		}
	}
}
