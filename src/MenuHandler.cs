/*
 * Switches the menu UI between screens and panels that are assigned in the inspector as
 * GameObjects. Each Show method works the same way: it hides the panels in its group, resets the
 * matching tab buttons to buttonNormal, then activates the requested panel and gives its button
 * the ButtonGreen sprite. ShowMenuItem does this for whole screens through SetBackground,
 * HideMenuItems and DeSelectButtons, and the other Show methods switch sub-panels inside one
 * screen. Start finds the three client components on the "Clients" object and gives each one a
 * reference back to this handler. Update polls the ClientToMS connection for the online player
 * count. Button highlighting also depends on shared flags in StaticListData: isOwnTeam, ownAccount
 * and competitionLocation.
 */
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class MenuHandler : MonoBehaviour {
	/// <summary>
	/// SetBackground and TopAndChatPanelsVisible turn these two images on and off. No code here
	/// touches WoSLogoImage.
	/// </summary>
	public GameObject BackgroundTopBottomImage;
	public GameObject BackgroundSideImage;
	public GameObject WoSLogoImage;

	public GameObject topPanel;
	public GameObject chatPanel;
	/// <summary>
	/// HideMenuItems deactivates every screen from playScreen through startScreen except
	/// connectingScreen. After ShowMenuItem, at most one of them is visible.
	/// </summary>
	public GameObject playScreen; 
	public GameObject connectingScreen;
	public GameObject loginScreen;
	public GameObject userScreen;
	public GameObject teamScreen;
	public GameObject matchDetailsScreen;
	public GameObject createTeamScreen;
	public GameObject quickSearchScreen;
	public GameObject playerStatsScreen;
	public GameObject teamStatsScreen;
	public GameObject competitionScreen;
	public GameObject startScreen;
	public GameObject infoMsgPanel;
	public GameObject confirmLeaveTeamPanel;
	public GameObject confirmKickPanel;
	public GameObject changeAdmasPanel;
	public GameObject confirmOwnerChangePanel;
	public GameObject confirmCancelJoin;
	public GameObject oldVersionPanel;
	/// <summary>
	/// Sub-panels, grouped by the screen they belong to. Each group is switched by its matching
	/// Show*Panel method, so a maintainer adding a panel must add it to both the hide list and the
	/// show branches there.
	/// </summary>
	public GameObject trainingPanel;
	public GameObject matchesPanel;
	public GameObject onlineTeamsPanel;
	public GameObject challengePanel;
	public GameObject playSettingsPanel;
	public GameObject quickSearchPlayersPanel;
	public GameObject quickSearchTeamsPanel;
	public GameObject teamHomePanel;
	public GameObject teamPlayersPanel;
	public GameObject teamInvitesPanel;
	public GameObject teamResultsPanel;
	public GameObject teamRecordsPanel;
	public GameObject teamSettingsPanel;
	public GameObject competitionPanel;
	public GameObject competitionFixturesPanel;
	public GameObject userProfilePanel;
	public GameObject userCareerPanel;
	public GameObject userInvitesPanel;
	public GameObject userSettingsPanel;
	public GameObject userGetVipPanel;
	public GameObject playerStatsPanel;
	public GameObject playerStatsAdvSearchPanel;
	public GameObject teamStatsPanel;
	public GameObject teamStatsRecordsPanel;
	public GameObject teamStatsAdvSearchPanel; 
	public GameObject matchDetailsOverviewPanel;
	public GameObject matchDetailsStatsPanel;
	public GameObject matchDetailsPlayersPanel;
	public GameObject chatPanelStuff;

	public GameObject trainingServerItem;
	public GameObject teamPlayerItem;
	public GameObject teamInviteItem;
	public GameObject teamResultItem;
	public GameObject sameIPPlayerItem;
	public GameObject userCareerItem;
	public GameObject userInviteItem;
	public GameObject matchesItem;
	public GameObject onlineTeamItem;
	public GameObject playerStatsItem;
	public GameObject teamStatsItem;
	public GameObject quickSearchPlayersItem;
	public GameObject quickSearchTeamsItem;
	public GameObject teamResultOverviewItem;
	public GameObject teamResultPlayerItem;
	public GameObject chatItem;
	public GameObject competitionItem;
	public GameObject competitionFixturesItem;
	public GameObject plrsByNationItem;

	public GameObject userInvitesButton;
	public GameObject userSettingsButton;
	public GameObject userSendMsgButton;
	public GameObject userInviteButton;
	public GameObject userLeaveTeamButton;
	public GameObject teamInvitesButton;
	public GameObject teamJoinButton;
	public GameObject teamSettingsButton;
	public GameObject userSettingsSaveButton;
	public GameObject playSettingsSaveButton;
	public GameObject teamSettingsSaveButton;
	public GameObject quickSearchPlayersButton;
	public GameObject quickSearchTeamsButton;
	public GameObject showCompetitionButton;

	public Text plrsOnlineText;
	public Text registeredUsersText;
	public Text registeredTeamsText;
	public GameObject currentDivSlider;
	public GameObject currentGroupSlider;
	public Text currentDivText;
	public Text currentGroupText;
	public Text connectingScreenText;

	public Button teamLogoChangeButton;
	public Button userLogoChangeButton;
	public Button competitionJoinButton;

	public Button playButton;
	public Button myProfileButton;
	public Button MyTeamButton;
	
	public Button topPanelPlayerStatsButton;
	public Button topPanelTeamStatsButton;
	public Button topPanelCompetitionsButton;
	public Button topPanelMiscButton;

	public Sprite odd;
	public Sprite even;
	public Sprite oddGreen;
	public Sprite evenGreen;
	public Sprite oddRed;
	public Sprite evenRed;
	/// <summary>
	/// Every tab button swaps between these two sprites. It shows buttonNormal when deselected and
	/// ButtonGreen while its panel or screen is active.
	/// </summary>
	public Sprite buttonNormal;
	public Sprite ButtonGreen;
	/// <summary>
	/// Unity serializes public arrays, so a size set in the inspector replaces this six-element
	/// initializer.
	/// </summary>
	public Sprite[] modifyPlayers = new Sprite[6];

	/// <summary>
	/// Start fills all three references from the "Clients" object. Only clientToMS is public.
	/// </summary>
	private ClientToBS clientToBS;
	public ClientToMS clientToMS;
	private ClientToGS clientToGS;

	/// <summary>
	/// Components are in Unity's 0..1 range, not 0..255. As serialized public fields, values set in
	/// the inspector override these initializers.
	/// </summary>
	public Color _green = new Color(0.286f,0.592f,0.243f);
	public Color _red = new Color(0.616f,0.294f,0.29f);
	public Color _blue = new Color(0.31f,0.522f,0.647f);
	public Color _yellow = new Color(0.698f,0.584f,0.224f);
	public Color _white = new Color(1f,1f,1f);

	/// <summary>
	/// Set to Results, Records or Competitions when the team results, team records or competition
	/// fixtures panel opens. It keeps the last of these, and it starts as Results.
	/// </summary>
	private MatchDetBackMenu matchDetBackMenu = MatchDetBackMenu.Results;

	/// <summary>
	/// A Time.time threshold in seconds. Starting at 0 lets the first request go out on the first
	/// frame where Time.time is above zero.
	/// </summary>
	public float nextPlrsOnlineRequestTime = 0;
	/// <summary>
	/// While false, RequestPlrsOnline returns at once, so no player-count requests are sent.
	/// </summary>
	public bool canRequestPlrsOnline = true;

	public FileChooser fileChooser;
	public ColorPicker picker;
	public AdvSearchDialog advSearchDialog;

	public InputField teamTextInputField;
	public InputField userTextInputField;

	public AdsObject adsObject;
	public GooglePay googlePay;
	public ApplePay applePay;

	public Button trainingButton;
	public Button matchesButton;
	public Button onlineTeamsButton;

	public Button _userProfileButton;
	public Button _userCareerButton;
	public Button _userInvitesButton;
	public Button _UserSettingsButton;

	public Button _TeamHomeButton;
	public Button _TeamPlayersButton;
	public Button _TeamResultsButton;
	public Button _TeamRecordsButton;
	public Button _TeamInvitesButton;
	public Button _TeamSettingsButton;

	public Button _PlayerStatsStatsButton;
	public Button _PlayerStatsSearchButton;

	public Button _TeamStatsStatsButton;
	public Button _TeamStatsSearchButton;

	public Button _ResultOverviewButton;
	public Button _ResultStatsButton;
	public Button _ResultHomeButton;
	public Button _ResultAwayButton;

	/// <summary>
	/// These buttons are highlighted from StaticListData.competitionLocation (0, 1 or 2), not from
	/// the panel being shown.
	/// </summary>
	public Button _Comp0Button;
	public Button _Comp1Button;
	public Button _Comp2Button;

	/// <summary>
	/// A null texture with a zero hotspot restores the default system cursor.
	/// </summary>
	void Awake()
	{
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	}

	void Start()
	{
		// Stops the device screen from dimming or sleeping while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// GameObject.Find only finds active objects. A "Clients" object must exist and carry all
		// three components, or the calls below throw.
		clientToBS = GameObject.Find("Clients").GetComponent<ClientToBS>();
		clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
		clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
        // Each client gets a back-reference so it can drive the menu when network messages arrive.
        clientToBS.menuHandler = this;
		clientToMS.menuHandler = this;
		clientToGS.menuHandler = this;
		// MenuItems.None matches no branch in ShowMenuItem. So this hides every screen, hides both
		// background images (background 0) and resets all top-bar buttons.
		ShowMenuItem(MenuItems.None, 0);
		StaticData.GenerateNationData ();
		ChatInputFieldsVisible (false);
	}

	void Update()
	{
		// Unity maps the Android back button to KeyCode.Escape, so it also quits. Application.Quit
		// has no effect in the editor.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}

		// Called every frame; the ten-second throttle lives inside RequestPlrsOnline.
		RequestPlrsOnline ();
	}

	/// <summary>
	/// Throttles the player-count request to one every ten seconds. For example, a send at
	/// Time.time 12.3 moves the threshold to 22.3, so frames before that send nothing.
	/// </summary>
	void RequestPlrsOnline()
	{
		if (!canRequestPlrsOnline)
			return;
		
		if (Time.time > nextPlrsOnlineRequestTime ) {
			// The next time is set before sending, so a request that gets no reply is still not
			// retried until ten seconds pass.
			nextPlrsOnlineRequestTime = Time.time + 10;

			NetOutgoingMessage message = clientToMS.client.CreateMessage();
			// The packet carries only the one-byte type code; the request has no payload.
			message.Write((byte) NetMSOutPacketTypes.PlayersOnline);
			// ReliableOrdered keeps this message in order with the other reliable messages on
			// channel 0.
			clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
		}
	}

	/// <summary>
	/// 0 hides both images, 1 shows only the top/bottom image and 2 shows only the side image. Any
	/// other value leaves both images as they were.
	/// </summary>
	void SetBackground(int background)
	{
		if (background == 0) {
			BackgroundTopBottomImage.SetActive (false);
			BackgroundSideImage.SetActive (false);
		}
		
		if (background == 1) {
			BackgroundTopBottomImage.SetActive (true);
			BackgroundSideImage.SetActive (false);
		}
		
		if (background == 2) {
			BackgroundTopBottomImage.SetActive (false);
			BackgroundSideImage.SetActive (true);
		}
	}

	public void ShowPlayScreenPanel(PlayScreenItem playScreenItem)
	{
		// The inspector reference is used if set. Otherwise the button is found by name once and
		// cached, which requires an active object with that exact name.
		if (trainingButton == null)
			trainingButton = GameObject.Find("TrainingButton").GetComponent<Button>();

		if (matchesButton == null)
			matchesButton = GameObject.Find("MatchesButton").GetComponent<Button>();

		if (onlineTeamsButton == null)
			onlineTeamsButton = GameObject.Find("OnlineTeamsButton").GetComponent<Button>();

		// All three buttons are reset first. ChallengePanel and PlaySettingsPanel have no button,
		// so opening them leaves all three normal.
		trainingButton.GetComponent<Image>().sprite = buttonNormal;
		matchesButton.GetComponent<Image>().sprite = buttonNormal;
		onlineTeamsButton.GetComponent<Image>().sprite = buttonNormal;

		if (trainingPanel == null) 
		{
			// A missing panel reference is copied from the MenuHandler component on the object
			// named "MenuHandler". That object must be active for Find to return it.
			trainingPanel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().trainingPanel;
		}
		
		if (matchesPanel == null) 
		{
			matchesPanel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().matchesPanel;
		}
		
		if (onlineTeamsPanel == null) 
		{
			onlineTeamsPanel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().onlineTeamsPanel;
		}

		if (challengePanel == null) 
		{
			challengePanel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().challengePanel;
		}

		if (playSettingsPanel == null) 
		{
			playSettingsPanel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().playSettingsPanel;
		}
		

		// activeInHierarchy is false when a parent is inactive. In that case SetActive(false) is
		// skipped and the panel's own active flag stays as it was.
		if (trainingPanel.activeInHierarchy) 
		{
			trainingPanel.SetActive(false);
		}
		
		if (matchesPanel.activeInHierarchy) 
		{
			matchesPanel.SetActive(false);
		}
		
		if (onlineTeamsPanel.activeInHierarchy) 
		{
			onlineTeamsPanel.SetActive(false);
		}

		if (challengePanel.activeInHierarchy) 
		{
			challengePanel.SetActive(false);
		}

		if (playSettingsPanel.activeInHierarchy) 
		{
			playSettingsPanel.SetActive(false);
		}

		// The branches are independent ifs; an enum value that matches none leaves every panel
		// hidden.
		if (playScreenItem == PlayScreenItem.TrainingPanel)
		{
			trainingPanel.SetActive(true);
			trainingButton.GetComponent<Image>().sprite = ButtonGreen;
		}
		
		if (playScreenItem == PlayScreenItem.MatchesPanel)
		{
			matchesPanel.SetActive(true);
			matchesButton.GetComponent<Image>().sprite = ButtonGreen;
		}
		
		if (playScreenItem == PlayScreenItem.OnlineTeamsPanel)
		{
			onlineTeamsPanel.SetActive(true);
			onlineTeamsButton.GetComponent<Image>().sprite = ButtonGreen;
		}

		if (playScreenItem == PlayScreenItem.ChallengePanel)
		{
			challengePanel.SetActive(true);
		}

		if (playScreenItem == PlayScreenItem.PlaySettingsPanel)
		{
			playSettingsPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Neither quick-search panel has a tab button here, so only visibility changes.
	/// </summary>
	public void ShowQuickSearchScreenPanel(QuickSearchScreenItem quickSearchScreenItem)
	{
		if (quickSearchPlayersPanel.activeInHierarchy) 
		{
			quickSearchPlayersPanel.SetActive(false);
		}
		
		if (quickSearchTeamsPanel.activeInHierarchy) 
		{
			quickSearchTeamsPanel.SetActive(false);
		}
		
		if (quickSearchScreenItem == QuickSearchScreenItem.PlayersPanel)
		{
			quickSearchPlayersPanel.SetActive(true);
		}
		
		if (quickSearchScreenItem == QuickSearchScreenItem.TeamsPanel)
		{
			quickSearchTeamsPanel.SetActive(true);
		}
	}

	public void ShowTeamScreenPanel(TeamScreenItem teamScreenItem)
	{
		_TeamHomeButton.GetComponent<Image>().sprite = buttonNormal;
		_TeamPlayersButton.GetComponent<Image>().sprite = buttonNormal;
		_TeamResultsButton.GetComponent<Image>().sprite = buttonNormal;
		_TeamRecordsButton.GetComponent<Image>().sprite = buttonNormal;

		// The Invites and Settings buttons are only reset or highlighted for the user's own team.
		// Their panels still open for any team.
		if (StaticListData.isOwnTeam) 
		{
			_TeamInvitesButton.GetComponent<Image>().sprite = buttonNormal;
			_TeamSettingsButton.GetComponent<Image>().sprite = buttonNormal;
		}

		if (teamHomePanel.activeInHierarchy) 
		{
			teamHomePanel.SetActive(false);
		}
		
		if (teamPlayersPanel.activeInHierarchy) 
		{
			teamPlayersPanel.SetActive(false);
		}
		
		if (teamInvitesPanel.activeInHierarchy) 
		{
			teamInvitesPanel.SetActive(false);
		}
		
		if (teamResultsPanel.activeInHierarchy) 
		{
			teamResultsPanel.SetActive(false);
		}
		
		if (teamRecordsPanel.activeInHierarchy) 
		{
			teamRecordsPanel.SetActive(false);
		}
		
		if (teamSettingsPanel.activeInHierarchy) 
		{
			teamSettingsPanel.SetActive(false);
		}

		if (teamScreenItem == TeamScreenItem.Home)
		{
			_TeamHomeButton.GetComponent<Image>().sprite = ButtonGreen;
			teamHomePanel.SetActive(true);
		}
		
		if (teamScreenItem == TeamScreenItem.Players)
		{
			_TeamPlayersButton.GetComponent<Image>().sprite = ButtonGreen;
			teamPlayersPanel.SetActive(true);
		}
		
		if (teamScreenItem == TeamScreenItem.Invites)
		{
			if (StaticListData.isOwnTeam) 
			{
				_TeamInvitesButton.GetComponent<Image>().sprite = ButtonGreen;
			}
			teamInvitesPanel.SetActive(true);
		}
		
		if (teamScreenItem == TeamScreenItem.Results)
		{
			_TeamResultsButton.GetComponent<Image>().sprite = ButtonGreen;
			// Recorded so the match details view knows it was reached from the team results list.
			matchDetBackMenu = MatchDetBackMenu.Results;
			teamResultsPanel.SetActive(true);

		}
		
		if (teamScreenItem == TeamScreenItem.Records)
		{
			_TeamRecordsButton.GetComponent<Image>().sprite = ButtonGreen;
			// Recorded so the match details view knows it was reached from team records.
			matchDetBackMenu = MatchDetBackMenu.Records;
			teamRecordsPanel.SetActive(true);

		}
		
		if (teamScreenItem == TeamScreenItem.Settings)
		{
			if (StaticListData.isOwnTeam) 
			{
				_TeamSettingsButton.GetComponent<Image>().sprite = ButtonGreen;
			}
			teamSettingsPanel.SetActive(true);
		}
	}

	/// <summary>
	/// isHome only matters for ResultPlayers. Home and away share one players panel, and only the
	/// highlighted button differs.
	/// </summary>
	public void ShowMatchDetailsPanel(MatchDetailsItem matchDetailsItem, bool isHome)
	{
		_ResultOverviewButton.GetComponent<Image>().sprite = buttonNormal;
		_ResultStatsButton.GetComponent<Image>().sprite = buttonNormal;
		_ResultHomeButton.GetComponent<Image>().sprite = buttonNormal;
		_ResultAwayButton.GetComponent<Image>().sprite = buttonNormal;

		if (matchDetailsOverviewPanel.activeInHierarchy) 
		{
			matchDetailsOverviewPanel.SetActive(false);
		}
		
		if (matchDetailsStatsPanel.activeInHierarchy) 
		{
			matchDetailsStatsPanel.SetActive(false);
		}
		
		if (matchDetailsPlayersPanel.activeInHierarchy) 
		{
			matchDetailsPlayersPanel.SetActive(false);
		}
		
		if (matchDetailsItem == MatchDetailsItem.ResultOverview)
		{
			_ResultOverviewButton.GetComponent<Image>().sprite = ButtonGreen;
			matchDetailsOverviewPanel.SetActive(true);
		}
		
		if (matchDetailsItem == MatchDetailsItem.ResultStats)
		{
			_ResultStatsButton.GetComponent<Image>().sprite = ButtonGreen;
			matchDetailsStatsPanel.SetActive(true);
		}
		
		if (matchDetailsItem == MatchDetailsItem.ResultPlayers)
		{
			if(isHome)
				_ResultHomeButton.GetComponent<Image>().sprite = ButtonGreen;
			else
				_ResultAwayButton.GetComponent<Image>().sprite = ButtonGreen;
			
			matchDetailsPlayersPanel.SetActive(true);
		}
	}

	/// <summary>
	/// GetVip has no tab button, so opening it leaves all four user tabs normal.
	/// </summary>
	public void ShowUserScreenPanel(UserScreenItem userScreenItem)
	{
		_userProfileButton.GetComponent<Image>().sprite = buttonNormal;
		_userCareerButton.GetComponent<Image>().sprite = buttonNormal;
		_userInvitesButton.GetComponent<Image>().sprite = buttonNormal;
		_UserSettingsButton.GetComponent<Image>().sprite = buttonNormal;


		if (userProfilePanel.activeInHierarchy) 
		{
			userProfilePanel.SetActive(false);
		}
		
		if (userCareerPanel.activeInHierarchy) 
		{
			userCareerPanel.SetActive(false);
		}
		
		if (userInvitesPanel.activeInHierarchy) 
		{
			userInvitesPanel.SetActive(false);
		}
		
		if (userSettingsPanel.activeInHierarchy) 
		{
			userSettingsPanel.SetActive(false);
		}
		
		if (userGetVipPanel.activeInHierarchy) 
		{
			userGetVipPanel.SetActive(false);
		}

		if (userScreenItem == UserScreenItem.Profile)
		{
			_userProfileButton.GetComponent<Image>().sprite = ButtonGreen;
			userProfilePanel.SetActive(true);
		}
		
		if (userScreenItem == UserScreenItem.Career)
		{
			_userCareerButton.GetComponent<Image>().sprite = ButtonGreen;
			userCareerPanel.SetActive(true);
		}
		
		if (userScreenItem == UserScreenItem.Invites)
		{
			_userInvitesButton.GetComponent<Image>().sprite = ButtonGreen;
			userInvitesPanel.SetActive(true);
		}
		
		if (userScreenItem == UserScreenItem.Settings)
		{
			_UserSettingsButton.GetComponent<Image>().sprite = ButtonGreen;
			userSettingsPanel.SetActive(true);
		}
		
		if (userScreenItem == UserScreenItem.GetVip)
		{
			userGetVipPanel.SetActive(true);
		}
	}

	public void ShowCompetitionScreenPanel(CompetitionScreenItem competitionScreenItem)
	{
		_Comp0Button.GetComponent<Image>().sprite = buttonNormal;
		_Comp1Button.GetComponent<Image>().sprite = buttonNormal;
		_Comp2Button.GetComponent<Image>().sprite = buttonNormal;

		// The highlight follows the stored competition location regardless of which panel is
		// requested. A value outside 0 to 2 leaves all three buttons normal.
		if (StaticListData.competitionLocation == 0) 
		{
			_Comp0Button.GetComponent<Image>().sprite = ButtonGreen;
		}
		
		if (StaticListData.competitionLocation == 1) 
		{
			_Comp1Button.GetComponent<Image>().sprite = ButtonGreen;
		}
		
		if (StaticListData.competitionLocation == 2) 
		{
			_Comp2Button.GetComponent<Image>().sprite = ButtonGreen;
		}

		if (competitionPanel.activeInHierarchy) 
		{
			competitionPanel.SetActive(false);
		}
		
		if (competitionFixturesPanel.activeInHierarchy) 
		{
			competitionFixturesPanel.SetActive(false);
		}

		if (competitionScreenItem == CompetitionScreenItem.Table)
		{
			competitionPanel.SetActive(true);
		}
		
		if (competitionScreenItem == CompetitionScreenItem.Fixtures)
		{
			// Recorded so match details can return to the fixtures list.
			matchDetBackMenu = MatchDetBackMenu.Competitions;
			competitionFixturesPanel.SetActive(true);
		}
	}

	public void ShowPlayerStatsScreenPanel(PlayerStatsScreenItem playerStatsScreenItem)
	{
		_PlayerStatsStatsButton.GetComponent<Image>().sprite = buttonNormal;
		_PlayerStatsSearchButton.GetComponent<Image>().sprite = buttonNormal;

		

		if (playerStatsPanel.activeInHierarchy) 
		{
			playerStatsPanel.SetActive(false);
		}
		
		if (playerStatsAdvSearchPanel.activeInHierarchy) 
		{
			playerStatsAdvSearchPanel.SetActive(false);
		}

		if (playerStatsScreenItem == PlayerStatsScreenItem.Stats)
		{
			_PlayerStatsStatsButton.GetComponent<Image>().sprite = ButtonGreen;
			playerStatsPanel.SetActive(true);
		}
		
		// Passing any other value hides both panels and leaves both buttons normal.
		if (playerStatsScreenItem == PlayerStatsScreenItem.AdvSearch)
		{
			_PlayerStatsSearchButton.GetComponent<Image>().sprite = ButtonGreen;
			playerStatsAdvSearchPanel.SetActive(true);
		}
	}

	public void ShowTeamStatsScreenPanel(TeamStatsScreenItem teamStatsScreenItem)
	{
		_TeamStatsStatsButton.GetComponent<Image>().sprite = buttonNormal;
		_TeamStatsSearchButton.GetComponent<Image>().sprite = buttonNormal;

		if (teamStatsPanel.activeInHierarchy) 
		{
			teamStatsPanel.SetActive(false);
		}
		
		if (teamStatsRecordsPanel.activeInHierarchy) 
		{
			teamStatsRecordsPanel.SetActive(false);
		}
		
		if (teamStatsAdvSearchPanel.activeInHierarchy) 
		{
			teamStatsAdvSearchPanel.SetActive(false);
		}

		if (teamStatsScreenItem == TeamStatsScreenItem.Stats)
		{
			_TeamStatsStatsButton.GetComponent<Image>().sprite = ButtonGreen;
			teamStatsPanel.SetActive(true);
		}

		// Records has no tab button, so both stat buttons stay normal while it is shown.
		if (teamStatsScreenItem == TeamStatsScreenItem.Records)
		{
			teamStatsRecordsPanel.SetActive(true);
		}
		
		if (teamStatsScreenItem == TeamStatsScreenItem.AdvSearch)
		{
			_TeamStatsSearchButton.GetComponent<Image>().sprite = ButtonGreen;
			teamStatsAdvSearchPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the top-level screens; sub-panels inside them keep their own active flags.
	/// </summary>
	void HideMenuItems()
	{
		if (playScreen.activeInHierarchy) 
		{
	 		playScreen.SetActive (false);
		}

		if (loginScreen.activeInHierarchy) 
		{
	 		loginScreen.SetActive (false);
		}

		if (userScreen.activeInHierarchy) 
		{
	 		userScreen.SetActive (false);
		}

		if (teamScreen.activeInHierarchy) 
		{
	 		teamScreen.SetActive (false);
		}

		if (createTeamScreen.activeInHierarchy) 
		{
	 		createTeamScreen.SetActive (false);
		}

		if (quickSearchScreen.activeInHierarchy) 
		{
	 		quickSearchScreen.SetActive (false);
		}

		if (playerStatsScreen.activeInHierarchy) 
		{
	 		playerStatsScreen.SetActive (false);
		}

		if (teamStatsScreen.activeInHierarchy) 
		{
	 		teamStatsScreen.SetActive (false);
		}

		if (competitionScreen.activeInHierarchy) 
		{
	 		competitionScreen.SetActive (false);
		}

		if (matchDetailsScreen.activeInHierarchy) 
		{
	 		matchDetailsScreen.SetActive (false);
		}

		if (startScreen.activeInHierarchy) 
		{
	 		startScreen.SetActive (false);
		}
	}

	/// <summary>
	/// Resets the seven top-bar buttons. ShowMenuItem then highlights at most one of them.
	/// </summary>
	void DeSelectButtons()
	{
		playButton.GetComponent<Image>().sprite = buttonNormal;
		myProfileButton.GetComponent<Image>().sprite = buttonNormal;
		MyTeamButton.GetComponent<Image>().sprite = buttonNormal;

		topPanelPlayerStatsButton.GetComponent<Image>().sprite = buttonNormal;
		topPanelTeamStatsButton.GetComponent<Image>().sprite = buttonNormal;
		topPanelCompetitionsButton.GetComponent<Image>().sprite = buttonNormal;
		topPanelMiscButton.GetComponent<Image>().sprite = buttonNormal;
	}

	/// <summary>
	/// The order matters. Background, hide and deselect run first, so the branch below can activate
	/// one screen and set one green button without being undone. For example,
	/// ShowMenuItem(MenuItems.PlayScreen, 1) shows the top/bottom background and playScreen, and
	/// turns playButton green.
	/// </summary>
	public void ShowMenuItem(MenuItems menuItem, int background)
	{
		SetBackground(background);

		HideMenuItems();
		
		DeSelectButtons();

		if (menuItem == MenuItems.LoginScreen)
		{
			loginScreen.SetActive(true);
		}

		if (menuItem == MenuItems.UserScreen)
		{
			userScreen.SetActive(true);

			
			// The profile button is highlighted only when the shown profile is the user's own
			// account.
			if (StaticListData.ownAccount) 
			{
				myProfileButton.GetComponent<Image>().sprite = ButtonGreen;
			}
		}

		if (menuItem == MenuItems.TeamScreen)
		{
			teamScreen.SetActive(true);

			if (StaticListData.isOwnTeam) 
			{
				MyTeamButton.GetComponent<Image>().sprite = ButtonGreen;
			}
		}

		if (menuItem == MenuItems.CreateTeamScreen)
		{
			createTeamScreen.SetActive(true);
		}

		if (menuItem == MenuItems.PlayScreen)
		{
			playScreen.SetActive(true);
			playButton.GetComponent<Image>().sprite = ButtonGreen;
		}
		
		if (menuItem == MenuItems.QuickSearchScreen)
		{
			quickSearchScreen.SetActive(true);
		}

		if (menuItem == MenuItems.PlayerStatsScreen)
		{
			playerStatsScreen.SetActive(true);
			topPanelPlayerStatsButton.GetComponent<Image>().sprite = ButtonGreen;
		}

		if (menuItem == MenuItems.TeamStatsScreen)
		{
			teamStatsScreen.SetActive(true);
			topPanelTeamStatsButton.GetComponent<Image>().sprite = ButtonGreen;
		}

		if (menuItem == MenuItems.CompetitionScreen)
		{
			topPanelCompetitionsButton.GetComponent<Image>().sprite = ButtonGreen;
			competitionScreen.SetActive(true);
		}

		// MatchDetailsScreen, LoginScreen, CreateTeamScreen and QuickSearchScreen highlight no
		// top-bar button.
		if (menuItem == MenuItems.MatchDetailsScreen)
		{
			matchDetailsScreen.SetActive(true);
		}

		if (menuItem == MenuItems.StartScreen)
		{
			startScreen.SetActive(true);
			topPanelMiscButton.GetComponent<Image>().sprite = ButtonGreen;
		}
	}

	/// <summary>
	/// Also switches BackgroundTopBottomImage, so calling this after ShowMenuItem overrides the
	/// background chosen there. The side image is never touched.
	/// </summary>
	public void TopAndChatPanelsVisible(bool visible)
	{
		if (visible) {
			BackgroundTopBottomImage.SetActive(true);
			topPanel.SetActive(true);
			chatPanel.SetActive(true);
		} else {
			BackgroundTopBottomImage.SetActive(false);
			topPanel.SetActive(false);
			chatPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Only the username is kept on the device; the password field starts empty. The input fields are
	/// found by name, so the login screen must be active before this is called.
	/// </summary>
	public void SetLoginDataToInputFields()
	{
		// Reads the saved username, falling back to an empty string when no value is stored, and
		// writes it to StaticData as well as the input field.
		StaticData.username = PlayerPrefs.GetString ("NSMobileUsername", string.Empty);
		// Any password already held in StaticData is cleared as well.
		StaticData.password = string.Empty;
		GameObject.Find ("UsernameInputField").GetComponent<InputField> ().text = StaticData.username;
		GameObject.Find ("PasswordInputField").GetComponent<InputField> ().text = StaticData.password;
	}
}
