// Stand-in for Unity's ParticleSystem (engine not on this machine): keeps its emission rate.
namespace UnityEngine
{
	/// A particle system; emits nothing visible, keeps its rate.
	public class ParticleSystem : Component
	{
		/// Particles emitted per second.
		public float emissionRate { get; set; } = 10f;
	}
}
