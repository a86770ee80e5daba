using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The match scene: Marek logs in through the menu and joins the first training room as
/// the host's commands would, the stand-in servers run in-process.
/// </summary>
public class MatchTests
{
	static MatchManager MM { get { return Engine.LoadedScene == "Game" ? Run.Script<MatchManager>() : null; } }

	// Logs Marek in and joins a training room (row 0: 1001) through the play settings panel (not VIP);
	// setup may change the first room on the server first.
	static Run Join(Action<Room> setup = null, string click = "TrainingServerJoinClick", int row = 0)
	{
		Run run = new Run();
		try
		{
			run.LogIn("Marek", "marek123");
			run.Until(() => Shell.Find("TrainingServersArea").transform.childCount > 2, "the training rooms");
			lock (run.servers) setup?.Invoke(Room(run));
			run.Do("call MenuHandler." + click + " #" + Shell.Find("TrainingServersArea").transform.GetChild(row).gameObject.GetInstanceID());
			if (click == "TrainingServerJoinClick") run.Do("call MenuHandler.JoinToServer");
			return run;
		}
		catch { run.Dispose(); throw; }
	}

	static Run InRoom(Action<Room> setup = null, string click = "TrainingServerJoinClick", int row = 0)
	{
		Run run = Join(setup, click, row);
		try { run.Until(() => MM != null && MM.isPlayersInstantiated && MM.playerScripts[0, 0].username == "Marek", "the roster"); }
		catch { run.Dispose(); throw; }
		return run;
	}

	static Room Room(Run run) { return run.servers.gameServer.rooms[0]; }

	static void KickOff(Run run)
	{
		run.Do("call MatchManager.ReadyButtonClick");
		run.Until(() => StaticData.roomState == RoomState.Running && MM.scorePanel.activeSelf, "the kick-off");
	}

	static List<string> Sounds()
	{
		List<string> sounds = new List<string>();
		Engine.LogMessage += s => { if (s.StartsWith("Sound: ")) sounds.Add(s.Substring(14)); };
		return sounds;
	}

	static Vector3 Pos(int t, int p) { return MM.playerTransform[t, p].position; }

	// Host commands, with a frame after each key press so that every press is a frame of its own.
	static void Do(Run run, params string[] commands)
	{
		foreach (string c in commands) { run.Do(c); if (c.StartsWith("key")) run.Frames(0.02f); }
	}

	/// <summary>
	/// Jana on a plain client: her session set on the master server, joined to the room with packet 9.
	/// </summary>
	sealed class Jana : IDisposable
	{
		public NetClient client = new NetClient(new NetPeerConfiguration("NSMobile"));
		public List<string> chat = new List<string>();

		public Jana(Run run, bool spectator = false)
		{
			lock (run.servers)
			{
				List<MsUser> users = (List<MsUser>)typeof(MasterServer).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.servers.masterServer);
				users.Find(u => u.name == "Jana").session = 777;
			}
			client.Start();
			client.Connect("127.0.0.1", 14245);
			run.Until(() => { Read(); return client.ConnectionStatus == NetConnectionStatus.Connected; }, "Jana to connect");
			Send(m => { m.Write((byte)9); m.Write(Room(run).uniqueServerID); m.Write(2); m.Write(777); m.Write(spectator); });
		}

		public void Send(Action<NetOutgoingMessage> write)
		{
			NetOutgoingMessage m = client.CreateMessage();
			write(m);
			client.SendMessage(m, NetDeliveryMethod.ReliableOrdered, 0);
		}

		public void Read()
		{
			NetIncomingMessage m;
			while ((m = client.ReadMessage()) != null)
			{
				if (m.MessageType != NetIncomingMessageType.Data || m.ReadByte() != 45) continue;
				byte mode = m.ReadByte();
				string text = m.ReadString();
				chat.Add(mode + " " + m.ReadString() + ": " + text);
			}
		}

