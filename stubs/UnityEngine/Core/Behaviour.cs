// Stand-in for Unity's Behaviour (engine not on this machine): a component that can be enabled and disabled.
namespace UnityEngine
{
	/// A component with an enabled flag.
	public class Behaviour : Component
	{
		bool _enabled = true;

		/// Turning a MonoBehaviour on while its object is active calls OnEnable; off calls OnDisable.
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; EnabledChanged(); }
		}

		internal virtual void EnabledChanged() { }
	}
}
