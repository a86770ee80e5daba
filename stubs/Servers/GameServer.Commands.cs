// Stand-in for the game's game server: the match events a real match engine would send, typed on the console.
using System;
using System.Collections.Generic;
using Lidgren.Network;

public partial class GameServer {
	const string Usage = "commands: goal <0|1> [scorer] [assist] | sound <id> | stats | period [wait] | area <1-4> [team] | clear | timer on|off | exit | notice52 <home> <away> | notice57 | rooms | quit  (add @<roomID> to pick a room)";

	static readonly string[] Names = { "goal", "sound", "stats", "period", "area", "clear", "timer", "exit", "notice52", "notice57" };

	// Applied to the room given with @<id>, else to the first room with anyone in it.
	public void Command(string line) {
		List<string> a = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (a.Count == 0) return;
		Room r = rooms.Find(x => x.members.Count > 0);
		int at = a.FindIndex(x => x.StartsWith("@"));
		if (at >= 0) {
			int id;
			int.TryParse(a[at].Substring(1), out id);
			r = rooms.Find(x => x.uniqueServerID == id);
			a.RemoveAt(at);
			if (r == null) { Console.WriteLine("no room " + id); return; }
		}
		if (a.Count == 0) { Console.WriteLine(Usage); return; }
		string c = a[0];
		if (c == "rooms") { PrintRooms(); return; }
		if (Array.IndexOf(Names, c) < 0) { Console.WriteLine(Usage); return; }
		if (r == null) { Console.WriteLine("no room with players (rooms lists them)"); return; }
		int n = -1;
		bool num = a.Count > 1 && int.TryParse(a[1], out n);
		NetOutgoingMessage o = null;
		if (c == "goal" && num && n >= 0 && n <= 1) {
			r.score[n]++;
			string scorer = a.Count > 2 ? a[2] : "", assist = a.Count > 3 ? a[3] : "";
			if (a.Count < 3) foreach (RoomMember p in r.members) if (p.team == n) { scorer = p.info.username; break; }
			o = Msg(19);
			o.Write(r.timerEnabled); o.Write((byte)3); o.Write(false); o.Write(r.score[0]); o.Write(r.score[1]);
			o.Write(scorer); o.Write(assist); o.Write(assist != "");
			Centre(r);
		} else if (c == "sound" && num && n >= 0 && n <= 255) {
			o = Msg(18);
			o.Write((byte)n); o.Write(r.timerEnabled);
		} else if (c == "stats" && a.Count == 1) {
			r.statsWindowVisible = true;
			o = Msg(15);
			for (int t = 0; t < 2; t++) {
				o.Write(r.stats[t, 0]);
				for (int k = 1; k < 7; k++) o.Write((byte)Math.Min(255, r.stats[t, k]));
			}
		} else if (c == "period" && (a.Count == 1 || a[1] == "wait")) {
			r.statsWindowVisible = false;
			if (a.Count == 1) {
				// Second half: sides swap, the clock goes on from 45.
				r.roomState = RoomState.Running; r.period = 2; r.clock = 45; r.homeSide = (byte)(1 - r.homeSide);
				Centre(r);
			} else {
				r.roomState = RoomState.WaitingForTeams;
				foreach (RoomMember p in r.members) p.ready = false;
			}
			o = Msg(20);
			o.Write((byte)r.roomState); o.Write(r.period); o.Write(r.homeSide);
		} else if (c == "area" && num && n >= 1 && n <= 4 && (a.Count == 2 || a[2] == "0" || a[2] == "1")) {
			r.blockedArea = (byte)n;
			o = Msg(25);
			o.Write(r.blockedArea); o.Write(r.timerEnabled); o.Write((sbyte)(a.Count > 2 ? int.Parse(a[2]) : -1));
			o.Write(Scale(r.ballX, 3000)); o.Write(Scale(r.ballY, 3000));
		} else if (c == "clear" && a.Count == 1) {
			r.blockedArea = 0;
			o = Msg(26);
			o.Write(r.timerEnabled);
		} else if (c == "timer" && a.Count == 2 && (a[1] == "on" || a[1] == "off")) {
			r.timerEnabled = a[1] == "on";
			o = Msg(16);
			o.Write(r.timerEnabled);
		} else if (c == "exit" && a.Count == 1) {
			o = Msg(58);
			if (r.roomType == RoomType.Challenge) rooms.Remove(r);  // the match is over
		} else if (c == "notice52" && a.Count == 3) {
			o = Msg(52);
			o.Write(a[1]); o.Write(a[2]);
		} else if (c == "notice57" && a.Count == 1) {
			o = Msg(57);
		}
		if (o == null) { Console.WriteLine(Usage); return; }
		Broadcast(r, o);
		Console.WriteLine(c + " sent to room " + r.uniqueServerID);
	}

	void PrintRooms() {
		foreach (Room r in rooms) {
			string s = r.uniqueServerID + " '" + r.name + "' " + r.roomType + " " + r.roomState + " period " + r.period + " min " + (int)r.clock
				+ " " + r.teamnames[0] + " " + r.score[0] + "-" + r.score[1] + " " + r.teamnames[1] + " players " + r.PlayerCount() + "/" + 2 * r.maxPlayers + ":";
			foreach (RoomMember p in r.members)
				s += " " + p.info.username + (p.team < 0 ? "(spectator)" : "(team " + p.team + (p.ready ? ", ready)" : ")"));
			Console.WriteLine(s);
		}
	}
}
