/*
 * Serializes a rotation as the type header followed by its three Euler angles in degrees.
 * Deserialize expects the header to be read already and rebuilds the same orientation with
 * Quaternion.Euler.
 */
using System.IO;
using UnityEngine;

namespace Planet.Service.UserInput.Benchmark
{
	public class OnLookInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnLook; }
		}

		public Quaternion Deserialize(BinaryReader reader)
		{
			return Quaternion.Euler(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}

		public byte[] Serialize(Quaternion quaternion)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					var vector = quaternion.eulerAngles;
					writer.Write(vector.x);
					writer.Write(vector.y);
					writer.Write(vector.z);
					return stream.ToArray();
				}
			}
		}
	}
}
