// Stand-in for the game's game server: rooms, join or refuse, roster, ready flags, kick-off, players moved
// by their controls, snapshots, chat relay, change team, leave. Match events are typed on the console
// (GameServer.Commands.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Lidgren.Network;

public class Room {
	public int uniqueServerID; public string name; public RoomType roomType; public RoomState roomState;
	public byte maxPlayers;  // per team
	public byte time; public bool botsEnabled; public byte location; public string natCode;
	public string[] teamnames = new string[2]; public byte[] score = new byte[2];
	public string[] shortnames = new string[2]; public byte[] shirtStyles = new byte[2];
	public byte[][] colors = new byte[2][];  // 12 bytes per team: shirt base, mask, shorts, socks
	public bool officiallyStarted, timerEnabled = true, statsWindowVisible;
	public byte homeSide, period, blockedArea;
	public float clock, autostartAt;  // match clock in match minutes; server time of the autostart
	public RoomMember[,] slots;
	public List<RoomMember> members = new List<RoomMember>();  // players and spectators
	public int nextPID = 1, lastTouch = -1;
	public float ballX, ballY, ballAngle, ballSpeed;
	// Per team: possession (ms), shots, on goal, goal kicks, corners, offsides, throw-ins.
	public int[,] stats = new int[2, 7];

	public int PlayerCount() { return TeamCount(0) + TeamCount(1); }
	public int TeamCount(int t) { int n = 0; for (int s = 0; s < maxPlayers; s++) if (slots[t, s] != null) n++; return n; }
	public int FreeSlot(int t) { for (int s = 0; s < maxPlayers; s++) if (slots[t, s] == null) return s; return -1; }
	// x of the goal line team t defends.
	public float GoalX(int t) { return (t == 0) == (homeSide == 0) ? -10f : 10f; }
}

public class RoomMember {
	public NetConnection conn; public Room room; public PlayerInfo info;
	public int uniqueID, uniquePID, team = -1, slot = -1;
	public bool spectator, ready;
	public float x, y, dir, speed, cx, cy, cdist, lastControl, kickTime = -1f;
	public byte buttons;
}

public partial class GameServer {
	public const int Port = 14245;
	public MasterServer masterServer;
	public string address;
	public List<Room> rooms = new List<Room>();
	NetServer server;
	Stopwatch clock = Stopwatch.StartNew();
	float lastPoll, nextSnapshot;
	int nextRoomID = 2001;
	static readonly PlayerInfo vacant = new PlayerInfo { username = "", nation = "", teamname = "" };
	const float MinuteSeconds = 6.68f, PlayerSpeed = 5f, AutostartSeconds = 60f;

