/*
 * Serializes one boolean after the type header, 5 bytes in all. Deserialize reads just that
 * boolean, so the header must be consumed first.
 */
using System.IO;

namespace Planet.Service.UserInput.Benchmark
{
	public class OnFlyDownInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnFlyDown; }
		}

		public bool Deserialize(BinaryReader reader)
		{
			return reader.ReadBoolean();
		}

		public byte[] Serialize(bool obj)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					writer.Write(obj);
					return stream.ToArray();
				}
			}
		}
	}
}
