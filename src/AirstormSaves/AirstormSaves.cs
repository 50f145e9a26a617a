using System.Collections.Generic;
using ProtoBuf;

namespace AirstormSaves
{
	/// <summary>
	/// The level-start snapshot: every saved setting as a name and value pair.
	/// </summary>
	[ProtoContract]
	public class AirstormSaves
	{
		[ProtoMember(1)]
		public List<PlayerSaveData> saves;
	}
}
