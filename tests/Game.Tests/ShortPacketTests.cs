/*
 * Checks that a truncated reply from the server leaves the client's state untouched. Each test
 * starts a Run and a NetServer on its own port, and has a client script connect to it. Accept
 * waits for that connection, then a packet that stops early is sent. After some frames pass, the
 * test asserts that the static data and UI are as they were set beforehand.
 */
using Lidgren.Network;
using UnityEngine;
using Xunit;

/// <summary>
/// A server that sends a packet cut short: the client's handler must stop at the missing field and
/// leave the data as it was. A plain NetServer plays the server here.
/// </summary>
public class ShortPacketTests
{
	static NetConnection Accept(Run run, NetServer server)
	{
		NetConnection connection = null;
		// Reads the server's queue once per polled frame and drops every message except a
		// StatusChanged one whose first byte is Connected, which supplies the connection.
		run.Until(() => {
			NetIncomingMessage msg;
			while ((msg = server.ReadMessage()) != null)
			{
				if (msg.MessageType == NetIncomingMessageType.StatusChanged && msg.PeekByte() == (byte)NetConnectionStatus.Connected) connection = msg.SenderConnection;
			}
			return connection != null;
		}, "the client to connect");
		return connection;
	}

	static void Send(NetServer server, NetConnection connection, params int[] ints)
	{
		NetOutgoingMessage msg = server.CreateMessage();
		// The first int is written as one byte, the packet type, and the rest as 32-bit ints, so
		// 6, 1, 9, 4, 55, 66 gives a type byte and five ints.
		msg.Write((byte)ints[0]);
		for (int i = 1; i < ints.Length; i++) msg.Write(ints[i]);
		server.SendMessage(msg, connection, NetDeliveryMethod.ReliableOrdered, 0);
	}

	[Fact]
	public void ShortLoginReplyLeavesTheSessionAsItWas()
	{
		using (Run run = new Run(false, 14299))
		{
			NetServer server = new NetServer(new NetPeerConfiguration("NSMobile") { Port = 14244 });
			server.Start();
			run.Frames(0.1f);
			Run.Script<ClientToMS>().ConnectToMasterServer("127.0.0.1");
			NetConnection connection = Accept(run, server);
			// Set before the reply arrives, so any write by the handler would show in the asserts
			// below.
			StaticData.pID = 7;
			StaticData.tID = 3;
			// Packet 6 with players online, users, teams, pID and tID, then nothing more.
			Send(server, connection, 6, 1, 9, 4, 55, 66);
			run.Frames(0.5f);
			Assert.Equal(7, StaticData.pID);
			Assert.Equal(3, StaticData.tID);
			Assert.False(Run.Shown("TopPanel"));
			Assert.True(Run.Script<ClientToMS>().autoLogin == false);
			server.Shutdown("");
		}
	}

	[Fact]
	public void ShortJoinReplyChangesNothingAndStaysInTheMenu()
	{
		using (Run run = new Run(false, 14299))
		{
			NetServer server = new NetServer(new NetPeerConfiguration("NSMobile") { Port = 14245 });
			server.Start();
			run.Frames(0.1f);
			StaticData.maxPlayers = 4;
			Run.Script<ClientToGS>().ConnectToGameServer("127.0.0.1", 1001);
			NetConnection connection = Accept(run, server);
			NetOutgoingMessage msg = server.CreateMessage();
			// Packet type 10 with two bools and one int, then nothing more.
			msg.Write((byte)10);
			msg.Write(true);
			msg.Write(false);
			msg.Write(11);
			server.SendMessage(msg, connection, NetDeliveryMethod.ReliableOrdered, 0);
			run.Frames(0.5f);
			Assert.Equal(4, StaticData.maxPlayers);
			Assert.False(StaticData.statsWindowVisible);
			Assert.Equal("Menu", Engine.LoadedScene);
			server.Shutdown("");
		}
	}
}