	public GameServer(string address, string seedFile) {
		this.address = address;
		using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(seedFile))) {
			foreach (JsonElement e in d.RootElement.GetProperty("rooms").EnumerateArray()) {
				Room r = NewRoom(e.GetProperty("id").GetInt32(), e.GetProperty("name").GetString(), RoomType.Public,
					e.GetProperty("maxPlayers").GetByte(), e.GetProperty("time").GetByte(), e.GetProperty("location").GetByte(), e.GetProperty("nation").GetString());
				r.botsEnabled = e.GetProperty("bots").GetBoolean();
				nextRoomID = Math.Max(nextRoomID, r.uniqueServerID + 1);
			}
		}
		NetPeerConfiguration config = new NetPeerConfiguration("NSMobile");
		config.Port = Port;
		server = new NetServer(config);
	}

	public void Start() { server.Start(); }
	public void Shutdown() { server.Shutdown(""); }
	float Now() { return (float)clock.Elapsed.TotalSeconds; }

	Room NewRoom(int id, string name, RoomType type, byte maxPlayers, byte time, byte location, string natCode) {
		Room r = new Room { uniqueServerID = id, name = name, roomType = type, maxPlayers = maxPlayers, time = time, location = location, natCode = natCode };
		r.slots = new RoomMember[2, maxPlayers];
		r.teamnames = new string[] { "Home", "Away" };
		r.shortnames = new string[] { "HOM", "AWY" };
		r.colors[0] = new byte[] { 200, 30, 30, 255, 255, 255, 255, 255, 255, 200, 30, 30 };
		r.colors[1] = new byte[] { 30, 60, 200, 255, 255, 255, 20, 20, 80, 30, 60, 200 };
		rooms.Add(r);
		return r;
	}

	public Room CreateMatchRoom(string homeTeam, string awayTeam, byte homeShirtStyle, byte[] homeColors, byte awayShirtStyle, byte[] awayColors, byte location, string natCode) {
		Room r = NewRoom(nextRoomID++, homeTeam + " vs " + awayTeam, RoomType.Challenge, 5, 10, location, natCode);
		r.teamnames = new string[] { homeTeam, awayTeam };
		r.shortnames = new string[] { Short(homeTeam), Short(awayTeam) };
		r.shirtStyles = new byte[] { homeShirtStyle, awayShirtStyle };
		r.colors = new byte[][] { (byte[])homeColors.Clone(), (byte[])awayColors.Clone() };
		r.officiallyStarted = true;
		r.roomState = RoomState.Preparing;
		r.autostartAt = Now() + AutostartSeconds;
		return r;
	}

	static string Short(string team) { string s = team.Replace(" ", "").ToUpperInvariant(); return s.Length > 3 ? s.Substring(0, 3) : s; }

	public void Poll() {
		NetIncomingMessage m;
		while ((m = server.ReadMessage()) != null) {
			try {
				if (m.MessageType == NetIncomingMessageType.StatusChanged && (NetConnectionStatus)m.ReadByte() == NetConnectionStatus.Disconnected) Leave(m.SenderConnection);
				if (m.MessageType == NetIncomingMessageType.Data) Handle(m.SenderConnection, m);
			} catch (Exception e) {
				Console.WriteLine("game server: bad packet: " + e.Message);
			}
			server.Recycle(m);
		}
		float now = Now(), dt = Math.Min(now - lastPoll, 0.1f);
		lastPoll = now;
		foreach (Room r in rooms.ToArray()) Step(r, dt, now);
		if (now >= nextSnapshot) {
			nextSnapshot = now + 1f / 15f;
			foreach (Room r in rooms) if (r.members.Count > 0) Broadcast(r, Snapshot(r), null, NetDeliveryMethod.UnreliableSequenced, 1);
		}
	}

	void Handle(NetConnection c, NetIncomingMessage m) {
		byte id = m.ReadByte();
		if (id == 9) { Join(c, m); return; }
		RoomMember p = c.Tag as RoomMember;
		if (p == null) return;
		Room r = p.room;
		switch (id) {
		case 11: Controls(p, m); break;
		case 12:
			if (p.team < 0 || r.roomState == RoomState.Running) break;
			p.ready = !p.ready;
			NetOutgoingMessage o = Msg(12);
			for (int t = 0; t < 2; t++) for (int s = 0; s < r.maxPlayers; s++) o.Write(r.slots[t, s] != null && r.slots[t, s].ready);
			Broadcast(r, o);
			bool all = true;
			foreach (RoomMember x in r.slots) if (x != null && !x.ready) all = false;
			if (all && r.PlayerCount() > 0) KickOff(r);
			break;
		case 13:
			int other = 1 - p.team, free = p.team < 0 ? -1 : r.FreeSlot(other);
			if (r.roomType == RoomType.Challenge || free < 0) break;
			r.slots[p.team, p.slot] = null;
			r.slots[other, free] = p;
			p.team = other; p.slot = free; p.ready = false;
			Place(r, p);
			Broadcast(r, Roster(r, "", 0));
			break;
		case 17: Send(p, Roster(r, "", 0)); break;
		case 45: Chat(p, m); break;
		case 59:
			r.ballX = m.ReadInt16() / 3000f; r.ballY = m.ReadInt16() / 3000f;
			r.ballAngle = m.ReadInt32(); r.ballSpeed = 0;
			break;
		}
	}

	void Join(NetConnection c, NetIncomingMessage m) {
		int roomID = m.ReadInt32(), pID = m.ReadInt32(), uniqueID = m.ReadInt32();
		bool spectator = m.ReadBoolean();
		if (c.Tag != null) return;
		Room r = rooms.Find(x => x.uniqueServerID == roomID);
		PlayerInfo info = r == null || masterServer == null ? null : masterServer.GetPlayerInfo(pID, uniqueID);
		if (info == null) { Refuse(c, 3); return; }
		RoomMember p = new RoomMember { conn = c, room = r, info = info, uniqueID = uniqueID, uniquePID = r.nextPID++, spectator = spectator };
		if (!spectator) {
			// A challenge room puts a player into his own team; anyone else goes to the team with fewer players.
			p.team = r.roomType == RoomType.Challenge ? Array.IndexOf(r.teamnames, info.teamname) : -1;
			if (p.team < 0) p.team = r.TeamCount(1) < r.TeamCount(0) ? 1 : 0;
			p.slot = r.FreeSlot(p.team);
			if (p.slot < 0) { Refuse(c, 5); return; }
			r.slots[p.team, p.slot] = p;
			Place(r, p);
		}
		c.Tag = p;
		r.members.Add(p);
		NetOutgoingMessage o = Msg(10);
		o.Write(r.statsWindowVisible); o.Write(r.botsEnabled); o.Write(uniqueID); o.Write(p.uniquePID);
		o.Write((byte)r.roomState); o.Write((byte)r.roomType); o.Write(r.officiallyStarted);
		o.Write(r.roomState == RoomState.Preparing && r.officiallyStarted ? (int)Math.Max(0, Math.Ceiling(r.autostartAt - Now())) : 0);
		o.Write((byte)r.clock); o.Write(r.maxPlayers); o.Write(r.homeSide); o.Write(r.period); o.Write(r.timerEnabled);
		for (int t = 0; t < 2; t++) { o.Write(r.score[t]); o.Write(r.teamnames[t]); o.Write(r.shortnames[t]); o.Write(r.shirtStyles[t]); }
		for (int t = 0; t < 2; t++) o.Write(r.colors[t]);
		Send(p, o);
		Broadcast(r, Roster(r, info.username, 1));
	}

	void Refuse(NetConnection c, byte reason) {
		NetOutgoingMessage o = Msg(5);
		o.Write(reason);
		server.SendMessage(o, c, NetDeliveryMethod.ReliableOrdered, 0);
	}

	void Leave(NetConnection c) {
		RoomMember p = c.Tag as RoomMember;
		if (p == null) return;
		c.Tag = null;
		Room r = p.room;
		r.members.Remove(p);
		if (p.team >= 0) r.slots[p.team, p.slot] = null;
		if (r.members.Count > 0) Broadcast(r, Roster(r, p.info.username, 2));
		else if (r.roomType == RoomType.Public) {
			// An emptied training room starts over.
			r.roomState = RoomState.WaitingForTeams; r.period = 0; r.clock = 0; r.homeSide = 0; r.blockedArea = 0;
			r.timerEnabled = true; r.statsWindowVisible = false; r.score = new byte[2]; r.stats = new int[2, 7];
			Centre(r);
		}
	}

	void KickOff(Room r) {
		r.roomState = RoomState.Running; r.period = 1; r.clock = 0; r.statsWindowVisible = false;
		r.score = new byte[2]; r.stats = new int[2, 7];
		Centre(r);
		NetOutgoingMessage o = Msg(14);
		o.Write(r.period); o.Write(r.homeSide);
		Broadcast(r, o);
	}

	// Ball to the centre spot, players to their kick-off places.
	void Centre(Room r) {
		r.ballX = r.ballY = r.ballSpeed = 0; r.lastTouch = -1;
		foreach (RoomMember p in r.members) Place(r, p);
	}

	void Place(Room r, RoomMember p) {
		if (p.team < 0) return;
		Formation(r, p.team, p.slot, out p.x, out p.y);
		p.dir = r.GoalX(p.team) < 0 ? 0 : 180;
	}

	void Formation(Room r, int t, int s, out float x, out float y) {
		x = r.GoalX(t) * (0.2f + 0.15f * s);
		y = Math.Clamp((s - (r.maxPlayers - 1) / 2f) * 2f, -5f, 5f);
	}

	NetOutgoingMessage Roster(Room r, string info, byte status) {
		NetOutgoingMessage o = Msg(17);
		o.Write(r.maxPlayers); o.Write(info); o.Write(status); o.Write((byte)r.roomState);
		for (int t = 0; t < 2; t++) for (int s = 0; s < r.maxPlayers; s++) {
			RoomMember p = r.slots[t, s];
			PlayerInfo i = p == null ? vacant : p.info;
			o.Write(i.nation ?? ""); o.Write(i.username ?? ""); o.Write(p == null ? 0 : p.uniquePID); o.Write(p != null && p.ready);
			o.Write(false);  // never VIP
			o.Write(i.body); o.Write(i.skin); o.Write(i.hair); o.Write(i.number);
			o.Write((byte)0); o.Write((byte)0); o.Write((byte)0);  // shoes
		}
		return o;
	}

	// 11: bool isMouse, short dirX*30000, short dirY*30000, short distance*10, byte buttons (1, 10, 100).
	void Controls(RoomMember p, NetIncomingMessage m) {
		m.ReadBoolean();
		float x = m.ReadInt16() / 30000f, y = m.ReadInt16() / 30000f, dist = m.ReadInt16() / 10f, len = (float)Math.Sqrt(x * x + y * y);
		p.buttons = m.ReadByte();
		p.cdist = len > 0 ? dist : 0;
		p.cx = len > 0 ? x / len : 0; p.cy = len > 0 ? y / len : 0;
		p.lastControl = Now();
	}

	// Moves players by their controls, kicks and rolls the ball, keeps the clock and the counters.
	void Step(Room r, float dt, float now) {
		if (r.roomState == RoomState.Preparing && r.officiallyStarted && now >= r.autostartAt) {
			if (r.PlayerCount() > 0) KickOff(r); else r.autostartAt = now + AutostartSeconds;
		}
		bool running = r.roomState == RoomState.Running;
		if (running && r.timerEnabled) r.clock += dt / MinuteSeconds;
		foreach (RoomMember p in r.members) {
			if (p.team < 0) continue;
			if (now - p.lastControl > 0.2f) { p.cdist = 0; p.buttons = 0; }
			p.speed = Math.Min(p.cdist, 100f) / 100f * PlayerSpeed;
			if (p.speed > 0) {
				p.dir = (float)(Math.Atan2(p.cy, p.cx) * 180 / Math.PI + 360) % 360;
				p.x = Math.Clamp(p.x + p.cx * p.speed * dt, -10f, 10f);
				p.y = Math.Clamp(p.y + p.cy * p.speed * dt, -6f, 6f);
			}
			float dx = r.ballX - p.x, dy = r.ballY - p.y, dist = (float)Math.Sqrt(dx * dx + dy * dy);
			if (dist < 0.6f && p.buttons != 0 && now - p.kickTime > 0.4f) {
				// 1 shoots, 10 passes, 100 kicks long.
				p.kickTime = now;
				r.ballAngle = p.dir;
				r.ballSpeed = p.buttons % 10 == 1 ? 12f : p.buttons % 100 >= 10 ? 7f : 9f;
				r.lastTouch = p.team;
				if (running && p.buttons % 10 == 1) {
					r.stats[p.team, 1]++;
					float gx = -r.GoalX(p.team), a = r.ballAngle * (float)Math.PI / 180, cos = (float)Math.Cos(a);
					if (cos * gx > 0 && Math.Abs(r.ballY + (float)Math.Tan(a) * (gx - r.ballX)) < 1.2f) r.stats[p.team, 2]++;
				}
			} else if (dist < 0.35f && p.speed > 0) {
				r.ballAngle = p.dir; r.ballSpeed = p.speed + 1f; r.lastTouch = p.team;  // dribble
			}
		}
		float ba = r.ballAngle * (float)Math.PI / 180;
		r.ballX += (float)Math.Cos(ba) * r.ballSpeed * dt;
		r.ballY += (float)Math.Sin(ba) * r.ballSpeed * dt;
		r.ballSpeed = Math.Max(0, r.ballSpeed - 5f * dt);
		if (running && r.lastTouch >= 0) r.stats[r.lastTouch, 0] += (int)Math.Round(dt * 1000);
		// Out of play: throw-in (counter 6) for the side that did not touch it last; over a goal line a
		// corner (4) or goal kick (3), or the keeper holds it when it went into the goal mouth.
		int last = r.lastTouch, team = -1, counter = 0;
		if (Math.Abs(r.ballY) > 6f) {
			r.ballY = Math.Sign(r.ballY) * 6f;
			team = 1 - last; counter = 6;
		} else if (Math.Abs(r.ballX) > 10f) {
			float side = Math.Sign(r.ballX);
			int defender = r.GoalX(0) == side * 10f ? 0 : 1;
			if (Math.Abs(r.ballY) < 1.2f) r.ballX = side * 9.5f;
			else if (last == defender) { r.ballX = side * 10f; r.ballY = Math.Sign(r.ballY) * 6f; team = 1 - defender; counter = 4; }
			else { r.ballX = side * 9f; r.ballY = 0; team = defender; counter = 3; }
		} else return;
		r.ballSpeed = 0;
		if (running && last >= 0 && team >= 0) r.stats[team, counter]++;
	}

	// 11: positions (players, keepers, ball), then directions, speeds and states, then the ball's flight.
	NetOutgoingMessage Snapshot(Room r) {
		NetOutgoingMessage o = Msg(11);
		float x, y;
		for (int t = 0; t < 2; t++) for (int s = 0; s < r.maxPlayers; s++) {
			RoomMember p = r.slots[t, s];
			if (p != null) { x = p.x; y = p.y; } else Formation(r, t, s, out x, out y);
			o.Write(Scale(x, 3000)); o.Write(Scale(y, 3000));
		}
		for (int t = 0; t < 2; t++) { o.Write(Scale(r.GoalX(t), 3000)); o.Write(Scale(Math.Clamp(r.ballY, -1.2f, 1.2f), 3000)); }
		o.Write(Scale(r.ballX, 2000)); o.Write(Scale(r.ballY, 2000));
		for (int t = 0; t < 2; t++) for (int s = 0; s < r.maxPlayers; s++) {
			RoomMember p = r.slots[t, s];
			o.Write(Dir(p == null ? (r.GoalX(t) < 0 ? 0 : 180) : p.dir));
			o.Write((byte)Math.Min(255, p == null ? 0 : p.speed * 20));  // per 0.02 s step, /1000 on the client
			o.Write((byte)0);  // no slide or fall
		}
		for (int t = 0; t < 2; t++) { o.Write(Dir(r.GoalX(t) < 0 ? 0 : 180)); o.Write((byte)0); o.Write((byte)0); }
		o.Write(Dir(r.ballAngle)); o.Write((byte)Math.Min(255, r.ballSpeed * 60)); o.Write((byte)0); o.Write((sbyte)0); o.Write(false);
		return o;
	}

	static short Scale(float v, float k) { return (short)Math.Clamp(Math.Round(v * k), short.MinValue, short.MaxValue); }
	static byte Dir(float degrees) { return (byte)(((degrees % 360 + 360) % 360) / 1.42f); }

	// 45 in: bool isSpectator, byte target, string recipient, string msg. Out: mode, msg, username, teamname.
	void Chat(RoomMember p, NetIncomingMessage m) {
		m.ReadBoolean();
		byte target = m.ReadByte();
		string to = m.ReadString(), text = m.ReadString();
		byte mode = 2;
		Predicate<RoomMember> hit = x => true;
		if (target == 3) { mode = 0; hit = x => x.spectator; }
		else if (target == 0 || (target == 1 && p.spectator && p.room.members.Exists(x => x.info.username == to))) {
			mode = 3; hit = x => x.info.username == to;
		} else if (target == 1) {
			mode = 1; hit = x => x.info.teamname == to || (x.team >= 0 && x.room.teamnames[x.team] == to);
		} else if (target != 2) return;
		List<NetConnection> list = new List<NetConnection>();
		foreach (RoomMember x in p.room.members) if (x != p && hit(x)) list.Add(x.conn);
		if (list.Count == 0) return;
		NetOutgoingMessage o = Msg(45);
		o.Write(mode); o.Write(text); o.Write(p.info.username); o.Write(p.info.teamname ?? "");
		server.SendMessage(o, list, NetDeliveryMethod.ReliableOrdered, 0);
	}

	NetOutgoingMessage Msg(byte id) { NetOutgoingMessage o = server.CreateMessage(); o.Write(id); return o; }
	void Send(RoomMember p, NetOutgoingMessage o) { server.SendMessage(o, p.conn, NetDeliveryMethod.ReliableOrdered, 0); }

	void Broadcast(Room r, NetOutgoingMessage o, RoomMember except = null, NetDeliveryMethod method = NetDeliveryMethod.ReliableOrdered, int channel = 0) {
		List<NetConnection> list = new List<NetConnection>();
		foreach (RoomMember p in r.members) if (p != except) list.Add(p.conn);
		if (list.Count > 0) server.SendMessage(o, list, method, channel);
	}
}
