/*
 * Covers result, detail, search, stats, competition and chat screens, each test in its own Run
 * disposed by using. Steps are issued as MenuHandler commands, answers are awaited with run.Until,
 * and results are read through Rows and Column, which take one child Text per drawn row. The chat
 * helpers find ChatItem objects by tag and receiver, and Badge reads their unread count.
 * AddOldMatches writes into the master server's private match list by reflection under the
 * run.servers lock. Peer sends raw packets whose first byte is the packet type and collects what
 * it receives in got.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Results and match details, searches, stats, competitions, players by nation and
/// the master server chat with its notices. A second user is a plain NetClient speaking the master
/// server's protocol.
/// </summary>
public class ScreensChatTests
{
	/// <summary>
	/// A List, so tests can use Find, ConvertAll and Count on the rows in drawn order.
	/// </summary>
	static List<Transform> Rows(string area)
	{
		Transform t = Shell.Find(area).transform;
		List<Transform> rows = new List<Transform>();
		for (int i = 0; i < t.childCount; i++) rows.Add(t.GetChild(i));
		return rows;
	}

	/// <summary>
	/// One text per row, in row order, taken from the named child.
	/// </summary>
	static List<string> Column(string area, string cell)
	{
		return Rows(area).ConvertAll(r => r.FindChild(cell).GetComponent<Text>().text);
	}

	static string Id(Component c) { return "#" + c.gameObject.GetInstanceID(); }

	/// <summary>
	/// Reads interactable, not visibility, because paging and search buttons stay shown while
	/// disabled.
	/// </summary>
	static bool Interactable(string button) { return Shell.Find(button).GetComponent<Button>().interactable; }

	/// <summary>
	/// Header cells are named "Text" plus the column number; the sorted column is coloured _yellow
	/// and the rest _blue.
	/// </summary>
	static Color HeaderColor(string top, int column) { return Shell.Find(top).transform.FindChild("Text" + column).GetComponent<Text>().color; }

	static void Notice(Run run, string text, string what)
	{
		// Needs both the panel shown and the exact text, so a notice left over from an earlier
		// step with other text does not end the wait.
		run.Until(() => Run.Shown("InfoMsgPanel") && Run.Text("InfoMsgPanel/TextWhite") == text, what);
	}

	/// <summary>
	/// Returns null when no chat has that receiver, which is how a closed chat is checked.
	/// </summary>
	static ChatItem Chat(string receiver)
	{
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("ChatItem"))
		{
			if (g.GetComponent<ChatItem>().receiver == receiver) return g.GetComponent<ChatItem>();
		}
		return null;
	}

	/// <summary>
	/// Gives "" when the badge image is disabled, otherwise its count. It throws if the chat is
	/// missing, so tests check Chat first.
	/// </summary>
	static string Badge(string receiver)
	{
		Transform image = Chat(receiver).transform.FindChild("Image");
		return image.GetComponent<Image>().enabled ? image.FindChild("TextWhite").GetComponent<Text>().text : "";
	}

	// Older matches of Tatra Eagles (id 1) against Tokyo Wave (id 4), so that its results run over two pages.
	static void AddOldMatches(Run run, int count)
	{
		// Reads the master server's private "matches" field, so the list itself is changed and not
		// a copy.
		List<MsMatch> matches = (List<MsMatch>)typeof(MasterServer).GetField("matches", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.servers.masterServer);
		lock (run.servers)
		{
			for (int i = 0; i < count; i++)
			{
				// Ids start at 900 and dates lie 100 or more days back, one day apart, so these
				// come after the seeded matches. Each is a 1-0 home win with empty goal and player
				// lists.
				matches.Add(new MsMatch { id = 900 + i, teams = new[] { 1, 4 }, score = new[] { 1, 0 }, rankChange = new[] { 1, -1 }, Date = DateTime.Now.AddDays(-100 - i),
					stats = new[] { new int[7], new int[7] }, goals = new int[0][], players = new int[0][] });
			}
		}
	}

	[Fact]
	public void TeamResultsPageAndOpenAMatchWithItsStatsAndPlayersThenGoBack()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			// With eight added, the results come to twelve: ten on the first page and two on the
			// second.
			AddOldMatches(run, 8);
			run.Do("call MenuHandler.OwnTeamClick");
			run.Until(() => Run.Shown("TeamHomePanel"), "the team screen");
			run.Do("call MenuHandler.TeamResultsButtonClick TeamnameText");
			run.Until(() => Rows("TeamResultsArea").Count == 10, "the first page of results");
			Assert.True(Interactable("TeamResultsPanel/NextButton"));
			Assert.False(Interactable("TeamResultsPanel/PrevButton"));
			// The argument is a page step, +1 forward here and -1 back below.
			run.Do("call MenuHandler.RequestResults 1");
			run.Until(() => Rows("TeamResultsArea").Count == 2, "the second page");
			Assert.False(Interactable("TeamResultsPanel/NextButton"));
			Assert.True(Interactable("TeamResultsPanel/PrevButton"));
			// The oldest results, the two added last, sit on the second page.
			Assert.Equal(new[] { "Tokyo Wave", "Tokyo Wave" }, Column("TeamResultsArea", "AwayTeamText"));
			run.Do("call MenuHandler.RequestResults -1");
			run.Until(() => Rows("TeamResultsArea").Count == 10, "the first page again");
			Transform match = Rows("TeamResultsArea").Find(r => r.GetComponent<ResultDetails>().matchID == 101);
			Assert.Equal("12", match.FindChild("RankChangeText").GetComponent<Text>().text);

			run.Do("call MenuHandler.GetMatchDetails " + Id(match));
			run.Until(() => Run.Shown("MatchDetailsOverviewPanel"), "the match details");
			Assert.Equal("3-1", Run.Text("MatchDetailsOverviewTop/ScoreText"));
			Assert.Equal(new[] { "1-0", "1-1", "2-1", "3-1" }, Column("MatchDetailsOverviewArea", "ScoreText"));
			Assert.Equal("Tom", Rows("MatchDetailsOverviewArea")[1].FindChild("UsernameAwayText").GetComponent<Text>().text);
			// Only the scorer's side shows a name, so for an away goal the home name is hidden.
			Assert.False(Rows("MatchDetailsOverviewArea")[1].FindChild("UsernameHomeText").gameObject.activeSelf);
			run.Do("call MenuHandler.ResultStatsClick");
			Assert.Equal("56%", Run.Text("MatchDetailsStatsItem0/HomeText"));
			Assert.Equal("3", Run.Text("MatchDetailsStatsItem2/AwayText"));
			// true lists the home players and false the away players.
			run.Do("call MenuHandler.ResultPlayersClick true");
			Assert.Equal(new[] { "Marek", "Jana" }, Column("MatchDetailsPlayersArea", "UsernameText"));
			Assert.Equal(new[] { "2", "1" }, Column("MatchDetailsPlayersArea", "GoalsText"));
			Assert.Equal(new[] { "1", "1" }, Column("MatchDetailsPlayersArea", "AstsText"));
			run.Do("call MenuHandler.ResultPlayersClick false");
			Assert.Equal(new[] { "Tom" }, Column("MatchDetailsPlayersArea", "UsernameText"));

			run.Do("call MenuHandler.MatchDetailsBackButtonClick");
			Assert.True(Run.Shown("TeamResultsPanel"));
			Assert.False(Run.Shown("MatchDetailsScreen"));
			// Going back restores the results page as it was, without asking again.
			Assert.Equal(10, Rows("TeamResultsArea").Count);
		}
	}

	[Fact]
	public void DetailsFromRecordsGoBackToRecordsAndRowsWithoutAMatchOrTeamAskNothing()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			run.Do("call MenuHandler.OwnTeamClick");
			run.Until(() => Run.Shown("TeamHomePanel"), "the team screen");
			// The record row is addressed by name, and its match opens like a results row.
			run.Do("call MenuHandler.TeamRecordsButtonClick", "call MenuHandler.GetMatchDetails BiggestWin");
			run.Until(() => Run.Shown("MatchDetailsScreen"), "the record's match");
			Assert.Equal("3-1", Run.Text("MatchDetailsOverviewTop/ScoreText"));
			run.Do("call MenuHandler.MatchDetailsBackButtonClick");
			Assert.True(Run.Shown("TeamRecordsPanel"));
			Assert.Equal("Tatra Eagles", Run.Text("BiggestWin/HomeTeamText"));

			// A row with no match behind it and a results button with no team name send nothing.
			new GameObject("NoMatch").AddComponent<ResultDetails>();
			new GameObject("NoTeam").AddComponent<Text>();
			run.Do("call MenuHandler.GetMatchDetails NoMatch", "call MenuHandler.TeamResultsButtonClick NoTeam");
			// A second is enough for an answer to arrive, so the screens staying put shows nothing
			// was sent.
			run.Frames(1f);
			Assert.False(Run.Shown("MatchDetailsScreen"));
			Assert.True(Run.Shown("TeamRecordsPanel"));
		}
	}

	[Fact]
	public void QuickSearchListsPlayersThenTeamsAndSaysWhenNothingIsFound()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			InputField search = Shell.Find("QuickSearchInputField").GetComponent<InputField>();
			// The search term has spaces around it, and the input field is emptied once the search
			// is sent.
			run.Do("type QuickSearchInputField \" a \"", "call MenuHandler.QuickSearch QuickSearchInputField");
			Assert.Equal(string.Empty, search.text);
			run.Until(() => Run.Shown("QuickSearchPlayersPanel") && Rows("QuickSearchPlayersArea").Count > 0, "the players found");
			// Players are shown first, with the teams button enabled because teams matched too.
			Assert.Equal(new[] { "Marek", "Jana", "Anna", "Lucas", "Mia" }, Column("QuickSearchPlayersArea", "UsernameText"));
			Assert.Equal("DEU", Column("QuickSearchPlayersArea", "FlagText")[2]);
			Assert.True(Interactable("QuickSearchTeamsButton"));
			run.Do("call MenuHandler.QuickSearchTeamsButtonClick");
			Assert.Equal(new[] { "Tatra Eagles", "Danube United", "Rio Stars", "Tokyo Wave" }, Column("QuickSearchTeamsArea", "TeamnameText"));
			Assert.Equal("Asia", Column("QuickSearchTeamsArea", "LocationText")[3]);

			// Only teams match: the teams panel opens by itself.
			run.Do("type QuickSearchInputField danube", "call MenuHandler.QuickSearch QuickSearchInputField");
			run.Until(() => Run.Shown("QuickSearchTeamsPanel") && Rows("QuickSearchTeamsArea").Count == 1, "the team found");
			Assert.False(Interactable("QuickSearchPlayersButton"));

			// Blanks are not sent; a search with no match says so.
			run.Do("type QuickSearchInputField \"   \"", "call MenuHandler.QuickSearch QuickSearchInputField");
			Assert.Equal("   ", search.text);
			run.Do("type QuickSearchInputField zzz", "call MenuHandler.QuickSearch QuickSearchInputField");
			// A term with no match shows a notice and disables both result buttons.
			Notice(run, "No results", "the no results message");
			Assert.False(Interactable("QuickSearchTeamsButton"));
			Assert.False(Interactable("QuickSearchPlayersButton"));
		}
	}

	static string DialogItem(string text)
	{
		// Picks the dialog row with exactly that text; none matching makes Find return null and Id
		// throw.
		return Id(Rows("itemsArea").Find(r => r.GetComponent<Text>().text == text));
	}

	[Fact]
	public void AdvancedSearchSendsTheTickedDialogChoices()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			run.Do("call MenuHandler.TopPanelPlayerStatsButtonClick", "call MenuHandler.PlayerStatsAdvSearchButtonClick", "call MenuHandler.AdvSearchNationality");
			Assert.True(Run.Shown("AdvSearchDialog"));
			run.Do("call AdvSearchDialog.ItemClick " + DialogItem("Slovakia"));
			Assert.False(Run.Shown("AdvSearchDialog"));
			Assert.Equal("Slovakia", Run.Text("PlayerStatsAdvSearchPanel/Item0/Text"));
			run.Do("call MenuHandler.AdvSearchPosition");
			run.Do("call AdvSearchDialog.ItemClick " + DialogItem("Forward"));
			// Nation ticked; position chosen but not ticked; age ticked but left empty.
			run.Do("toggle PlayerStatsAdvSearchPanel/Item0/Toggle on", "toggle PlayerStatsAdvSearchPanel/Item2/Toggle on", "call MenuHandler.AdvSearchPlrsClick");
			run.Until(() => Run.Shown("PlayerStatsPanel") && Rows("PlayerStatsArea").Count == 2, "the Slovak players");
			Assert.Equal(new[] { "Marek", "Jana" }, Column("PlayerStatsArea", "UsernameText"));
			// Ticking position narrows the same search to one player.
			run.Do("call MenuHandler.PlayerStatsAdvSearchButtonClick", "toggle PlayerStatsAdvSearchPanel/Item1/Toggle on", "call MenuHandler.AdvSearchPlrsClick");
			run.Until(() => Run.Shown("PlayerStatsPanel") && Rows("PlayerStatsArea").Count == 1, "the Slovak forwards");
			Assert.Equal("Marek", Column("PlayerStatsArea", "UsernameText")[0]);

			run.Do("call MenuHandler.TopPanelTeamStatsButtonClick", "call MenuHandler.TeamStatsAdvSearchButtonClick", "call MenuHandler.AdvSearchTeamLocation");
			run.Do("call AdvSearchDialog.ItemClick " + DialogItem("Asia"), "toggle TeamStatsAdvSearchPanel/Item0/Toggle on", "call MenuHandler.AdvSearchTeamsClick");
			run.Until(() => Run.Shown("TeamStatsPanel") && Rows("TeamStatsArea").Count == 1, "the teams in Asia");
			Assert.Equal("Tokyo Wave", Column("TeamStatsArea", "TeamnameText")[0]);
		}
	}

	[Fact]
	public void StatsSortByTheClickedColumnAndMarkItAndTeamRecordsOpen()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			MenuHandler menu = Run.Script<MenuHandler>();
			run.Do("call MenuHandler.TopPanelPlayerStatsButtonClick");
			run.Until(() => Rows("PlayerStatsArea").Count == 8, "the player stats");
			Assert.Equal("Marek", Column("PlayerStatsArea", "UsernameText")[0]);
			// Player stats start sorted by column 2, marked yellow.
			Assert.Equal(menu._yellow, HeaderColor("PlayerStatsItemTop", 2));
			// Sorting by column 4 puts the highest training goals first, 22 down to 0.
			run.Do("call MenuHandler.PlayerStatsButtonClick 4");
			run.Until(() => Column("PlayerStatsArea", "UsernameText")[0] == "Lucas", "the stats by training goals");
			Assert.Equal(new[] { "22", "14", "8", "6", "5", "3", "2", "0" }, Column("PlayerStatsArea", "TRGoalsText"));
			Assert.Equal(menu._yellow, HeaderColor("PlayerStatsItemTop", 4));
			Assert.Equal(menu._blue, HeaderColor("PlayerStatsItemTop", 2));

			run.Do("call MenuHandler.TopPanelTeamStatsButtonClick");
			run.Until(() => Rows("TeamStatsArea").Count == 4, "the team stats");
			Assert.Equal(new[] { "Tatra Eagles", "Rio Stars", "Danube United", "Tokyo Wave" }, Column("TeamStatsArea", "TeamnameText"));
			// Team column 5 sorts by losses, highest first.
			run.Do("call MenuHandler.TeamStatsButtonClick 5");
			run.Until(() => Column("TeamStatsArea", "TeamnameText")[0] == "Tokyo Wave", "the stats by losses");
			Assert.Equal(new[] { "2", "1", "1", "0" }, Column("TeamStatsArea", "LossesText"));
			Assert.Equal(menu._yellow, HeaderColor("TeamStatsItemTop", 5));
			Assert.Equal(menu._blue, HeaderColor("TeamStatsItemTop", 1));

			run.Do("call MenuHandler.TeamStatsRecordsButtonClick");
			run.Until(() => Run.Shown("TeamStatsRecordsPanel"), "the team records");
			Assert.False(Run.Shown("TeamStatsPanel"));
		}
	}

	[Fact]
	public void CompetitionTableFixturesByLocationAndSlidersAndDetailsBackToTheFixtures()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			MenuHandler menu = Run.Script<MenuHandler>();
			run.Do("call MenuHandler.CompetitionsClick");
			// The own league has twelve teams; the own team is yellow and bot names cannot be
			// clicked.
			run.Until(() => Run.Shown("CompetitionPanel") && Rows("CompetitionArea").Count == 12, "the own league's table");
			List<string> names = Column("CompetitionArea", "TeamnameText");
			Assert.Equal(new[] { "Tatra Eagles", "Bot team", "Danube United", "Bot team" }, names.GetRange(0, 4));
			Assert.Equal(menu._yellow, Rows("CompetitionArea")[0].FindChild("TeamnameText").GetComponent<Text>().color);
			Assert.False(Rows("CompetitionArea")[1].FindChild("TeamnameText").GetComponent<Button>().interactable);
			Assert.Equal("4", Rows("CompetitionArea")[0].FindChild("TextP").GetComponent<Text>().text);
			// No join button is shown while the team is already in the league.
			Assert.False(Run.Shown("CompetitionJoinButton"));

			run.Do("call MenuHandler.CompetitionFixturesClick");
			run.Until(() => Run.Shown("CompetitionFixturesPanel") && Rows("CompetitionFixturesArea").Count == 6, "the fixtures");
			Assert.Equal(new[] { "Tatra Eagles", "Danube United", "Tatra Eagles", "Danube United", "Bot team", "Tatra Eagles" }, Column("CompetitionFixturesArea", "HomeTeamText"));
			Assert.Equal(new[] { "Danube United", "Tatra Eagles", "Bot team", "Bot team", "Bot team", "Danube United" }, Column("CompetitionFixturesArea", "AwayTeamText"));
			List<Transform> rows = Rows("CompetitionFixturesArea");
			Assert.Equal("3", rows[0].FindChild("HomeScoreText").GetComponent<Text>().text);
			// Played fixtures show a score and a details button; unplayed ones show "Yes" under
			// playable and no button.
			Assert.True(rows[0].FindChild("Button").gameObject.activeSelf);
			Assert.False(rows[2].FindChild("Button").gameObject.activeSelf);
			Assert.Equal(new[] { "", "", "Yes", "Yes", "Yes", "" }, Column("CompetitionFixturesArea", "PlayableText"));

			run.Do("call MenuHandler.GetMatchDetails " + Id(rows[1]));
			run.Until(() => Run.Shown("MatchDetailsScreen"), "the played match");
			Assert.Equal("2-2", Run.Text("MatchDetailsOverviewTop/ScoreText"));
			// Back from details opens the screen the details came from, here the fixtures with all
			// six rows.
			run.Do("call MenuHandler.MatchDetailsBackButtonClick");
			Assert.True(Run.Shown("CompetitionFixturesPanel"));
			Assert.Equal(6, Rows("CompetitionFixturesArea").Count);

			// The index picks a region; 2 shows a table with Tokyo Wave and 0 one with Tatra
			// Eagles.
			run.Do("call MenuHandler.CompetitionByLocClick 2");
			run.Until(() => Run.Shown("CompetitionPanel") && Column("CompetitionArea", "TeamnameText").Contains("Tokyo Wave"), "the table in Asia");
			run.Do("call MenuHandler.CompetitionByLocClick 0");
			run.Until(() => Column("CompetitionArea", "TeamnameText").Contains("Tatra Eagles"), "the table in Europe");
			// Sets the division, then the group slider's maximum for that division, then the
			// group, then refreshes the group label.
			run.Do("slide CurrentDivSlider 2", "call MenuHandler.SetMaxValueToGroupSlider", "slide CurrentGroupSlider 2", "call MenuHandler.SetGroupText");
			Assert.Equal("Group 2/2", Run.Text("CurrentGroupText"));
			run.Do("call MenuHandler.CompetitionBySlidersClick");
			run.Until(() => Run.Text("DivText") == "Division 2 Group 2/2", "the chosen group");
			// This group is made of twelve bot teams only.
			Assert.Equal(12, Column("CompetitionArea", "TeamnameText").FindAll(n => n == "Bot team").Count);
		}
	}

	[Fact]
	public void FixtureKickOffTimesAreShiftedByTheClockOffsetOnceHoweverOftenDrawn()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			run.Do("call MenuHandler.CompetitionsClick");
			run.Until(() => Run.Shown("CompetitionPanel"), "the table");
			run.Do("call MenuHandler.CompetitionFixturesClick");
			run.Until(() => Rows("CompetitionFixturesArea").Count == 6, "the fixtures");
			// The player's clock nine hours ahead of the server's; the third fixture is not played yet.
			StaticListData.competitionFixtureTimeNow = StaticListData.competitionFixtureServerTime.AddHours(9);
			string kickOff = StaticListData.competitionFixtureTime[2].AddHours(9).ToString("MMM d, yyyy HH:mm");
			// Drawn twice to show that a redraw does not add the offset again.
			for (int i = 0; i < 2; i++)
			{
				run.Do("call MenuHandler.CompetitionTableClick", "call MenuHandler.CompetitionFixturesClick");
				Assert.Equal(kickOff, Rows("CompetitionFixturesArea")[2].FindChild("AutostartText").GetComponent<Text>().text);
			}
		}
	}

	[Fact]
	public void JoiningALeaguePutsTheTeamInTheTableButNeedsAPlayedMatch()
	{
		using (Run run = Run.As("Lucas", "lucas123"))
		{
			run.Do("call MenuHandler.CompetitionsClick");
			run.Until(() => Run.Shown("CompetitionJoinButton"), "the join button");
			Assert.DoesNotContain("Rio Stars", Column("CompetitionArea", "TeamnameText"));
			run.Do("call MenuHandler.JoinToLeague");
			// The join button hides as soon as the join is sent.
			Assert.False(Run.Shown("CompetitionJoinButton"));
			// Reason 9 asks for the competition again.
			run.Until(() => Column("CompetitionArea", "TeamnameText").Contains("Rio Stars"), "the team in the table");
			Assert.False(Run.Shown("CompetitionJoinButton"));

			run.Do("call MenuHandler.Logout");
			// A second login in the same Run, as a user with no team yet.
			run.LogIn("Anna", "anna123");
			// Creates a new team at location 0, which has no matches played.
			run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.OwnTeamClick", "type CreateTeamInputField \"Alps FC\"", "toggle CreateTeamLocationToggle0 on", "call MenuHandler.CreateTeamClick");
			run.Until(() => StaticData.teamname == "Alps FC", "the new team");
			run.Do("call MenuHandler.CompetitionsClick");
			run.Until(() => Run.Shown("CompetitionJoinButton"), "the join button of the new team");
			run.Do("call MenuHandler.JoinToLeague");
			// The league refuses a team with no played match and keeps the join button.
			Assert.Equal("Your team needs least 1 played match.", Run.Text("InfoMsgPanel/TextWhite"));
			Assert.True(Run.Shown("CompetitionJoinButton"));
		}
	}

	[Fact]
	public void PlayersByNationListMostPlayersFirstAndRedrawWithoutDoubling()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			run.Do("call MenuHandler.MiscClick");
			run.Until(() => Run.Shown("StartScreen") && Rows("PlrsByNationArea").Count == 6, "players by nation");
			// Nations with the most players come first.
			Assert.Equal(new[] { "2", "2", "1", "1", "1", "1" }, Column("PlrsByNationArea", "CountText"));
			Assert.Equal(new[] { "SVK", "BRA" }, Column("PlrsByNationArea", "FlagText").GetRange(0, 2));
			// A second click redraws the list; after a second, six rows show that it was not
			// doubled.
			run.Do("call MenuHandler.MiscClick");
			run.Frames(1f);
			Assert.Equal(6, Rows("PlrsByNationArea").Count);
		}
	}

	[Fact]
	public void ChatPublicTeamAndDirectWithUnreadCountsSwitchingOpeningAndClosing()
	{
		using (Run run = Run.As("Marek", "marek123"))
		using (Peer jana = new Peer(run, "Jana", "jana123"))
		{
			// An online count of 2 shows the second client has logged in.
			run.Until(() => Run.Text("PlrsOnlineText") == "Players online: 2", "the online count");
			// The chat shown at first is the user's own team chat.
			Assert.Equal("Tatra Eagles", StaticData.activeChatReceiver);
			InputField history = Shell.Find("ChatMessagesInputField").GetComponent<InputField>();

			// Packet 45 carries the receiver type, the receiver name and the text. The public chat
			// is not the one shown, so it gets a badge.
			jana.Send((byte)45, (byte)ReceiverType.Public, "", "hello all");
			run.Until(() => Badge("Public") == "1", "the public message");
			// The team chat is the one shown, so the message goes straight into the history with
			// no badge.
			jana.Send((byte)45, (byte)ReceiverType.Team, "Tatra Eagles", "team talk");
			run.Until(() => history.text.Contains("Jana: team talk"), "the team message in the open chat");
			Assert.Equal("", Badge("Tatra Eagles"));
			// Two direct messages from a user open a new chat for that user with a badge of 2.
			jana.Send((byte)45, (byte)ReceiverType.User, "Marek", "psst");
			jana.Send((byte)45, (byte)ReceiverType.User, "Marek", "are you there");
			run.Until(() => Chat("Jana") != null && Badge("Jana") == "2", "the direct messages");
			Assert.Equal(ReceiverType.User, Chat("Jana").receiverType);

			// Opening a chat clears its badge and writes its messages, one per line, into the
			// history.
			run.Do("call MenuHandler.ShowChatMessages " + Id(Chat("Jana")));
			Assert.Equal("", Badge("Jana"));
			Assert.EndsWith("Jana: psst" + Environment.NewLine + Chat("Jana").messages[1] + Environment.NewLine, history.text);
			// Two sends after one typing reach the other client only once, as the Single check
			// below confirms.
			run.Do("type ChatInputField \"hi back\"", "call MenuHandler.SendChatMessage ChatInputField", "call MenuHandler.SendChatMessage ChatInputField");
			run.Until(() => { jana.Poll(); return jana.got.Contains("45 0 Jana: hi back from Marek"); }, "the reply to reach Jana");
			// Waits and polls again so a second packet, if sent, would be in got.
			run.Frames(0.5f);
			jana.Poll();
			Assert.Single(jana.got.FindAll(g => g.StartsWith("45")));
			Assert.EndsWith("Marek: hi back" + Environment.NewLine, history.text);

			// With a direct chat shown, this opens that user's profile.
			run.Do("call MenuHandler.ShowUserOrTeam");
			run.Until(() => Run.Shown("UserScreen") && Run.Text("UserProfilePanel/UsernameText") == "Jana", "Jana's profile");
			// Closing removes the chat item and leaves no active receiver.
			run.Do("call MenuHandler.CloseChat");
			Assert.Null(Chat("Jana"));
			Assert.Equal(string.Empty, StaticData.activeChatReceiver);
			run.Do("call MenuHandler.ShowChatMessages " + Id(Chat("Public")));
			Assert.Equal("", Badge("Public"));
			Assert.Contains("Jana: hello all", history.text);
			// With a team chat shown, the same button opens that team's screen.
			run.Do("call MenuHandler.ShowChatMessages " + Id(Chat("Tatra Eagles")), "call MenuHandler.ShowUserOrTeam");
			run.Until(() => Run.Shown("TeamScreen") && Run.Text("TeamHomePanel/TeamnameText") == "Tatra Eagles", "the team of the team chat");
		}
	}

	[Fact]
	public void NoticesOfANewInviteAndAnotherTeamsChat()
	{
		using (Run run = Run.As("Jana", "jana123"))
		{
			using (Peer tom = new Peer(run, "Tom", "tom123"))
			{
				// A new invite shows a notice pointing to the invites page.
				tom.Send((byte)NetMSOutPacketTypes.InvitePlayer, "Jana");
				Notice(run, "You got invite. See My Profile->Invites", "the new invite");
				// Another team's message opens a chat with the sender's team.
				tom.Send((byte)45, (byte)ReceiverType.Team, "Tatra Eagles", "good luck");
				run.Until(() => Chat("Danube United") != null && Badge("Danube United") == "1", "the other team's message");
				Assert.Equal(ReceiverType.Team, Chat("Danube United").receiverType);
				Assert.Contains("Tom: good luck", Chat("Danube United").messages[0]);
			}
		}
	}
}
