// Stand-in for the game's master server: accounts and sessions, teams, profiles, searches, stats,
// competitions, room lists and chat, answered from the in-memory state of MasterServerData.cs.
// VIP is a purchase: every user is reported not VIP (expiry in the past, never unlimited).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Lidgren.Network;

public partial class MasterServer
{
	public const int Port = 14244;
	public GameServer gameServer;
	static readonly DateTime NoVip = new DateTime(2000, 1, 1);
	NetServer server;
	Random random = new Random();
	int lastOnline;

	class Session { public MsUser user; public byte platform; public int version; }

	public MasterServer(string seedFile)
	{
		Load(JsonSerializer.Deserialize<MsSeed>(File.ReadAllText(seedFile), new JsonSerializerOptions { IncludeFields = true }));
	}

	public void Start()
	{
		server = new NetServer(new NetPeerConfiguration("NSMobile") { Port = Port });
		server.Start();
	}

	public void Shutdown() { server.Shutdown("Master server shutting down"); }

	public PlayerInfo GetPlayerInfo(int pID, int uniqueID)
	{
		MsUser u = users.Find(x => x.id == pID);
		if (u == null || u.session == 0 || u.session != uniqueID) return null;
		return new PlayerInfo { pID = u.id, tID = u.Team == null ? 0 : u.Team.id, username = u.name, nation = u.nation,
			teamname = u.Team == null ? "" : u.Team.name, body = u.body, skin = u.skin, hair = u.hair, number = u.number };
	}

	public void Poll()
	{
		NetIncomingMessage msg;
		while ((msg = server.ReadMessage()) != null)
		{
			try
			{
				if (msg.MessageType == NetIncomingMessageType.StatusChanged) StatusChanged(msg);
				else if (msg.MessageType == NetIncomingMessageType.Data) Handle(msg);
			}
			catch (NetException) { } // a short packet is dropped
			server.Recycle(msg);
		}
	}

	void StatusChanged(NetIncomingMessage msg)
	{
		NetConnection c = msg.SenderConnection;
		NetConnectionStatus st = (NetConnectionStatus)msg.ReadByte();
		if (st == NetConnectionStatus.Connected) c.Tag = new Session();
		if (st != NetConnectionStatus.Disconnected || !(c.Tag is Session s) || s.user == null) return;
		if (s.user.conn == c) s.user.conn = null;
		s.user = null;
		OnlineChanged();
	}

	NetOutgoingMessage M(byte type) { NetOutgoingMessage m = server.CreateMessage(); m.Write(type); return m; }
	NetOutgoingMessage Reason(byte r) { NetOutgoingMessage m = M(5); m.Write(r); return m; }
	void Send(NetConnection c, NetOutgoingMessage m) { if (c != null) server.SendMessage(m, c, NetDeliveryMethod.ReliableOrdered, 0); }
	static void WriteDate(NetOutgoingMessage m, DateTime d) { foreach (int v in new[] { d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second }) m.Write(v); }
	static void WritePos(NetOutgoingMessage m, MsUser u) { foreach (int v in u.pos) m.Write(v); }
	static void WriteLogo(NetOutgoingMessage m, byte[] logo) { m.Write(logo.Length); if (logo.Length > 0) { m.WritePadBits(); m.Write(logo); } }
	static void WriteKit(NetOutgoingMessage m, MsTeam t) { foreach (int v in t.styles.Concat(t.colors)) m.Write((byte)v); }

	void OnlineChanged()
	{
		int n = Online();
		if (n == lastOnline) return;
		lastOnline = n;
		NetOutgoingMessage m = M(55);
		m.Write(n);
		foreach (MsUser u in users) Send(u.conn, m);
	}

