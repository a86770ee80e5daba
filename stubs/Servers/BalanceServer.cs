// Stand-in for the game's balance server: tells every client the master server's address.
using Lidgren.Network;

public class BalanceServer {
	public string masterServerAddress;
	NetServer server;

	public BalanceServer(string masterServerAddress, int port) {
		this.masterServerAddress = masterServerAddress;
		NetPeerConfiguration config = new NetPeerConfiguration("NSMobile");
		config.Port = port;
		server = new NetServer(config);
	}

	public void Start() { server.Start(); }
	public void Shutdown() { server.Shutdown(""); }

	// Packet 1 [string address] as soon as a client is connected.
	public void Poll() {
		NetIncomingMessage m;
		while ((m = server.ReadMessage()) != null) {
			if (m.MessageType == NetIncomingMessageType.StatusChanged && (NetConnectionStatus)m.PeekByte() == NetConnectionStatus.Connected) {
				NetOutgoingMessage o = server.CreateMessage();
				o.Write((byte)1);
				o.Write(masterServerAddress);
				server.SendMessage(o, m.SenderConnection, NetDeliveryMethod.ReliableOrdered, 0);
			}
			server.Recycle(m);
		}
	}
}
