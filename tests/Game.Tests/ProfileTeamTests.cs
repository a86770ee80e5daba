/*
 * Runs the user profile, VIP, career, invite and team screens end to end. Each test logs a user in
 * with Run.As, drives MenuHandler through text commands, and then checks both the visible UI and
 * the static session state in StaticData and StaticListData. Reply keeps the test in step with
 * server answers: it blanks a name label, sends the commands, and polls until the reply writes the
 * expected name back. Rows and Pick read list rows in order, and Pick's "#instance id" lets a
 * command target a row the way its button would. The logo tests write temporary files and delete
 * them in finally, and the last test runs its own Lidgren server.
 */
using System;
using System.IO;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The user profile, Get VIP and the team screens against the stand-in servers'
/// seed users, driven by host commands.
/// </summary>
public class ProfileTeamTests
{
	/// <summary>
	/// Written to disk as the one valid image in the logo tests. The width of 16 and height of 12
	/// asserted after loading depend on this image.
	/// </summary>
	const string Png16x12 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAMCAIAAADkharWAAAAG0lEQVR42mP4//8/Q9QJ4kkGklSDyFEbRogNACumi7CToD2bAAAAAElFTkSuQmCC";

	// Blanks the text, runs the commands and waits until the server's reply fills it in.
	static void Reply(Run run, string text, string expected, params string[] commands)
	{
		// Blanking first matters when the panel already shows the expected name, for example when
		// a user reopens their own profile. Without it the wait would pass before the new reply
		// arrives, and later asserts would read the old data.
		Shell.Find(text).GetComponent<Text>().text = "?";
		run.Do(commands);
		// Shown is checked as well because a hidden panel can still hold the right text. The
		// second argument only describes what was awaited if the wait gives up.
		run.Until(() => Run.Shown(text) && Run.Text(text) == expected, text + " = " + expected);
	}

	/// <summary>
	/// Profile waits on the user profile's name label and Team waits on the team home's name label;
	/// both go through Reply.
	/// </summary>
	static void Profile(Run run, string name, params string[] commands) { Reply(run, "UserProfilePanel/UsernameText", name, commands); }
	static void Team(Run run, string name, params string[] commands) { Reply(run, "TeamHomePanel/TeamnameText", name, commands); }
	/// <summary>
	/// Opens the players list without waiting, so callers read rows only after a prior Team wait
	/// has loaded the team.
	/// </summary>
	static void Players(Run run) { run.Do("call MenuHandler.TeamPlayersButtonClick"); }
	/// <summary>
	/// Null means no info message is up. This lets tests assert that nothing was refused and wait
	/// for an "Uploading..." notice to clear.
	/// </summary>
	static string Info() { return Run.Shown("InfoMsgPanel") ? Run.Text("InfoMsgPanel/TextWhite") : null; }
	static Image Img(string path) { return Shell.Find(path).GetComponent<Image>(); }
	/// <summary>
	/// Color32 gives byte channels, so colours compare as whole numbers such as "250,20,30" with no
	/// float rounding. Alpha is left out.
	/// </summary>
	static string Rgb(string path) { Color32 c = Img(path).color; return c.r + "," + c.g + "," + c.b; }
	/// <summary>
	/// Looked up through Run.Script on every access rather than kept, so each read reaches the
	/// current MenuHandler.
	/// </summary>
	static MenuHandler Menu { get { return Run.Script<MenuHandler>(); } }