		public void Dispose() { client.Shutdown(""); }
	}

	[Fact]
	public void JoiningARoomLoadsTheMatchSceneWithTheRoomsSettings()
	{
		using (Run run = InRoom())
		{
			Assert.Equal("Game", Engine.LoadedScene);
			Assert.Equal(5, StaticData.maxPlayers);
			Assert.Equal(new[] { "Home", "Away" }, StaticData.teamnames);
			Assert.Equal(200, StaticData.shirtColors[0, 0, 0]);
			Assert.Equal(80, StaticData.shirtColors[1, 2, 2]);
			// The master server link was dropped on purpose: no fallback to the balance server.
			Assert.True(Run.Script<ClientToMS>().disconnectBecouseJoinToGS);
			Assert.Equal(10, MM.playerScripts.Length);
			Assert.Equal(2, MM.keeperScripts.Length);
			Assert.NotNull(MM.ballScript);
			Assert.Equal("Marek", Run.Text("ReadyTeam0/User0/UsernameText"));
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void AFullOrVanishedRoomIsRefusedWithItsReasonAndTheMenuStays()
	{
		using (Run run = Join(r => {
			for (int t = 0; t < 2; t++) for (int s = 0; s < r.maxPlayers; s++)
				r.slots[t, s] = new RoomMember { info = new PlayerInfo { username = "Bot" + t + s, nation = "", teamname = "" }, team = t, slot = s };
		}))
		{
			run.Until(() => Run.Shown("InfoMsgPanel"), "the refusal");
			Assert.Equal("Room is full", Run.Text("InfoMsgPanel/TextWhite"));
			Assert.False(Run.Shown("ConfirmCancelJoin"));
			run.Until(() => Run.Script<ClientToGS>().client.ConnectionStatus == NetConnectionStatus.Disconnected, "the game server to drop");
			Assert.Equal("Menu", Engine.LoadedScene);
			Assert.Equal(NetConnectionStatus.Connected, Run.Script<ClientToMS>().client.ConnectionStatus);

			// The list on screen still offers the room after the server dropped it.
			lock (run.servers) run.servers.gameServer.rooms.RemoveAt(0);
			run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.TrainingServerJoinClick trainingServerItem(Clone)", "call MenuHandler.JoinToServer");
			run.Until(() => Run.Text("InfoMsgPanel/TextWhite") == "Room doesnt exists anymore", "the second refusal");
			Assert.False(Run.Shown("ConfirmCancelJoin"));
			Assert.Equal("Menu", Engine.LoadedScene);
		}
	}

	[Fact]
	public void TheReadyScreenListsBothTeamsAndReadyClicksKickOff()
	{
		using (Run run = InRoom())
		using (Jana jana = new Jana(run))
		{
			List<string> sounds = Sounds();
			run.Until(() => Run.Text("ReadyTeam1/User0/UsernameText") == "Jana", "Jana on the ready screen");
			Assert.Equal("Jana joined to server", MM.infoText.text);
			Assert.Equal("Jana", MM.playerScripts[1, 0].nameText.text);
			Assert.Equal("4", Run.Text("ReadyTeam1/User0/NumberText"));
			Assert.Equal("SVK", Run.Text("ReadyTeam1/User0/FlagText"));
			Assert.True(Shell.Find("ReadyTeam1/User0/FlagImage").GetComponent<Image>().enabled);
			Assert.Equal("9", Run.Text("ReadyTeam0/User0/NumberText"));
			// Marek is small (body 0), Jana normal.
			Assert.Equal(65f / 70f, MM.playerScripts[0, 0].spriteRenderer.transform.localScale.y, 3);
			Assert.Equal(1f, MM.playerScripts[1, 0].spriteRenderer.transform.localScale.y, 3);
			Image marekReady = Shell.Find("ReadyTeam0/User0/ReadyImage").GetComponent<Image>();
			run.Do("call MatchManager.ReadyButtonClick");
			run.Until(() => marekReady.enabled, "Marek's ready mark");
			// A second click takes the mark back; no kick-off while Jana is not ready.
			run.Do("call MatchManager.ReadyButtonClick");
			run.Until(() => !marekReady.enabled, "the mark to go");
			Assert.True(MM.readyScreenPanel.activeSelf);
			jana.Send(m => m.Write((byte)12));
			KickOff(run);
			Assert.False(MM.readyScreenPanel.activeSelf);
			Assert.True(MM.radar.activeSelf);
			Assert.True(MM.changeTeamButtonLive2.activeSelf);
			Assert.True(MM.powerBarSlider.gameObject.activeSelf);
			Assert.Equal("0", MM.timeText.text);
			Assert.Contains("1", sounds);
			// Only the own player has the shadow and keeps the shoot arrow.
			Assert.True(MM.playerScripts[0, 0].ownShadow.activeSelf);
			Assert.False(MM.playerScripts[1, 0].ownShadow.activeSelf);
			Assert.False(MM.playerScripts[1, 0].shootArrow.gameObject.activeSelf);
			Assert.True(MM.playerScripts[0, 0].shootArrow.gameObject.activeSelf);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	static void Png(string file, int w, int h, Func<int, int, uint> rgba)
	{
		MemoryStream raw = new MemoryStream();
		using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			for (int y = h - 1; y >= 0; y--)
			{
				z.WriteByte(0);
				for (int x = 0; x < w; x++) { uint p = rgba(x, y); z.Write(new[] { (byte)(p >> 24), (byte)(p >> 16), (byte)(p >> 8), (byte)p }); }
			}
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		using (BinaryWriter o = new BinaryWriter(File.Create(file)))
		{
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(o, "IHDR", new byte[] { 0, 0, (byte)(w >> 8), (byte)w, 0, 0, (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", new byte[0]);
		}
	}

	static void Chunk(BinaryWriter o, string type, byte[] data)
	{
		byte[] all = new byte[data.Length + 4];
		System.Text.Encoding.ASCII.GetBytes(type).CopyTo(all, 0);
		data.CopyTo(all, 4);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in all) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
		o.Write(BE((uint)data.Length));
		o.Write(all);
		o.Write(BE(~crc));
	}

	static byte[] BE(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

	static void AssertColor(float r, float g, float b, Color c)
	{
		Assert.Equal(r, c.r, 3);
		Assert.Equal(g, c.g, 3);
		Assert.Equal(b, c.b, 3);
	}

	[Fact]
	public void KitSpritesAndRadarDotsAreTintedFromTheRoomColours()
	{
		// Standing layers 18x302 (rows from the bottom): socks 0-49, shorts 50-99, shirt 100-249 in grey
		// 204 (shading 0.8), mask 1 on its left half, skin from 250; radar templates with a white centre.
		string dir = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid());
		string s = Path.Combine(dir, "Animations/Standing/");
		Func<int, int, uint, Func<int, int, uint>> band = (lo, hi, c) => (x, y) => y >= lo && y < hi ? c : 0u;
		Png(s + "socks.png", 18, 302, band(0, 50, 0xFFFFFFFF));
		Png(s + "shorts.png", 18, 302, band(50, 100, 0xFFFFFFFF));
		Png(s + "shirtBase.png", 18, 302, band(100, 250, 0xCCCCCCFF));
		Png(s + "mask1.png", 18, 302, (x, y) => x < 9 ? band(100, 250, 0xFFFFFFFF)(x, y) : 0u);
		for (int k = 0; k < 6; k++) Png(s + "skin" + k + ".png", 18, 302, band(250, 302, (uint)(200 - 20 * k) << 24 | 0x009664FF));
		Png(s + "_pivots/frame0.png", 18, 302, (x, y) => 0u);
		Png(dir + "/Textures/radarOwnPlayer.png", 8, 8, (x, y) => x > 1 && x < 6 && y > 1 && y < 6 ? 0xFFFFFFFF : x > 0 && x < 7 && y > 0 && y < 7 ? 0x000000FFu : 0u);
		Png(dir + "/Textures/radarOtherPlayer.png", 8, 8, (x, y) => x > 1 && x < 6 && y > 1 && y < 6 ? 0xFFFFFFFF : 0u);
		Engine.ResourcesFolder = dir;
		try
		{
			using (Run run = InRoom(r => r.shirtStyles[0] = 1))
			{
				SpriteGenerator sg = MM.spriteGenerator;
				Texture2D home = sg.standingSpritesH[0][0].texture, away = sg.standingSpritesA[3][0].texture;
				Assert.Equal(18, home.width);
				// Home: red shirt (200,30,30) darkened by the layer's shading, white mask, red socks.
				AssertColor(200 / 255f - 0.2f, 30 / 255f - 0.2f, 30 / 255f - 0.2f, home.GetPixel(12, 150));
				AssertColor(1, 1, 1, home.GetPixel(3, 150));
				AssertColor(200 / 255f, 30 / 255f, 30 / 255f, home.GetPixel(3, 20));
				AssertColor(200 / 255f, 150 / 255f, 100 / 255f, home.GetPixel(3, 280));
				// Away, skin 3: no mask (style 0), navy shorts (20,20,80).
				AssertColor(30 / 255f - 0.2f, 60 / 255f - 0.2f, 200 / 255f - 0.2f, away.GetPixel(3, 150));
				AssertColor(20 / 255f, 20 / 255f, 80 / 255f, away.GetPixel(3, 70));
				AssertColor(140 / 255f, 150 / 255f, 100 / 255f, away.GetPixel(3, 280));
				Assert.Equal(0.5f, sg.standingSpritesA[3][0].pivot.x, 3);
				// Radar dots: white template pixels take the shirt colour, others stay.
				AssertColor(200 / 255f, 30 / 255f, 30 / 255f, sg.radarDotSprites[0, 1].texture.GetPixel(3, 3));
				AssertColor(30 / 255f, 60 / 255f, 200 / 255f, sg.radarDotSprites[1, 0].texture.GetPixel(3, 3));
				AssertColor(0, 0, 0, sg.radarDotSprites[1, 0].texture.GetPixel(1, 1));
				Assert.Equal(0f, sg.radarDotSprites[1, 1].texture.GetPixel(1, 1).a);
				Assert.Same(sg.radarDotSprites[1, 1], MM.playerScripts[1, 2].radarDot.GetComponent<Image>().sprite);
				// homeSide 0: the keepers' dots are swapped.
				Assert.Same(sg.radarDotSprites[1, 1], MM.keeperScripts[0].radarDot.GetComponent<Image>().sprite);
				// Once a snapshot has placed them, Marek (skin 1) and the away keeper stand in their team's frames.
				run.Until(() => MM.playerTransform[0, 0].position.x != 999f, "a snapshot");
				run.Frames(0.1f);
				Sprite marek = MM.playerScripts[0, 0].spriteRenderer.sprite, keeper = MM.keeperScripts[1].spriteRenderer.sprite;
				Assert.Same(sg.standingSpritesH[1][0], marek);
				AssertColor(200 / 255f - 0.2f, 30 / 255f - 0.2f, 30 / 255f - 0.2f, marek.texture.GetPixel(12, 150));
				Assert.Same(sg.standingGKSpritesA[0], keeper);
				AssertColor(30 / 255f, 60 / 255f, 200 / 255f, keeper.texture.GetPixel(3, 20));
				Assert.Equal(0, Engine.ErrorCount);
			}
		}
		finally { Engine.ResourcesFolder = null; Directory.Delete(dir, true); }
	}

	[Fact]
	public void TheMouseSteersTheOwnPlayerAndChargesThePowerBar()
	{
		using (Run run = InRoom())
		{
			// The cursor off the pitch: nothing is under it, so the player is sent no direction.
			run.Do("mouse -500 -500");
			KickOff(run);
			run.Frames(0.5f);
			Vector3 start = Pos(0, 0);
			Assert.Equal(-2f, start.x, 2);
			run.Frames(0.5f);
			Assert.Equal(start.x, Pos(0, 0).x, 3);
			Assert.Equal(-10f, MM.keeperTransform[0].position.x, 2);
			Assert.Equal(10f, MM.keeperTransform[1].position.x, 2);
			Assert.True(Pos(1, 0).x > 990f);
			// Right of him on the pitch, left button held: he runs there and the bar fills to 150.
			run.Do("mouse 1000 360", "button 0 on");
			run.Until(() => Pos(0, 0).x > start.x + 1f, "the player to run right");
			run.Until(() => MM.powerBarSlider.value == 1f, "a full power bar");
			Assert.Equal(Pos(0, 0).y / 100f, Pos(0, 0).z, 4);
			run.Do("button 0 off");
			run.Frames(0.05f);
			Assert.Equal(0f, MM.powerBarSlider.value);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void PlayersOnOneSpotAreKeptApartTheSmallerOneGivingWay()
	{
		using (Run run = InRoom())
		using (Jana jana = new Jana(run))
		{
			run.Do("mouse -500 -500");
			run.Until(() => MM.playerScripts[1, 0].username == "Jana", "Jana");
			jana.Send(m => m.Write((byte)12));
			run.Until(() => MM.playerScripts[1, 0].ready, "Jana ready");
			KickOff(run);
			lock (run.servers)
			{
				Room(run).slots[0, 0].x = 1f; Room(run).slots[0, 0].y = 1.05f;
				Room(run).slots[1, 0].x = 1f; Room(run).slots[1, 0].y = 1f;
			}
			run.Until(() => Vector2.Distance(Pos(1, 0), new Vector2(1f, 1f)) < 0.001f, "the overlapping snapshot");
			run.Frames(0.2f);
			// Jana (normal body) stays; Marek (small) is put 0.19 from her, on the line from her to him.
			Assert.Equal(0.19f, Vector2.Distance(Pos(0, 0), Pos(1, 0)), 3);
			Assert.Equal(1f, Pos(0, 0).x, 3);
			Assert.Equal(1.19f, Pos(0, 0).y, 3);
		}
	}

	[Fact]
	public void OnAPhoneThePadSteersAndTheButtonsChargeTheShootArrow()
	{
		Engine.Platform = RuntimePlatform.Android;
		try
		{
			using (Run run = InRoom())
			{
				KickOff(run);
				Assert.False(StaticData.isMouseControl);
				Assert.True(MM.pad.gameObject.activeSelf && MM.mobileButtons[2].gameObject.activeSelf && MM.cameraFollowButton.activeSelf);
				Assert.False(MM.powerBarSlider.gameObject.activeSelf);
				run.Frames(0.3f);
				Vector3 start = Pos(0, 0);
				// A touch far from the pad and the buttons steers nothing.
				run.Do("touch 700 600 Stationary");
				run.Frames(0.5f);
				Assert.Equal(start.x, Pos(0, 0).x, 3);
				// The pad's centre is 15% of the width in from the lower left: (192,192).
				run.Do("touch 260 192 Moved");
				run.Until(() => Pos(0, 0).x > start.x + 1f, "the player to run right");
				// Button 0 sits 1.2 button sizes (108 px) in from the lower right corner.
				Transform arrow = MM.playerScripts[0, 0].shootArrow;
				run.Do("touch 260 192 Moved 1150 130 Stationary");
				run.Until(() => arrow.gameObject.activeSelf && arrow.localScale.x == 1.5f, "a full shoot arrow");
				Assert.Equal(0f, arrow.localEulerAngles.z, 1);
				run.Do("touch");
				run.Frames(0.1f);
				Assert.False(arrow.gameObject.activeSelf);
				Assert.Equal(0, Engine.ErrorCount);
				// The resume call at start kept the match; going to the background leaves it.
				run.Do("pause on");
				run.Until(() => Engine.LoadedScene == "Menu", "the menu");
			}
		}
		finally { Engine.Platform = RuntimePlatform.LinuxPlayer; StaticData.isMouseControl = true; }
	}

	[Fact]
	public void TheClockRunsWithTheTimerAndShowsStoppageTime()
	{
		using (Run run = InRoom(r => { r.roomState = RoomState.Running; r.period = 1; r.clock = 47; }))
		{
			// Joined in the first half at minute 47: the HUD is up and the clock reads 45+.
			Assert.Equal("45+", MM.timeText.text);
			Assert.True(MM.scorePanel.activeSelf);
			Assert.False(MM.readyScreenPanel.activeSelf);
			run.Console("period");
			run.Until(() => MM.timeText.text == "45", "the second half");
			// Over two minutes the client's clock keeps the server's pace: minutes per second of the
			// frames' time against minutes per second of the server's own clock.
			Func<float> server = () => { lock (run.servers) return Room(run).clock; };
			run.Until(() => StaticData.time == 46, "minute 46");
			float time = Time.time, clock = server();
			System.Diagnostics.Stopwatch wall = System.Diagnostics.Stopwatch.StartNew();
			run.Until(() => StaticData.time == 48, "minute 48");
			Assert.InRange(2f / (Time.time - time) / ((server() - clock) / (float)wall.Elapsed.TotalSeconds), 0.9f, 1.1f);
			// A minute is 334 fixed steps.
			StaticData.time = 90;
			run.Frames(335 * Time.fixedDeltaTime);
			Assert.Equal("90+", MM.timeText.text);
			run.Console("timer off");
			run.Until(() => !StaticData.timerEnabled, "the timer off");
			run.Frames(340 * Time.fixedDeltaTime);
			Assert.Equal(91, StaticData.time);
		}
	}

	[Fact]
	public void MatchEventsTypedOnTheConsoleReachTheScreen()
	{
		using (Run run = InRoom())
		{
			List<string> sounds = Sounds();
			run.Do("mouse -500 -500");
			KickOff(run);
			run.Console("goal 0");
			run.Until(() => MM.scoreText[0].text == "1", "the goal");
			Assert.Equal("Goal by Marek", MM.infoText.text);
			// Nobody plays on the away side: the empty scorer shows as Bot.
			run.Console("goal 1");
			run.Until(() => MM.scoreText[1].text == "1", "the second goal");
			Assert.Equal("Goal by Bot", MM.infoText.text);
			run.Console("sound 9");
			run.Console("sound 3");
			run.Console("area 4 1");
			run.Until(() => sounds.Contains("10"), "the area sound");
			// Kick-off 1, goals 3, 9 then 8, 3 then 1 on a level score, 10 for area 4.
			Assert.Equal(new[] { "1", "3", "3", "9", "8", "3", "1", "10" }, sounds);
			Assert.Equal(4, StaticData.blockedArea);
			Assert.Equal(1, StaticData.tIDAllowedToBlockedArea);
			run.Console("clear");
			run.Until(() => StaticData.blockedArea == 0, "the area cleared");
			lock (run.servers) { Room(run).stats[0, 0] = 30000; Room(run).stats[1, 0] = 90000; Room(run).stats[1, 3] = 2; }
			run.Console("stats");
			run.Until(() => MM.statsPanel.activeSelf, "the stats");
			Assert.Equal("1", Run.Text("StatsTeam1/Score"));
			Assert.Equal("25%", Run.Text("Stats1/StatsH"));
			Assert.Equal("75%", Run.Text("Stats1/StatsA"));
			Assert.Equal("2", Run.Text("Stats4/StatsA"));
			Assert.False(MM.scorePanel.activeSelf || MM.radar.activeSelf || MM.powerBarSlider.gameObject.activeSelf);
			run.Console("period");
			run.Until(() => !MM.statsPanel.activeSelf, "the second half");
			Assert.Equal("45", MM.timeText.text);
			Assert.True(MM.scorePanel.activeSelf && MM.radar.activeSelf);
			// Sides swapped (homeSide 1): each keeper's dot in its own team's colour.
			Assert.Same(MM.spriteGenerator.radarDotSprites[0, 1], MM.keeperScripts[0].radarDot.GetComponent<Image>().sprite);
			lock (run.servers) Room(run).stats[1, 0] = 0;
			run.Console("stats");
			run.Until(() => MM.statsPanel.activeSelf, "the stats again");
			Assert.Equal("0%", Run.Text("Stats1/StatsA"));
			// Back to the ready screen: everyone has to confirm again.
			run.Console("period wait");
			run.Until(() => MM.readyScreenPanel.activeSelf, "the ready screen");
			Assert.False(MM.playerScripts[0, 0].ready);
			Assert.Equal("Marek", Run.Text("ReadyTeam0/User0/UsernameText"));
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void ChatByKeysAndButtonsGoesOutAndComesIn()
	{
		using (Run run = InRoom())
		using (Jana jana = new Jana(run))
		{
			run.Until(() => MM.playerScripts[1, 0].username == "Jana", "Jana");
			Do(run, "key F3");
			Assert.True(MM.chatArea.activeSelf);
			Assert.Equal(1f, MM.chatButtonImages[0].color.a);
			Assert.Equal(0.5f, MM.chatButtonImages[2].color.a);
			// Enter on an empty line sends nothing.
			Do(run, "key Return", "type ChatArea/ChatInputField hello all", "key Return");
			run.Until(() => { jana.Read(); return jana.chat.Count > 0; }, "Jana to get it");
			Assert.Equal("Marek: hello all", MM.chatTexts[0].text);
			Assert.Equal(string.Empty, MM.chatInputField.text);
			// F5: team chat to Tatra Eagles, Jana's team too; it is not echoed.
			Do(run, "key F5", "type ChatArea/ChatInputField go Eagles", "key Return");
			Assert.False(MM.chatInputFieldUserTeam.gameObject.activeSelf);
			// The private channel needs a recipient before it sends.
			Do(run, "call MatchManager.ChatButtonClick 3", "type ChatArea/ChatInputField psst", "key Return", "type ChatArea/ChatInputFieldUserTeam Jana", "key Return");
			run.Until(() => { jana.Read(); return jana.chat.Count > 2; }, "the team and private lines");
			run.Frames(0.2f);
			jana.Read();
			Assert.Equal(new[] { "2 Marek: hello all", "1 Marek: go Eagles", "3 Marek: psst" }, jana.chat);
			Assert.Equal("Marek->Jana: psst", MM.chatTexts[0].text);
			Assert.Equal("Marek: hello all", MM.chatTexts[1].text);
			// The open channel's key closes the chat; a line coming in then flags the toggle button.
			Do(run, "key F6");
			Assert.False(MM.chatArea.activeSelf);
			jana.Send(m => { m.Write((byte)45); m.Write(false); m.Write((byte)2); m.Write(""); m.Write("hi Marek"); });
			run.Until(() => MM.chatTexts[0].text == "Jana: hi Marek", "Jana's line");
			Assert.Same(MM.chatIcons[1], MM.chatToggleImage.sprite);
			run.Console("notice52 Tatra Rio");
			run.Console("notice57");
			run.Until(() => MM.chatTexts[0].text == "You got invite. See My Profile->Invites", "the notices");
			Assert.Equal("Match Tatra vs Rio created. It will appear soon to matches section", MM.chatTexts[1].text);
			run.Do("call MatchManager.ToggleChat");
			Assert.True(MM.chatArea.activeSelf);
			Assert.Same(MM.chatIcons[0], MM.chatToggleImage.sprite);
		}
	}

	[Fact]
	public void ASpectatorGetsNoPlayerControlsNorPlayerChannels()
	{
		using (Run run = Join(null, "TrainingServerJoinClickSpectator"))
		{
			run.Until(() => MM != null && MM.isPlayersInstantiated, "the match scene");
			Assert.False(MM.readyButton.activeSelf);
			Assert.False(MM.chatButtonImages[0].GetComponent<Button>().interactable);
			Do(run, "key F3", "key F4");
			Assert.False(MM.chatArea.activeSelf);
			// Marek is in a team, so the chat opens on the team channel.
			run.Do("call MatchManager.ToggleChat");
			Assert.Equal(1f, MM.chatButtonImages[2].color.a);
			using (Jana jana = new Jana(run))
			{
				run.Until(() => MM.playerScripts[0, 0].username == "Jana", "Jana");
				jana.Send(m => m.Write((byte)12));
				run.Until(() => StaticData.roomState == RoomState.Running && MM.radar.activeSelf, "the kick-off");
				Assert.False(MM.changeTeamButtonLive2.activeSelf || MM.powerBarSlider.gameObject.activeSelf);
				Assert.False(MM.playerScripts[0, 0].ownShadow.activeSelf || MM.playerScripts[0, 0].shootArrow.gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void ChangeTeamQuitAndTheServersExitLeadBackToTheMenu()
	{
		using (Run run = InRoom(r => { r.maxPlayers = 1; r.slots = new RoomMember[2, 1]; }))
		{
			Jana jana = new Jana(run);
			run.Until(() => MM.playerScripts[1, 0].username == "Jana", "Jana");
			// Jana's side is full: the server leaves Marek where he is.
			run.Do("call MatchManager.ChangeTeamButtonClick");
			run.Frames(0.5f);
			Assert.Equal("Marek", MM.playerScripts[0, 0].username);
			jana.Dispose();
			run.Until(() => MM.infoText.text == "Jana left from server", "Jana to leave");
			run.Do("call MatchManager.ChangeTeamButtonClick");
			run.Until(() => MM.playerScripts[1, 0].username == "Marek", "the change of team");
			Assert.Equal(string.Empty, MM.playerScripts[0, 0].username);
			Assert.True(MM.playerScripts[1, 0].ownShadow.activeSelf);
			Assert.False(MM.playerScripts[0, 0].ownShadow.activeSelf);
			run.Do("call MatchManager.QuitButtonClick");
			run.Until(() => Engine.LoadedScene == "Menu" && Shell.Find("TrainingServersArea").transform.childCount > 1, "the menu, logged in again");
			Assert.Equal(NetConnectionStatus.Connected, Run.Script<ClientToMS>().client.ConnectionStatus);
			run.Do("call MenuHandler.TrainingServerJoinClick trainingServerItem(Clone)", "call MenuHandler.JoinToServer");
			run.Until(() => MM != null && MM.isPlayersInstantiated && MM.playerScripts[0, 0].username == "Marek", "the room again");
			run.Console("exit");
			run.Until(() => Engine.LoadedScene == "Menu" && Shell.Find("TrainingServersArea").transform.childCount > 1, "the menu after the exit");
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void TheTestButtonsPlaceTheBallAndFillFakeNames()
	{
		// The 6-a-side room (1003).
		using (Run run = InRoom(row: 2))
		{
			run.Do("mouse -500 -500");
			KickOff(run);
			GameObject.Find("PointGameObject").transform.position = new Vector3(2f, -1f, 0f);
			Slider angle = GameObject.Find("angleSlider").GetComponent<Slider>();
			angle.maxValue = 360f;
			angle.value = 90f;
			run.Do("call MatchManager.TestClick");
			run.Until(() => Vector2.Distance(MM.ballTransform.position, new Vector2(2f, -1f)) < 0.001f, "the ball on the point");
			lock (run.servers) Assert.Equal(90f, run.servers.gameServer.rooms[2].ballAngle);
			Assert.InRange(MM.ballScript.angle, 88.5f, 90f);
			// An unknown id does nothing.
			run.Do("call MatchManager.FakeStuff2 2");
			Assert.Equal("Marek", MM.playerScripts[0, 0].nameText.text);
			run.Do("call MatchManager.FakeStuff2 0", "call MatchManager.FakeStuff2 1");
			Assert.Equal("Home Rovers", StaticData.teamnames[0]);
			Assert.Equal(1, StaticData.shirtStyle[0]);
			Assert.Equal("player01", MM.playerScripts[0, 0].nameText.text);
			Assert.Equal("player12", MM.playerScripts[1, 5].nameText.text);
			Assert.False(Run.Shown("QuitButton") || Run.Shown("ChatToggleButton") || Run.Shown("SoundToggleButton"));
			Assert.Equal(999f, MM.powerBarSlider.transform.position.x);
		}
	}
}