	void Login(NetConnection c, Session s, MsUser u)
	{
		if (s.user != null && s.user != u && s.user.conn == c) s.user.conn = null;
		if (u.conn != null && u.conn != c) ((Session)u.conn.Tag).user = null; // a newer login takes over
		s.user = u;
		u.conn = c;
		u.session = random.Next(1, int.MaxValue);
		u.LastLogin = DateTime.Now;
		u.ip = c.RemoteEndPoint == null ? "" : c.RemoteEndPoint.Address.ToString();
		NetOutgoingMessage m = M(6);
		m.Write(Online()); m.Write(users.Count); m.Write(teams.Count);
		m.Write(u.id); m.Write(u.Team == null ? 0 : u.Team.id); m.Write(u.session);
		WriteDate(m, NoVip); WriteDate(m, DateTime.Now);
		m.Write(InvitesOf(u).Count); m.Write(Admas(u)); m.Write(u.name); m.Write(u.Team == null ? "" : u.Team.name);
		m.Write(false); // unlimited VIP
		Send(c, m);
		m = M(71);
		WriteDate(m, NoVip);
		Send(c, m);
		OnlineChanged();
	}

	void Join(NetConnection c, MsUser u, MsTeam t)
	{
		if (Members(t).Count >= 50) { Send(c, Reason(5)); return; }
		u.Team = t; u.admas = 0;
		t.invites.Remove(u.name);
		NetOutgoingMessage m = M(37);
		m.Write(t.id); m.Write(t.name); m.Write((byte)0);
		Send(c, m);
	}

	void Leave(MsUser u)
	{
		MsTeam t = u.Team;
		u.Team = null; u.admas = 0;
		if (Members(t).Count > 0) return;
		teams.Remove(t); // the last member gone: the team is deleted and its league slot becomes a bot
		foreach (MsLeague l in leagues) foreach (int[] s in l.slots) if (s[0] == t.id) s[0] = 0;
	}

	void PlayerRows(NetOutgoingMessage m, List<MsUser> list)
	{
		m.Write(list.Count);
		foreach (MsUser x in list)
		{
			int[] v = PlayerValues(x);
			m.Write(x.name); m.Write(x.nation); m.Write(x.Team == null ? "" : x.Team.name); WritePos(m, x);
			m.Write(v[3]); m.Write(v[4]); m.Write(v[6]); m.Write(v[5]); m.Write(v[0]); m.Write(v[1]); m.Write(v[2]);
		}
	}

	void TeamRows(NetOutgoingMessage m, List<MsTeam> list, bool withPlayerCount)
	{
		m.Write(list.Count);
		foreach (MsTeam x in list)
		{
			m.Write(x.name); m.Write(x.location); m.Write(x.rank);
			if (withPlayerCount) m.Write(Members(x).Count);
			foreach (int v in Wdl(x)) m.Write(v);
		}
	}

	// A record match of team t (index 0 biggest win, 1 biggest loss, 2 highest score), id -1 when none.
	void RecordRow(NetOutgoingMessage m, MsTeam t, MsMatch x)
	{
		m.Write(x == null ? -1 : x.id);
		WriteDate(m, x == null ? t.Created : x.Date);
		m.Write(x == null ? "" : TeamName(x.teams[0])); m.Write(x == null ? "" : TeamName(x.teams[1]));
		m.Write((byte)(x == null ? 0 : x.score[0])); m.Write((byte)(x == null ? 0 : x.score[1]));
		m.Write(x == null ? 0 : x.rankChange[Side(x, t.id)]);
	}

	static MsMatch Best(List<MsMatch> ms, Func<MsMatch, bool> where, Func<MsMatch, int> by)
	{
		MsMatch best = null;
		foreach (MsMatch x in ms) if (where(x) && (best == null || by(x) > by(best))) best = x;
		return best;
	}

