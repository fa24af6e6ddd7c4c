/*
 * Serializes a select event as the type header, a one-byte select flag and two position floats, 13
 * bytes in all. Deserialize reads them in that order after the header and returns the flag through
 * its out parameter.
 */
using System.IO;
using UnityEngine;

namespace Planet.Service.UserInput.Benchmark
{
	public class OnSelectInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnSelect; }
		}

		public byte[] Serialize(bool isSelect, Vector2 position)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					writer.Write(isSelect);
					writer.Write(position.x);
					writer.Write(position.y);
					return stream.ToArray();
				}
			}
		}

		public Vector2 Deserialize(BinaryReader reader, out bool isSelect)
		{
			isSelect = reader.ReadBoolean();
			return new Vector2(reader.ReadSingle(), reader.ReadSingle());
		}
	}
}
