// Stand-in for the Unity engine: Camera, ParticleSystem and ParticleEmitter. Nothing is drawn; a
// screen point maps to the same world point.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}
}
