using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Connect through the balance server, register, log in, log out, players online.
/// </summary>
public class LoginTests
{
	/// <summary>
	/// Reads an instance field by name, public or not, through reflection. If no such field exists,
	/// GetField gives null and the GetValue call throws a NullReferenceException.
	/// </summary>
	static object F(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o); }
	static NetServer Ms(Run run) { return (NetServer)F(run.servers.masterServer, "server"); }
	static string Field(string name) { return Shell.Find(name).GetComponent<InputField>().text; }
	/// <summary>
	/// Holds only after the three training room items exist, so a bare top panel is not yet enough;
	/// test 825 checks these same three rooms.
	/// </summary>
	static bool Play() { return Run.Shown("TopPanel") && Run.Shown("PlayScreen") && GameObject.FindGameObjectsWithTag("TrainingServerItem").Length == 3; }

	/// <summary>
	/// The method text goes after "call MenuHandler.". The default logs in with the argument false,
	/// and "RegisterClick" registers the typed user instead.
	/// </summary>
	static void Login(Run run, string name, string password, string method = "LoginClick false")
	{
		run.LoginScreen();
		run.Do("type UsernameInputField " + name, "type PasswordInputField " + password, "call MenuHandler." + method);
	}

	/// <summary>
	/// Dismisses an open notice first, logs out, and lets about six frames of 1/60 s run.
	/// LoginScreen then waits until the login screen is back and connected before the new name is
	/// typed.
	/// </summary>
	static void Relog(Run run, string name, string password)
	{
		run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.Logout");
		run.Frames(0.1f);
		Login(run, name, password);
	}

	[Fact]
	public void StartConnectsThroughTheBalanceServerToTheLoginScreenWithTheSavedLogin()
	{
		using (Run run = new Run())
		{
			PlayerPrefs.SetString("NSMobileUsername", "Marek");
			PlayerPrefs.SetString("NSMobilePassword", "marek123");
			// One frame is run so the first connection step shows its text. The saved login is put
			// in place beforehand, so the menu reads it when it starts.
			run.Frames(1f / 60f);
			Assert.Equal("Connecting to balance server...", Run.Text("ConnectingScreenText"));
			run.LoginScreen();
			Assert.Equal("Marek", Field("UsernameInputField"));
			// A password saved by an older version is neither shown nor kept after the next login.
			Assert.Equal("", Field("PasswordInputField"));
			Assert.False(Run.Shown("TopPanel"));
			// Packet 73 carries the platform and the version.
			run.Until(() => { lock (run.servers) return Ms(run).Connections.Count == 1 && (int)F(Ms(run).Connections[0].Tag, "version") == StaticData.version; }, "the version");
			run.Do("type PasswordInputField marek123", "call MenuHandler.LoginClick false");
			run.Until(Play, "the play screen");
			// Reads the raw prefs file, so the password must appear in no value at all, not only
			// under the password key.
			Assert.DoesNotContain("marek123", File.ReadAllText(Engine.PlayerPrefsFile));
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void UnreachableBalanceServerIsTriedAgainUntilItAnswers()
	{
		using (Run run = new Run(false))
		{
			run.Until(() => Run.Text("ConnectingScreenText") == "Balance server is offline. Reconnecting...", "the offline notice");
			StandInServers servers = new StandInServers("127.0.0.1", 14243, Path.Combine(AppContext.BaseDirectory, "seed.json"));
			try
			{
				// No pump thread exists in this run, so the servers are polled on the test thread
				// inside the wait condition.
				run.Until(() => { servers.Poll(); return Run.Shown("LoginScreen") && !Run.Shown("ConnectingScreen"); }, "the retry to reach the login screen");
			}
			finally { servers.Shutdown(); }
		}
	}

	[Fact]
	public void LostMasterServerFallsBackToTheBalanceServerAndLogsInAgainByItself()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "marek123");
			run.Until(Play, "the play screen");
			// The session id before the drop is kept. A changed id after the drop proves that a
			// fresh login took place.
			int session = StaticData.uniqueID;
			// Another name is typed into the field, so the checks show the automatic login still
			// uses Marek rather than what the field holds.
			run.Do("type UsernameInputField Jana");
			// Drops every client connection on the master server, all under the lock so the pump
			// thread does not poll at the same time.
			lock (run.servers) foreach (NetConnection c in Ms(run).Connections) c.Disconnect("");
			run.Until(() => Run.Text("ConnectingScreenText") == "Connecting to balance server...", "the balance server");
			run.Until(() => StaticData.uniqueID != session && Play() && !Run.Shown("ConnectingScreen"), "the automatic login");
			Assert.Equal("Marek", StaticData.username);
			Assert.False(Run.Shown("LoginScreen"));
		}
	}

	[Fact]
	public void RegisterCreatesTheUserAndOpensThePlayScreen()
	{
		using (Run run = new Run())
		{
			Login(run, "alice", "secret", "RegisterClick");
			run.Until(Play, "the play screen");
			// The seed has 8 registered players, as 803 and 815 show, so registering alice brings
			// the total to 9.
			Assert.Equal("Players total: 9", Run.Text("RegisteredUsersText"));
			Assert.Equal("alice", StaticData.username);
			Assert.Equal("", StaticData.teamname);
			Assert.Equal("alice", PlayerPrefs.GetString("NSMobileUsername", ""));
			// No team: only the public chat tab.
			Assert.Single(GameObject.FindGameObjectsWithTag("ChatItem"));
		}
	}

	[Fact]
	public void EmptyOrOverlongFieldsAreRefusedWithoutAsking()
	{
		using (Run run = new Run())
		{
			// The refused cases are a name and a password made only of spaces (quoted so the
			// spaces survive), then a 16-letter name and a 16-digit password. Each case is tried
			// both with register and with login.
			string[][] refused = {
				new[] { "\"  \"", "pw" }, new[] { "bob", "\" \"" }, new[] { "abcdefghijklmnop", "pw" }, new[] { "bob", "1234567890123456" } };
			run.LoginScreen();
			foreach (string method in new[] { "RegisterClick", "LoginClick false" })
				foreach (string[] f in refused)
					run.Do("type UsernameInputField " + f[0], "type PasswordInputField " + f[1], "call MenuHandler." + method);
			// No request is pending and no name was saved, so none of the eight tries got past the
			// checks done before sending.
			Assert.False(Run.Script<ClientToMS>().processingLoginOrRegister);
			Assert.Equal("", PlayerPrefs.GetString("NSMobileUsername", ""));
			// Half a second of frames shows that no refusal notice and no login reply ever arrive.
			run.Frames(0.5f);
			Assert.False(Run.Shown("InfoMsgPanel") || Run.Shown("TopPanel"));
		}
	}

	[Fact]
	public void RefusedRegisterOrLoginShowsTheReasonAndFreesTheNextTry()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "other", "RegisterClick");
			run.Until(() => Run.Shown("InfoMsgPanel"), "the refusal");
			Assert.Equal("Username already taken", Run.Text("InfoMsgPanel/TextWhite"));
			// The name field still holds Marek from the failed register, so only the password is
			// typed again.
			run.Do("call MenuHandler.InfoMsgOKClick", "type PasswordInputField wrong", "call MenuHandler.LoginClick false");
			run.Until(() => Run.Shown("InfoMsgPanel"), "the refusal");
			Assert.Equal("Invalid username or password", Run.Text("InfoMsgPanel/TextWhite"));
			Assert.False(Run.Shown("TopPanel"));
			run.Do("call MenuHandler.InfoMsgOKClick", "type PasswordInputField marek123", "call MenuHandler.LoginClick false");
			run.Until(Play, "the play screen");
			Assert.Equal("Players total: 8", Run.Text("RegisteredUsersText"));
		}
	}

	[Fact]
	public void LoginFillsTheTopPanelAndOpensTheTrainingRooms()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "marek123");
			run.Until(Play, "the play screen");
			Assert.Equal("Players online: 1", Run.Text("PlrsOnlineText"));
			Assert.Equal("Players total: 8", Run.Text("RegisteredUsersText"));
			Assert.Equal("Teams total: 4", Run.Text("RegisteredTeamsText"));
			Assert.True(Run.Shown("ChatPanel"));
			Assert.False(Run.Shown("LoginScreen") || Run.Shown("WoSLogoImage") || Run.Shown("InfoMsgPanel"));
			// Marek's player id, team id and the admas value, gathered into one array so a single
			// assert checks all three.
			Assert.Equal(new[] { 1, 1, 3 }, new[] { StaticData.pID, StaticData.tID, (int)StaticData.admas });
			Assert.Equal("Tatra Eagles", StaticData.teamname);
			Assert.False(StaticData.IsVip());
			List<string> rooms = new List<string>(), tabs = new List<string>();
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("TrainingServerItem")) rooms.Add(g.transform.Find("ServerNameText").GetComponent<Text>().text);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("ChatItem")) tabs.Add(g.GetComponent<ChatItem>().receiver);
			Assert.Equal(new[] { "Training 1001", "Training 1002", "Training 1003" }, rooms);
			Assert.Equal(new[] { "Public", "Tatra Eagles" }, tabs);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void InviteNoticeSaysNothingForNoneAndCountsSeveral()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "marek123");
			run.Until(Play, "the play screen");
			Assert.False(Run.Shown("InfoMsgPanel"));
			Relog(run, "Anna", "anna123");
			run.Until(() => Play() && Run.Shown("InfoMsgPanel"), "the invite notice");
			Assert.Equal("You have invite. See My Profile->Invites", Run.Text("InfoMsgPanel/TextWhite"));
			// Adds a second invite for Anna straight into the master server's team list. The next
			// login therefore reports two invites.
			lock (run.servers) ((List<MsTeam>)F(run.servers.masterServer, "teams")).Find(t => t.name == "Rio Stars").invites.Add("Anna");
			Relog(run, "Anna", "anna123");
			run.Until(() => Play() && Run.Text("InfoMsgPanel/TextWhite").StartsWith("You have 2"), "the invites notice");
			Assert.Equal("You have 2 invites. See My Profile->Invites", Run.Text("InfoMsgPanel/TextWhite"));
		}
	}

	[Fact]
	public void LogoutReturnsToTheLoginScreenAndAnotherUserCanLogIn()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "marek123");
			run.Until(Play, "the play screen");
			run.Do("call MenuHandler.Logout");
			Assert.False(Run.Shown("TopPanel") || Run.Shown("ChatPanel"));
			// Logging out must clear the automatic login, or the menu would sign Marek in again by
			// itself.
			Assert.False(Run.Script<ClientToMS>().autoLogin);
			run.Until(() => Run.Shown("LoginScreen"), "the login screen");
			run.Frames(1f);
			Assert.False(Run.Shown("ConnectingScreen") || Run.Shown("PlayScreen"));
			Assert.Equal("Marek", Field("UsernameInputField"));
			Login(run, "Jana", "jana123");
			run.Until(() => Play() && StaticData.pID == 2, "the second login");
			Assert.Equal("Players online: 1", Run.Text("PlrsOnlineText"));
		}
	}

	[Fact]
	public void ThePlatformPicksTheStoreToOpenAndTheByteSentWithLoginAndVersion()
	{
		List<string> opened = new List<string>();
		List<byte> sent = new List<byte>();
		// The stub's OpenURL only logs, so the addresses are taken from log lines. Substring(9)
		// cuts off "OpenURL: ", which is 9 characters long.
		Action<string> log = s => { if (s.StartsWith("OpenURL: ")) opened.Add(s.Substring(9)); };
		Engine.LogMessage += log;
		try
		{
			using (Run run = new Run(false, 14299))
			{
				// The old-version panel is shown by hand so the test can check, at 888, that it is
				// hidden again after the calls.
				Run.Script<MenuHandler>().oldVersionPanel.SetActive(true);
				foreach (RuntimePlatform p in new[] { RuntimePlatform.LinuxPlayer, RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
				{
					Engine.Platform = p;
					run.Do("call MenuHandler.DownloadLatestVersion");
					sent.Add(Run.Script<MenuHandler>().PlatformToByte());
				}
				run.Do("call MenuHandler.OpenLink https://example.org/rules");
				Assert.False(Run.Shown("OldVersionPanel"));
			}
		}
		finally { Engine.Platform = RuntimePlatform.LinuxPlayer; Engine.LogMessage -= log; }
		// Three download links, one per platform, plus the rules link opened last.
		Assert.Equal(4, opened.Count);
		Assert.StartsWith("http://downloads.example/", opened[0]);
		Assert.StartsWith("market://details?id=", opened[1]);
		Assert.StartsWith("https://itunes.apple.com/", opened[2]);
		Assert.Equal("https://example.org/rules", opened[3]);
		// The bytes follow the loop order: LinuxPlayer gives 0, Android 2 and IPhonePlayer 1.
		Assert.Equal(new byte[] { 0, 2, 1 }, sent);
	}

	[Fact]
	public void PlayersOnlineIsAskedForEveryTenSeconds()
	{
		using (Run run = new Run())
		{
			Login(run, "Marek", "marek123");
			run.Until(() => Run.Shown("TopPanel"), "the login reply");
			run.Frames(0.5f); // the server's own notice of the new count comes first
			Text online = Shell.Find("PlrsOnlineText").GetComponent<Text>();
			// The text is blanked so any later change must come from a new players-online reply.
			online.text = "-";
			float asked = Run.Script<MenuHandler>().nextPlrsOnlineRequestTime;
			// Runs frames until 0.1 s before the planned request. An unchanged text then shows
			// that no request was answered early.
			run.Frames(asked - Time.time - 0.1f);
			Assert.Equal("-", online.text);
			run.Until(() => online.text == "Players online: 1", "the count");
			online.text = "-";
			// The next request is due ten seconds after the last one, so after 9.5 s the text must
			// still be blank.
			run.Frames(9.5f);
			Assert.Equal("-", online.text);
			run.Until(() => online.text == "Players online: 1", "the next count");
		}
	}
}
