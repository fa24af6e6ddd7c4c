using System.IO;
using Planet.Service.UserInput.Benchmark;

/// <summary>
/// Carries no payload; the record holds only the type header.
/// </summary>
public class OnDigStopInputEvent : InputEventSerializer
{
	protected override InputEventType Type
	{
		get { return InputEventType.OnDigStop; }
	}

	public byte[] Serialize()
	{
		using (var stream = new MemoryStream())
		{
			using (var writer = new BinaryWriter(stream))
			{
				Serialize(writer);
				// The returned array holds only the written header bytes.
				return stream.ToArray();
			}
		}
	}
}
