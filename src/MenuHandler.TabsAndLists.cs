/*
 * Handles menu buttons and builds list rows for MenuHandler. The tab handlers run the same three
 * steps: show a panel, call DeleteInstantiatedItems, then call a Set... method that fills the
 * panel. Request handlers send packets to the master server through the Lidgren client held by
 * ClientToMS. Each packet starts with a NetMSOutPacketTypes byte, followed by fixed fields, and is
 * sent ReliableOrdered; none of these methods reads a reply. The list builders make one prefab per
 * entry under an area found by name, alternate the row backgrounds, and fill child objects by name
 * from parallel StaticListData arrays indexed by i, so each count must not exceed the length of
 * the arrays it indexes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lidgren.Network;

public partial class MenuHandler : MonoBehaviour 
{
	/// <summary>
	/// The message carries no field names, so location, division and group must stay in this order
	/// after the type byte for the fields to be read back correctly.
	/// </summary>
	public void RequestCompetitionFixtures()
	{
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.Fixtures);
		msg.Write(StaticListData.competitionLocation);
		msg.Write(StaticListData.competitionDivision);
		msg.Write(StaticListData.competitionGroup);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
	}

	/// <summary>
	/// Panel first, then DeleteInstantiatedItems clears rows left by the previous tab, then the
	/// Set... call fills the new panel; the other tab handlers below follow the same order.
	/// </summary>
	public void TeamHomeButtonClick () 
	{
		ShowTeamScreenPanel(TeamScreenItem.Home);
		DeleteInstantiatedItems();
		SetTeamHome();
	}

	public void TeamPlayersButtonClick () 
	{
		ShowTeamScreenPanel(TeamScreenItem.Players);
		DeleteInstantiatedItems();
		SetTeamPlayers();
	}

	public void TeamInvitesButtonClick () 
	{
		ShowTeamScreenPanel(TeamScreenItem.Invites);
		DeleteInstantiatedItems();
		SetTeamInvites();
	}

	public void TeamSettingsClick () 
	{
		ShowTeamScreenPanel(TeamScreenItem.Settings);
		DeleteInstantiatedItems();
		SetTeamSettings();
	}

	/// <summary>
	/// An empty team name sends nothing. Otherwise the page resets to 0 and the name is stored, so
	/// later RequestResults calls with a nonzero pageInc page through this same team.
	/// </summary>
	public void TeamResultsButtonClick (Text teamname) 
	{
		if (teamname.text == String.Empty)
		{
			return;
		}
		StaticListData.resultPage = 0;
		StaticListData.teamnameToInspect = teamname.text;
		RequestResults(0);
	}

	/// <summary>
	/// pageInc is relative to the stored page: 0 re-requests the current page, and from page 2 an
	/// increment of 1 sends 3 while -1 sends 1.
	/// </summary>
	public void RequestResults (int pageInc)
	{
		StaticListData.resultPage += pageInc;
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.Results);
		msg.Write(StaticListData.teamnameToInspect);
		msg.Write(StaticListData.resultPage);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
	}

	/// <summary>
	/// A matchID of 0 means no match, so nothing is sent. The client is found through the "Clients"
	/// GameObject rather than the clientToMS field, so that object must exist in the scene.
	/// </summary>
	public void GetMatchDetails (ResultDetails resultDetails)
	{
		if (resultDetails.matchID == 0)
		{
			return;
		}	
		ClientToMS _clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
		NetOutgoingMessage msg = _clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.MatchDetails);
		msg.Write(resultDetails.matchID);
		_clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
	}

	public void TeamRecordsButtonClick () 
	{
		ShowTeamScreenPanel(TeamScreenItem.Records);
		DeleteInstantiatedItems();
		SetTeamRecords();
	}

	public void UserProfileButtonClick () 
	{
		ShowUserScreenPanel(UserScreenItem.Profile);
		DeleteInstantiatedItems();
		SetUserProfile();
	}

	public void UserCareerButtonClick () 
	{
		ShowUserScreenPanel(UserScreenItem.Career);
		DeleteInstantiatedItems();
		SetUserCareer();
	}

	public void UserInvitesButtonClick () 
	{
		ShowUserScreenPanel(UserScreenItem.Invites);
		DeleteInstantiatedItems();
		SetUserInvites();
	}

	public void UserSettingsButtonClick () 
	{
		ShowUserScreenPanel(UserScreenItem.Settings);
		DeleteInstantiatedItems();
		SetUserSettings();
	}

	/// <summary>
	/// Only opens the confirmation panel; the LeaveTeam packet is sent from ConfirmLeaveTeamClick.
	/// </summary>
	public void LeaveTeamClick ()  
	{
		confirmLeaveTeamPanel.SetActive(true);
	}

	/// <summary>
	/// action 0 is cancel and any other value confirms. The panel is hidden first in both cases, so
	/// cancelling still closes it.
	/// </summary>
	public void ConfirmLeaveTeamClick (int action)  
	{
		if (confirmLeaveTeamPanel.activeInHierarchy)
		{
			confirmLeaveTeamPanel.SetActive(false);
		}

		if (action == 0)
		{
			return;
		}

		// LeaveTeam carries only its type byte, so it names no team.
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.LeaveTeam);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);			
	}

	/// <summary>
	/// Opens the player stats screen with the panel reset to None, then requests stats at once with
	/// sorting ID 2; the team stats variant below uses 1.
	/// </summary>
	public void TopPanelPlayerStatsButtonClick ()
	{
		ShowMenuItem(MenuItems.PlayerStatsScreen, 2);
		ShowPlayerStatsScreenPanel(PlayerStatsScreenItem.None);
		PlayerStatsButtonClick(2);	
	}

	public void TopPanelTeamStatsButtonClick ()
	{
		ShowMenuItem(MenuItems.TeamStatsScreen, 2);
		ShowTeamStatsScreenPanel(TeamStatsScreenItem.None);
		TeamStatsButtonClick(1);	
	}

	/// <summary>
	/// The invite button is hidden as soon as the request is sent, before any reply arrives.
	/// </summary>
	public void InviteClick (Text username)  
	{
		if (username.text == String.Empty)
		{
			return;
		}
		userInviteButton.SetActive(false);
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.InvitePlayer);
		msg.Write(username.text);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);			
	}

	/// <summary>
	/// An empty name sends nothing, and a player who already has a team (tID &gt; 0) gets a message
	/// and no request. Byte 1 marks acceptance; InviteRejectClick sends 2. The row destroyed at the
	/// end is the parent of the passed Text.
	/// </summary>
	public void InviteAcceptClick (Text teamname) 
	{
		if (teamname.text == String.Empty)
		{
			return;
		}

		if (StaticData.tID > 0)
		{
			ShowInfoMsgPanel("You need to leave current team before joining to new team.", "OK");
			return;
		}

		ClientToMS _clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
		NetOutgoingMessage msg = _clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.AcceptReject);
		msg.Write(teamname.text);
		msg.Write((byte)1);
		_clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);	
		Destroy(teamname.transform.parent.gameObject);
	}

	/// <summary>
	/// Unlike accept, reject also lowers _userInviteCount and removes every list entry equal to
	/// this team name, so duplicate names all go while the count drops by one.
	/// </summary>
	public void InviteRejectClick (Text teamname) 
	{
		if (teamname.text == String.Empty)
		{
			return;
		}

		ClientToMS _clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
		NetOutgoingMessage msg = _clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.AcceptReject);
		msg.Write(teamname.text);
		msg.Write((byte)2);
		_clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
		Destroy(teamname.transform.parent.gameObject);
		StaticListData._userInviteCount--;
		StaticListData._userInviteTeamname.RemoveAll(item => item == teamname.text);
	}

	/// <summary>
	/// The ID is stored in StaticData and sent as a byte, so only 0 to 255 survives the cast; an
	/// unchecked int-to-byte cast keeps the low 8 bits, so 256 would arrive as 0.
	/// </summary>
	public void PlayerStatsButtonClick (int sortingID)  
	{
		StaticData.sortingID = sortingID;
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.PlayerStats);
		msg.Write((byte)sortingID);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);	
	}

	public void TeamStatsButtonClick (int sortingID)  
	{
		StaticData.sortingID = sortingID;
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.TeamStats);
		msg.Write((byte)sortingID);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);	
	}

	public void TeamStatsRecordsButtonClick ()  
	{
		NetOutgoingMessage msg = clientToMS.client.CreateMessage();
		msg.Write((byte)NetMSOutPacketTypes.TeamRecords);
		clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);	
	}

	public void PlayerStatsAdvSearchButtonClick ()  
	{
		ShowPlayerStatsScreenPanel(PlayerStatsScreenItem.AdvSearch);
	}

	public void TeamStatsAdvSearchButtonClick ()  
	{
		ShowTeamStatsScreenPanel(TeamStatsScreenItem.AdvSearch);
	}

	/// <summary>
	/// On your own account, invites and settings show, while send-message and invite hide and
	/// leave-team shows only when tID &gt; 0. On another account, send-message shows, and invite
	/// shows only when admas &gt; 1 and the user is not already invited. Visible buttons are then
	/// stacked 35 apart from y 170, keeping each x. For another account with admas 2 and no invite,
	/// send-message lands at 170 and invite at 135.
	/// </summary>
	public void SetUserScreenButtonVisibles ()
	{
		if (StaticListData.ownAccount)
		{
			userInvitesButton.SetActive(true);
			userSettingsButton.SetActive(true);
			userSendMsgButton.SetActive(false);
			userInviteButton.SetActive(false);
			if (StaticData.tID > 0)
			{
				userLeaveTeamButton.SetActive(true);
			}
			else
			{
				userLeaveTeamButton.SetActive(false);
			}
		}
		else
		{
			userInvitesButton.SetActive(false);
			userSettingsButton.SetActive(false);
			userSendMsgButton.SetActive(true);
			if (StaticData.admas > 1 && !StaticListData.alreadyInvited)
			{
				userInviteButton.SetActive(true);
			}
			else
			{
				userInviteButton.SetActive(false);
			}
			userLeaveTeamButton.SetActive(false);
		}
		// activeInHierarchy is also false when a parent is inactive, so under an inactive parent
		// no button is moved and y stays 170.
		float y = 170f;
		if (userInvitesButton.activeInHierarchy)
		{
			float x =	userInvitesButton.GetComponent<RectTransform>().anchoredPosition.x;
			userInvitesButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
			y -= 35f;
		}
		if (userSettingsButton.activeInHierarchy)
		{
			float x =	userSettingsButton.GetComponent<RectTransform>().anchoredPosition.x;
			userSettingsButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
			y -= 35f;
		}
		if (userSendMsgButton.activeInHierarchy)
		{
			float x =	userSendMsgButton.GetComponent<RectTransform>().anchoredPosition.x;
			userSendMsgButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
			y -= 35f;
		}
		if (userInviteButton.activeInHierarchy)
		{
			float x =	userInviteButton.GetComponent<RectTransform>().anchoredPosition.x;
			userInviteButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
			y -= 35f;
		}
		if (userLeaveTeamButton.activeInHierarchy)
		{
			float x =	userLeaveTeamButton.GetComponent<RectTransform>().anchoredPosition.x;
			userLeaveTeamButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
			y -= 35f;
		}
	}

	/// <summary>
	/// Each branch returns to the screen that match details was opened from and rebuilds its list.
	/// A value matching none of the three does nothing.
	/// </summary>
	public void MatchDetailsBackButtonClick ()
	{
		// At most one branch runs, because matchDetBackMenu holds a single value.
		if (matchDetBackMenu == MatchDetBackMenu.Results)
		{
			ShowMenuItem(MenuItems.TeamScreen, 2);
			ShowTeamScreenPanel(TeamScreenItem.Results);
			DeleteInstantiatedItems();
			SetTeamResults();
		}
		if (matchDetBackMenu == MatchDetBackMenu.Records)
		{
			ShowMenuItem(MenuItems.TeamScreen, 2);
			ShowTeamScreenPanel(TeamScreenItem.Records);
			DeleteInstantiatedItems();
			SetTeamRecords();
		}
		if (matchDetBackMenu == MatchDetBackMenu.Competitions)
		{
			ShowMenuItem(MenuItems.CompetitionScreen, 2);
			ShowCompetitionScreenPanel(CompetitionScreenItem.Fixtures);
			DeleteInstantiatedItems();
			SetCompetitionFixtures();
		}
	}

	/// <summary>
	/// For your own team, invites shows, settings shows only when admas &gt; 1, and join hides. For
	/// another team, invites and settings hide, and join shows only when allowJoinWithoutInvite is
	/// set.
	/// </summary>
	public void SetTeamScreenButtonVisibles ()
	{
		if (StaticListData.isOwnTeam)
		{
			teamInvitesButton.SetActive(true);
			if (StaticData.admas > 1)
			{
				teamSettingsButton.SetActive(true);
			}
			else
			{
				teamSettingsButton.SetActive(false);
			}
			teamJoinButton.SetActive(false);
		}
		else
		{
			teamInvitesButton.SetActive(false);
			teamSettingsButton.SetActive(false);
			if (StaticListData.allowJoinWithoutInvite)
			{
				teamJoinButton.SetActive(true);
			}
			else
			{
				teamJoinButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The players tab button turns green and the teams button turns normal, marking the active
	/// tab. Rows are added to what is already in QuickSearchPlayersArea, so the caller clears old
	/// rows first.
	/// </summary>
	public void SetSearchResultsPlayers ()
	{
		quickSearchPlayersButton.GetComponent<Image>().sprite = ButtonGreen;
		quickSearchTeamsButton.GetComponent<Image>().sprite = buttonNormal;

		Transform plrsArea = GameObject.Find("QuickSearchPlayersArea").transform;
		GameObject plrsGameobj;
		// The toggle starts false, so rows 0, 2, 4 take the else branch: the odd sprite on
		// desktop, or no background image on iOS and Android. Rows 1, 3, 5 get the even sprite.
		bool oddButton = false;
		for (int i = 0 ; i < StaticListData._searchResPlrsCount ; i++)
		{		
			plrsGameobj =	Instantiate(quickSearchPlayersItem);
			// SetParent keeps the world transform by default, which can change local scale under a
			// scaled canvas, so scale is reset to 1 right after.
			plrsGameobj.transform.SetParent(plrsArea);
			plrsGameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			if (oddButton)
			{
				oddButton = false;
				plrsGameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				oddButton = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					plrsGameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					plrsGameobj.GetComponent<Image>().sprite = odd;
				}
			}
			plrsGameobj.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData._searchResUsernames[i];
			plrsGameobj.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._searchResPlrTeamname[i];
			// CountryCodeToCountryName returning an empty string selects the Flags/Unknown sprite;
			// otherwise the sprite path is built from the country name.
			plrsGameobj.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._searchResNation[i]);
			string countryname = StaticData.CountryCodeToCountryName(StaticListData._searchResNation[i]);
			if (countryname != String.Empty)
			{
				plrsGameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryname);
			}
			else
			{
				plrsGameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
			}
			plrsGameobj.transform.FindChild("PosText").GetComponent<Text>().text = StaticData.GetPosition(StaticListData._searchResPosUP[i], StaticListData._searchResPosDown[i], StaticListData._searchResPosLeft[i], StaticListData._searchResPosRight[i]);
			// Prefixing String.Empty turns each numeric stat into its text form.
			plrsGameobj.transform.FindChild("AppsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResCareerTotalApps[i];
			plrsGameobj.transform.FindChild("GoalsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResCareerTotalGoals[i];
			plrsGameobj.transform.FindChild("AstsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResCareerTotalAsts[i];
			plrsGameobj.transform.FindChild("TeamGoalsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResCareerTotalTeamGoals[i];
			plrsGameobj.transform.FindChild("TRGoalsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResPractiseGoals[i];
			plrsGameobj.transform.FindChild("TRAstsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResPractiseAssists[i];
			plrsGameobj.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().text = String.Empty + StaticListData._searchRespractiseTeamGoals[i];
			// Team goals show green when positive and red when negative. At exactly 0 neither
			// branch runs and the prefab colour stays; the practise team goals below follow the
			// same rule.
			if (StaticListData._searchResCareerTotalTeamGoals[i] > 0)
			{
				plrsGameobj.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _green;
			}
			if (StaticListData._searchResCareerTotalTeamGoals[i] < 0)
			{
				plrsGameobj.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _red;
			}
			if (StaticListData._searchRespractiseTeamGoals[i] > 0)
			{
				plrsGameobj.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().color = _green;
			}
			if (StaticListData._searchRespractiseTeamGoals[i] < 0)
			{
				plrsGameobj.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().color = _red;
			}
		}
	}

	/// <summary>
	/// Same row building as the players list, for teams, but with no colour coding; this tab's
	/// button turns green and the players button turns normal.
	/// </summary>
	public void SetSearchResultsTeams ()
	{
		quickSearchTeamsButton.GetComponent<Image>().sprite = ButtonGreen;
		quickSearchPlayersButton.GetComponent<Image>().sprite = buttonNormal;

		Transform teamsArea = GameObject.Find("QuickSearchTeamsArea").transform;
		GameObject teamsGameobj;
		bool oddButton = false;
		for (int i = 0 ; i < StaticListData._searchResTeamCount ; i++)
		{		
			teamsGameobj =	Instantiate(quickSearchTeamsItem);
			teamsGameobj.transform.SetParent(teamsArea);
			teamsGameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			if (oddButton)
			{
				oddButton = false;
				teamsGameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				oddButton = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					teamsGameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					teamsGameobj.GetComponent<Image>().sprite = odd;
				}
			}
			teamsGameobj.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._searchResTeamnames[i];
			teamsGameobj.transform.FindChild("LocationText").GetComponent<Text>().text = StaticData.LocationToString(StaticListData._searchResLocation[i]);
			teamsGameobj.transform.FindChild("TPCountText").GetComponent<Text>().text = String.Empty + StaticListData._searchResTPCount[i];
			teamsGameobj.transform.FindChild("RankText").GetComponent<Text>().text = String.Empty + StaticListData._searchResRank[i];
			teamsGameobj.transform.FindChild("AppsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResApps[i];
			teamsGameobj.transform.FindChild("WinsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResWins[i];
			teamsGameobj.transform.FindChild("DrawsText").GetComponent<Text>().text = String.Empty + StaticListData._searchResDraws[i];
			teamsGameobj.transform.FindChild("LossesText").GetComponent<Text>().text = String.Empty + StaticListData._searchResLosses[i];
		}
	}


	/// <summary>
	/// Each row's TrainingServerData gets the server ID and IP from the same index. The local bool
	/// odd hides the sprite field of the same name, so the sprite is reached as this.odd.
	/// </summary>
	public void SetTrainingServers ()
	{
		Transform area = GameObject.Find("TrainingServersArea").transform;
		GameObject gameobj;
		bool odd = false;
		for (int i = 0 ; i < StaticListData.roomCount ; i++)
		{		
			gameobj =	Instantiate(trainingServerItem);
			gameobj.transform.SetParent(area);
			gameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			gameobj.GetComponent<TrainingServerData>().SetServerValues(StaticListData._uniqueServerID[i], StaticListData._IP[i]);
			if (odd)
			{
				odd = false;
				gameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				odd = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					gameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					gameobj.GetComponent<Image>().sprite = this.odd;
				}
			}
			gameobj.transform.FindChild("ServerNameText").GetComponent<Text>().text = StaticListData._servername[i] + " " + StaticListData._uniqueServerID[i];
			// The maximum is doubled before display, so 5 current with a max of 4 shows "5/8".
			gameobj.transform.FindChild("PlrsCountText").GetComponent<Text>().text = StaticListData._curPlrCount[i] + "/" + StaticListData._maxPlrCount[i] * 2;
			gameobj.transform.FindChild("ServerTimeText").GetComponent<Text>().text = StaticListData._time[i] + " min";
			gameobj.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._natCode[i]);
			string countryname = StaticData.CountryCodeToCountryName(StaticListData._natCode[i]);
			if (countryname != String.Empty)
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryname);
			}
			else
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
			}
			// _botsEnabled becomes the literal text Yes or No.
			if (StaticListData._botsEnabled[i])
			{
				gameobj.transform.FindChild("BotsEnabledText").GetComponent<Text>().text = "Yes";
			}
			else
			{
				gameobj.transform.FindChild("BotsEnabledText").GetComponent<Text>().text = "No";
			}
		}
	}

	/// <summary>
	/// Anchors are fractions of the parent width, so pixel widths are divided by the MatchesArea
	/// width to get anchor units.
	/// </summary>
	public void SetMatches ()
	{		
		Transform area = GameObject.Find("MatchesArea").transform;
		GameObject gameobj;
		bool odd = false;
		float width = area.GetComponent<RectTransform>().rect.width;
		float separatorWidth = 10f;
		// A 10-pixel gap in anchor units; with an 800-pixel area this is 10/800 = 0.0125.
		float separatorWidthX = 1/width*separatorWidth;
		for (int i = 0 ; i < StaticListData.matchCount ; i++)
		{		
			gameobj =	Instantiate(matchesItem);
			gameobj.transform.SetParent(area);
			gameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			gameobj.GetComponent<TrainingServerData>().SetServerValues(StaticListData._matchUniqueServerID[i], StaticListData._matchIP[i]);
			if (odd)
			{
				odd = false;
				gameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				odd = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					gameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					gameobj.GetComponent<Image>().sprite = this.odd;
				}
			}
			// The row's Button is hidden unless the player's team is the home or away side.
			if (StaticListData._matchHomeTeamname[i] != StaticData.teamname && StaticListData._matchAwayTeamname[i] != StaticData.teamname)
			{
				gameobj.transform.FindChild("Button").gameObject.SetActive(false);
			}
			// The home team text must be assigned before preferredWidth is read below, or the
			// width would be measured from the prefab's own text.
			gameobj.transform.FindChild("HomeTeamText").GetComponent<Text>().text = StaticListData._matchHomeTeamname[i];
			gameobj.transform.FindChild("AwayTeamText").GetComponent<Text>().text = StaticListData._matchAwayTeamname[i];
			gameobj.transform.FindChild("HomeScoreText").GetComponent<Text>().text = String.Empty + StaticListData._matchScoreHome[i];
			gameobj.transform.FindChild("AwayScoreText").GetComponent<Text>().text = String.Empty + StaticListData._matchScoreAway[i];
			gameobj.transform.FindChild("TimeText").GetComponent<Text>().text = StaticListData._matchTime[i] + " min";
			// Same doubled maximum as the server list: 3 current with a max of 5 reads "3/10".
			gameobj.transform.FindChild("PlrsText").GetComponent<Text>().text = String.Empty + StaticListData._matchCurPlrCount[i] + "/" + StaticListData._matchMaxPlrCount[i] * 2;
			gameobj.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._matchNatCode[i]);
			string countryname = StaticData.CountryCodeToCountryName(StaticListData._matchNatCode[i]);
			if (countryname != String.Empty)
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryname);
			}
			else
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
			}
			// The separator goes one gap after the end of the home name, and the away name one
			// more gap further. With anchorMin.x 0.1, a 120-pixel name and an 800-pixel area:
			// 120/800 = 0.15, so the separator sits at 0.2625 and the away name at 0.275.
			float x = gameobj.transform.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
			float textWidthInPixels = gameobj.transform.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;

			float textWidthInX = 1/width*textWidthInPixels;
			// Min and max anchors get the same point, so each object is pinned to that point and
			// not stretched.
			gameobj.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(x + textWidthInX + separatorWidthX, 0.5f);
			gameobj.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(x + textWidthInX + separatorWidthX, 0.5f);
			gameobj.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(x + textWidthInX + separatorWidthX*2, 0.5f);
			gameobj.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(x + textWidthInX + separatorWidthX*2, 0.5f);
		}
	}

	/// <summary>
	/// The challenge button is hidden for your own team, when admas is 0, or when tID is 0 (no
	/// team). Your own team's name is also shown in yellow.
	/// </summary>
	public void SetOnlineTeams ()
	{
		Transform area = GameObject.Find("OnlineTeamsArea").transform;
		GameObject gameobj;
		bool odd = false;
		for (int i = 0 ; i < StaticListData.onlineTeamCount ; i++)
		{		
			gameobj =	Instantiate(onlineTeamItem);
			gameobj.transform.SetParent(area);
			gameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			if (odd)
			{
				odd = false;
				gameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				odd = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					gameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					gameobj.GetComponent<Image>().sprite = this.odd;
				}
			}
			if (StaticListData._onlineTeamTeamname[i] == StaticData.teamname || StaticData.admas == 0 || StaticData.tID == 0)
			{
				gameobj.transform.FindChild("ChallengeButton").gameObject.SetActive(false);
			}
			gameobj.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._onlineTeamTeamname[i];
			if (StaticListData._onlineTeamTeamname[i] == StaticData.teamname)
			{
				gameobj.transform.FindChild("TeamnameText").GetComponent<Text>().color = _yellow;
			}
			gameobj.transform.FindChild("LocationText").GetComponent<Text>().text = StaticData.LocationToString(StaticListData._onlineTeamLocation[i]);
			gameobj.transform.FindChild("RankText").GetComponent<Text>().text = String.Empty + StaticListData._onlineTeamRank[i];
			gameobj.transform.FindChild("PlrsOnlineText").GetComponent<Text>().text = String.Empty + StaticListData._onlineTeamPlrsOnline[i];
			// A playing team shows "Playing" in red. Otherwise the text is cleared and its colour
			// is left as set, so the red appears only next to "Playing".
			if (StaticListData._onlineTeamIsPlaying[i])
			{
				gameobj.transform.FindChild("PlayingText").GetComponent<Text>().color = _red;
				gameobj.transform.FindChild("PlayingText").GetComponent<Text>().text = "Playing";
			}
			else
			{
				gameobj.transform.FindChild("PlayingText").GetComponent<Text>().text = String.Empty;
			}
		}
	}

	/// <summary>
	/// One row per nation, holding a flag and a player count. A code with no country name uses
	/// Flags/Unknown, as in the other lists.
	/// </summary>
	public void SetPlrsByNation ()
	{
		Transform area = GameObject.Find("PlrsByNationArea").transform;
		GameObject gameobj;
		bool odd = false;
		for (int i = 0 ; i < StaticListData.playersByNationCount ; i++)
		{		
			gameobj =	Instantiate(plrsByNationItem);
			gameobj.transform.SetParent(area);
			gameobj.transform.localScale = new Vector3(1f, 1f, 1f);
			if (odd)
			{
				odd = false;
				gameobj.GetComponent<Image>().sprite = even;
			}
			else
			{
				odd = true;
				if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
				{
					gameobj.GetComponent<Image>().enabled = false;
				}
				else
				{
					gameobj.GetComponent<Image>().sprite = this.odd;
				}
			}
			gameobj.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData.playersByNationCountryCode[i]);
			string countryname = StaticData.CountryCodeToCountryName(StaticListData.playersByNationCountryCode[i]);
			if (countryname != String.Empty)
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryname);
			}
			else
			{
				gameobj.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
			}
			gameobj.transform.FindChild("CountText").GetComponent<Text>().text = String.Empty + StaticListData.playersByNationPlrCount[i];
		}
	}
}
