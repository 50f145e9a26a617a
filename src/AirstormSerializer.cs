using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// Writes and reads the save contracts as protocol buffers.
/// </summary>
public class AirstormSerializer
{
	public void Serialize(Stream dest, object value)
	{
		RuntimeTypeModel.Default.Serialize(dest, value);
	}

	public object Deserialize(Stream source, object value, Type type)
	{
		return RuntimeTypeModel.Default.Deserialize(source, value, type);
	}
}
