using System.Collections.Generic;
using UnityEngine;

namespace AirStrike
{
	/// <summary>
	/// The unit types that TechniqueTypesContainer read last, by unit name.
	/// </summary>
	public static class TechniqueByType
	{
		internal static Dictionary<string, TechniqueTypes> types = new Dictionary<string, TechniqueTypes>();

		public static TechniqueTypes GetTechniqueTypeByName(string name)
		{
			TechniqueTypes type;
			if (types.TryGetValue(name, out type))
				return type;
			Debug.LogError("Unknown technique type for unit: " + name);
			return TechniqueTypes.Unknown;
		}
	}
}
