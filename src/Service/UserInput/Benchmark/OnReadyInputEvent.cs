/*
 * Produces only the 4-byte type header for a ready event; no payload follows and no reader is
 * provided.
 */
using System.IO;

namespace Planet.Service.UserInput.Benchmark
{
    public class OnReadyInputEvent : InputEventSerializer
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnReady; }
		}

		public byte[] Serialize()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					Serialize(writer);
					return stream.ToArray();
				}
			}
		}
	}
}
