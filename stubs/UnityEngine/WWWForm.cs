// Part of the engine stand-in: the fields and files of a web form, and the request body and headers that post them.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private const string Boundary = "----planet-form-boundary";

		private readonly List<KeyValuePair<string, byte[]>> _fields = new List<KeyValuePair<string, byte[]>>();
		private readonly List<string> _fileNames = new List<string>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? string.Empty)));
			_fileNames.Add(null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
			_fileNames.Add(fileName);
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=" + Boundary } }; }
		}

		// The multipart/form-data body: one part a field, a file part naming its file.
		public byte[] data
		{
			get
			{
				MemoryStream body = new MemoryStream();
				for (int i = 0; i < _fields.Count; i++)
				{
					string head = "--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + _fields[i].Key + "\""
						+ (_fileNames[i] != null ? "; filename=\"" + _fileNames[i] + "\"\r\nContent-Type: application/octet-stream" : string.Empty)
						+ "\r\n\r\n";
					byte[] headBytes = Encoding.UTF8.GetBytes(head);
					body.Write(headBytes, 0, headBytes.Length);
					body.Write(_fields[i].Value, 0, _fields[i].Value.Length);
					body.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + Boundary + "--\r\n");
				body.Write(end, 0, end.Length);
				return body.ToArray();
			}
		}
	}
}
