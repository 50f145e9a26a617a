using System;
using System.Collections.Generic;
using System.Xml;

namespace AirStrike
{
	/// <summary>
	/// Reads Technique_types: every unit name with its TechniqueTypes, for TechniqueByType.
	/// </summary>
	public class TechniqueTypesContainer
	{
		/// <summary>
		/// Each child element names a unit (Name) and its type (Type); false when the root is missing
		/// or a type can't be read.
		/// </summary>
		public bool ParseTechniquesTypes(XmlElement root)
		{
			if (root == null)
				return false;
			Dictionary<string, TechniqueTypes> types = new Dictionary<string, TechniqueTypes>();
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement unit = node as XmlElement;
				if (unit == null)
					continue;
				TechniqueTypes type;
				if (!Enum.TryParse(unit.GetAttribute("Type"), out type))
					return false;
				types[unit.GetAttribute("Name")] = type;
			}
			TechniqueByType.types = types;
			return true;
		}
	}
}
