using ProtoBuf;

namespace AirstormSaves
{
	/// <summary>
	/// One saved setting; the value is kept as a string.
	/// </summary>
	[ProtoContract]
	public class PlayerSaveData
	{
		[ProtoMember(1)]
		public string name;
		[ProtoMember(2)]
		public string value;
	}
}
