// Part of the engine stand-in (UnityEngine): a text or binary file loaded with Resources.Load.
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] m_Bytes;

		public TextAsset () : this (new byte[0]) { }

		internal TextAsset (byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return new UTF8Encoding (false).GetString (m_Bytes).TrimStart ('\uFEFF'); } }
		public byte[] bytes { get { return (byte[])m_Bytes.Clone (); } }

		public override string ToString () { return text; }
	}
}
