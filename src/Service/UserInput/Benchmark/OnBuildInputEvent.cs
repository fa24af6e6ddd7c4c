using System.IO;
using UnityEngine;

namespace Planet.Service.UserInput.Benchmark
{
	/// <summary>
	/// Record layout: type int, then the screen position as two floats, x first and then y.
	/// </summary>
	public class OnBuildInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnBuild; }
		}

		/// <summary>
		/// Expects the reader to sit just past the type header.
		/// </summary>
		public Vector2 Deserialize(BinaryReader reader)
		{
			return new Vector2(reader.ReadSingle(), reader.ReadSingle());
		}

		public byte[] Serialize(Vector2 position)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					writer.Write(position.x);
					writer.Write(position.y);
					// ToArray copies only the bytes written, not the stream's whole internal buffer,
					// which can be longer.
					return stream.ToArray();
				}
			}
		}
	}
}
