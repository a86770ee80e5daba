// Replacement for the Lidgren networking library: the enums its callers use.
namespace Lidgren.Network
{
	public enum NetPeerStatus { NotRunning, Starting, Running, ShutdownRequested }

	public enum NetConnectionStatus : byte { None, InitiatedConnect, ReceivedInitiation, RespondedAwaitingApproval, RespondedConnect, Connected, Disconnecting, Disconnected }

	public enum NetIncomingMessageType { Error, StatusChanged, UnconnectedData, ConnectionApproval, Data, Receipt, DiscoveryRequest, DiscoveryResponse, VerboseDebugMessage, DebugMessage, WarningMessage, ErrorMessage, NatIntroductionSuccess, ConnectionLatencyUpdated }

	/// <summary>
	/// Numbered 0 to 5 here, unlike Lidgren's 0, 1, 2, 34, 35, 67.
	/// </summary>
	public enum NetDeliveryMethod : byte { Unknown, Unreliable, UnreliableSequenced, ReliableUnordered, ReliableSequenced, ReliableOrdered }

	public enum NetSendResult { FailedNotConnected, Sent, Queued, Dropped }
}
