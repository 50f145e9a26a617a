// Stand-in for Unity 4's legacy ParticleEmitter (engine not on this machine): keeps whether it emits.
namespace UnityEngine
{
	/// A legacy particle emitter; emits nothing visible, keeps its emit switch.
	public class ParticleEmitter : Component
	{
		/// Whether new particles are emitted.
		public bool emit { get; set; } = true;
	}
}
