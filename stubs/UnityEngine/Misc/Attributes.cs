// Stand-in for Unity's script attributes (engine not on this machine): markers for the inspector and editor, no effect here.
using System;

namespace UnityEngine
{
	/// Shows a private field in the inspector and serializes it.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// Hides a public field from the inspector.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// Lets a behaviour's events run in the editor as well.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
