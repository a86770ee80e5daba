// The host's part of the engine: builds the "Menu" and "Game" scenes the way their scene files
// would (objects, hierarchy, the references set in the inspector, prefabs with their tags).
// The scene files themselves are not part of the project; the layouts below name only what the
// scripts look up or reference. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Defaults that Main's --bs and --bs-port replace; BuildMenu copies them onto the new
	/// ClientToBS.
	/// </summary>
	public static string balanceServerIP = "127.0.0.1";
	public static int balanceServerPort = 14243;

	// One line per parent: "Parent: Child Child ...". A child is [-]Name[:Type[:min:max]][=field],
	// '-' starts it inactive, Type adds that component (a Slider gets its range), and the object is
	// set on the scene script's field of the same name (case ignored) or on the field named after '='.
	// A parent whose name repeats in the scene is named by its path ("Panel/Child").
	static readonly string[] menuLayout = {
		"MenuHandler: BackgroundTopBottomImage BackgroundSideImage WoSLogoImage -TopPanel -ChatPanel PlayScreen -ConnectingScreen LoginScreen UserScreen TeamScreen MatchDetailsScreen CreateTeamScreen QuickSearchScreen PlayerStatsScreen TeamStatsScreen CompetitionScreen StartScreen -InfoMsgPanel -ConfirmLeaveTeamPanel -ConfirmKickPanel -ChangeAdmasPanel -ConfirmOwnerChangePanel -ConfirmCancelJoin -OldVersionPanel -FileChooser:FileChooser -Picker:ColorPicker -AdvSearchDialog:AdvSearchDialog AdsObject:AdsObject GooglePay:GooglePay ApplePay:ApplePay",
		"TopPanel: PlrsOnlineText:Text RegisteredUsersText:Text RegisteredTeamsText:Text PlayButton:Button MyProfileButton:Button MyTeamButton:Button TopPanelPlayerStatsButton:Button TopPanelTeamStatsButton:Button TopPanelCompetitionsButton:Button TopPanelMiscButton:Button QuickSearchInputField:InputField",
		"ConnectingScreen: ConnectingScreenText:Text",
		"LoginScreen: UsernameInputField:InputField PasswordInputField:InputField",
		"PlayScreen: TrainingButton:Button MatchesButton:Button OnlineTeamsButton:Button TrainingPanel MatchesPanel OnlineTeamsPanel ChallengePanel PlaySettingsPanel",
		"TrainingPanel: TrainingServersArea",
		"MatchesPanel: MatchesArea",
		"OnlineTeamsPanel: OnlineTeamsArea",
		"ChallengePanel: HomeText:Text AwayText:Text KitHome KitAway ChallengeLocationToggle0:Toggle ChallengeLocationToggle1:Toggle ChallengeLocationToggle2:Toggle",
		"PlaySettingsPanel: OutlookSlider:Slider:0:5 BodySizeSlider:Slider:0:2 VipOption0:Button VipOption1:Button VipOption2:Button VipOption3:Button VipOptionLike:Button PlaySettingsSaveButton:Button",
		"UserScreen: _UserProfileButton:Button _UserCareerButton:Button _UserInvitesButton:Button _UserSettingsButton:Button UserInvitesButton:Button UserSettingsButton:Button UserSendMsgButton:Button UserInviteButton:Button UserLeaveTeamButton:Button UserProfilePanel UserCareerPanel UserInvitesPanel UserSettingsPanel UserGetVipPanel",
		"UserProfilePanel: UsernameText:Text InputField:InputField=userTextInputField UserLogoImage:Image UserLogoChangeButton:Button SameIPArea",
		"UserCareerPanel: UserCareerArea UserCareerTotal UserCareerTrainingStats",
		"UserInvitesPanel: UserInvitesArea",
		"UserSettingsPanel: OutlookSlider:Slider:0:5 BodySizeSlider:Slider:0:2 LookingForTeamToggle:Toggle UserSettingsSaveButton:Button",
		"UserGetVipPanel: GetVip0:Button GetVip1:Button GetVip2:Button GetVip3:Button GetVipLike:Button",
		"TeamScreen: _TeamHomeButton:Button _TeamPlayersButton:Button _TeamResultsButton:Button _TeamRecordsButton:Button _TeamInvitesButton:Button _TeamSettingsButton:Button TeamInvitesButton:Button TeamJoinButton:Button TeamSettingsButton:Button TeamHomePanel TeamPlayersPanel TeamInvitesPanel TeamResultsPanel TeamRecordsPanel TeamSettingsPanel",
		"TeamHomePanel: TeamnameText:Text InputField:InputField=teamTextInputField LogoImage:Image TeamLogoChangeButton:Button KitHome KitAway",
		"TeamPlayersPanel: TeamPlayersArea",
		"TeamInvitesPanel: TeamInvitesArea",
		"TeamResultsPanel: TeamResultsArea NextButton:Button PrevButton:Button",
		"TeamRecordsPanel: BiggestWin:ResultDetails BiggestLose:ResultDetails HighestScore:ResultDetails",
		"TeamSettingsPanel: KitHome KitAway SliderHomeKit:Slider:0:3 SliderAwayKit:Slider:0:3 ToggleHome:Toggle ToggleAway:Toggle ToggleAllowJoinWithoutInvite:Toggle TeamSettingsSaveButton:Button",
		"CreateTeamScreen: CreateTeamInputField:InputField AllowJoiningWithoutInviteToggle:Toggle CreateTeamLocationToggle0:Toggle CreateTeamLocationToggle1:Toggle CreateTeamLocationToggle2:Toggle",
		"QuickSearchScreen: QuickSearchPlayersButton:Button QuickSearchTeamsButton:Button QuickSearchPlayersPanel QuickSearchTeamsPanel",
		"QuickSearchPlayersPanel: QuickSearchPlayersArea",
		"QuickSearchTeamsPanel: QuickSearchTeamsArea",
		"PlayerStatsScreen: _PlayerStatsStatsButton:Button _PlayerStatsSearchButton:Button PlayerStatsPanel PlayerStatsAdvSearchPanel",
		"PlayerStatsPanel: PlayerStatsItemTop PlayerStatsArea",
		"TeamStatsScreen: _TeamStatsStatsButton:Button _TeamStatsSearchButton:Button TeamStatsPanel TeamStatsRecordsPanel TeamStatsAdvSearchPanel",
		"TeamStatsPanel: TeamStatsItemTop TeamStatsArea",
		"PlayerStatsAdvSearchPanel: Item0 Item1 Item2 Item3 Item4 Item5",
		"PlayerStatsAdvSearchPanel/Item0: Toggle:Toggle Text:Text",
		"PlayerStatsAdvSearchPanel/Item1: Toggle:Toggle Text:Text",
		"PlayerStatsAdvSearchPanel/Item2: Toggle:Toggle InputField:InputField",
		"PlayerStatsAdvSearchPanel/Item3: Toggle:Toggle",
		"PlayerStatsAdvSearchPanel/Item4: Toggle:Toggle Text:Text",
		"PlayerStatsAdvSearchPanel/Item5: Toggle:Toggle",
		"TeamStatsAdvSearchPanel: Item0 Item1 Item2 Item3 Item4 Item5",
		"TeamStatsAdvSearchPanel/Item0: Toggle:Toggle Text:Text",
		"TeamStatsAdvSearchPanel/Item1: Toggle:Toggle Text:Text",
		"TeamStatsAdvSearchPanel/Item2: Toggle:Toggle",
		"TeamStatsAdvSearchPanel/Item3: Toggle:Toggle InputField:InputField",
		"TeamStatsAdvSearchPanel/Item4: Toggle:Toggle InputField:InputField",
		"TeamStatsAdvSearchPanel/Item5: Toggle:Toggle InputField:InputField",
		"CompetitionScreen: DivText:Text _Comp0Button:Button _Comp1Button:Button _Comp2Button:Button CurrentDivSlider:Slider:1:1 CurrentDivText:Text CurrentGroupSlider:Slider:1:1 CurrentGroupText:Text ShowCompetitionButton:Button CompetitionJoinButton:Button CompetitionPanel CompetitionFixturesPanel",
		"CompetitionPanel: CompetitionArea",
		"CompetitionFixturesPanel: CompetitionFixturesArea",
		"MatchDetailsScreen: _ResultOverviewButton:Button _ResultStatsButton:Button _ResultHomeButton:Button _ResultAwayButton:Button MatchDetailsOverviewPanel MatchDetailsStatsPanel MatchDetailsPlayersPanel",
		"MatchDetailsOverviewPanel: MatchDetailsOverviewTop MatchDetailsOverviewArea",
		"MatchDetailsStatsPanel: MatchDetailsStatsTop MatchDetailsStatsItem0 MatchDetailsStatsItem1 MatchDetailsStatsItem2 MatchDetailsStatsItem3 MatchDetailsStatsItem4 MatchDetailsStatsItem5 MatchDetailsStatsItem6",
		"MatchDetailsPlayersPanel: MatchDetailsPlayersArea",
		"StartScreen: PlrsByNationArea",
		"ChatPanel: ChatSideArea ChatMessagesInputField:InputField ChatPanelStuff",
		"ChatPanelStuff: ChatInputField:InputField ChatShowButton:Button ChatCloseButton:Button",
		"InfoMsgPanel: TextWhite:Text Button:Button",
		"Button: Text:Text",
	};

	/// <summary>
	/// Same format as menuLayout. A parent must already be in named (or findable by path) when its
	/// line is read, so each parent line comes after the line that creates it; e.g. ScorePanel is
	/// created on the MatchManager line. An indexed field such as mobileButtons[0] stores into the
	/// array the script's field already holds.
	/// </summary>
	static readonly string[] gameLayout = {
		"MatchManager: ReadyScreenPanel -StatsPanel -ScorePanel -Radar TimeText:Text InfoText:Text -ChangeTeamLiveButton:Button=changeTeamButtonLive2 -CameraFollowButton:Button ChatToggleButton:Button SoundToggleButton:Button QuitButton:Button -PowerBarSlider:Slider -ChatArea -Pad:Pad -MobileButton0:MobileButton=mobileButtons[0] -MobileButton1:MobileButton=mobileButtons[1] -MobileButton2:MobileButton=mobileButtons[2]",
		"ReadyScreenPanel: ReadyTeamname0:Text ReadyTeamname1:Text ReadyTeam0 ReadyTeam1 ReadyButton:Button ChangeTeamButton:Button=changeTeamButtonReadyScreen AutostartText:Text AdmasInfoText:Text",
		"ScorePanel: TeamText0:Text=teamText[0] ScoreText0:Text=scoreText[0] ScoreText1:Text=scoreText[1] TeamText1:Text=teamText[1]",
		"ChatToggleButton: ChatToggleImage:Image",
		"ChatArea: ChatInputField:InputField ChatInputFieldUserTeam:InputField ChatButton0:Image=chatButtonImages[0] ChatButton1:Image=chatButtonImages[1] ChatButton2:Image=chatButtonImages[2] ChatButton3:Image=chatButtonImages[3] ChatButton4:Image=chatButtonImages[4] ChatText0:Text=chatTexts[0] ChatText1:Text=chatTexts[1] ChatText2:Text=chatTexts[2] ChatText3:Text=chatTexts[3] ChatText4:Text=chatTexts[4] ChatText5:Text=chatTexts[5] ChatText6:Text=chatTexts[6] ChatText7:Text=chatTexts[7] ChatText8:Text=chatTexts[8]",
	};

	/// <summary>
	/// Maps each name to the first object created with it in the current build. Lay uses it to find
	/// parents and BuildMenu to reach the location toggles.
	/// </summary>
	static Dictionary<string, GameObject> named;

	/// <summary>
	/// Engine.BuildScene: called by the engine inside its scene-build block.
	/// </summary>
	public static void Build(string scene)
	{
		// Reset on every build so names from a previous scene cannot be found; any scene other
		// than Menu or Game builds nothing.
		named = new Dictionary<string, GameObject>();
		if (scene == "Menu") BuildMenu();
		if (scene == "Game") BuildGame();
	}

	/// <summary>
	/// Creates the Clients object with its three client scripts, then the MenuHandler tree, then
	/// the row prefabs, and finally the clients' references to the menu.
	/// </summary>
	static void BuildMenu()
	{
		GameObject clients = new GameObject("Clients");
		ClientToBS clientToBS = clients.AddComponent<ClientToBS>();
		// Set as the inspector would, so ClientToBS's Start connects with the command-line
		// address.
		clientToBS.balanceServerIP = balanceServerIP;
		clientToBS.balanceServerPort = balanceServerPort;
		clients.AddComponent<ClientToMS>();
		clients.AddComponent<ClientToGS>();

		GameObject menu = new GameObject("MenuHandler");
		MenuHandler menuHandler = menu.AddComponent<MenuHandler>();
		// Registered by hand because Lay looks parents up in named, and the first layout line
		// names MenuHandler.
		named["MenuHandler"] = menu;
		Lay(menuLayout, menuHandler);
		// The list rows are prefabs; DeleteInstantiatedItems finds their copies by tag.
		foreach (FieldInfo field in typeof(MenuHandler).GetFields())
		{
			// Every public GameObject field of MenuHandler whose name ends in "Item" gets a fresh
			// prefab with an Image. Its tag is the field name with a capital first letter; e.g.
			// chatItem gets the tag "ChatItem".
			if (field.FieldType != typeof(GameObject) || !field.Name.EndsWith("Item")) continue;
			GameObject prefab = Engine.CreatePrefab(field.Name);
			prefab.tag = char.ToUpper(field.Name[0]) + field.Name.Substring(1);
			prefab.AddComponent<Image>();
			field.SetValue(menuHandler, prefab);
		}
		// These rows carry data, so their scripts are added after the loop has created and
		// assigned the bare prefabs.
		menuHandler.trainingServerItem.AddComponent<TrainingServerData>();
		menuHandler.matchesItem.AddComponent<TrainingServerData>();
		menuHandler.teamResultItem.AddComponent<ResultDetails>();
		menuHandler.competitionFixturesItem.AddComponent<ResultDetails>();
		menuHandler.chatItem.AddComponent<ChatItem>();
		// The row buttons that the code hides or disables.
		foreach (string button in new[] { "matchesItem/Button", "onlineTeamItem/ChallengeButton", "teamPlayerItem/KickButton", "teamPlayerItem/AdmasButton", "teamInviteItem/Button", "competitionFixturesItem/Button" })
		{
			// The left part of each entry names the MenuHandler field holding the prefab, read
			// back by reflection, and the right part names the child under it that gets a Button;
			// e.g. teamPlayerItem/KickButton.
			GameObject prefab = (GameObject)typeof(MenuHandler).GetField(button.Split('/')[0]).GetValue(menuHandler);
			prefab.transform.Find(button.Split('/')[1]).gameObject.AddComponent<Button>();
		}
		// The location toggles are read as one choice: each three in a toggle group on their panel.
		foreach (string toggles in new[] { "ChallengeLocationToggle", "CreateTeamLocationToggle" })
		{
			// The group goes on the parent of toggle 0, which the layout puts on the same panel as
			// toggles 1 and 2. Each of these names appears once in the menu layout, so named holds
			// the right objects.
			ToggleGroup group = named[toggles + "0"].transform.parent.gameObject.AddComponent<ToggleGroup>();
			for (int i = 0; i < 3; i++) named[toggles + i].GetComponent<Toggle>().group = group;
		}
		// ClientToBS.Update holds back the master server link until this reference is set.
		clientToBS.menuHandler = menuHandler;
		clients.GetComponent<ClientToMS>().menuHandler = menuHandler;
		clients.GetComponent<ClientToGS>().menuHandler = menuHandler;
	}

	static void BuildGame()
	{
		new GameObject("SpriteGenerator").AddComponent<SpriteGenerator>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		// With orthographic size 8, the camera shows 16 world units from bottom to top.
		new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 8f;
		// The pitch: the mouse aims at points on it.
		new GameObject("FieldGraphics").AddComponent<BoxCollider2D>().size = new Vector2(30f, 20f);

		GameObject manager = new GameObject("MatchManager");
		MatchManager matchManager = manager.AddComponent<MatchManager>();
		// Registered by hand because the first game layout line names MatchManager as a parent.
		named["MatchManager"] = manager;
		Lay(gameLayout, matchManager);
		matchManager.playerPrefab = Engine.CreatePrefab("Player");
		matchManager.playerPrefab.AddComponent<Player>();
		matchManager.keeperPrefab = Engine.CreatePrefab("Keeper");
		matchManager.keeperPrefab.AddComponent<Keeper>();
		matchManager.ballPrefab = Engine.CreatePrefab("Ball");
		// ballScript refers to the Ball on the prefab itself.
		matchManager.ballScript = matchManager.ballPrefab.AddComponent<Ball>();
		matchManager.radarPlayerPrefab = Engine.CreatePrefab("RadarPlayer");
		matchManager.radarPlayerPrefab.AddComponent<Image>();
		matchManager.radarBallPrefab = Engine.CreatePrefab("RadarBall");
		matchManager.radarBallPrefab.AddComponent<Image>();
		// Three buttons in the lower right corner, the pad in the lower left.
		for (int i = 0; i < 3; i++)
		{
			// The mobileButtons entries were filled by the layout's =mobileButtons[i] tokens, so
			// this loop needs Lay to have run. Button 0 gets padding 1.2, 1.2; button 1 gets 2.4,
			// 1.2; button 2 gets 1.2, 2.4.
			matchManager.mobileButtons[i].matchManager = matchManager;
			matchManager.mobileButtons[i].paddingX = 1.2f + (i == 1 ? 1.2f : 0f);
			matchManager.mobileButtons[i].paddingY = 1.2f + (i == 2 ? 1.2f : 0f);
		}
	}

	/// <summary>
	/// The first word of each line, minus its colon, is the parent: a path containing "/" goes
	/// through Shell.Find, otherwise named. Every following token becomes a child. A repeated name
	/// (e.g. KitHome) keeps its first entry in named. The field, however, is set for each token, so
	/// where the script has a matching field, the last object created with that name ends up in it.
	/// </summary>
	static void Lay(string[] layout, MonoBehaviour script)
	{
		foreach (string line in layout)
		{
			string[] parts = line.Split(' ');
			GameObject parent = parts[0].Contains("/") ? Shell.Find(parts[0].TrimEnd(':')) : named[parts[0].TrimEnd(':')];
			for (int i = 1; i < parts.Length; i++)
			{
				string token = parts[i];
				bool inactive = token.StartsWith("-");
				string field = null;
				// The text after '=' replaces the object name as the field name. For example,
				// InputField:InputField=userTextInputField makes an object named InputField and
				// stores its InputField in userTextInputField.
				if (token.Contains("=")) { field = token.Substring(token.IndexOf('=') + 1); token = token.Substring(0, token.IndexOf('=')); }
				// The '-' is trimmed before splitting, and the '=' part was already cut off, so
				// spec holds name, type and optional range.
				string[] spec = token.TrimStart('-').Split(':');
				GameObject go = new GameObject(spec[0]);
				go.transform.SetParent(parent.transform);
				if (!named.ContainsKey(spec[0])) named[spec[0]] = go;
				Component component = null;
				if (spec.Length > 1) component = AddComponent(go, spec[1]);
				// Only tokens with both min and max get here, and the cast expects the type to be
				// Slider. For example, OutlookSlider:Slider:0:5 gives a whole-number slider from 0
				// to 5, while PowerBarSlider:Slider keeps the Slider defaults.
				if (spec.Length > 3)
				{
					Slider slider = (Slider)component;
					slider.wholeNumbers = true;
					slider.minValue = float.Parse(spec[2]);
					slider.maxValue = float.Parse(spec[3]);
				}
				SetField(script, field ?? spec[0], go);
				// The object is deactivated after its component and field are set. Children added
				// on later lines stay active themselves but are hidden through it.
				if (inactive) go.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks the name up in the UI assembly (UnityEngine.UI, e.g. Text, Image), then in the core
	/// engine assembly (UnityEngine), then in the game's assembly (e.g. Pad, ResultDetails). The
	/// type is known only at run time, so the generic AddComponent is called through reflection. A
	/// name found in none of them leaves type null, and the call throws.
	/// </summary>
	static Component AddComponent(GameObject go, string typeName)
	{
		Type type = typeof(Text).Assembly.GetType("UnityEngine.UI." + typeName) ?? typeof(Camera).Assembly.GetType("UnityEngine." + typeName) ?? typeof(MenuHandler).Assembly.GetType(typeName);
		return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
	}

	/// <summary>
	/// Finds a public instance field ignoring case, so the token ReadyButton fills readyButton, and
	/// a name with no matching field is skipped. A trailing [n] stores into element n; e.g.
	/// chatTexts[3] gives index 3 and field chatTexts. A Transform field receives the transform,
	/// another component type receives GetComponent of that type, and any other field receives the
	/// GameObject.
	/// </summary>
	static void SetField(MonoBehaviour script, string name, GameObject go)
	{
		int index = -1;
		if (name.EndsWith("]"))
		{
			index = int.Parse(name.Substring(name.IndexOf('[') + 1).TrimEnd(']'));
			name = name.Substring(0, name.IndexOf('['));
		}
		FieldInfo field = script.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		if (field == null) return;
		// For an indexed name, the stored value must suit the array's element type, not the array
		// type.
		Type type = index >= 0 ? field.FieldType.GetElementType() : field.FieldType;
		object value = go;
		if (type == typeof(Transform)) value = go.transform;
		else if (typeof(Component).IsAssignableFrom(type)) value = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
		if (index >= 0) ((Array)field.GetValue(script)).SetValue(value, index);
		else field.SetValue(script, value);
	}
}
