// Stand-in for the Unity engine's built-in components: colliders, 2D rigid body, mesh renderer, camera.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		public Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0)); } }
	}

	public class BoxCollider2D : Collider2D { }

	public class BoxCollider : Behaviour { }

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		Vector2 velocity;
		// A unit mass, the force given over one 0.02 s physics step.
		public void AddForce(Vector2 force) { velocity += force * 0.02f; }
		internal void Step(float dt)
		{
			velocity += new Vector2(0, -9.81f * gravityScale * dt);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	// Screen and view: a fixed 1280 x 720 screen, 100 pixels a world unit around the camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 3.6f;
		public static Camera main
		{
			get
			{
				var go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
		}
		internal bool InView(Vector3 p)
		{
			Vector3 c = transform.position;
			float half = orthographicSize * Screen.width / Screen.height;
			return System.Math.Abs(p.x - c.x) <= half && System.Math.Abs(p.y - c.y) <= orthographicSize;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}
}