	// The texts of one child of every row, "|"-joined; a null child reads the row's own Text.
	static string Rows(string area, string child)
	{
		// Children are read in hierarchy order, so an assert on the joined string checks the row
		// order as well as the values.
		Transform t = Shell.Find(area).transform;
		string s = null;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform x = t.GetChild(i);
			// The child path is split and followed one Find step at a time. For example,
			// "AdmasButton/Text" reaches the role label inside each row's button.
			if (child != null) foreach (string part in child.Split('/')) x = x.Find(part);
			s = (s == null ? "" : s + "|") + x.GetComponent<Text>().text;
		}
		// With no rows, s stays null and the result is "", which is how tests assert that a list
		// is empty.
		return s ?? "";
	}

	// The #id of the Text showing this value in a row, as the row's button would pass it.
	static string Pick(string area, string child, string value)
	{
		Transform t = Shell.Find(area).transform;
		for (int i = 0; i < t.childCount; i++)
		{
			// Here the whole path is passed to one Find, which also follows slashes. Null picks
			// the row's own Text, as the file chooser's rows use.
			Transform x = child == null ? t.GetChild(i) : t.GetChild(i).Find(child);
			// The first matching row wins, so the result is ambiguous if two rows show the same
			// value.
			if (x.GetComponent<Text>().text == value) return "#" + x.gameObject.GetInstanceID();
		}
		// Null when no row shows the value yet; Search polls on this until the server's results
		// are listed.
		return null;
	}

	// Quick search, then the id of the found player's or team's name (a team name matches no player, so its list shows).
	static string Search(Run run, string query, bool team)
	{
		// The query is typed into the field, and the search is called with that field's path as
		// its argument.
		run.Do("type QuickSearchInputField " + query, "call MenuHandler.QuickSearch QuickSearchInputField");
		// A team search reads team names in the teams area; a player search reads user names in
		// the players area.
		string area = team ? "QuickSearchTeamsArea" : "QuickSearchPlayersArea", child = team ? "TeamnameText" : "UsernameText";
		run.Until(() => Pick(area, child, query) != null, "the search");
		// Pick runs again because the polling lambda's result isn't kept.
		return Pick(area, child, query);
	}

	[Fact]
	public void OwnProfileThenAnotherUsersProfile()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			// On the user's own profile, the account buttons show, the message and invite buttons
			// are hidden, and the text field is editable.
			Profile(run, "Marek", "call MenuHandler.OwnUserClick");
			Assert.Equal("Striker from Poprad.", Menu.userTextInputField.text);
			Assert.Equal("Owner", Run.Text("UserProfilePanel/Role/TextWhite"));
			Assert.Equal("Not VIP", Run.Text("UserProfilePanel/VIP/TextWhite"));
			Assert.Equal("Slovakia", Run.Text("UserProfilePanel/Nation/TextWhite"));
			Assert.Equal("Slovakia", Img("UserProfilePanel/Nation/FlagImage").sprite.name);
			Assert.Equal("Online", Run.Text("UserProfilePanel/OnlineStatus/TextBlue"));
			Assert.Equal("Jana", Rows("SameIPArea", "UsernameText"));
			Assert.True(Run.Shown("UserInvitesButton") && Run.Shown("UserSettingsButton") && Run.Shown("UserLeaveTeamButton") && Run.Shown("UserLogoChangeButton"));
			Assert.False(Run.Shown("UserSendMsgButton") || Run.Shown("UserInviteButton"));
			Assert.True(Menu.userTextInputField.enabled);

			// The other user is opened from the same-IP list by the id of their name in that list.
			Profile(run, "Jana", "call MenuHandler.UserClick " + Pick("SameIPArea", "UsernameText", "Jana"));
			Assert.Equal("Admin", Run.Text("UserProfilePanel/Role/TextWhite"));
			Assert.Equal("Offline", Run.Text("UserProfilePanel/OnlineStatus/TextBlue"));
			Assert.False(Run.Shown("UserProfilePanel/VIP"));
			Assert.True(Run.Shown("UserSendMsgButton"));
			Assert.False(Run.Shown("UserInvitesButton") || Run.Shown("UserSettingsButton") || Run.Shown("UserLogoChangeButton"));
			// Another user's profile text is read-only, and the same-IP list now shows the first
			// user from the other side.
			Assert.False(Menu.userTextInputField.enabled);
			Assert.Equal("Marek", Rows("SameIPArea", "UsernameText"));
		}
	}

	[Fact]
	public void CareerSumsTheRowsAndALeftTeamThatWasDeletedShowsRed()
	{
		using (Run run = Run.As("Kenji", "kenji123"))
		{
			// The team is opened first so that leaving starts from a loaded team home.
			Team(run, "Tokyo Wave", "call MenuHandler.OwnTeamClick");
			// The last member leaves: the team is deleted, reason 7 clears the session's team and opens the profile.
			Profile(run, "Kenji", "call MenuHandler.LeaveTeamClick", "call MenuHandler.ConfirmLeaveTeamClick 1");
			Assert.Equal(0, StaticData.tID);
			Assert.Equal("", StaticData.teamname);
			Assert.False(Run.Shown("UserLeaveTeamButton"));
			run.Do("call MenuHandler.UserCareerButtonClick");
			// The career row for the left team stays, but its name is red and the button is not
			// interactable, so the deleted team can't be opened.
			Assert.Equal("Deleted team", Rows("UserCareerArea", "TeamnameText"));
			Text team = Shell.Find("UserCareerArea/userCareerItem(Clone)/TeamnameText").GetComponent<Text>();
			Assert.Equal((Color32)Menu._red, (Color32)team.color);
			Assert.False(team.GetComponent<Button>().interactable);
			// There is one row with 2 apps and -5 team goals. The totals are the sum of the rows,
			// so they read the same 2 and -5.
			Assert.Equal("2|-5", Rows("UserCareerArea", "AppsText") + "|" + Rows("UserCareerArea", "TeamGlsText"));
			Assert.Equal("2 -5", Run.Text("UserCareerTotal/Apps") + " " + Run.Text("UserCareerTotal/TG"));
			// A negative team-goal total is shown in red.
			Assert.Equal((Color32)Menu._red, (Color32)Shell.Find("UserCareerTotal/TG").GetComponent<Text>().color);
			Assert.Equal("0 1 -3", Run.Text("UserCareerTrainingStats/Goals") + " " + Run.Text("UserCareerTrainingStats/Asts") + " " + Run.Text("UserCareerTrainingStats/TG"));
			// With no team, opening one's own team leads to the create-team screen.
			run.Do("call MenuHandler.OwnTeamClick");
			Assert.True(Run.Shown("CreateTeamScreen"));
		}
	}

	/// <summary>
	/// Covers inviting from a profile, the invite notice at the next login, accepting one invite,
	/// and refusing or rejecting the rest.
	/// </summary>
	[Fact]
	public void InvitesReachTheUserWhoJoinsOneTeamAndMayNotAcceptASecond()
	{
		using (Run run = Run.As("Tom", "tom123"))
		{
			Profile(run, "Anna", "call MenuHandler.UserClick " + Search(run, "Anna", false));
			Assert.True(Run.Shown("UserInviteButton"));
			// InviteClick takes the path of the profile's name label. The invite button hides at
			// once, without a server round trip being awaited.
			run.Do("call MenuHandler.InviteClick UserProfilePanel/UsernameText");
			Assert.False(Run.Shown("UserInviteButton"));
			Profile(run, "Anna", "call MenuHandler.UserClick " + Search(run, "Anna", false));
			// On reopening, the server reports that the invite already exists, so the button stays
			// hidden.
			Assert.True(StaticListData.alreadyInvited);
			Assert.False(Run.Shown("UserInviteButton"));

			// The test logs out and back in as the invited user in the same run.
			run.Do("call MenuHandler.Logout");
			run.Until(() => Run.Shown("LoginScreen"), "the login screen");
			run.Do("type UsernameInputField Anna", "type PasswordInputField anna123", "call MenuHandler.LoginClick false");
			// The count of two includes an invite from a second team, which appears as the second
			// row.
			run.Until(() => Info() == "You have 2 invites. See My Profile->Invites", "the invite notice");
			run.Do("call MenuHandler.InfoMsgOKClick");
			Profile(run, "Anna", "call MenuHandler.OwnUserClick");
			run.Do("call MenuHandler.UserInvitesButtonClick");
			Assert.Equal("Tatra Eagles|Danube United", Rows("UserInvitesArea", "TeamameText"));
			// Accepting joins the team and opens its home, so the session's team name and own-team
			// flag change.
			Team(run, "Danube United", "call MenuHandler.InviteAcceptClick " + Pick("UserInvitesArea", "TeamameText", "Danube United"));
			Assert.True(StaticListData.isOwnTeam);
			Assert.Equal("Danube United", StaticData.teamname);

			Profile(run, "Anna", "call MenuHandler.OwnUserClick");
			run.Do("call MenuHandler.UserInvitesButtonClick");
			Assert.Equal("Tatra Eagles", Rows("UserInvitesArea", "TeamameText"));
			run.Do("call MenuHandler.InviteAcceptClick " + Pick("UserInvitesArea", "TeamameText", "Tatra Eagles"));
			// A second accept is refused while the user is in a team, and the invite stays listed.
			Assert.Equal("You need to leave current team before joining to new team.", Info());
			Assert.Equal("Tatra Eagles", Rows("UserInvitesArea", "TeamameText"));
			run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.InviteRejectClick " + Pick("UserInvitesArea", "TeamameText", "Tatra Eagles"));
			Assert.Equal("", Rows("UserInvitesArea", "TeamameText"));
			// Rejecting removes the row and sets the count to zero. Reopening the profile keeps it
			// at zero from the server, and the joined team is kept.
			Assert.Equal(0, StaticListData._userInviteCount);
			Profile(run, "Anna", "call MenuHandler.OwnUserClick");
			Assert.Equal(0, StaticListData._userInviteCount);
			Assert.Equal("Danube United", StaticData.teamname);
		}
	}

	/// <summary>
	/// Covers the local preview of looks, the VIP-only save, and the looking-for-team toggle, which
	/// saves without VIP.
	/// </summary>
	[Fact]
	public void SettingsShowTheLookFromTheSlidersButOnlyVipMaySaveIt()
	{
		using (Run run = Run.As("Jana", "jana123"))
		{
			Profile(run, "Jana", "call MenuHandler.OwnUserClick");
			run.Do("call MenuHandler.UserSettingsButtonClick");
			Assert.True(Run.Shown("UserSettingsPanel") && !Run.Shown("UserProfilePanel"));
			// Jana: skin 0, hair 3 (outlook 3), body 1, not looking for a team; nothing edited yet.
			Assert.Equal(3f, Shell.Find("UserSettingsPanel/OutlookSlider").GetComponent<Slider>().value);
			Assert.Equal(1f, Shell.Find("UserSettingsPanel/BodySizeSlider").GetComponent<Slider>().value);
			Assert.False(Shell.Find("LookingForTeamToggle").GetComponent<Toggle>().isOn);
			Assert.Equal("Normal", Run.Text("UserSettingsPanel/BodyTypeText"));
			// The save button stays hidden until a slider is edited.
			Assert.False(Run.Shown("UserSettingsSaveButton"));

			// Outlook 4 gives skin 1 and hair 0 in the temporary values and shows the fourth
			// modify sprite, while the saved skin stays 0.
			run.Do("slide UserSettingsPanel/OutlookSlider 4", "call MenuHandler.ChangePlayerOutlookSkinHair");
			Assert.Equal(1, StaticListData.tempskin);
			Assert.Equal(0, StaticListData.temphair);
			Assert.Same(Menu.modifyPlayers[4], Img("UserSettingsPanel/ModifyPlayerImage").sprite);
			run.Do("slide UserSettingsPanel/BodySizeSlider 0", "call MenuHandler.ChangePlayerOutlookBody");
			// Body size 0 reads Small, with one ability marked Good in green and two marked Bad;
			// the preview height becomes 65.
			Assert.Equal("Small Good Bad Bad", Run.Text("UserSettingsPanel/BodyTypeText") + " " + Run.Text("Image0/AbilityText0") + " " + Run.Text("Image1/AbilityText1") + " " + Run.Text("Image2/AbilityText2"));
			Assert.Equal((Color32)Menu._green, (Color32)Shell.Find("Image0/AbilityText0").GetComponent<Text>().color);
			Assert.Equal(65f, Shell.Find("UserSettingsPanel/ModifyPlayerImage").GetComponent<RectTransform>().sizeDelta.y);
			Assert.True(Run.Shown("UserSettingsSaveButton"));

			// A non-VIP save is refused with an info message. The saved skin 0 and body 1 stay,
			// and the save button remains because the edits are still pending.
			run.Do("call MenuHandler.SaveUserSettings");
			Assert.Equal("Only vip user can modify player", Info());
			Assert.Equal(0, StaticListData.skin);
			Assert.Equal(1, StaticListData.body);
			Assert.True(Run.Shown("UserSettingsSaveButton"));

			// The looking-for-team toggle is saved at once, VIP or not.
			run.Do("call MenuHandler.InfoMsgOKClick", "toggle LookingForTeamToggle on", "call MenuHandler.LFTToggleClick");
			// Reopening reloads from the server. The toggle change is kept, while the outlook
			// slider returns to the saved 3.
			Profile(run, "Jana", "call MenuHandler.OwnUserClick");
			Assert.Equal("Yes", Run.Text("UserProfilePanel/LookingForTeam/TextWhite"));
			run.Do("call MenuHandler.UserSettingsButtonClick");
			Assert.Equal(3f, Shell.Find("UserSettingsPanel/OutlookSlider").GetComponent<Slider>().value);
			Assert.True(Shell.Find("LookingForTeamToggle").GetComponent<Toggle>().isOn);
		}
	}

	/// <summary>
	/// Covers saving the profile text and picking a user logo, with a size refusal, an empty file,
	/// and one valid image.
	/// </summary>
	[Fact]
	public void UserTextAndLogoAreSavedAndALogoOver100KBIsRefused()
	{
		// A fresh folder for each run keeps the listing to exactly the files written here.
		string folder = Path.Combine(Path.GetTempPath(), "logos-" + Guid.NewGuid());
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "logo.png"), Convert.FromBase64String(Png16x12));
		// This file is 100001 bytes, and the test expects it to be refused as too big.
		File.WriteAllBytes(Path.Combine(folder, "big.png"), new byte[100001]);
		File.WriteAllBytes(Path.Combine(folder, "empty.png"), new byte[0]);
		// A text file is written so the test can check that the chooser lists only the .png files.
		File.WriteAllText(Path.Combine(folder, "notes.txt"), "not an image");
		try
		{
			using (Run run = Run.As("Anna", "anna123"))
			{
				Profile(run, "Anna", "call MenuHandler.OwnUserClick");
				run.Do("type UserProfilePanel/InputField \"Free on weekends.\"", "call MenuHandler.SaveUserText UserProfilePanel/InputField");
				// Saving an empty text afterwards is expected to leave the earlier text stored, as
				// the reload below shows.
				run.Do("type UserProfilePanel/InputField \"\"", "call MenuHandler.SaveUserText UserProfilePanel/InputField");
				Profile(run, "Anna", "call MenuHandler.OwnUserClick");
				Assert.Equal("Free on weekends.", Menu.userTextInputField.text);

				// False targets the user logo, and the team test passes true. Refresh lists the
				// typed folder.
				run.Do("call MenuHandler.LogoChangeClick false", "type FileChooser/pathInputField " + folder, "call FileChooser.Refresh");
				Assert.Equal("big.png|empty.png|logo.png", Rows("FileChooser/filesArea", null));
				run.Do("call FileChooser.FileClick " + Pick("FileChooser/filesArea", null, "big.png"));
				Assert.Equal("Image too big. Max size 100KB", Info());
				// The chooser closes on refusal, so it is opened again before the next pick.
				Assert.False(Run.Shown("FileChooser"));
				run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.LogoChangeClick false");
				run.Do("call FileChooser.FileClick " + Pick("FileChooser/filesArea", null, "empty.png"));
				// The empty file gives no message and no sprite.
				Assert.Null(Info());
				Assert.Null(Img("UserLogoImage").sprite);
				run.Do("call MenuHandler.LogoChangeClick false");
				run.Do("call FileChooser.FileClick " + Pick("FileChooser/filesArea", null, "logo.png"));
				Assert.Equal(16, Img("UserLogoImage").sprite.texture.width);
				// The logo shows locally at once, and "Uploading..." stays up until the server
				// confirms the upload.
				Assert.Equal("Uploading...", Info());
				run.Until(() => Info() == null, "the upload to be confirmed");

				// The sprite is cleared so that the height checked after reopening must come from
				// the server's reply.
				Img("UserLogoImage").sprite = null;
				Profile(run, "Anna", "call MenuHandler.OwnUserClick");
				Assert.Equal(84, StaticListData.userLogoSize);
				Assert.Equal(12, Img("UserLogoImage").sprite.texture.height);
			}
		}
		finally { Directory.Delete(folder, true); }
	}

	[Fact]
	public void GetVipOffersNoAdNorPaidOptionWhenNothingCanBeBought()
	{
		// The platform is forced to Android for the VIP panel and restored in finally, so later
		// tests don't inherit it.
		Engine.Platform = RuntimePlatform.Android;
		try
		{
			using (Run run = Run.As("Jana", "jana123"))
			{
				Profile(run, "Jana", "call MenuHandler.OwnUserClick");
				run.Do("call MenuHandler.GetVipClick");
				Assert.True(Run.Shown("UserGetVipPanel") && !Run.Shown("UserProfilePanel"));
				// None of the four paid options are shown, while the like option is.
				Assert.False(Run.Shown("GetVip0") || Run.Shown("GetVip1") || Run.Shown("GetVip2") || Run.Shown("GetVip3"));
				Assert.True(Run.Shown("GetVipLike"));
				// Once the FBLike pref is set, reopening the panel hides the like option.
				PlayerPrefs.SetInt("FBLike", 1);
				run.Do("call MenuHandler.GetVipClick");
				Assert.False(Run.Shown("GetVipLike"));
			}
		}
		finally { Engine.Platform = RuntimePlatform.LinuxPlayer; }
	}

	[Fact]
	public void CreateTeamRefusesAMissingLocationAndATakenNameThenOpensTheNewTeam()
	{
		using (Run run = Run.As("Anna", "anna123"))
		{
			// Dismisses any notice left from login. With an empty name, the create click shows no
			// message.
			run.Do("call MenuHandler.InfoMsgOKClick", "call MenuHandler.OwnTeamClick", "call MenuHandler.CreateTeamClick");
			Assert.True(Run.Shown("CreateTeamScreen"));
			Assert.Null(Info());
			run.Do("type CreateTeamInputField \"Rio Stars\"", "call MenuHandler.CreateTeamClick");
			// The location check comes before any server call, so the refusal is immediate.
			Assert.Equal("You need to select location", Info());
			run.Do("call MenuHandler.InfoMsgOKClick", "toggle CreateTeamLocationToggle1 on", "call MenuHandler.CreateTeamClick");
			// The taken-name check needs the server's reply, so the test waits for it.
			run.Until(() => Info() == "Teamname already taken", "the refusal");
			run.Do("call MenuHandler.InfoMsgOKClick", "type CreateTeamInputField \"Berlin Lions\"", "toggle AllowJoiningWithoutInviteToggle on");
			Team(run, "Berlin Lions", "call MenuHandler.CreateTeamClick");
			// The new team shows its founder, the location from toggle 1, and a starting rank of
			// 1000.
			Assert.Equal("Anna America 1000", Run.Text("TeamHomePanel/Founder/TextWhite") + " " + Run.Text("TeamHomePanel/Location/TextWhite") + " " + Run.Text("TeamHomePanel/Rank/TextWhite"));
			// The creator's role value is 3, the same value that ChangeAdmasStatusClick 3 gives
			// when ownership is passed; the team id comes from the server.
			Assert.Equal(3, StaticData.admas);
			Assert.Equal(5, StaticData.tID);
			Assert.True(StaticListData.allowJoinWithoutInvite);
			Assert.True(Run.Shown("TeamInvitesButton") && Run.Shown("TeamSettingsButton") && Run.Shown("TeamLogoChangeButton") && !Run.Shown("TeamJoinButton"));
			Assert.True(Menu.teamTextInputField.enabled);
		}
	}

	[Fact]
	public void TeamHomeWithKitsAndLocationRecordsAndAnotherTeam()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			Assert.Equal("Marek Europe 1040", Run.Text("TeamHomePanel/Founder/TextWhite") + " " + Run.Text("TeamHomePanel/Location/TextWhite") + " " + Run.Text("TeamHomePanel/Rank/TextWhite"));
			// The stats text must match exactly, including the line breaks, the leading spaces and
			// "Losses" without a colon.
			Assert.Equal("Played: 4" + Environment.NewLine + " Wins: 2" + Environment.NewLine + " Draws: 1" + Environment.NewLine + " Losses 1", Run.Text("TeamHomePanel/Stats/TextWhite"));
			Assert.Equal("Founded under the Tatras.", Menu.teamTextInputField.text);
			// Home kit: blue shirt with the white mask of style 1, white shorts, blue socks; away: white shirt, no mask, black shorts.
			Assert.Equal("0,90,200 255,255,255 255,255,255 0,90,200", Rgb("TeamHomePanel/KitHome/shirtBase") + " " + Rgb("TeamHomePanel/KitHome/mask") + " " + Rgb("TeamHomePanel/KitHome/shorts") + " " + Rgb("TeamHomePanel/KitHome/socks"));
			Assert.Equal("mask1", Img("TeamHomePanel/KitHome/mask").sprite.name);
			// The home kit's mask style 1 shows its sprite, while the away kit has no mask and its
			// image is disabled.
			Assert.True(Img("TeamHomePanel/KitHome/mask").enabled);
			Assert.Equal("255,255,255 0,0,0 255,255,255", Rgb("TeamHomePanel/KitAway/shirtBase") + " " + Rgb("TeamHomePanel/KitAway/shorts") + " " + Rgb("TeamHomePanel/KitAway/socks"));
			Assert.False(Img("TeamHomePanel/KitAway/mask").enabled);
			Assert.True(Run.Shown("TeamInvitesButton") && Run.Shown("TeamSettingsButton") && Run.Shown("TeamLogoChangeButton") && !Run.Shown("TeamJoinButton"));

			run.Do("call MenuHandler.TeamRecordsButtonClick");
			Assert.Equal("1049 1032", Run.Text("HighestRank/TextWhite") + " " + Run.Text("LowestRank/TextWhite"));
			string rows = "";
			foreach (string r in new[] { "WonRow", "NoLose", "NoWin", "LoseRow" }) rows += Run.Text(r + "/TextWhite0") + "/" + Run.Text(r + "/TextWhite1") + " ";
			Assert.Equal("0/1 0/3 1/1 1/1 ", rows);
			// The biggest-win entry carries the match id used to open its details.
			Assert.Equal(101, Shell.Find("BiggestWin").GetComponent<ResultDetails>().matchID);
			Assert.Equal("Tatra Eagles 2:3 Rio Stars -9", Run.Text("BiggestLose/HomeTeamText") + " " + Run.Text("BiggestLose/HomeScoreText") + ":" + Run.Text("BiggestLose/AwayScoreText") + " " + Run.Text("BiggestLose/AwayTeamText") + " " + Run.Text("BiggestLose/RankChangeText"));

			// TeamClick takes the path of a label holding a team name, here the opponent in the
			// biggest loss.
			Team(run, "Rio Stars", "call MenuHandler.TeamClick BiggestLose/AwayTeamText");
			Assert.False(StaticListData.isOwnTeam);
			Assert.Equal("America", Run.Text("TeamHomePanel/Location/TextWhite"));
			Assert.False(Img("TeamHomePanel/KitHome/mask").enabled);
			Assert.Equal("mask3", Img("TeamHomePanel/KitAway/mask").sprite.name);
			// Another team's home shows the join button instead of the owner buttons, and its text
			// field is read-only.
			Assert.True(Run.Shown("TeamJoinButton") && !Run.Shown("TeamInvitesButton") && !Run.Shown("TeamSettingsButton") && !Run.Shown("TeamLogoChangeButton"));
			Assert.False(Menu.teamTextInputField.enabled);
		}
	}

	/// <summary>
	/// Roles reads the label on each row's role button. PlayerRow resolves a name's "#id" through
	/// Shell.Find and steps up to its row.
	/// </summary>
	static string Roles() { return Rows("TeamPlayersArea", "AdmasButton/Text"); }
	static Transform PlayerRow(string name) { return Shell.Find(Pick("TeamPlayersArea", "UsernameText", name)).transform.parent; }

	[Fact]
	public void RoleChangeAndOwnerPassAreForAdminsAndTheOwner()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			Players(run);
			Assert.Equal("Marek|Jana", Rows("TeamPlayersArea", "UsernameText"));
			Assert.Equal("Owner|Admin", Roles());
			// The owner's own row can be neither kicked nor changed; Jana's can be both.
			Assert.False(PlayerRow("Marek").Find("KickButton").gameObject.activeSelf || PlayerRow("Marek").Find("AdmasButton").GetComponent<Button>().enabled);
			Assert.True(PlayerRow("Jana").Find("KickButton").gameObject.activeSelf && PlayerRow("Jana").Find("AdmasButton").GetComponent<Button>().enabled);

			string jana = Pick("TeamPlayersArea", "UsernameText", "Jana");
			run.Do("call MenuHandler.AdmasButtonClick " + jana);
			Assert.True(Run.Shown("ChangeAdmasPanel"));
			// When the owner opens another member's role panel, the Owner button is available.
			Assert.True(Shell.Find("ChangeAdmasPanel/Panel/OwnerButton").GetComponent<Button>().interactable);
			// -1 closes the panel without a change, and 1 makes the member Captain, as the reload
			// then confirms from the server.
			run.Do("call MenuHandler.ChangeAdmasStatusClick -1");
			Assert.False(Run.Shown("ChangeAdmasPanel"));
			Assert.Equal("Owner|Admin", Roles());
			run.Do("call MenuHandler.AdmasButtonClick " + jana, "call MenuHandler.ChangeAdmasStatusClick 1");
			Assert.Equal("Owner|Captain", Roles());
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			Players(run);
			Assert.Equal("Owner|Captain", Roles());

			// ConfirmOwnerPass swaps the role panel for a confirmation panel, and status 3 there
			// passes ownership.
			run.Do("call MenuHandler.AdmasButtonClick " + Pick("TeamPlayersArea", "UsernameText", "Jana"), "call MenuHandler.ConfirmOwnerPass");
			Assert.True(Run.Shown("ConfirmOwnerChangePanel") && !Run.Shown("ChangeAdmasPanel"));
			run.Do("call MenuHandler.ChangeAdmasStatusClick 3");
			Assert.False(Run.Shown("ConfirmOwnerChangePanel"));
			Assert.Equal("Admin|Owner", Roles());
			// After passing ownership, the former owner's role value is 2 and the role reads
			// Admin. The team logo button is hidden and the new owner's row is locked.
			Assert.Equal(2, StaticData.admas);
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			Assert.False(Run.Shown("TeamLogoChangeButton"));
			Players(run);
			Assert.Equal("Admin|Owner", Roles());
			Assert.False(PlayerRow("Jana").Find("KickButton").gameObject.activeSelf || PlayerRow("Jana").Find("AdmasButton").GetComponent<Button>().enabled);
			run.Do("call MenuHandler.AdmasButtonClick " + Pick("TeamPlayersArea", "UsernameText", "Marek"));
			// An admin opening the owner's role panel can't pick Owner.
			Assert.False(Shell.Find("ChangeAdmasPanel/Panel/OwnerButton").GetComponent<Button>().interactable);
		}
	}

	[Fact]
	public void KickAndLeaveAskFirstAndTheOwnerMayNotLeaveMembersBehind()
	{
		using (Run run = Run.As("Lucas", "lucas123"))
		{
			Team(run, "Rio Stars", "call MenuHandler.OwnTeamClick");
			Players(run);
			Assert.Equal("Owner|Captain|Member", Roles());
			run.Do("call MenuHandler.KickButtonClick " + Pick("TeamPlayersArea", "UsernameText", "Mia"));
			Assert.True(Run.Shown("ConfirmKickPanel"));
			// 0 cancels the kick and 1 confirms it. The reload shows that the kicked member was
			// removed on the server.
			run.Do("call MenuHandler.ConfirmKick 0");
			Assert.False(Run.Shown("ConfirmKickPanel"));
			Assert.Equal("Lucas|Pedro|Mia", Rows("TeamPlayersArea", "UsernameText"));
			run.Do("call MenuHandler.KickButtonClick " + Pick("TeamPlayersArea", "UsernameText", "Mia"), "call MenuHandler.ConfirmKick 1");
			Assert.Equal("Lucas|Pedro", Rows("TeamPlayersArea", "UsernameText"));
			Team(run, "Rio Stars", "call MenuHandler.OwnTeamClick");
			Players(run);
			Assert.Equal("Lucas|Pedro", Rows("TeamPlayersArea", "UsernameText"));

			run.Do("call MenuHandler.LeaveTeamClick");
			Assert.True(Run.Shown("ConfirmLeaveTeamPanel"));
			// The leave confirmation works the same way: 0 cancels and 1 confirms.
			run.Do("call MenuHandler.ConfirmLeaveTeamClick 0");
			Assert.False(Run.Shown("ConfirmLeaveTeamPanel"));
			run.Do("call MenuHandler.LeaveTeamClick", "call MenuHandler.ConfirmLeaveTeamClick 1");
			// The owner's leave is refused by the server while members remain, so the test waits
			// for the message, and the team is kept.
			run.Until(() => Info() != null, "the refusal");
			Assert.Equal("You need to pass your owner rights to someone else before leaving team", Info());
			Assert.Equal("Rio Stars", StaticData.teamname);
		}
	}

	[Fact]
	public void TeamInvitesListAndCancelTheRightOne()
	{
		using (Run run = Run.As("Marek", "marek123"))
		{
			Profile(run, "Tom", "call MenuHandler.UserClick " + Search(run, "Tom", false));
			// A second invite is added so that the list holds two rows and the cancel must remove
			// the right one.
			run.Do("call MenuHandler.InviteClick UserProfilePanel/UsernameText");
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			run.Do("call MenuHandler.TeamInvitesButtonClick");
			Assert.Equal("Anna|Tom", Rows("TeamInvitesArea", "UsernameText"));
			// The first invitee has no team, so their current-team column is empty.
			Assert.Equal("|Danube United", Rows("TeamInvitesArea", "CurrentTeamText"));
			// The cancel targets a row by the id of its name. The reload shows the server removed
			// only that invite.
			run.Do("call MenuHandler.CancelInviteClick " + Pick("TeamInvitesArea", "UsernameText", "Anna"));
			Assert.Equal("Tom", Rows("TeamInvitesArea", "UsernameText"));
			Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
			run.Do("call MenuHandler.TeamInvitesButtonClick");
			Assert.Equal("Tom", Rows("TeamInvitesArea", "UsernameText"));
		}
	}

	[Fact]
	public void TeamSettingsKitColoursMasksJoinToggleTextAndLogoAreSaved()
	{
		string folder = Path.Combine(Path.GetTempPath(), "logos-" + Guid.NewGuid());
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "crest.png"), Convert.FromBase64String(Png16x12));
		try
		{
			using (Run run = Run.As("Marek", "marek123"))
			{
				Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
				run.Do("call MenuHandler.TeamSettingsClick");
				// The settings open on the saved state: home mask style 1, the join toggle off,
				// and no save button.
				Assert.Equal(1f, Shell.Find("SliderHomeKit").GetComponent<Slider>().value);
				Assert.False(Shell.Find("ToggleAllowJoinWithoutInvite").GetComponent<Toggle>().isOn);
				Assert.False(Run.Shown("TeamSettingsSaveButton"));

				// Home shirt base (toggle on), then the home mask (toggle off), away shorts, and a cancelled pick.
				run.Do("call MenuHandler.ChangeKitColors 0");
				Assert.True(Run.Shown("Picker"));
				run.Do("slide Picker/redSlider 250", "slide Picker/greenSlider 20", "slide Picker/blueSlider 30", "call ColorPicker.OKClick");
				Assert.False(Run.Shown("Picker"));
				Assert.True(Run.Shown("TeamSettingsSaveButton"));
				Assert.Equal("250,20,30", Rgb("TeamSettingsPanel/KitHome/shirtBase"));
				run.Do("toggle ToggleHome off", "call MenuHandler.ChangeKitColors 0", "call ColorPicker.OKClick");
				Assert.Equal("250,20,30", Rgb("TeamSettingsPanel/KitHome/mask"));
				// The picker keeps its last slider values, so changing only blue gives 250,20,99.
				run.Do("call MenuHandler.ChangeKitColors 4", "slide Picker/blueSlider 99", "call ColorPicker.OKClick");
				Assert.Equal("250,20,99", Rgb("TeamSettingsPanel/KitAway/shorts"));
				run.Do("call MenuHandler.ChangeKitColors 5", "call ColorPicker.CancelClick");
				Assert.False(Run.Shown("Picker"));
				// A cancelled pick leaves the away socks at their saved white.
				Assert.Equal("255,255,255", Rgb("TeamSettingsPanel/KitAway/socks"));

				run.Do("slide SliderHomeKit 3", "call MenuHandler.TeamSettingsChangeMaskHomeKit SliderHomeKit");
				Assert.Equal("mask3", Img("TeamSettingsPanel/KitHome/mask").sprite.name);
				// Moving the away mask to 2 and then back to 0 ends with no mask, and its image is
				// disabled.
				run.Do("slide SliderAwayKit 2", "call MenuHandler.TeamSettingsChangeMaskAwayKit SliderAwayKit", "slide SliderAwayKit 0", "call MenuHandler.TeamSettingsChangeMaskAwayKit SliderAwayKit");
				Assert.False(Img("TeamSettingsPanel/KitAway/mask").enabled);
				// Saving hides the save button. The reload below checks that the colours, masks
				// and join toggle reached the server.
				run.Do("toggle ToggleAllowJoinWithoutInvite on", "call MenuHandler.AllowJoinWithoutInviteToggleClick", "call MenuHandler.SaveTeamSettings");
				Assert.False(Run.Shown("TeamSettingsSaveButton"));

				run.Do("call MenuHandler.TeamHomeButtonClick", "type TeamHomePanel/InputField \"Training on Tuesdays.\"", "call MenuHandler.SaveTeamText TeamHomePanel/InputField");
				// True targets the team logo, where the user test passes false.
				run.Do("call MenuHandler.LogoChangeClick true", "type FileChooser/pathInputField " + folder, "call FileChooser.Refresh");
				run.Do("call FileChooser.FileClick " + Pick("FileChooser/filesArea", null, "crest.png"));
				run.Until(() => Info() == null, "the upload to be confirmed");

				// The sprite is cleared so the width checked after reopening must come from the
				// server's reply.
				Img("LogoImage").sprite = null;
				Team(run, "Tatra Eagles", "call MenuHandler.OwnTeamClick");
				Assert.Equal("250,20,30 250,20,30 mask3", Rgb("TeamHomePanel/KitHome/shirtBase") + " " + Rgb("TeamHomePanel/KitHome/mask") + " " + Img("TeamHomePanel/KitHome/mask").sprite.name);
				Assert.Equal("250,20,99", Rgb("TeamHomePanel/KitAway/shorts"));
				Assert.True(StaticListData.allowJoinWithoutInvite);
				Assert.Equal("Training on Tuesdays.", Menu.teamTextInputField.text);
				Assert.Equal(16, Img("LogoImage").sprite.texture.width);
			}
		}
		finally { Directory.Delete(folder, true); }
	}

	[Fact]
	public void JoinWithoutInviteOnlyWhereAllowedAndOnlyWithoutATeam()
	{
		using (Run run = Run.As("Anna", "anna123"))
		{
			Team(run, "Tatra Eagles", "call MenuHandler.TeamClick " + Search(run, "Tatra Eagles", true));
			// The join button shows only on a team that allows joining without an invite, and only
			// while the user has no team.
			Assert.False(Run.Shown("TeamJoinButton"));
			Team(run, "Danube United", "call MenuHandler.TeamClick " + Search(run, "Danube United", true));
			Assert.True(Run.Shown("TeamJoinButton"));
			// The flag is reset so that the wait below can end only on the join reply.
			StaticListData.isOwnTeam = false;
			run.Do("call MenuHandler.JoinWithoutInvite");
			run.Until(() => StaticListData.isOwnTeam, "the join");
			Assert.Equal(2, StaticData.tID);
			// The joiner gets role value 0, the team id from the server, and the last place in the
			// players list.
			Assert.Equal(0, StaticData.admas);
			Players(run);
			Assert.Equal("Tom|Anna", Rows("TeamPlayersArea", "UsernameText"));
			run.Do("call MenuHandler.JoinWithoutInvite");
			// The second join is refused at once, with no wait, because the user now has a team.
			Assert.Equal("You need to leave current team before joining to new team.", Info());
		}
	}

	[Fact]
	public void CutProfileAndTeamPacketsStopWithoutOpeningAScreen()
	{
		// Uses its own Run and a NetServer instead of logging in through Run.As, so the test
		// controls every byte the client receives.
		using (Run run = new Run(false, 14299))
		{
			// The app identifier must match the client's, or Lidgren refuses the connection.
			NetServer server = new NetServer(new NetPeerConfiguration("NSMobile") { Port = 14244 });
			server.Start();
			// Frames are run so the server is listening before the client connects.
			run.Frames(0.1f);
			Run.Script<ClientToMS>().ConnectToMasterServer("127.0.0.1");
			NetConnection c = null;
			// Every message is drained on each poll. The connection is kept once a status change
			// reports Connected, and PeekByte reads the status without consuming it.
			run.Until(() => {
				NetIncomingMessage m;
				while ((m = server.ReadMessage()) != null) if (m.MessageType == NetIncomingMessageType.StatusChanged && m.PeekByte() == (byte)NetConnectionStatus.Connected) c = m.SenderConnection;
				return c != null;
			}, "the client to connect");
			// 27: name, own account, text, no logo, VIP expiry, then the server time is missing.
			NetOutgoingMessage msg = server.CreateMessage();
			msg.Write((byte)27); msg.Write("Ghost"); msg.Write(true); msg.Write(""); msg.Write(0);
			foreach (int v in new[] { 2030, 1, 1, 0, 0, 0 }) msg.Write(v);
			// Reliable ordered delivery on one channel makes packet 27 arrive before packet 28.
			server.SendMessage(msg, c, NetDeliveryMethod.ReliableOrdered, 0);
			// 28: role, own team, allow join, name, rank, then the stats are missing.
			msg = server.CreateMessage();
			msg.Write((byte)28); msg.Write((byte)3); msg.Write(true); msg.Write(true); msg.Write("Ghosts"); msg.Write(1000);
			server.SendMessage(msg, c, NetDeliveryMethod.ReliableOrdered, 0);
			run.Frames(0.5f);
			// The team name read before the cut is still stored, but neither screen opens and no
			// engine error is counted.
			Assert.Equal("Ghosts", StaticListData.teamname);
			Assert.False(Run.Shown("UserScreen") || Run.Shown("TeamScreen"));
			Assert.Equal(0, Engine.ErrorCount);
			// The server is shut down so that its port is released for later tests.
			server.Shutdown("");
		}
	}
}
