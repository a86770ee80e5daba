/*
 * Builds the team and player-statistics screens from parallel arrays in StaticListData and
 * StaticData, where index i of every array describes the same row. The list methods find a content
 * area by scene name, create one row prefab per entry, attach it to the area, fill child Text and
 * Image components found by child name, and alternate row backgrounds. The results and records
 * rows then slide their separator and away-team label right by the rendered width of the home-team
 * name. The records method instead refills fixed rows of teamRecordsPanel. The two colour helpers
 * read one RGB triple out of a flat byte array.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class MenuHandler : MonoBehaviour {

	/// <summary>
	/// Reads three consecutive entries of teamShirtRGB starting at startID, adding 12 when homeAway
	/// is anything other than 0, and returns them as an opaque colour. For example, startID 3 with
	/// homeAway 1 reads indices 15, 16 and 17. So the array needs at least startID + 15 entries
	/// whenever the second set is requested.
	/// </summary>
	private Color32 GetColorFromArrayForTeamHome(int startID, int homeAway)
	{
		int cIDStart = 0;
		//If homeAway == 0 use first set of colors
		//If homeAway == 1 use second set of colors
		if (homeAway == 0) cIDStart = 0;
		else cIDStart = 6 * 2;
		return new Color32(StaticListData.teamShirtRGB[startID+0+cIDStart], StaticListData.teamShirtRGB[startID+1+cIDStart], StaticListData.teamShirtRGB[startID+2+cIDStart], 255);
	}
	/// <summary>
	/// Uses the same index layout as GetColorFromArrayForTeamHome, including the +12 offset for any
	/// non-zero homeAway, but reads from tempTeamShirtRGB.
	/// </summary>
	private Color32 GetColorFromArrayForTeamSettings(int startID, int homeAway)
	{
		int cIDStart = 0;
		//If homeAway == 0 use first set of colors
		//If homeAway == 1 use second set of colors
		if (homeAway == 0) cIDStart = 0;
		else cIDStart = 6 * 2;
		return new Color32(StaticListData.tempTeamShirtRGB[startID + 0 + cIDStart], StaticListData.tempTeamShirtRGB[startID + 1 + cIDStart], StaticListData.tempTeamShirtRGB[startID + 2 + cIDStart], 255);
	}


	/// <summary>
	/// Adds one row per non-empty entry of the first playerCount usernames. The isOdd flag flips
	/// only when a row is actually created, so skipped empty slots never break the alternating
	/// backgrounds. Rows are only added, so a second call in the same scene leaves the earlier rows
	/// in place.
	/// </summary>
	private void SetTeamPlayers()
	{
		// GameObject.Find only returns active objects, so the TeamPlayersArea object must be
		// active when this runs; otherwise .transform throws.
		Transform contentPlayers = GameObject.Find("TeamPlayersArea").transform;
		GameObject go;
		bool isOdd = false;
		for (int i = 0; i < StaticListData.playerCount; i++)
		{
			if (StaticListData._username[i] != string.Empty)
			{
				go = Instantiate(teamPlayerItem);
				// SetParent keeps the world position by default, which can leave a non-unit local
				// scale under a scaled canvas. That is why the next line resets the scale to 1.
				go.transform.SetParent(contentPlayers);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				// The first created row takes the else branch. On iPhone and Android, rows 1, 3, 5
				// and so on get their Image disabled rather than the odd sprite, so only the even
				// rows draw a background there.
				if (isOdd)
				{
					isOdd = false;
					go.GetComponent<Image>().sprite = even;
				}
				else
				{
					isOdd = true;
					if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
					{
						go.GetComponent<Image>().enabled = false;
					}
					else go.GetComponent<Image>().sprite = odd;
				}
				// Only shirt numbers above zero are shown. Zero or negative leaves the field
				// blank.
				if (StaticListData._number[i] > 0) go.transform.FindChild("NumberText").GetComponent<Text>().text = string.Empty + StaticListData._number[i];
				else go.transform.FindChild("NumberText").GetComponent<Text>().text = string.Empty;
				go.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData._username[i];
				// Offline players keep whatever colour the prefab's text already has. Only online
				// players are recoloured.
				if (StaticListData._isOnline[i]) go.transform.FindChild("UsernameText").GetComponent<Text>().color = _green;
				go.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._nation[i]);
				string countryName = StaticData.CountryCodeToCountryName(StaticListData._nation[i]);
				// An empty country name from the lookup falls back to the Flags/Unknown sprite in
				// Resources.
				if (countryName != string.Empty) go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryName);
				else go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
				go.transform.FindChild("PosText").GetComponent<Text>().text = StaticData.GetPosition(StaticListData._posUp[i], StaticListData._posDown[i], StaticListData._posLeft[i], StaticListData._posRight[i]);
				go.transform.FindChild("AppsText").GetComponent<Text>().text = string.Empty + StaticListData._careerApps[i];
				go.transform.FindChild("GoalsText").GetComponent<Text>().text = string.Empty + StaticListData._careerGoals[i];
				go.transform.FindChild("AstsText").GetComponent<Text>().text = string.Empty + StaticListData._careerAsts[i];
				go.transform.FindChild("TeamGoalsText").GetComponent<Text>().text = string.Empty + StaticListData._teamGoals[i];
				// A zero team-goals value matches neither test, so it keeps the prefab's text
				// colour.
				if (StaticListData._teamGoals[i] > 0) go.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _green;
				if (StaticListData._teamGoals[i] < 0) go.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _red;
				go.transform.FindChild("AdmasButton").FindChild("Text").GetComponent<Text>().text = StaticData.GetAdmas(StaticListData._TeamPlrsAdmas[i]);
				// The kick button is hidden in four cases: StaticData.admas is below 2, the list
				// is not the own team, the row's admas value is 3, or the row is the signed-in
				// user.
				if (StaticData.admas < 2 || !StaticListData.isOwnTeam || StaticListData._TeamPlrsAdmas[i] == 3 || StaticListData._username[i] == StaticData.username)
				{
					go.transform.FindChild("KickButton").gameObject.SetActive(false);
				}
				// The same tests as the kick button apart from the own-username check, so the
				// signed-in user's admas button stays clickable when the other three conditions
				// pass. Only the Button component is disabled here, so the label still shows.
				if (StaticData.admas < 2 || !StaticListData.isOwnTeam || StaticListData._TeamPlrsAdmas[i] == 3)
				{
					go.transform.FindChild("AdmasButton").GetComponent<Button>().enabled = false;
				}

			}
		}
	}
	/// <summary>
	/// Follows the same row pattern as SetTeamPlayers over the first inviteCount entries, skipping
	/// empty invite usernames without breaking the alternating backgrounds.
	/// </summary>
	private void SetTeamInvites()
	{
		Transform contentInvites = GameObject.Find("TeamInvitesArea").transform;
		GameObject go;
		bool isOdd = false;
		for (int i = 0; i < StaticListData.inviteCount; i++)
		{
			if (StaticListData._inviteUsername[i] != string.Empty)
			{
				go = Instantiate(teamInviteItem);
				go.transform.SetParent(contentInvites);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				if (isOdd)
				{
					isOdd = false;
					go.GetComponent<Image>().sprite = even;
				}
				else
				{
					isOdd = true;
					if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
					{
						go.GetComponent<Image>().enabled = false;
					}
					else go.GetComponent<Image>().sprite = odd;
				}
				go.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData._inviteUsername[i];
				go.transform.FindChild("CurrentTeamText").GetComponent<Text>().text = StaticListData._inviteCurrentTeam[i];
				go.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._inviteNation[i]);
				string countryName = StaticData.CountryCodeToCountryName(StaticListData._inviteNation[i]);
				if (countryName != string.Empty) go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryName);
				else go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
				go.transform.FindChild("PosText").GetComponent<Text>().text = StaticData.GetPosition(StaticListData._invitePosUp[i], StaticListData._invitePosDown[i], StaticListData._invitePosLeft[i], StaticListData._invitePosRight[i]);
				// The child named Button is hidden on every invite row whenever StaticData.admas
				// is below 2, whatever the row holds.
				if (StaticData.admas < 2)
				{
					go.transform.FindChild("Button").gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Creates one row for every index below resultCount, with no skipping of empty entries. Each
	/// row's ResultDetails gets its matchID. Unlike the other lists, the alternate rows keep the
	/// odd sprite on every platform.
	/// </summary>
	public void SetTeamResults()
	{
		Transform contentRes = GameObject.Find("TeamResultsArea").transform;
		GameObject go;
		bool isOdd = false;
		float parentWidth = contentRes.GetComponent<RectTransform>().rect.width;
		float widthOfPref = 10f;
		// Turns a fixed 10-pixel gap into an anchor fraction of the area's width. With a
		// 500-pixel-wide area, 1 / 500 * 10 gives 0.02.
		float sepAnchorOffset = 1 / parentWidth * widthOfPref;
		for (int i = 0; i < StaticListData.resultCount; i++)
		{
			go = Instantiate(teamResultItem);
			go.transform.SetParent(contentRes);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.GetComponent<ResultDetails>().matchID = StaticListData._resultMatchID[i];
			if (isOdd)
			{
				isOdd = false;
				go.GetComponent<Image>().sprite = even;
			}
			else
			{
				isOdd = true;
				go.GetComponent<Image>().sprite = odd;
			}
			go.transform.FindChild("DateText").GetComponent<Text>().text = (StaticListData._resultDate[i]).ToString("MMM d, yyyy H:mm");
			// An empty home team name is shown as Deleted team in red. The away name below is
			// handled the same way.
			if (StaticListData._resultHomeTeamname[i] == string.Empty)
			{
				go.transform.FindChild("HomeTeamText").GetComponent<Text>().text = "Deleted team";
				go.transform.FindChild("HomeTeamText").GetComponent<Text>().color = _red;
			}
			else
			{
				go.transform.FindChild("HomeTeamText").GetComponent<Text>().text = StaticListData._resultHomeTeamname[i];
			}
			if (StaticListData._resultAwayTeamname[i] == string.Empty)
			{
				go.transform.FindChild("AwayTeamText").GetComponent<Text>().text = "Deleted team";
				go.transform.FindChild("AwayTeamText").GetComponent<Text>().color = _red;
			}
			else
			{
				go.transform.FindChild("AwayTeamText").GetComponent<Text>().text = StaticListData._resultAwayTeamname[i];
			}
			go.transform.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty + StaticListData._resultHomeScore[i];
			go.transform.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty + StaticListData._resultAwayScore[i];
			int rankChange = 0;
			// The home rank change is shown only when the inspected team name equals the home
			// name. Any mismatch, including an empty home name, shows the away value.
			if (StaticListData.teamnameToInspect == (StaticListData._resultHomeTeamname[i]))
			{
				go.transform.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty + StaticListData._resultRankChangeHome[i];
				rankChange = StaticListData._resultRankChangeHome[i];

			}
			else
			{
				go.transform.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty + StaticListData._resultRankChangeAway[i];
				rankChange = StaticListData._resultRankChangeAway[i];
			}
			// A zero rank change matches neither test and keeps the prefab colour.
			if(rankChange > 0) go.transform.FindChild("RankChangeText").GetComponent<Text>().color = _green;
			if (rankChange < 0) go.transform.FindChild("RankChangeText").GetComponent<Text>().color = _red;

			
			// The preferred width is measured from the home name written earlier in this
			// iteration, so that text must be set before this point.
			float homeTeamMinAnchor = go.transform.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
			float homeTeamTextWidth = go.transform.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;
			float teamTextWidthInAnchor = 1 / parentWidth * homeTeamTextWidth;
			// The separator goes at homeMin + nameWidth / parentWidth + gap, and the away text one
			// gap further. With anchorMin 0.3, a 100-pixel name, a 500-pixel parent and a 0.02
			// gap, that gives 0.3 + 0.2 + 0.02 = 0.52 for the separator and 0.54 for the away
			// text. Equal min and max collapse each anchor to a single point at vertical centre
			// 0.5.
			go.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			go.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			go.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset *2), 0.5f);
			go.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
		}
	}
	/// <summary>
	/// Fills fixed children of teamRecordsPanel instead of instantiating rows, so repeated calls
	/// overwrite the same objects. The recordMatchID index picks the row: 0 fills BiggestWin, 1
	/// fills BiggestLose, 2 fills HighestScore. Each row is either filled and laid out, or blanked
	/// when no record exists.
	/// </summary>
	private void SetTeamRecords()
	{
		teamRecordsPanel.transform.FindChild("HighestRank").FindChild("TextWhite").GetComponent<Text>().text = string.Empty + StaticListData.highestRank;
		teamRecordsPanel.transform.FindChild("LowestRank").FindChild("TextWhite").GetComponent<Text>().text = string.Empty + StaticListData.lowestRank;
		// The four streak rows each have two labels, TextWhite0 and TextWhite1, fed from index 0
		// and 1 of their arrays, so every array needs at least two entries.
		for (int i = 0; i < 2; i++)
		{
			teamRecordsPanel.transform.FindChild("WonRow").FindChild("TextWhite" + i).GetComponent<Text>().text = string.Empty + StaticListData.wonRow[i];
			teamRecordsPanel.transform.FindChild("NoLose").FindChild("TextWhite" + i).GetComponent<Text>().text = string.Empty + StaticListData.noLost[i];
			teamRecordsPanel.transform.FindChild("NoWin").FindChild("TextWhite" + i).GetComponent<Text>().text = string.Empty + StaticListData.noWin[i];
			teamRecordsPanel.transform.FindChild("LoseRow").FindChild("TextWhite" + i).GetComponent<Text>().text = string.Empty + StaticListData.loseRow[i];
		}
		// The gap fraction is taken against the panel's own width, not each row's width. The same
		// value is shared by all three record rows.
		float parentWidth = teamRecordsPanel.GetComponent<RectTransform>().rect.width;
		float widthOfPref = 10f;
		float sepAnchorOffset = 1 / parentWidth * widthOfPref;
		Transform row;
		float homeTeamMinAnchor, homeTeamTextWidth, teamTextWidthInAnchor;

		// Any match ID of -1 or below means no biggest-win record. The row is then blanked in the
		// else branch.
		if (StaticListData.recordMatchID[0] > -1)
		{
			row = teamRecordsPanel.transform.FindChild("BiggestWin");
			row.GetComponent<ResultDetails>().matchID = StaticListData.recordMatchID[0];
			// Record dates use the format without the time part, unlike the result rows.
			row.FindChild("DateText").GetComponent<Text>().text = StaticListData.recordDate[0].ToString("MMM d, yyyy");
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeTeamname[0];
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayTeamname[0];
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeScore[0];
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayScore[0];
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty + StaticListData.recordRankChange[0];
			// Every value sets the colour, so a reused row keeps none from an earlier fill.
			if (StaticListData.recordRankChange[0] > 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _green;
			if (StaticListData.recordRankChange[0] < 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _red;
			if (StaticListData.recordRankChange[0] == 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _white;

			
			// Same separator and away-text placement as in SetTeamResults, measured after the home
			// name set a few lines above.
			homeTeamMinAnchor = row.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
			homeTeamTextWidth = row.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;
			teamTextWidthInAnchor = 1 / parentWidth * homeTeamTextWidth;
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
		}
		else
		{
			row = teamRecordsPanel.transform.FindChild("BiggestWin");
			// The match ID is reset to 0 and every label emptied, so an earlier fill does not
			// survive when the record disappears. The rank colour is left as is, which has no
			// visible effect while the text is empty.
			row.GetComponent<ResultDetails>().matchID = 0;
			row.FindChild("DateText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty;
		}
		// Index 1 feeds the BiggestLose row under the same -1 convention and layout as the row
		// above.
		if (StaticListData.recordMatchID[1] > -1)
		{
			row = teamRecordsPanel.transform.FindChild("BiggestLose");
			row.GetComponent<ResultDetails>().matchID = StaticListData.recordMatchID[1];
			row.FindChild("DateText").GetComponent<Text>().text = StaticListData.recordDate[1].ToString("MMM d, yyyy");
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeTeamname[1];
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayTeamname[1];
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeScore[1];
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayScore[1];
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty + StaticListData.recordRankChange[1];
			if (StaticListData.recordRankChange[1] > 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _green;
			if (StaticListData.recordRankChange[1] < 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _red;
			if (StaticListData.recordRankChange[1] == 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _white;



			homeTeamMinAnchor = row.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
			homeTeamTextWidth = row.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;
			teamTextWidthInAnchor = 1 / parentWidth * homeTeamTextWidth;
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
		}
		else
		{
			row = teamRecordsPanel.transform.FindChild("BiggestLose");
			row.GetComponent<ResultDetails>().matchID = 0;
			row.FindChild("DateText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty;
		}
		// Index 2 feeds the HighestScore row in the same way.
		if (StaticListData.recordMatchID[2] > -1)
		{
			row = teamRecordsPanel.transform.FindChild("HighestScore");
			row.GetComponent<ResultDetails>().matchID = StaticListData.recordMatchID[2];
			row.FindChild("DateText").GetComponent<Text>().text = StaticListData.recordDate[2].ToString("MMM d, yyyy");
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeTeamname[2];
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayTeamname[2];
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordHomeScore[2];
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty + StaticListData.recordAwayScore[2];
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty + StaticListData.recordRankChange[2];
			if (StaticListData.recordRankChange[2] > 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _green;
			if (StaticListData.recordRankChange[2] < 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _red;
			if (StaticListData.recordRankChange[2] == 0) row.FindChild("RankChangeText").GetComponent<Text>().color = _white;


			homeTeamMinAnchor = row.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
			homeTeamTextWidth = row.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;
			teamTextWidthInAnchor = 1 / parentWidth * homeTeamTextWidth;
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + sepAnchorOffset, 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
			row.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(homeTeamMinAnchor + teamTextWidthInAnchor + (sepAnchorOffset * 2), 0.5f);
		}
		else
		{
			row = teamRecordsPanel.transform.FindChild("HighestScore");
			// Mirrors the other blanked rows: match ID 0 and every label emptied.
			row.GetComponent<ResultDetails>().matchID = 0;
			row.FindChild("DateText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayTeamText").GetComponent<Text>().text = string.Empty;
			row.FindChild("HomeScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("AwayScoreText").GetComponent<Text>().text = string.Empty;
			row.FindChild("RankChangeText").GetComponent<Text>().text = string.Empty;
		}
	}
	/// <summary>
	/// Creates one row for every index below playerStatsCount, with no skipping of empty names. It
	/// uses the same alternation and mobile background handling as SetTeamPlayers.
	/// </summary>
	public void SetPlayerStats()
	{
		Transform contentStats = GameObject.Find("PlayerStatsArea").transform;
		GameObject go;
		bool isOdd = false;
		for (int i = 0; i < StaticListData.playerStatsCount; i++)
		{
			go = Instantiate(playerStatsItem);
			go.transform.SetParent(contentStats);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			if (isOdd)
			{
				isOdd = false;
				go.GetComponent<Image>().sprite = even;
			}
			else
			{
				isOdd = true;
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					go.GetComponent<Image>().enabled = false;
				}
				else go.GetComponent<Image>().sprite = odd;
			}

			// Team name is shown per row here, since these stats may cover players from different
			// teams.
			go.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData._playerStatsUsername[i];
			go.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData._playerStatsNation[i]);
			go.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._playerStatsTeamname[i];
			string countryName = StaticData.CountryCodeToCountryName(StaticListData._playerStatsNation[i]);
			if (countryName != string.Empty) go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryName);
			else go.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
			go.transform.FindChild("PosText").GetComponent<Text>().text = StaticData.GetPosition(StaticListData._playerStatsPosUp[i], StaticListData._playerStatsPosDown[i], StaticListData._playerStatsPosLeft[i], StaticListData._playerStatsPosRight[i]);
			go.transform.FindChild("AppsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsCareerApps[i];
			go.transform.FindChild("GoalsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsCareerGoals[i];
			go.transform.FindChild("AstsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsCareerAsts[i];
			// The TR columns show the practise arrays beside the career ones. Both team-goal
			// columns are coloured independently below.
			go.transform.FindChild("TRGoalsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsPractiseGoals[i];
			go.transform.FindChild("TRAstsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsPractiseAssists[i];
			go.transform.FindChild("TeamGoalsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsCareerTeamGoals[i];
			go.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().text = string.Empty + StaticListData._playerStatsPractiseTeamGoals[i];

			// Zero values keep the prefab colour. Positive values turn green and negative values
			// red, separately for the career and practise columns.
			if (StaticListData._playerStatsCareerTeamGoals[i] > 0) go.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _green;
			if (StaticListData._playerStatsCareerTeamGoals[i] < 0) go.transform.FindChild("TeamGoalsText").GetComponent<Text>().color = _red;
			if (StaticListData._playerStatsPractiseTeamGoals[i] > 0) go.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().color = _green;
			if (StaticListData._playerStatsPractiseTeamGoals[i] < 0) go.transform.FindChild("TRTeamGoalsText").GetComponent<Text>().color = _red;


		}
	}

}
