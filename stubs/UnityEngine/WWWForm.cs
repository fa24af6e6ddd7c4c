// Part of the engine stand-in: the fields and files of a web form, held for the call that posts them.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, byte[]>> _fields = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? string.Empty)));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
		}
	}
}
