// Stand-in for UnityEngine's ParticleSystem: no particles, just alive for its duration after its object becomes active.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Seconds (scaled time) it stays alive after its object becomes active.
		public float duration = 1f;
		float start;
		// The last check that saw it active; one older than the latest means it has just become active.
		int seen = int.MinValue;
		static int checks;

		public bool IsAlive(bool withChildren = true)
		{
			if (!gameObject.activeInHierarchy)
			{
				return false;
			}
			if (seen < checks)
			{
				start = Time.time;
				seen = checks;
			}
			return Time.time - start < duration;
		}

		// Once a frame (from the Animators' step): notes which systems have become active.
		internal static void Track()
		{
			checks++;
			foreach (ParticleSystem p in Host.Live<ParticleSystem>())
			{
				if (p.seen < checks - 1)
				{
					p.start = Time.time;
				}
				p.seen = checks;
			}
		}
	}
}
