/*
 * Drives the menu scene with Run commands such as "call" and "toggle", then checks both the rows
 * the menu draws and the rooms held by the in-process game server. Each test calls LogIn first,
 * which replaces any earlier session. Online then adds other logged-in clients, and Dispose tears
 * these down before the session. Rows, Texts and Rgb read the drawn UI, while Server, RoomOf and
 * Members read game-server state under a lock on run.servers. Results arrive asynchronously, so
 * every step that waits on the network goes through run.Until before its assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Training rooms, live matches, online teams and challenges, through the menu scene as
/// the host builds it and the stand-in servers in-process. Other users are plain clients logged in
/// to the master server.
/// </summary>
public class RoomsTests : IDisposable
{
	/// <summary>
	/// The current session; LogIn disposes and replaces it, so at most one is alive at a time.
	/// </summary>
	Run run;
	/// <summary>
	/// Extra clients made by Online, kept only so Dispose can close them.
	/// </summary>
	List<Peer> others = new List<Peer>();

	public void Dispose()
	{
		// Other clients go first; run may still be null if a test failed before its first LogIn.
		foreach (Peer other in others) other.Dispose();
		run?.Dispose();
	}

	void LogIn(string user)
	{
		// Disposing the old session first lets one test log in as two users in turn.
		run?.Dispose();
		// Cleared before Run.As so that, if the new login throws, Dispose does not dispose the old
		// session a second time.
		run = null;
		// The password is the lowercased name plus "123", so a user "Ab" logs in with "ab123".
		run = Run.As(user, user.ToLower() + "123");
		// Three training rooms in the list is the sign that the login has finished.
		run.Until(() => Rows("TrainingServersArea").Length == 3, "the training rooms");
		run.Frames(0.5f); // the login asks for the list twice
	}

	// Another user online: a plain client logged in to the master server.
	void Online(string user)
	{
		// Uses the same password rule as LogIn; the client is tracked so Dispose closes it.
		others.Add(new Peer(run, user, user.ToLower() + "123"));
	}

	/// <summary>
	/// Children come in sibling order, so index 0 is the top row as drawn.
	/// </summary>
	static Transform[] Rows(string area)
	{
		Transform a = Shell.Find(area).transform;
		Transform[] rows = new Transform[a.childCount];
		for (int i = 0; i < rows.Length; i++) rows[i] = a.GetChild(i);
		return rows;
	}

	/// <summary>
	/// Each name is a child of the row holding a Text, and the values are joined with "|". Two
	/// cells would give "Training 1001|0/10"; an empty text leaves an empty segment, as in the
	/// trailing "|" of a team that is not playing.
	/// </summary>
	static string Texts(Transform row, params string[] names)
	{
		List<string> t = new List<string>();
		foreach (string n in names) t.Add(row.Find(n).GetComponent<Text>().text);
		return string.Join("|", t);
	}

	/// <summary>
	/// Menu commands accept "#" plus an instance ID to address one exact object when several clones
	/// share a name.
	/// </summary>
	static string Id(Transform t) { return "#" + t.gameObject.GetInstanceID(); }

	/// <summary>
	/// Gives "r,g,b", with " off" added when the Image is disabled, so a hidden mask reads "0,0,0
	/// off".
	/// </summary>
	static string Rgb(string kit, string part)
	{
		Image i = Shell.Find("ChallengePanel/" + kit).transform.Find(part).GetComponent<Image>();
		Color32 c = i.color;
		return c.r + "," + c.g + "," + c.b + (i.enabled ? "" : " off");
	}

	/// <summary>
	/// Every read of game-server state goes through this lock on run.servers.
	/// </summary>
	T Server<T>(Func<GameServer, T> f) { lock (run.servers) return f(run.servers.gameServer); }

	/// <summary>
	/// Find returns null when no room has the id, and callers would then throw.
	/// </summary>
	Room RoomOf(GameServer g, int id) { return g.rooms.Find(r => r.uniqueServerID == id); }

	// The room's people as "name:team", a spectator as "name:-".
	string Members(int id)
	{
		// Gives members in list order, such as "a:0 b:-"; a room with no members gives "".
		return Server(g => string.Join(" ", RoomOf(g, id).members.ConvertAll(p => p.info.username + ":" + (p.spectator ? "-" : "" + p.team))));
	}

	Room Match(string home, string away)
	{
		// Creates the match directly on the game server with zero-filled 12-byte colour arrays. In
		// LiveMatches the first two calls produce rooms 2001 and 2002, which the console and
		// Members then address.
		return Server(g => g.CreateMatchRoom(home, away, 0, new byte[12], 0, new byte[12], 1, "BR"));
	}

	// Opens the challenge panel against the second online team.
	void OpenChallenge()
	{
		// Expects exactly two online teams, so one other user on another team must be online; row
		// 1 is the team below the user's own by rank.
		run.Do("call MenuHandler.OnlineTeamsClick");
		run.Until(() => Rows("OnlineTeamsArea").Length == 2, "the online teams");
		run.Do("call MenuHandler.ChallengeClick " + Id(Rows("OnlineTeamsArea")[1].Find("TeamnameText")));
		run.Until(() => Run.Shown("ChallengePanel"), "the challenge panel");
	}

	void Joined()
	{
		// A loaded match scene is the sign that the join went through.
		run.Until(() => Engine.LoadedScene == "Game", "the match scene");
	}

	/// <summary>
	/// Returns "" while no notice is shown, so Until can poll for one.
	/// </summary>
	string Info() { return Run.Shown("InfoMsgPanel") ? Run.Text("InfoMsgPanel/TextWhite") : ""; }

	[Fact]
	public void TrainingRoomsAreListedAndANonVipJoinsThroughThePlaySettings()
	{
		LogIn("Marek");
		Transform[] rows = Rows("TrainingServersArea");
		string[] shown = { "ServerNameText", "PlrsCountText", "ServerTimeText", "FlagText", "BotsEnabledText" };
		// The row shows name, players/capacity, length in minutes, flag and whether bots play.
		Assert.Equal("Training 1001|0/10|10 min|SVK|No", Texts(rows[0], shown));
		Assert.Equal("Training 1002|0/6|5 min|BRA|Yes", Texts(rows[1], shown));
		run.Do("call MenuHandler.TrainingServerJoinClick " + Id(rows[1]));
		Assert.True(Run.Shown("PlaySettingsPanel"));
		Assert.False(Run.Shown("TrainingPanel"));
		// The look is a VIP choice.
		run.Do("call MenuHandler.SaveUserSettings2");
		Assert.Equal("Only vip user can modify player", Info());
		run.Do("call MenuHandler.InfoMsgOKClick");
		// The play settings panel does not connect to the game server by itself.
		Assert.Equal(NetConnectionStatus.Disconnected, Run.Script<ClientToGS>().client.ConnectionStatus);
		// JoinToServer starts the connection and shows the panel that can cancel it.
		run.Do("call MenuHandler.JoinToServer");
		Assert.True(Run.Shown("ConfirmCancelJoin"));
		Joined();
		// A training join places the player in team 0.
		Assert.Equal("Marek:0", Members(1002));
		Assert.False(StaticData.isSpectator);
	}

	[Fact]
	public void LiveMatchesShowTeamsAndScoresAndAPlayerJoinsHisTeamsMatch()
	{
		LogIn("Marek");
		Match("Rio Stars", "Tatra Eagles");
		Match("Danube United", "Tokyo Wave");
		// The first number picks the side and "@2001" the room. Two goals for side 1 in 2001 and
		// one for side 0 in 2002 give the rows 0|2 and 1|0 below.
		run.Console("goal 1 @2001");
		run.Console("goal 1 @2001");
		run.Console("goal 0 @2002");
		run.Do("call MenuHandler.MatchesClick");
		run.Until(() => Rows("MatchesArea").Length == 2, "the matches");
		Transform[] rows = Rows("MatchesArea");
		string[] shown = { "HomeTeamText", "HomeScoreText", "AwayScoreText", "AwayTeamText", "TimeText", "PlrsText", "FlagText" };
		Assert.Equal("Rio Stars|0|2|Tatra Eagles|10 min|0/10|BRA", Texts(rows[0], shown));
		Assert.Equal("Danube United|1|0|Tokyo Wave|10 min|0/10|BRA", Texts(rows[1], shown));
		// Only a match of one's own team can be joined as a player.
		Assert.True(rows[0].Find("Button").gameObject.activeSelf);
		Assert.False(rows[1].Find("Button").gameObject.activeSelf);
		run.Do("call MenuHandler.MatchServerJoinClick " + Id(rows[0]));
		Assert.True(Run.Shown("PlaySettingsPanel"));
		run.Do("call MenuHandler.JoinToServer");
		Joined();
		// The player lands in team 1 because his team is the away side.
		Assert.Equal("Marek:1", Members(2001));
	}

	[Fact]
	public void OnlineTeamsAreSortedByRankAndAChallengeCreatesAListedMatch()
	{
		LogIn("Marek");
		Online("Tom");
		Online("Lucas");
		run.Do("call MenuHandler.OnlineTeamsClick");
		// Three rows: the user's team plus the teams of the two other users, in descending rank
		// 1040, 1025, 990.
		run.Until(() => Rows("OnlineTeamsArea").Length == 3, "the online teams");
		Transform[] rows = Rows("OnlineTeamsArea");
		string[] shown = { "TeamnameText", "LocationText", "RankText", "PlrsOnlineText", "PlayingText" };
		Assert.Equal("Tatra Eagles|Europe|1040|1|", Texts(rows[0], shown));
		Assert.Equal("Rio Stars|America|1025|1|", Texts(rows[1], shown));
		Assert.Equal("Danube United|Europe|990|1|", Texts(rows[2], shown));
		// Challenges the third, lowest-ranked team; the user's own team becomes home.
		run.Do("call MenuHandler.ChallengeClick " + Id(rows[2].Find("TeamnameText")));
		run.Until(() => Run.Shown("ChallengePanel"), "the challenge panel");
		Assert.Equal("Tatra Eagles", Run.Text("HomeText"));
		Assert.Equal("Danube United", Run.Text("AwayText"));
		// The toggle for location 0 starts ticked.
		Assert.True(Shell.Find("ChallengeLocationToggle0").GetComponent<Toggle>().isOn);
		// Home starts in its home kit (a masked shirt), away in its away kit.
		Assert.Equal("0,90,200 255,255,255 255,220,0 0,0,0 off", Rgb("KitHome", "shirtBase") + " " + Rgb("KitHome", "mask") + " " + Rgb("KitAway", "shirtBase") + " " + Rgb("KitAway", "mask"));
		// One kit change for each side: home moves to a white base, and the away kit now also
		// shows its mask and shorts colours.
		run.Do("call MenuHandler.ChangeKit 0", "call MenuHandler.ChangeKit 1");
		Assert.Equal("255,255,255 0,130,60 255,220,0 0,0,0", Rgb("KitHome", "shirtBase") + " " + Rgb("KitAway", "shirtBase") + " " + Rgb("KitAway", "mask") + " " + Rgb("KitAway", "shorts"));
		// Leaves only toggle 2 ticked, so the match must be created at location 2.
		run.Do("toggle ChallengeLocationToggle0 off", "toggle ChallengeLocationToggle2 on", "call MenuHandler.ChangePreferredServerLocation 2", "call MenuHandler.StartChallengeClick");
		Assert.False(Run.Shown("ChallengePanel"));
		run.Until(() => Info() != "", "the match-created notice");
		Assert.Equal("Match Tatra Eagles vs Danube United created. It will appear soon to matches section", Info());
		Room room = Server(g => g.rooms.Find(r => r.roomType == RoomType.Challenge));
		Assert.Equal(new[] { "Tatra Eagles", "Danube United" }, room.teamnames);
		Assert.Equal(2, room.location);
		Assert.Equal(new byte[] { 0, 2 }, room.shirtStyles);
		// Twelve colour bytes per team, in the order the challenge panel set them.
		Assert.Equal(new byte[] { 255, 255, 255, 0, 90, 200, 0, 0, 0, 255, 255, 255 }, room.colors[0]);
		Assert.Equal(new byte[] { 0, 130, 60, 255, 220, 0, 0, 0, 0, 0, 130, 60 }, room.colors[1]);
		run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.MatchesClick");
		run.Until(() => Rows("MatchesArea").Length == 1, "the new match");
		Assert.Equal("Tatra Eagles|Danube United|0/10", Texts(Rows("MatchesArea")[0], "HomeTeamText", "AwayTeamText", "PlrsText"));
	}

	[Fact]
	public void SpectatorsSkipThePlaySettingsAndTakeNoSlot()
	{
		LogIn("Marek");
		// Addressed by path, so the first clone in the list is taken, which is room 1001.
		run.Do("call MenuHandler.TrainingServerJoinClickSpectator TrainingServersArea/trainingServerItem(Clone)");
		Assert.False(Run.Shown("PlaySettingsPanel"));
		Joined();
		Assert.True(StaticData.isSpectator);
		Assert.Equal("Marek:-", Members(1001));
		// A spectator is a room member but fills no player slot.
		Assert.Equal(0, Server(g => RoomOf(g, 1001).PlayerCount()));
	}

	[Fact]
	public void CancelledJoinStaysInTheMenuAndALaterJoinStillWorks()
	{
		LogIn("Marek");
		// The cancel comes in the same command batch as the join, before any scene change.
		run.Do("call MenuHandler.TrainingServerJoinClick TrainingServersArea/trainingServerItem(Clone)", "call MenuHandler.JoinToServer", "call MenuHandler.CancelJoin");
		Assert.False(Run.Shown("ConfirmCancelJoin"));
		// Waits long enough that a join not really cancelled would have loaded the match scene.
		run.Frames(1.5f);
		Assert.Equal("Menu", Engine.LoadedScene);
		Assert.Equal("", Members(1001));
		// Cancelling drops only the game-server join; the master-server connection stays up.
		Assert.Equal(NetConnectionStatus.Connected, Run.Script<ClientToMS>().client.ConnectionStatus);
		run.Do("call MenuHandler.JoinToServer");
		Joined();
		Assert.Equal("Marek:0", Members(1001));
	}

	[Fact]
	public void OnlyTeamAdminsMayChallengeOtherTeamsAndPlayingTeamsAreMarked()
	{
		LogIn("Pedro"); // Rio Stars, admas 1
		Online("Marek");
		Room m = Match("Tatra Eagles", "Tokyo Wave");
		// A member placed in a slot of this match is what marks the home team as "Playing".
		Server(g => m.slots[0, 0] = new RoomMember { room = m });
		run.Do("call MenuHandler.OnlineTeamsClick");
		run.Until(() => Rows("OnlineTeamsArea").Length == 2, "the online teams");
		Transform[] rows = Rows("OnlineTeamsArea");
		Assert.Equal("Tatra Eagles|Playing", Texts(rows[0], "TeamnameText", "PlayingText"));
		Assert.Equal("Rio Stars|", Texts(rows[1], "TeamnameText", "PlayingText"));
		Assert.True(rows[0].Find("ChallengeButton").gameObject.activeSelf);
		// An admin gets no challenge button on his own team's row.
		Assert.False(rows[1].Find("ChallengeButton").gameObject.activeSelf);
		run.Do("call MenuHandler.ChallengeClick " + Id(rows[0].Find("TeamnameText")));
		run.Until(() => Run.Shown("ChallengePanel"), "the challenge panel");

		// Logs in again as a member who is not an admin, replacing the session and its clients'
		// view.
		LogIn("Mia"); // Rio Stars, admas 0
		Online("Marek");
		run.Do("call MenuHandler.OnlineTeamsClick");
		run.Until(() => Rows("OnlineTeamsArea").Length == 2, "the online teams");
		rows = Rows("OnlineTeamsArea");
		Assert.False(rows[0].Find("ChallengeButton").gameObject.activeSelf);
	}

	[Fact]
	public void ChallengeLocationTakesTheLastTickedToggleElseThePreferredOne()
	{
		LogIn("Marek");
		Online("Tom");
		int rooms = 0;
		Func<int> count = () => Server(g => g.rooms.Count);
		// Bit i of toggles ticks toggle i. With 0b011, toggles 0 and 1 are ticked and 2 is not, so
		// the last ticked one gives location 1.
		Action<int> challenge = (toggles) => {
			// The room count before the challenge is also the index the new room will take.
			rooms = count();
			OpenChallenge();
			for (int i = 0; i < 3; i++) run.Do("toggle ChallengeLocationToggle" + i + ((toggles >> i & 1) == 1 ? " on" : " off"));
		};
		challenge(0b011);
		run.Do("call MenuHandler.StartChallengeClick");
		run.Until(() => count() == rooms + 1, "the match");
		Assert.Equal(1, Server(g => g.rooms[rooms].location));

		// With no toggle ticked, the preferred location 2 is used.
		challenge(0);
		run.Do("call MenuHandler.ChangePreferredServerLocation 2", "call MenuHandler.StartChallengeClick");
		run.Until(() => count() == rooms + 1, "the match");
		Assert.Equal(2, Server(g => g.rooms[rooms].location));

		challenge(0);
		// Location 3 has no toggle of its own; the panel refuses, stays open and creates no room,
		// which the one-second wait confirms.
		run.Do("call MenuHandler.ChangePreferredServerLocation 3", "call MenuHandler.StartChallengeClick");
		Assert.Equal("You need to select location", Info());
		Assert.True(Run.Shown("ChallengePanel"));
		run.Frames(1f);
		Assert.Equal(rooms, count());
	}

	[Fact]
	public void ASecondChallengeAfterOneElsewhereTicksAndSendsTheTeamsOwnLocation()
	{
		LogIn("Marek");
		Online("Tom");
		// The locations of the challenge matches made so far.
		Func<string> locations = () => Server(g => string.Join(" ", g.rooms.FindAll(r => r.roomType == RoomType.Challenge).ConvertAll(r => r.location)));
		OpenChallenge();
		run.Do("toggle ChallengeLocationToggle2 on", "call MenuHandler.StartChallengeClick");
		// The first match goes to location 2, away from the team's own location.
		run.Until(() => locations() == "2", "the first match");
		run.Do("call MenuHandler.InfoMsgOKClick");
		OpenChallenge();
		// When the panel reopens, only toggle 0 is ticked, not the 2 used last time.
		Assert.Equal("True False False", string.Join(" ", new[] { 0, 1, 2 }.Select(i => Shell.Find("ChallengeLocationToggle" + i).GetComponent<Toggle>().isOn)));
		run.Do("call MenuHandler.StartChallengeClick");
		run.Until(() => locations().Split(' ').Length == 2, "the second match");
		// Rooms are listed in creation order, so the second match's location 0 comes last.
		Assert.Equal("2 0", locations());
	}
}
