// The multiplayer stand-in's core: the loopback listener, one reader thread a connection, and the dispatch of
// each received pMessage to the handler marked [On(its type)]. Handlers run one at a time under one lock, so
// the state they share needs no other locking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using protocol;

namespace Server {
	[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
	public sealed class OnAttribute : Attribute {
		public OnAttribute (pMessage.Type type) { Type = type; }
		public pMessage.Type Type { get; private set; }
	}

	public partial class GameServer {
		readonly object m_Lock = new object ();
		readonly Dictionary<pMessage.Type, Action<Session, pMessage>> m_Handlers = new Dictionary<pMessage.Type, Action<Session, pMessage>> ();
		readonly List<Session> m_Sessions = new List<Session> ();
		long m_Tick;

		public GameServer ()
		{
			foreach (MethodInfo method in GetType ().GetMethods (BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
				foreach (OnAttribute on in method.GetCustomAttributes (typeof (OnAttribute), false))
					m_Handlers[on.Type] = (Action<Session, pMessage>)Delegate.CreateDelegate (typeof (Action<Session, pMessage>), this, method);
			CreateRooms ();
		}

		// The server's clock in ticks, as the game counts them (20 a second).
		public long Tick { get { return m_Tick; } }

		public void Run (int port)
		{
			var listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			Console.WriteLine ("Server listening on 127.0.0.1:{0}", port);
			new Thread (() => {
				while (true) {
					Thread.Sleep (50);
					Interlocked.Increment (ref m_Tick);
				}
			}) { IsBackground = true, Name = "Tick" }.Start ();
			while (true) {
				TcpClient client = listener.AcceptTcpClient ();
				client.NoDelay = true;
				var session = new Session (client);
				lock (m_Lock)
					m_Sessions.Add (session);
				new Thread (() => Serve (session)) { IsBackground = true, Name = "Session" }.Start ();
			}
		}

		void Serve (Session session)
		{
			Log (session, "connected");
			try {
				pMessage message;
				while ((message = session.Receive ()) != null) {
					lock (m_Lock) {
						Action<Session, pMessage> handler;
						if (m_Handlers.TryGetValue (message.type, out handler)) {
							Log (session, "< " + message.type);
							handler (session, message);
						} else {
							Log (session, "< " + message.type + " (not answered)");
						}
					}
				}
			} catch (Exception e) {
				if (!session.Closed)
					Log (session, "connection ended: " + e.GetType ().Name + ": " + e.Message);
			}
			lock (m_Lock) {
				m_Sessions.Remove (session);
				OnDisconnected (session);
			}
			session.Close ();
			Log (session, "disconnected");
		}

		// Called under the lock when a connection ends.
		partial void Disconnected (Session session);

		void OnDisconnected (Session session)
		{
			LeaveRoom (session);
			Disconnected (session);
		}

		public static void Log (Session session, string text)
		{
			Console.WriteLine ("[{0}] {1}", session.Account != null ? session.Account.Nickname : "#" + session.Number, text);
		}

		public void Send (Session session, pMessage message)
		{
			if (message.type != pMessage.Type.PING_EVENT && message.type != pMessage.Type.PLAYER_MOVE_EVENT)
				Log (session, "> " + message.type);
			session.Send (message);
		}

		public void ActionSucceeded (Session session, pMessage action)
		{
			Send (session, new pMessage { type = pMessage.Type.ACTION_SUCCEEDED_EVENT, action_succeeded_event = new pActionSucceededEvent { action_type = (int)action.type } });
		}

		public void ActionFailed (Session session, pMessage action, ActionError error)
		{
			Send (session, new pMessage { type = pMessage.Type.ACTION_FAILED_EVENT, action_failed_event = new pActionFailedEvent { action_type = (int)action.type, error_code = error } });
		}

		public IEnumerable<Session> Sessions { get { return m_Sessions; } }
	}
}
