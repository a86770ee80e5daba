// Stand-in for the game's master server: its data (users, teams, played matches, leagues) as read
// from seed.json, and the figures computed from it. Seed dates are days before the server started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Lidgren.Network;

public class PlayerInfo { public int pID; public int tID; public string username, nation, teamname; public byte body, skin, hair, number; }

public class MsUser
{
	public int id;
	public string name, password, nation = "", text = "", ip = "", team;
	public int[] pos = new int[4];       // posUp, posDown, posLeft, posRight
	public int[] training = new int[3];  // training goals, assists, team goals
	public byte skin, hair, body, number, admas;
	public bool lft;
	public double created, lastLogin;
	[JsonIgnore] public DateTime Created, LastLogin;
	[JsonIgnore] public MsTeam Team;
	[JsonIgnore] public NetConnection conn;  // null = offline
	[JsonIgnore] public int session;         // uniqueID of the latest login, 0 = never logged in
	[JsonIgnore] public byte[] logo = new byte[0];
}

public class MsTeam
{
	public int id, location, rank = 1000;
	public string name, founder = "", text = "";
	public bool allowJoin;
	public int[] styles = { 0, 0 };
	public int[] colors = { 200, 0, 0, 255, 255, 255, 255, 255, 255, 200, 0, 0, 255, 255, 255, 0, 0, 0, 0, 0, 0, 255, 255, 255 };
	public double created;
	public List<string> invites = new List<string>();
	[JsonIgnore] public DateTime Created;
	[JsonIgnore] public byte[] logo = new byte[0];
}

public class MsMatch
{
	public int id;
	public int[] teams = new int[2], score = new int[2], rankChange = new int[2];  // home, away; team 0 = bot
	public double date;
	public int[][] stats;    // per side: goal kicks, corners, throw-ins, possession, offsides, shots, on target
	public int[][] goals;    // scorer pID, assist pID, minute, side
	public int[][] players;  // pID, side, offsides, shots, on target, minutes played
	[JsonIgnore] public DateTime Date;
}

public class MsLeague
{
	public int loc, div, grp;
	public int[][] slots = new int[0][];    // 12: team id (0 = bot), wins, draws, losses, GF, GA
	public int[] results = new int[0];      // match ids
	public int[][] fixtures = new int[0][]; // slot, slot, hours after the server's start
}

public class MsSeed { public List<MsUser> users; public List<MsTeam> teams; public List<MsMatch> matches; public List<MsLeague> leagues; }

public partial class MasterServer
{
	List<MsUser> users;
	List<MsTeam> teams;
	List<MsMatch> matches;
	List<MsLeague> leagues;
	DateTime start = DateTime.Now.AddTicks(-(DateTime.Now.Ticks % TimeSpan.TicksPerSecond));

	void Load(MsSeed s)
	{
		users = s.users; teams = s.teams; matches = s.matches; leagues = s.leagues;
		foreach (MsTeam t in teams) t.Created = Ago(t.created);
		foreach (MsUser u in users) { u.Created = Ago(u.created); u.LastLogin = Ago(u.lastLogin); u.Team = FindTeam(u.team); }
		foreach (MsMatch m in matches) m.Date = Ago(m.date);
		foreach (MsLeague l in leagues) l.slots = l.slots.Concat(Enumerable.Range(0, 12).Select(i => new int[6])).Take(12).ToArray();
	}

	DateTime Ago(double days) { return start.AddSeconds(-Math.Round(days * 86400)); }

	MsUser FindUser(string name) { return users.Find(u => string.Equals(u.name, name, StringComparison.OrdinalIgnoreCase)); }
	MsTeam FindTeam(string name) { return teams.Find(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase)); }
	MsTeam TeamById(int id) { return teams.Find(t => t.id == id); }
	string TeamName(int id) { MsTeam t = TeamById(id); return t == null ? "" : t.name; }  // "" = deleted team or bot
	List<MsUser> Members(MsTeam t) { return users.FindAll(u => u.Team == t); }
	List<MsTeam> InvitesOf(MsUser u) { return teams.FindAll(t => t.invites.Contains(u.name)); }
	byte Admas(MsUser u) { return u.Team == null ? (byte)0 : u.admas; }
	int Online() { return users.Count(u => u.conn != null); }

	// Newest first.
	List<MsMatch> TeamMatches(MsTeam t) { return matches.Where(m => m.teams.Contains(t.id)).OrderByDescending(m => m.Date).ToList(); }
	static int Side(MsMatch m, int tid) { return m.teams[0] == tid ? 0 : 1; }
	static int Diff(MsMatch m, int tid) { int s = Side(m, tid); return m.score[s] - m.score[1 - s]; }

	// Played, wins, draws, losses.
	int[] Wdl(MsTeam t)
	{
		List<MsMatch> ms = TeamMatches(t);
		return new[] { ms.Count, ms.Count(m => Diff(m, t.id) > 0), ms.Count(m => Diff(m, t.id) == 0), ms.Count(m => Diff(m, t.id) < 0) };
	}

	// Career rows from the played matches, oldest team first: team id -> apps, goals, assists, team goals (goal difference while playing).
	List<KeyValuePair<int, int[]>> Career(MsUser u)
	{
		var rows = new List<KeyValuePair<int, int[]>>();
		foreach (MsMatch m in matches.OrderBy(x => x.Date))
			foreach (int[] p in m.players)
			{
				if (p[0] != u.id) continue;
				int tid = m.teams[p[1]];
				int[] r = rows.Find(x => x.Key == tid).Value;
				if (r == null) rows.Add(new KeyValuePair<int, int[]>(tid, r = new int[4]));
				r[0]++;
				r[1] += m.goals.Count(g => g[0] == u.id);
				r[2] += m.goals.Count(g => g[1] == u.id);
				r[3] += m.score[p[1]] - m.score[1 - p[1]];
			}
		return rows;
	}

	// Career totals, for one team when tid >= 0.
	int[] CareerTotal(MsUser u, int tid)
	{
		int[] s = new int[4];
		foreach (var r in Career(u))
			if (tid < 0 || r.Key == tid)
				for (int i = 0; i < 4; i++) s[i] += r.Value[i];
		return s;
	}

	// The player stats columns, in the order of the stats row (sorting ids 1..7): apps, goals,
	// assists, training goals, training assists, team goals, training team goals.
	int[] PlayerValues(MsUser u)
	{
		int[] c = CareerTotal(u, -1);
		return new[] { c[0], c[1], c[2], u.training[0], u.training[1], c[3], u.training[2] };
	}

	int MaxDiv(int loc) { return leagues.Where(l => l.loc == loc).Select(l => l.div).DefaultIfEmpty(1).Max(); }

	// The league of that location/division/group (clamped to the existing ones); all bots until a team joins.
	MsLeague League(int loc, int div, int grp)
	{
		div = Math.Clamp(div, 1, MaxDiv(loc));
		grp = Math.Clamp(grp, 1, 1 << (div - 1));
		MsLeague l = leagues.Find(x => x.loc == loc && x.div == div && x.grp == grp);
		if (l == null) leagues.Add(l = new MsLeague { loc = loc, div = div, grp = grp, slots = Enumerable.Range(0, 12).Select(i => new int[6]).ToArray() });
		return l;
	}
}
