// Stand-in for Unity, not Unity: renderers, camera, assets, sound, colliders and rigidbodies.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		internal float width;

		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetWidth(float start, float end) => width = start;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
	}

	public class Projector : Behaviour { }
	public class GUIText : Behaviour { }
	public class GUIStyle { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() => Console.WriteLine("sound " + clip.name);
		public void Stop() { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public Vector3 center;
		public int direction = 1;
	}

	public enum ForceMode { Impulse = 1 }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
	}

	public class Collision
	{
		public GameObject gameObject;
	}
}
