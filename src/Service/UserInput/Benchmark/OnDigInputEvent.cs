/*
 * Serializes a dig event as the type header, the finger position and the two dig timing floats, 20
 * bytes in all. Deserialize expects the header to be read already, fills the given DigEventArgs
 * with the times and returns the position.
 */
using System.IO;
using UnityEngine;

namespace Planet.Service.UserInput.Benchmark
{
	public class OnDigInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnDig; }
		}

		public Vector2 Deserialize(BinaryReader reader, DigEventArgs digEventArgs)
		{
			var fingerPosition = new Vector2(reader.ReadSingle(), reader.ReadSingle());
			digEventArgs.TimeDigStart = reader.ReadSingle();
			digEventArgs.DigTimeDelay = reader.ReadSingle();
			return fingerPosition;
		}

		public byte[] Serialize(Vector2 position, DigEventArgs digEventArgs)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					writer.Write(position.x);
					writer.Write(position.y);
					writer.Write(digEventArgs.TimeDigStart);
					writer.Write(digEventArgs.DigTimeDelay);
					// The returned array holds only the bytes written to the stream.
					return stream.ToArray();
				}
			}
		}
	}
}
