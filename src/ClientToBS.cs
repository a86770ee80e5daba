using UnityEngine;
using Lidgren.Network;

/// <summary>
/// Client link to the balance server, which tells the client the master server's address. It sits
/// on the "Clients" object with ClientToMS and ClientToGS, starts the whole connection chain when
/// the menu scene first starts, and keeps that object alive across scene loads.
/// </summary>
public class ClientToBS : MonoBehaviour {
	// Settings, as the inspector sets them.
	public string balanceServerIP = "127.0.0.1";
	public int balanceServerPort = 14243;
	public bool isLocalHostForTablets = false;
	public static string localMacIP = "127.0.0.1";

	// True while the master server address from the balance server can be trusted. ClientToMS
	// clears it when the master server drops, so the next Connect asks the balance server again.
	public bool isBalanceServerOnline = false;
	public MenuHandler menuHandler;
	NetClient client;
	ClientToMS clientToMS;
	string masterServerIP;
	bool connectToMasterServer = false;
	float reconnectTime = -1f;
	static ClientToBS instance;

	void Awake () {
		// Every load of the menu scene brings a new "Clients" object; only the first one lives on.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		clientToMS = GetComponent<ClientToMS>();
		client = new NetClient(new NetPeerConfiguration("NSMobile"));
		client.Start();
		Connect();
	}

	/// <summary>
	/// Brings the client back to the master server: directly after a game server visit while its
	/// address is still trusted, otherwise (logout, lost link) through the balance server. The
	/// master server link is made from Update, once the menu scene is there to show it.
	/// </summary>
	public void Connect () {
		if (isBalanceServerOnline && clientToMS.disconnectBecouseJoinToGS) {
			connectToMasterServer = true;
			return;
		}
		client.Connect(GetIpToBS(), balanceServerPort);
	}

	public string GetIpToBS () {
		return balanceServerIP;
	}

	void Update () {
		if (connectToMasterServer && menuHandler != null) {
			connectToMasterServer = false;
			clientToMS.ConnectToMasterServer(masterServerIP);
		}
		if (reconnectTime > 0f && Time.time > reconnectTime) {
			reconnectTime = -1f;
			client.Connect(GetIpToBS(), balanceServerPort);
		}
		if (client.Status != NetPeerStatus.Running) return;
		NetIncomingMessage inmsg = client.ReadMessage();
		if (inmsg == null) return;
		if (inmsg.MessageType == NetIncomingMessageType.StatusChanged) {
			NetConnectionStatus status = (NetConnectionStatus)inmsg.ReadByte();
			if (status == NetConnectionStatus.InitiatedConnect) menuHandler.ShowConnectingScreen(true, "Connecting to balance server...");
			// A balance server that cannot be reached is tried again every 5 seconds.
			if (status == NetConnectionStatus.Disconnected && !isBalanceServerOnline) {
				menuHandler.ShowConnectingScreen(true, "Balance server is offline. Reconnecting...");
				reconnectTime = Time.time + 5f;
			}
		}
		if (inmsg.MessageType == NetIncomingMessageType.Data && inmsg.LengthBytes > 1 && inmsg.ReadByte() == 1) {
			// Packet 1: the master server's address. The balance server is not needed any more.
			try { masterServerIP = inmsg.ReadString(); } catch { return; }
			isBalanceServerOnline = true;
			client.Disconnect("");
			clientToMS.ConnectToMasterServer(masterServerIP);
		}
		client.Recycle(inmsg);
	}
}
