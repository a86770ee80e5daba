// Replacement for the Lidgren networking library: peers, client, server and connections, with the
// transport handed to LiteNetLib. Events are polled on the caller's thread in ReadMessage.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LNL = LiteNetLib;

namespace Lidgren.Network
{
	public class NetPeerConfiguration
	{
		public readonly string AppIdentifier;
		public int Port; // 0 = any
		public int MaximumConnections = 32;
		public NetPeerConfiguration(string appIdentifier) { AppIdentifier = appIdentifier; }
	}

	public class NetConnection
	{
		internal NetPeer owner;
		internal LNL.NetPeer peer;
		public NetConnectionStatus Status { get; internal set; }
		public IPEndPoint RemoteEndPoint { get; internal set; }
		public object Tag;

		internal NetConnection(NetPeer owner) { this.owner = owner; }

		public void Disconnect(string byeMessage)
		{
			if (Status == NetConnectionStatus.Disconnected) return;
			if (peer != null) peer.Disconnect(Encoding.UTF8.GetBytes(byeMessage ?? ""));
			owner.SetStatus(this, NetConnectionStatus.Disconnected, byeMessage);
		}

		internal NetSendResult Send(NetOutgoingMessage msg, NetDeliveryMethod method, int channel)
		{
			if (Status != NetConnectionStatus.Connected) return NetSendResult.FailedNotConnected;
			LNL.DeliveryMethod m = method switch {
				NetDeliveryMethod.Unreliable => LNL.DeliveryMethod.Unreliable,
				NetDeliveryMethod.UnreliableSequenced => LNL.DeliveryMethod.Sequenced,
				NetDeliveryMethod.ReliableUnordered => LNL.DeliveryMethod.ReliableUnordered,
				NetDeliveryMethod.ReliableSequenced => LNL.DeliveryMethod.ReliableSequenced,
				_ => LNL.DeliveryMethod.ReliableOrdered };
			peer.Send(msg.data, 0, msg.len, (byte)channel, m);
			return NetSendResult.Sent;
		}
	}

	public abstract class NetPeer
	{
		LNL.NetManager manager;
		readonly Queue<NetIncomingMessage> queue = new Queue<NetIncomingMessage>();
		internal readonly List<NetConnection> conns = new List<NetConnection>();
		public NetPeerConfiguration Configuration { get; }
		public NetPeerStatus Status { get; private set; }

		protected NetPeer(NetPeerConfiguration config) { Configuration = config; }

		public void Start()
		{
			if (manager != null) return;
			var l = new LNL.EventBasedNetListener();
			var m = new LNL.NetManager(l) {
				ChannelsCount = 32, IPv6Enabled = false, AutoRecycle = true,
				DisconnectTimeout = 5000, ReconnectDelay = 500, MaxConnectAttempts = 6 }; // a refused connect fails in ~3 s
			l.ConnectionRequestEvent += r => {
				if (this is NetServer && m.ConnectedPeersCount < Configuration.MaximumConnections) r.AcceptIfKey(Configuration.AppIdentifier);
				else r.Reject();
			};
			l.PeerConnectedEvent += p => {
				var c = p.Tag as NetConnection;
				if (c == null) {
					p.Tag = c = new NetConnection(this) { peer = p, RemoteEndPoint = new IPEndPoint(p.Address, p.Port) };
					conns.Add(c);
				}
				SetStatus(c, NetConnectionStatus.Connected, "");
			};
			l.PeerDisconnectedEvent += (p, info) => {
				var c = p.Tag as NetConnection;
				if (c == null) return;
				var extra = info.AdditionalData;
				SetStatus(c, NetConnectionStatus.Disconnected, extra != null && extra.AvailableBytes > 0 ? Encoding.UTF8.GetString(extra.GetRemainingBytes()) : info.Reason.ToString());
			};
			l.NetworkReceiveEvent += (p, r, ch, dm) => {
				var c = p.Tag as NetConnection;
				if (c == null || c.Status != NetConnectionStatus.Connected) return;
				queue.Enqueue(new NetIncomingMessage(NetIncomingMessageType.Data, r.GetRemainingBytes(), c) {
					SequenceChannel = ch,
					DeliveryMethod = dm switch {
						LNL.DeliveryMethod.Unreliable => NetDeliveryMethod.Unreliable,
						LNL.DeliveryMethod.Sequenced => NetDeliveryMethod.UnreliableSequenced,
						LNL.DeliveryMethod.ReliableUnordered => NetDeliveryMethod.ReliableUnordered,
						LNL.DeliveryMethod.ReliableSequenced => NetDeliveryMethod.ReliableSequenced,
						_ => NetDeliveryMethod.ReliableOrdered } });
			};
			if (!m.Start(IPAddress.Any, IPAddress.IPv6Any, this is NetServer ? Configuration.Port : 0))
				throw new NetException("Could not bind UDP port " + Configuration.Port);
			manager = m;
			Status = NetPeerStatus.Running;
		}

