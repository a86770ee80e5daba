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

	// Packet 1 [string address] on Connected, and again whenever the client sends [byte 1].
	public void Poll() {
		NetIncomingMessage m;
		while ((m = server.ReadMessage()) != null) {
			bool answer = false;
			try {
				if (m.MessageType == NetIncomingMessageType.StatusChanged) answer = (NetConnectionStatus)m.ReadByte() == NetConnectionStatus.Connected;
				if (m.MessageType == NetIncomingMessageType.Data) answer = m.ReadByte() == 1;
			} catch { }
			if (answer) {
				NetOutgoingMessage o = server.CreateMessage();
				o.Write((byte)1);
				o.Write(masterServerAddress);
				server.SendMessage(o, m.SenderConnection, NetDeliveryMethod.ReliableOrdered, 0);
			}
			server.Recycle(m);
		}
	}
}
