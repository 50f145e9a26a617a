// Stand-in for Unity's TextAsset (engine not on this machine): the text of a file under Resources.
namespace UnityEngine
{
	/// A text file asset.
	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string text) { content = text; }

		/// The file's text.
		public string text { get { return content; } }

		/// The file's text.
		public override string ToString() { return content; }
	}
}