		// Status changes are delivered as StatusChanged messages: status byte, then a reason string.
		// Disconnected is final and reported once per connection.
		internal void SetStatus(NetConnection c, NetConnectionStatus s, string reason)
		{
			if (c.Status == s || c.Status == NetConnectionStatus.Disconnected) return;
			c.Status = s;
			if (s == NetConnectionStatus.Disconnected) {
				conns.Remove(c);
				if (this is NetClient cl && cl.ServerConnection == c) cl.ServerConnection = null;
			}
			var m = new NetOutgoingMessage();
			m.Write((byte)s);
			m.Write(reason);
			queue.Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, m.data.AsSpan(0, m.len).ToArray(), c));
		}

		internal LNL.NetPeer ConnectPeer(IPEndPoint ep)
		{
			return manager == null ? null : manager.Connect(ep, Configuration.AppIdentifier);
		}

		public NetIncomingMessage ReadMessage()
		{
			if (manager != null) manager.PollEvents();
			return queue.Count > 0 ? queue.Dequeue() : null;
		}

		/// <summary>
		/// Does nothing in this stub, whereas Lidgren returns the message to its pool for reuse.
		/// </summary>
		public void Recycle(NetIncomingMessage msg) { }

		public NetOutgoingMessage CreateMessage() { return new NetOutgoingMessage(); }

		public void Shutdown(string bye)
		{
			foreach (var c in conns.ToArray()) c.Disconnect(bye);
			if (manager != null) manager.Stop();
			manager = null;
			// Stops at once and reports NotRunning, whereas Lidgren only sets ShutdownRequested
			// here and finishes the shutdown on its network thread.
			Status = NetPeerStatus.NotRunning;
		}
	}

	public class NetClient : NetPeer
	{
		public NetConnection ServerConnection { get; internal set; }
		public NetConnectionStatus ConnectionStatus { get { return ServerConnection == null ? NetConnectionStatus.Disconnected : ServerConnection.Status; } }

		public NetClient(NetPeerConfiguration config) : base(config) { }

		public NetConnection Connect(string host, int port)
		{
			if (ServerConnection != null) return ServerConnection;
			IPAddress ip = null;
			try { ip = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork); } catch (Exception) { }
			var c = ServerConnection = new NetConnection(this);
			conns.Add(c);
			SetStatus(c, NetConnectionStatus.InitiatedConnect, "");
			if (ip != null) c.RemoteEndPoint = new IPEndPoint(ip, port);
			// Before Start this gives no peer, so Connect reports Disconnected, whereas Lidgren
			// throws when Connect is called on a peer that is not running.
			c.peer = ip == null ? null : ConnectPeer(c.RemoteEndPoint);
			if (c.peer == null) SetStatus(c, NetConnectionStatus.Disconnected, "Could not connect to " + host);
			else c.peer.Tag = c;
			return c;
		}

		public void Disconnect(string byeMessage)
		{
			if (ServerConnection != null) ServerConnection.Disconnect(byeMessage);
		}

		public NetSendResult SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method) { return SendMessage(msg, method, 0); }

		public NetSendResult SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method, int sequenceChannel)
		{
			return ServerConnection == null ? NetSendResult.FailedNotConnected : ServerConnection.Send(msg, method, sequenceChannel);
		}
	}

	public class NetServer : NetPeer
	{
		public NetServer(NetPeerConfiguration config) : base(config) { }

		public List<NetConnection> Connections { get { return conns.FindAll(c => c.Status == NetConnectionStatus.Connected); } }

		public NetSendResult SendMessage(NetOutgoingMessage msg, NetConnection recipient, NetDeliveryMethod method, int sequenceChannel)
		{
			return recipient == null ? NetSendResult.FailedNotConnected : recipient.Send(msg, method, sequenceChannel);
		}

		public NetSendResult SendMessage(NetOutgoingMessage msg, IList<NetConnection> recipients, NetDeliveryMethod method, int sequenceChannel)
		{
			var r = NetSendResult.FailedNotConnected;
			foreach (var c in recipients)
				if (SendMessage(msg, c, method, sequenceChannel) == NetSendResult.Sent) r = NetSendResult.Sent;
			return r;
		}
	}
}
