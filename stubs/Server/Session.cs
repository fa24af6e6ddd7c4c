// One connection to the multiplayer stand-in: reads and writes length-prefixed pMessages with the game's own
// WrldSerializer, and holds what the server knows of the player on it.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using protocol;
using ProtoBuf;

namespace Server {
	public class Session {
		static int s_Count;
		readonly WrldSerializer m_Serializer = new WrldSerializer ();
		readonly TcpClient m_Client;
		readonly Stream m_Stream;
		readonly object m_WriteLock = new object ();

		public Session (TcpClient client)
		{
			m_Client = client;
			m_Stream = client.GetStream ();
			Number = Interlocked.Increment (ref s_Count);
			Subscribed = new HashSet<ChunkKey> ();
		}

		public int Number { get; private set; }
		public bool Closed { get; private set; }
		public Account Account { get; set; }
		public Room Room { get; set; }
		public pMapPosition Position { get; set; }
		public string Language { get; set; }
		public HashSet<ChunkKey> Subscribed { get; private set; }

		public pMessage Receive ()
		{
			return (pMessage)m_Serializer.DeserializeWithLengthPrefix (m_Stream, null, typeof (pMessage), PrefixStyle.Fixed32BigEndian, 0);
		}

		public void Send (pMessage message)
		{
			try {
				lock (m_WriteLock) {
					m_Serializer.SerializeWithLengthPrefix (m_Stream, message, typeof (pMessage), PrefixStyle.Fixed32BigEndian, 0);
					m_Stream.Flush ();
				}
			} catch (IOException) {
				Close ();
			}
		}

		public void Close ()
		{
			Closed = true;
			m_Client.Close ();
		}
	}
}