	void Handle(NetIncomingMessage msg)
	{
		NetConnection c = msg.SenderConnection;
		if (!(c.Tag is Session s)) c.Tag = s = new Session();
		MsUser u = s.user;
		MsTeam t = u == null ? null : u.Team;
		NetMSOutPacketTypes type = (NetMSOutPacketTypes)msg.ReadByte();
		NetOutgoingMessage m;
		if (u == null && type != NetMSOutPacketTypes.LoginRequest && type != NetMSOutPacketTypes.RegisterRequest
			&& type != NetMSOutPacketTypes.PlayersOnline && type != (NetMSOutPacketTypes)73) return;
		switch (type)
		{
			case NetMSOutPacketTypes.LoginRequest:
			case NetMSOutPacketTypes.RegisterRequest:
			{
				string name = msg.ReadString(), pw = msg.ReadString();
				s.platform = msg.ReadByte();
				MsUser x = FindUser(name);
				if (type == NetMSOutPacketTypes.RegisterRequest)
				{
					if (x != null) { Send(c, Reason(1)); break; }
					users.Add(x = new MsUser { id = users.Select(y => y.id).DefaultIfEmpty(0).Max() + 1, name = name, password = pw, Created = DateTime.Now });
				}
				else if (x == null || x.password != pw) { Send(c, Reason(2)); break; }
				Login(c, s, x);
				break;
			}
			case (NetMSOutPacketTypes)73: // client version
				s.platform = msg.ReadByte();
				s.version = msg.ReadInt32();
				break;
			case NetMSOutPacketTypes.PlayersOnline:
				m = M(55); m.Write(Online()); Send(c, m);
				break;
			case (NetMSOutPacketTypes)27: // user data
			{
				MsUser v = FindUser(msg.ReadString());
				if (v == null) break;
				m = M(27);
				m.Write(v.name); m.Write(v == u); m.Write(v.text); WriteLogo(m, v.logo);
				if (v == u)
				{
					WriteDate(m, NoVip); WriteDate(m, DateTime.Now);
					List<MsTeam> inv = InvitesOf(u);
					m.Write(inv.Count);
					foreach (MsTeam x in inv) m.Write(x.name);
				}
				WriteDate(m, v.Created); WriteDate(m, v.LastLogin);
				m.Write(v.conn != null); m.Write(Admas(v)); m.Write(Admas(u)); m.Write(v.lft);
				m.Write(v.skin); m.Write(v.hair); m.Write(v.body); m.Write(v.nation);
				m.Write(t != null && t.invites.Contains(v.name));
				foreach (int x in v.training) m.Write(x);
				List<MsUser> same = users.FindAll(x => x != v && x.ip != "" && x.ip == v.ip);
				m.Write(same.Count);
				foreach (MsUser x in same) m.Write(x.name);
				var career = Career(v);
				m.Write(career.Count);
				foreach (var r in career) { m.Write(TeamName(r.Key)); foreach (int x in r.Value) m.Write(x); }
				Send(c, m);
				break;
			}
			case (NetMSOutPacketTypes)28: // team data
			{
				MsTeam v = FindTeam(msg.ReadString());
				if (v == null) break;
				List<MsMatch> ms = TeamMatches(v);
				m = M(28);
				m.Write(Admas(u)); // the requester's own role: the client keeps it as its session role
				m.Write(v == t); m.Write(v.allowJoin); m.Write(v.name); m.Write(v.rank);
				foreach (int x in Wdl(v)) m.Write(x);
				m.Write(v.location); m.Write(v.text); m.Write(v.founder); WriteLogo(m, v.logo); WriteKit(m, v);
				int rank = v.rank, hi = rank, lo = rank;
				foreach (MsMatch x in ms) { rank -= x.rankChange[Side(x, v.id)]; hi = Math.Max(hi, rank); lo = Math.Min(lo, rank); }
				m.Write(hi); m.Write(lo);
				// Rows of won, lost, not lost, not won matches: index 0 the current run, 1 the longest.
				int[] cur = new int[4], best = new int[4];
				for (int i = ms.Count - 1; i >= 0; i--)
				{
					int d = Diff(ms[i], v.id);
					bool[] hold = { d > 0, d < 0, d >= 0, d <= 0 };
					for (int k = 0; k < 4; k++) { cur[k] = hold[k] ? cur[k] + 1 : 0; best[k] = Math.Max(best[k], cur[k]); }
				}
				foreach (int[] row in new[] { cur, best }) foreach (int x in row) m.Write(x);
				RecordRow(m, v, Best(ms, x => Diff(x, v.id) > 0, x => Diff(x, v.id)));
				RecordRow(m, v, Best(ms, x => Diff(x, v.id) < 0, x => -Diff(x, v.id)));
				RecordRow(m, v, Best(ms, x => true, x => x.score[Side(x, v.id)]));
				WriteDate(m, v.Created);
				List<MsUser> mem = Members(v);
				m.Write(mem.Count);
				foreach (MsUser x in mem)
				{
					m.Write(x.name); m.Write(x.nation); WritePos(m, x); m.Write(x.admas); m.Write(x.number); m.Write(x.conn != null);
					foreach (int y in CareerTotal(x, v.id)) m.Write(y);
				}
				m.Write(v.invites.Count);
				foreach (string n in v.invites)
				{
					MsUser x = FindUser(n);
					m.Write(x.name); m.Write(x.nation); WritePos(m, x); m.Write(x.Team == null ? "" : x.Team.name);
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.SaveText:
			{
				bool isTeam = msg.ReadBoolean();
				string text = msg.ReadString();
				if (!isTeam) u.text = text;
				else if (t != null && u.admas == 3) t.text = text;
				break;
			}
			case NetMSOutPacketTypes.LogoChange:
			{
				bool isTeam = msg.ReadBoolean();
				int len = msg.ReadInt32();
				msg.SkipPadBits();
				byte[] logo = msg.ReadBytes(len);
				if (!isTeam) u.logo = logo;
				else if (t != null && u.admas == 3) t.logo = logo;
				Send(c, Reason(8)); // closes the client's "Uploading..." message
				break;
			}
			case NetMSOutPacketTypes.SaveLFT:
				u.lft = msg.ReadBoolean();
				break;
			// 50 and 70 (outlook settings) are for VIP users only; nobody is VIP, so they are not handled.
			case NetMSOutPacketTypes.CreateTeam:
			{
				string name = msg.ReadString();
				bool allowJoin = msg.ReadBoolean();
				sbyte loc = msg.ReadSByte();
				if (t != null) break;
				if (FindTeam(name) != null) { Send(c, Reason(3)); break; }
				t = new MsTeam { id = teams.Select(x => x.id).DefaultIfEmpty(0).Max() + 1, name = name, allowJoin = allowJoin,
					location = loc, founder = u.name, Created = DateTime.Now };
				teams.Add(t);
				u.Team = t; u.admas = 3;
				m = M(29); m.Write(t.id); m.Write(t.name); Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.InvitePlayer:
			{
				MsUser v = FindUser(msg.ReadString());
				if (t == null || u.admas < 2 || v == null || v.Team == t || t.invites.Contains(v.name)) break;
				if (t.invites.Count >= 50) { Send(c, Reason(4)); break; }
				t.invites.Add(v.name);
				Send(v.conn, M(57));
				break;
			}
			case NetMSOutPacketTypes.AcceptReject:
			{
				MsTeam v = FindTeam(msg.ReadString());
				byte answer = msg.ReadByte();
				if (v == null || !v.invites.Contains(u.name)) break;
				if (answer == 2) v.invites.Remove(u.name);
				if (answer == 1 && t == null) Join(c, u, v);
				break;
			}
			case (NetMSOutPacketTypes)51: // join without invite
			{
				MsTeam v = FindTeam(msg.ReadString());
				if (v != null && t == null && v.allowJoin) Join(c, u, v);
				break;
			}
			case NetMSOutPacketTypes.CancelInvite:
			{
				string name = msg.ReadString();
				if (t != null && u.admas >= 2) t.invites.Remove(name);
				break;
			}
			case NetMSOutPacketTypes.ChangeAdmasStatus:
			{
				byte a = msg.ReadByte();
				MsUser v = FindUser(msg.ReadString());
				if (t == null || u.admas < 2 || v == null || v.Team != t || v.admas == 3 || a > 3) break;
				if (a == 3) { if (u.admas != 3) break; u.admas = 2; } // ownership passes on
				v.admas = a;
				break;
			}
			case NetMSOutPacketTypes.Kick:
			{
				MsUser v = FindUser(msg.ReadString());
				if (t == null || u.admas < 2 || v == null || v == u || v.Team != t || v.admas == 3) break;
				Leave(v);
				Send(v.conn, Reason(7));
				break;
			}
			case NetMSOutPacketTypes.LeaveTeam:
				if (t == null) break;
				if (u.admas == 3 && Members(t).Count > 1) { Send(c, Reason(6)); break; }
				Leave(u);
				Send(c, Reason(7));
				break;
			case NetMSOutPacketTypes.TeamSettingsUpdate:
			{
				int[] kit = new int[26];
				for (int i = 0; i < 26; i++) kit[i] = msg.ReadByte();
				bool allowJoin = msg.ReadBoolean();
				if (t == null || u.admas < 2) break;
				t.styles = kit.Take(2).ToArray(); t.colors = kit.Skip(2).ToArray(); t.allowJoin = allowJoin;
				break;
			}
			case NetMSOutPacketTypes.OnlineServers:
			case NetMSOutPacketTypes.OnlineMatchServers:
			{
				msg.ReadByte(); // 0 training, 1 matches
				bool matchList = type == NetMSOutPacketTypes.OnlineMatchServers;
				List<Room> rooms = gameServer == null ? new List<Room>() : gameServer.rooms.FindAll(r => r.roomType == (matchList ? RoomType.Challenge : RoomType.Public));
				m = M((byte)type);
				m.Write(rooms.Count);
				foreach (Room r in rooms)
				{
					m.Write(r.uniqueServerID); m.Write(gameServer.address);
					if (matchList)
					{
						m.Write(r.location); m.Write(r.natCode); m.Write((byte)r.PlayerCount()); m.Write(r.maxPlayers); m.Write(r.time);
						m.Write(r.score[0]); m.Write(r.teamnames[0]); m.Write(r.score[1]); m.Write(r.teamnames[1]);
					}
					else
					{
						m.Write(r.name); m.Write((byte)r.PlayerCount()); m.Write(r.maxPlayers); m.Write(r.time);
						m.Write(r.botsEnabled); m.Write(r.location); m.Write(r.natCode);
					}
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.OnlineTeams:
			{
				List<MsTeam> list = teams.FindAll(x => Members(x).Exists(y => y.conn != null));
				m = M(30);
				m.Write(list.Count);
				foreach (MsTeam x in list)
				{
					m.Write(x.name); m.Write((byte)x.location); m.Write(x.rank); m.Write((byte)Members(x).Count(y => y.conn != null));
					m.Write(gameServer != null && gameServer.rooms.Exists(r => r.roomType == RoomType.Challenge && r.PlayerCount() > 0 && r.teamnames.Contains(x.name)));
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.AddChallenge:
			{
				MsTeam v = FindTeam(msg.ReadString());
				if (t == null || u.admas < 1 || v == null || v == t) break;
				m = M(46);
				m.Write(t.id); m.Write(v.id); m.Write((byte)t.location);
				foreach (MsTeam x in new[] { t, v }) { m.Write(x.name); WriteKit(m, x); }
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.StartChallenge:
			{
				MsTeam[] side = new MsTeam[2];
				int[] kit = new int[2];
				for (int i = 0; i < 2; i++) { side[i] = TeamById(msg.ReadInt32()); kit[i] = msg.ReadByte() == 0 ? 0 : 1; }
				byte loc = msg.ReadByte();
				if (t == null || u.admas < 1 || side[0] == null || side[1] == null || side[0] == side[1] || !side.Contains(t) || gameServer == null) break;
				// Kit 0 is the home kit (colour bytes 0-11), kit 1 the away kit (12-23).
				byte[][] colors = new byte[2][];
				for (int i = 0; i < 2; i++) colors[i] = side[i].colors.Skip(kit[i] * 12).Take(12).Select(x => (byte)x).ToArray();
				gameServer.CreateMatchRoom(side[0].name, side[1].name, (byte)side[0].styles[kit[0]], colors[0], (byte)side[1].styles[kit[1]], colors[1], loc, u.nation);
				m = M(52);
				m.Write(side[0].name); m.Write(side[1].name);
				foreach (MsUser x in users) if (side.Contains(x.Team)) Send(x.conn, m);
				break;
			}
			case NetMSOutPacketTypes.Results:
			{
				MsTeam v = FindTeam(msg.ReadString());
				int page = Math.Max(0, msg.ReadInt32());
				List<MsMatch> ms = v == null ? new List<MsMatch>() : TeamMatches(v);
				List<MsMatch> rows = ms.Skip(page * 10).Take(10).ToList();
				m = M(42);
				m.Write(ms.Count > page * 10 + 10);
				m.Write(rows.Count);
				foreach (MsMatch x in rows)
				{
					m.Write(x.id); m.Write((byte)x.score[0]); m.Write((byte)x.score[1]); m.Write((short)x.rankChange[0]); m.Write((short)x.rankChange[1]);
					m.Write(TeamName(x.teams[0])); m.Write(TeamName(x.teams[1])); WriteDate(m, x.Date);
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.MatchDetails:
			{
				int id = msg.ReadInt32();
				MsMatch x = matches.Find(y => y.id == id);
				if (x == null) break;
				m = M(43);
				for (int i = 0; i < 2; i++) { m.Write(TeamName(x.teams[i])); m.Write((byte)x.score[i]); foreach (int v in x.stats[i]) m.Write((byte)v); }
				m.Write(x.goals.Length);
				foreach (int[] g in x.goals) { m.Write(g[0]); m.Write(g[1]); m.Write((byte)g[2]); m.Write((byte)g[3]); }
				m.Write(x.players.Length);
				foreach (int[] p in x.players)
				{
					MsUser y = users.Find(z => z.id == p[0]);
					m.Write(y.name); m.Write(p[0]);
					for (int i = 1; i < 6; i++) m.Write((byte)p[i]);
					WritePos(m, y); m.Write(y.nation);
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.QuickSearch:
			{
				string q = msg.ReadString();
				m = M(32);
				m.Write(false); m.Write(false); // neither a user-only nor a team-only search
				List<MsUser> us = users.FindAll(x => x.name.Contains(q, StringComparison.OrdinalIgnoreCase));
				m.Write(us.Count);
				foreach (MsUser x in us)
				{
					int[] v = PlayerValues(x);
					m.Write(x.name); m.Write(x.nation); WritePos(m, x); m.Write(x.Team == null ? "" : x.Team.name);
					m.Write(v[0]); m.Write(v[1]); m.Write(v[2]); m.Write(v[5]); m.Write(v[3]); m.Write(v[4]); m.Write(v[6]);
				}
				TeamRows(m, teams.FindAll(x => x.name.Contains(q, StringComparison.OrdinalIgnoreCase)), true);
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.PlayerStats:
			{
				int col = Math.Clamp((int)msg.ReadByte(), 1, 7) - 1;
				m = M(33);
				PlayerRows(m, users.OrderByDescending(x => PlayerValues(x)[col]).ToList());
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.TeamStats:
			{
				int col = Math.Clamp((int)msg.ReadByte(), 1, 5); // 1 rank, 2 apps, 3 wins, 4 draws, 5 losses
				m = M(34);
				TeamRows(m, teams.OrderByDescending(x => col == 1 ? x.rank : Wdl(x)[col - 2]).ToList(), false);
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.AdvancedSearchPlayers:
			{
				string country = msg.ReadString();
				int pos = msg.ReadInt32(), age = msg.ReadInt32(), vip = msg.ReadInt32(), online = msg.ReadInt32(), money = msg.ReadInt32();
				DateTime since = DateTime.Now.AddDays(-new[] { 7, 30, 365 }[Math.Clamp(online, 0, 2)]);
				// Users have no age and no money, and none is VIP: those filters (-1 = off) match nobody.
				m = M(33);
				PlayerRows(m, users.FindAll(x => (country == "" || x.nation == country) && (pos < 0 || (pos == 0) == (x.pos[0] >= x.pos[1]))
					&& (online < 0 || x.LastLogin >= since) && age < 0 && vip < 0 && money < 0));
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.AdvancedSearchTeams:
			{
				int loc = msg.ReadInt32(), online = msg.ReadInt32(), admins = msg.ReadInt32(), strength = msg.ReadInt32(), chemistry = msg.ReadInt32(), money = msg.ReadInt32();
				DateTime since = DateTime.Now.AddDays(-new[] { 7, 30, 365 }[Math.Clamp(online, 0, 2)]);
				// Teams have no strength, chemistry or money: those filters (-1 = off) match nobody.
				m = M(34);
				TeamRows(m, teams.FindAll(x => (loc < 0 || x.location == loc) && (online < 0 || Members(x).Exists(y => y.LastLogin >= since))
					&& (admins < 0 || Members(x).Exists(y => y.admas >= 2 && y.conn != null)) && strength < 0 && chemistry < 0 && money < 0), false);
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.TeamRecords:
				Send(c, M(35));
				break;
			case NetMSOutPacketTypes.CompetitionCategories:
			case NetMSOutPacketTypes.Fixtures:
			{
				int loc = msg.ReadInt32();
				byte div = msg.ReadByte();
				ushort grp = msg.ReadUInt16();
				MsLeague own = t == null ? null : leagues.Find(l => l.slots.Any(x => x[0] == t.id));
				MsLeague L = loc >= 0 ? League(loc, div, grp) : own ?? League(t == null ? 0 : t.location, 1, 1); // -1 = own league
				if (type == NetMSOutPacketTypes.CompetitionCategories)
				{
					m = M(60);
					m.Write(t != null && u.admas >= 2 && t.location == L.loc && own == null);
					m.Write(false); // not before the competition's start
					m.Write(t == null ? 0 : TeamMatches(t).Count);
					m.Write(MaxDiv(L.loc)); m.Write(L.loc); m.Write((byte)L.div); m.Write((ushort)L.grp);
					foreach (int[] x in L.slots)
					{
						m.Write(x[0]); m.Write(TeamName(x[0]));
						m.Write((byte)(x[1] + x[2] + x[3])); m.Write((byte)x[1]); m.Write((byte)x[2]); m.Write((byte)x[3]);
						m.Write((ushort)x[4]); m.Write((ushort)x[5]); m.Write((ushort)(3 * x[1] + x[2]));
					}
				}
				else
				{
					m = M(61);
					WriteDate(m, DateTime.Now);
					List<MsMatch> res = matches.FindAll(x => L.results.Contains(x.id));
					m.Write(res.Count);
					foreach (MsMatch x in res) { m.Write(x.id); m.Write(x.teams[0]); m.Write(x.teams[1]); m.Write((byte)x.score[0]); m.Write((byte)x.score[1]); }
					m.Write(L.fixtures.Length);
					foreach (int[] f in L.fixtures) { m.Write(f[0]); m.Write(f[1]); WriteDate(m, start.AddHours(f[2])); } // table slots: bots have no team id
				}
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.JoinLeague:
			{
				if (t == null || u.admas < 2 || leagues.Exists(l => l.slots.Any(x => x[0] == t.id)) || TeamMatches(t).Count == 0) break;
				int d = MaxDiv(t.location);
				for (int g = 1; g <= 1 << (d - 1); g++)
				{
					int[] slot = League(t.location, d, g).slots.FirstOrDefault(x => x[0] == 0);
					if (slot == null) continue;
					slot[0] = t.id;
					for (int i = 1; i < 6; i++) slot[i] = 0;
					Send(c, Reason(9));
					break;
				}
				break;
			}
			case NetMSOutPacketTypes.MiscRequest:
			{
				var byNation = users.Where(x => x.nation != "").GroupBy(x => x.nation).ToList();
				m = M(76);
				m.Write(byNation.Count);
				foreach (var g in byNation) { m.Write(g.Key); m.Write(g.Count()); }
				Send(c, m);
				break;
			}
			case NetMSOutPacketTypes.ChatMsg:
			{
				ReceiverType rt = (ReceiverType)msg.ReadByte();
				string to = msg.ReadString(), text = msg.ReadString();
				m = M(45);
				m.Write((byte)rt);
				if (rt == ReceiverType.User)
				{
					MsUser v = FindUser(to);
					if (v == null) break;
					m.Write(v.name); m.Write(text); m.Write(u.name); m.Write("");
					Send(v.conn, m);
				}
				else if (rt == ReceiverType.Team)
				{
					MsTeam v = FindTeam(to);
					if (v == null) break;
					m.Write(v.name); m.Write(text); m.Write(u.name); m.Write(t == null ? "" : t.name); // the sender's team names the reply tab
					foreach (MsUser x in Members(v)) if (x != u) Send(x.conn, m);
				}
				else
				{
					m.Write("Public"); m.Write(text); m.Write(u.name); m.Write("");
					foreach (MsUser x in users) if (x != u) Send(x.conn, m);
				}
				break;
			}
		}
	}
}
