/*
 * Fills the menu's match-detail, competition table, fixtures and team screens from data already
 * held in StaticListData and StaticData. Each list builder instantiates one row prefab per entry
 * under a named parent, resets its scale and alternates odd/even background sprites. The division
 * and group sliders share one rule: a division d has 2^(d-1) groups. Team settings edits work on
 * temporary copies of the shirt styles and colours. SetTeamSettings fills those copies, the slider
 * handlers change them, and SaveTeamSettings commits them and sends them to the server through a
 * Lidgren message.
 */
using System;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;


public partial class MenuHandler : MonoBehaviour {

    /// <summary>
    /// Appends one row for each match-detail player whose team ID matches the chosen side (home is
    /// 0, away is 1). It does not clear rows already under the parent, so callers that rebuild the
    /// list must remove old rows first.
    /// </summary>
    public void SetMatchDetailsPlayers(bool isHome)
    {
        Transform parent = GameObject.Find("MatchDetailsPlayersArea").transform;
        GameObject row;
        // Flips on every added row, so the first matching row gets the odd sprite, the second the
        // even sprite, and so on. Filtered-out players do not break the alternation.
        bool shouldAddOddEvenSprite = false;
        int tid;
        if (isHome)
        {
            tid = 0;
        }
        else
        {
            tid = 1;
        }
        // The matchDet arrays are parallel and share index i, so each must hold at least
        // matchDetPlrCount entries.
        for (int i = 0; i < StaticListData.matchDetPlrCount; i++)
        {
            if (StaticListData.matchDetPlrTIDs[i] == tid)
            {
                row = Instantiate(teamResultPlayerItem);
                row.transform.SetParent(parent);
                // SetParent keeps the world transform by default, which can leave a scaled
                // localScale under a canvas; forcing 1,1,1 keeps every row the prefab's size.
                row.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                if (shouldAddOddEvenSprite)
                {
                    shouldAddOddEvenSprite = false;
                    row.GetComponent<Image>().sprite = even;
                }
                else
                {
                    shouldAddOddEvenSprite = true;
                    row.GetComponent<Image>().sprite = odd;
                }
                // An empty username marks a deleted account. It is shown in red, and its Button is
                // disabled so the name cannot be clicked.
                if (StaticListData.matchDetUsernames[i] == string.Empty)
                {
                    row.transform.FindChild("UsernameText").GetComponent<Text>().text = "Deleted user";
                    row.transform.FindChild("UsernameText").GetComponent<Text>().color = _red;
                    row.transform.FindChild("UsernameText").GetComponent<Button>().enabled = false;
                }
                else
                {
                    row.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData.matchDetUsernames[i];
                }
                row.transform.FindChild("FlagText").GetComponent<Text>().text = StaticData.CountryCodeTo3Letter(StaticListData.matchDetNation[i]);
                string countryName = StaticData.CountryCodeToCountryName(StaticListData.matchDetNation[i]);
                // An unknown country code gives an empty name, and the row then falls back to the
                // Flags/Unknown sprite instead of loading a sprite path with no name.
                if (countryName != string.Empty)
                {
                    row.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryName);
                }
                else
                {
                    row.transform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
                }
                row.transform.FindChild("PosText").GetComponent<Text>().text = StaticData.GetPosition(StaticListData.matchDetPosUp[i], StaticListData.matchDetPosDown[i], StaticListData.matchDetPosLeft[i], StaticListData.matchDetPosRight[i]);
                // Goals are counted from the player ID together with the team ID; the other stats
                // are looked up by player ID alone.
                row.transform.FindChild("GoalsText").GetComponent<Text>().text = "" + StaticListData.CountMatchDetGoalCount(StaticListData.matchDetPIDs[i], tid);
                row.transform.FindChild("AstsText").GetComponent<Text>().text = "" + StaticListData.CountMatchDetAstsCount(StaticListData.matchDetPIDs[i]);
                row.transform.FindChild("TimePlayedText").GetComponent<Text>().text = "" + StaticListData.matchDetTimePlayed[i];
                row.transform.FindChild("ShotsTotalText").GetComponent<Text>().text = "" + StaticListData.MatchDetGetShotsTotalByPID(StaticListData.matchDetPIDs[i]);
                row.transform.FindChild("ShotsOnTargetText").GetComponent<Text>().text = "" + StaticListData.MatchDetGetShotsOnTargetByPID(StaticListData.matchDetPIDs[i]);
                row.transform.FindChild("OffsidesText").GetComponent<Text>().text = "" + StaticListData.MatchDetGetOffsidesByPID(StaticListData.matchDetPIDs[i]);
            }
        }
    }

    /// <summary>
    /// Runs when the division slider moves. Division d allows 2^(d-1) groups: for division 3 the
    /// loop doubles twice, giving 4; for division 1 or lower it does not run, giving 1. It caps the
    /// group slider at that count, refreshes both labels and shows the button that loads the chosen
    /// competition.
    /// </summary>
    public void SetMaxValueToGroupSlider()
    {
        int div = (int)currentDivSlider.GetComponent<Slider>().value;
        int groups = 1;
        for (int i = 0; i < div - 1; i++)
        {
            groups *= 2;
        }
        currentGroupSlider.GetComponent<Slider>().maxValue = groups;
        currentDivText.text = "Division " + div;
        SetGroupText();
        showCompetitionButton.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the "Group g/n" label from the current slider values with the same 2^(division-1)
    /// rule, for example division 2 with group 2 reads "Group 2/2". It also shows the load button,
    /// because the selection may now differ from the loaded table.
    /// </summary>
    public void SetGroupText()
    {
        int div = (int)currentDivSlider.GetComponent<Slider>().value;
        int group = (int)currentGroupSlider.GetComponent<Slider>().value;
        int groups = 1;
        for (int i = 0; i < div - 1; i++)
        {
            groups *= 2;
        }
        currentGroupText.text = "Group " + group + "/" + groups;
        showCompetitionButton.SetActive(true);
    }

    /// <summary>
    /// Builds the fixtures list straight away only when fixtures have already been downloaded;
    /// otherwise it only sends the request and draws nothing here.
    /// </summary>
    public void CompetitionFixturesClick()
    {
        if (StaticListData.competitionFixturesDownloaded)
        {
            ShowCompetitionScreenPanel(CompetitionScreenItem.Fixtures);
            DeleteInstantiatedItems();
            SetCompetitionFixtures();
        }
        else
        {
            RequestCompetitionFixtures();
        }
    }

    /// <summary>
    /// The table data is always rebuilt from what StaticListData holds now, with no download check.
    /// Old rows are deleted first so the new ones do not stack under them.
    /// </summary>
    public void CompetitionTableClick()
    {
        ShowCompetitionScreenPanel(CompetitionScreenItem.Table);
        DeleteInstantiatedItems();
        SetCompetition();
    }

    /// <summary>
    /// Syncs the division and group sliders and labels to the loaded competition, then draws its
    /// 12-row table.
    /// </summary>
    public void SetCompetition()
    {
        Transform parent = GameObject.Find("CompetitionArea").transform;
        GameObject row;
        bool shouldAddOddEvenSprite = false;
        // For example, competitionDivision 3 gives 4 groups, used in both the slider label and the
        // screen header.
        int groups = 1;
        for (int i = 0; i < StaticListData.competitionDivision - 1; i++)
        {
            groups *= 2;
        }
        currentDivSlider.GetComponent<Slider>().maxValue = StaticListData.competitionMaxDiv;
        currentDivSlider.GetComponent<Slider>().value = StaticListData.competitionDivision;
        currentGroupSlider.GetComponent<Slider>().value = StaticListData.competitionGroup;
        currentDivText.text = "Division " + StaticListData.competitionDivision;
        currentGroupText.text = "Group " + StaticListData.competitionGroup + "/" + groups;

        // Division 1 has exactly one group, so its header leaves out the group part.
        if (StaticListData.competitionDivision == 1)
        {
            competitionScreen.transform.FindChild("DivText").GetComponent<Text>().text = "Division " + StaticListData.competitionDivision;
        }
        else
        {
            competitionScreen.transform.FindChild("DivText").GetComponent<Text>().text = "Division " + StaticListData.competitionDivision + " Group " + StaticListData.competitionGroup + "/" + groups;
        }
        // The table always has 12 rows, so every competition array must have at least 12 entries.
        // Rows 0–1 get green sprites unless this is division 1, and rows 8–11 get red sprites
        // unless this is the last division. For example, division 1 of 3 has no green rows and
        // four red ones, while division 3 of 3 has two green rows and no red.
        for (int i = 0; i < 12; i++)
        {
            row = Instantiate(competitionItem);
            row.transform.SetParent(parent);
            row.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            if (shouldAddOddEvenSprite)
            {
                shouldAddOddEvenSprite = false;
                if (i <= 1 && StaticListData.competitionDivision != 1)
                {
                    row.GetComponent<Image>().sprite = evenGreen;
                }
                else if (i >= 8 && StaticListData.competitionDivision != StaticListData.competitionMaxDiv)
                {
                    row.GetComponent<Image>().sprite = evenRed;
                }
                else
                {
                    row.GetComponent<Image>().sprite = even;
                }
            } 
            else
            {
                shouldAddOddEvenSprite = true;
                if (i <= 1 && StaticListData.competitionDivision != 1)
                {
                    row.GetComponent<Image>().sprite = oddGreen;
                }
                else if (i >= 8 && StaticListData.competitionDivision != StaticListData.competitionMaxDiv)
                {
                    row.GetComponent<Image>().sprite = oddRed;
                }
                else
                {
                    row.GetComponent<Image>().sprite = odd;
                }
            }
            // An empty team name means a bot team. Its name button is made non-interactable, so no
            // team page can be opened for it.
            if (StaticListData.competitionTeamname[i] == string.Empty)
            {
                row.transform.FindChild("TeamnameText").GetComponent<Text>().text = "Bot team";
                row.transform.FindChild("TeamnameText").GetComponent<Button>().interactable = false;
            }
            else
            {
                row.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData.competitionTeamname[i];
                // The user's own team is shown in yellow.
                if (StaticListData.competitionTeamname[i] == StaticData.teamname)
                {
                    row.transform.FindChild("TeamnameText").GetComponent<Text>().color = _yellow;
                }
            }
            row.transform.FindChild("TextA").GetComponent<Text>().text = "" + StaticListData.competitionApps[i];
            row.transform.FindChild("TextW").GetComponent<Text>().text = "" + StaticListData.competitionWins[i];
            row.transform.FindChild("TextD").GetComponent<Text>().text = "" + StaticListData.competitionDraws[i];
            row.transform.FindChild("TextL").GetComponent<Text>().text = "" + StaticListData.competitionLosses[i];
            row.transform.FindChild("TextGF").GetComponent<Text>().text = "" + StaticListData.competitionGF[i];
            row.transform.FindChild("TextGA").GetComponent<Text>().text = "" + StaticListData.competitionGA[i];
            row.transform.FindChild("TextP").GetComponent<Text>().text = "" + StaticListData.competitionP[i];
        }
        // Hidden last, after the slider assignments above, so the load button is off once the
        // table matches the sliders.
        if (showCompetitionButton.activeInHierarchy)
        {
            showCompetitionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Draws fixtures and results in one list of competitionFixturesCount + competitionResultsCount
    /// rows, all read from the same parallel arrays. Played rows show scores. Unplayed rows show
    /// whether they can be played and their local start time. Each row then places the separator
    /// and away name just after the home name's measured width.
    /// </summary>
    public void SetCompetitionFixtures()
    {
        Transform parent = GameObject.Find("CompetitionFixturesArea").transform;
        GameObject row;
        bool shouldAddOddEvenSprite = false;
        float parentWidth = parent.GetComponent<RectTransform>().rect.width;
        float preferredSeparatorWidth = 10.0f;
        // Converts the 10-pixel gap into a fraction of the parent width for anchor maths. For
        // example, a 500-pixel-wide parent gives 10/500 = 0.02.
        float unit = 1.0f / parentWidth * preferredSeparatorWidth;
        // The offset between the local clock and the server clock when the fixtures were fetched.
        // Adding it converts server fixture times to local time: if the server read 12:00 while
        // local read 14:00, a 18:00 fixture shows as 20:00.
        TimeSpan timeDif = StaticListData.competitionFixtureTimeNow.Subtract(StaticListData.competitionFixtureServerTime);
        for (int i = 0; i < (StaticListData.competitionFixturesCount + StaticListData.competitionResultsCount); i++)
        {
            row = Instantiate(competitionFixturesItem);
            row.transform.SetParent(parent);
            row.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Stores the match ID on the row's ResultDetails component so the row can identify its
            // match later.
            row.GetComponent<ResultDetails>().matchID = StaticListData.competitionMatchID[i];

            if (shouldAddOddEvenSprite)
            {
                shouldAddOddEvenSprite = false;
                row.GetComponent<Image>().sprite = even;
            }
            else
            {
                shouldAddOddEvenSprite = true;
                // On iPhone and Android, odd rows hide their background image instead of using the
                // odd sprite; even rows keep the even sprite on every platform.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    row.GetComponent<Image>().enabled = false;
                }
                else
                {
                    row.GetComponent<Image>().sprite = odd;
                }
            }
            // Unplayed fixtures keep the prefab's score text.
            if (StaticListData.competitionFixtureIsPlayed[i])
            {
                row.transform.FindChild("HomeScoreText").GetComponent<Text>().text = "" + StaticListData.competitionFixtureResult0[i];
                row.transform.FindChild("AwayScoreText").GetComponent<Text>().text = "" + StaticListData.competitionFixtureResult1[i];
            }
            // Team IDs are turned into names through GetCompetitionTeamname. An empty name is
            // shown as a red "Bot team".
            if (StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID0[i]) == string.Empty)
            {
                row.transform.FindChild("HomeTeamText").GetComponent<Text>().text = "Bot team";
                row.transform.FindChild("HomeTeamText").GetComponent<Text>().color = _red;
            }
            else
            {
                row.transform.FindChild("HomeTeamText").GetComponent<Text>().text = StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID0[i]);
                if (StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID0[i]) == StaticData.teamname)
                {
                    row.transform.FindChild("HomeTeamText").GetComponent<Text>().color = _yellow;
                }
            }
            if (StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID1[i]) == string.Empty)
            {
                row.transform.FindChild("AwayTeamText").GetComponent<Text>().text = "Bot team";
                row.transform.FindChild("AwayTeamText").GetComponent<Text>().color = _red;
            }
            else
            {
                row.transform.FindChild("AwayTeamText").GetComponent<Text>().text = StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID1[i]);
                if (StaticListData.GetCompetitionTeamname(StaticListData.competitionFixtureTID1[i]) == StaticData.teamname)
                {
                    row.transform.FindChild("AwayTeamText").GetComponent<Text>().color = _yellow;
                }
            }
            

            // Unplayed fixtures hide the row's Button. TimeSpan.Days truncates, so any fixture
            // less than 7 whole days after the server time counts as playable: 6 days 23 hours
            // gives Days 6 and "Yes". Past fixtures give negative days and also pass.
            if (!StaticListData.competitionFixtureIsPlayed[i])
            {
                row.transform.FindChild("Button").gameObject.SetActive(false);
                TimeSpan timeBetweenFixtureAndServer = StaticListData.competitionFixtureTime[i].Subtract(StaticListData.competitionFixtureServerTime);
                if (timeBetweenFixtureAndServer.Days <= 6)
                {
                    row.transform.FindChild("PlayableText").GetComponent<Text>().text = "Yes";
                }
                // The start time shown is the server fixture time shifted by timeDif into the
                // local clock.
                row.transform.FindChild("AutostartText").GetComponent<Text>().text = StaticListData.competitionFixtureTime[i].Add(timeDif).ToString("MMM d, yyyy HH:mm");
            }
            
            // The anchor maths uses the home name's preferredWidth, which reflects the text set
            // above, so names must be assigned before this point. For example, home anchor 0.1
            // with a 150-pixel name in a 500-pixel parent gives 0.3. With a unit of 0.02, the
            // separator lands at 0.42 and the away name at 0.44.
            float anchorXHome = row.transform.FindChild("HomeTeamText").GetComponent<RectTransform>().anchorMin.x;
            float prefferedWidthHome = row.transform.FindChild("HomeTeamText").GetComponent<Text>().preferredWidth;
            float unitsForHome = 1.0f / parentWidth * prefferedWidthHome;
            // Setting anchorMin and anchorMax to the same point pins each element to one x
            // position at mid-height, not stretched.
            row.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMin = new Vector2(anchorXHome + unitsForHome + unit, 0.5f);
            row.transform.FindChild("SeparatorText").GetComponent<RectTransform>().anchorMax = new Vector2(anchorXHome + unitsForHome + unit, 0.5f);
            
            row.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMin = new Vector2(anchorXHome + unitsForHome + unit*2, 0.5f);
            row.transform.FindChild("AwayTeamText").GetComponent<RectTransform>().anchorMax = new Vector2(anchorXHome + unitsForHome + unit*2, 0.5f);
        }
    }

    /// <summary>
    /// Shows the committed team data: the home and away kits (index 0 and 1), name, text, dates,
    /// founder, logo, rank and stats. Kit colours come from GetColorFromArrayForTeamHome. A shirt
    /// style of 0 hides the mask overlay, and a style n above 0 loads Textures/Kits/mask{n}.
    /// </summary>
    public void SetTeamHome()
    {
        Transform kit = teamHomePanel.transform.FindChild("KitHome");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shirtBase, 0);
        if (StaticListData.teamShirtStyles[0] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.teamShirtStyles[0]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shirtMask, 0);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shorts, 0);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.socks, 0);

        kit = teamHomePanel.transform.FindChild("KitAway");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shirtBase, 1);
        if (StaticListData.teamShirtStyles[1] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.teamShirtStyles[1]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shirtMask, 1);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        // The away mask colour is applied here even when the mask is disabled.
        kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shirtMask, 1);
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.shorts, 1);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamHome(SID.socks, 1);

        teamHomePanel.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData.teamname;
        teamHomePanel.transform.FindChild("InputField").GetComponent<InputField>().text = StaticListData.teamText;
        teamHomePanel.transform.FindChild("Created").FindChild("TextWhite").GetComponent<Text>().text = StaticListData.createTime.ToString("MMM d, yyyy");
        // An empty founder name is a deleted user, shown in red with its Button disabled. The else
        // branch restores white and re-enables the Button, because the panel is reused between
        // teams.
        if (StaticListData.founder == string.Empty)
        {
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Text>().text = "Deleted user";
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Text>().color = _red;
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Button>().enabled = false;
        }
        else
        {
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Text>().text = StaticListData.founder;
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Text>().color = Color.white;
            teamHomePanel.transform.FindChild("Founder").FindChild("TextWhite").GetComponent<Button>().enabled = true;
        }
        // A logo is drawn only when logoSize is positive. The sprite covers the whole texture,
        // with its pivot at the bottom-left corner. Otherwise the sprite is cleared so a previous
        // team's logo does not stay.
        if (StaticListData.logoSize > 0)
        {
            teamHomePanel.transform.FindChild("LogoImage").GetComponent<Image>().sprite = Sprite.Create(StaticListData.logoTexture, new Rect(0, 0, StaticListData.logoTexture.width, StaticListData.logoTexture.height), Vector2.zero);
        }
        else
        {
            teamHomePanel.transform.FindChild("LogoImage").GetComponent<Image>().sprite = null;
        }
        // The logo button and team text field are active only when StaticData.admas is 3 and the
        // panel shows the user's own team; in every other case both are turned off.
        if (StaticData.admas == 3 && StaticData.teamname == StaticListData.teamname)
        {
            teamLogoChangeButton.gameObject.SetActive(true);
            teamTextInputField.enabled = true;
        }
        else
        {
            teamLogoChangeButton.gameObject.SetActive(false);
            teamTextInputField.enabled = false;
        }
        teamHomePanel.transform.FindChild("Location").FindChild("TextWhite").GetComponent<Text>().text = StaticData.LocationToString(StaticListData.location);
        teamHomePanel.transform.FindChild("Rank").FindChild("TextWhite").GetComponent<Text>().text = "" + StaticListData.rank;
        // stats is read as played, wins, draws and losses at indices 0 to 3, so it needs at least
        // four entries.
        string statString = "Played: " + StaticListData.stats[0] + Environment.NewLine +
            " Wins: " + StaticListData.stats[1] + Environment.NewLine +
            " Draws: " + StaticListData.stats[2] + Environment.NewLine +
            " Losses " + StaticListData.stats[3];
        teamHomePanel.transform.FindChild("Stats").FindChild("TextWhite").GetComponent<Text>().text = statString;
    }

    /// <summary>
    /// Opens the settings panel from the committed values. It copies the 2 shirt styles and 24
    /// colour values into the temp arrays, so edits change only the temp copies until
    /// SaveTeamSettings runs. Kits are drawn from those temp copies.
    /// </summary>
    void SetTeamSettings ()
    {
        for (int i = 0; i < 2; i++)
        {
            StaticListData.tempTeamShirtStyles[i] = StaticListData.teamShirtStyles[i];
        }
        for (int i = 0; i < 24; i++)
        {
            StaticListData.tempTeamShirtRGB[i] = StaticListData.teamShirtRGB[i];
        }
        Transform kit = teamSettingsPanel.transform.FindChild("KitHome");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtBase, 0);
        if (StaticListData.tempTeamShirtStyles[0] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.tempTeamShirtStyles[0]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtMask, 0);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shorts, 0);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.socks, 0);

        kit = teamSettingsPanel.transform.FindChild("KitAway");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtBase, 1);
        if (StaticListData.tempTeamShirtStyles[1] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.tempTeamShirtStyles[1]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtMask, 1);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtMask, 1);
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shorts, 1);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.socks, 1);

        // The sliders start at the temp styles, so moving them continues from the current kit.
        teamSettingsPanel.transform.FindChild("SliderHomeKit").GetComponent<Slider>().value = StaticListData.tempTeamShirtStyles[0];
        teamSettingsPanel.transform.FindChild("SliderAwayKit").GetComponent<Slider>().value = StaticListData.tempTeamShirtStyles[1];
        teamSettingsPanel.transform.FindChild("ToggleHome").GetComponent<Toggle>().isOn = true;
        teamSettingsPanel.transform.FindChild("ToggleAway").GetComponent<Toggle>().isOn = true;
        teamSettingsPanel.transform.FindChild("ToggleAllowJoinWithoutInvite").GetComponent<Toggle>().isOn = StaticListData.allowJoinWithoutInvite;
        // Hidden last, after the slider and toggle assignments, so the panel opens with no pending
        // changes even if those assignments fire their change handlers.
        teamSettingsSaveButton.SetActive(false);
    }

    /// <summary>
    /// Slider handler for the home kit. The slider value is cast to byte and stored as the temp
    /// home style, and the save button is shown. The mask sprite is swapped, or hidden for style 0,
    /// while the mask colour stays as it was.
    /// </summary>
    public void TeamSettingsChangeMaskHomeKit(Slider slider)
    {
        teamSettingsSaveButton.SetActive(true);
        StaticListData.tempTeamShirtStyles[0] = (byte)slider.value;
        Transform kit = teamSettingsPanel.transform.FindChild("KitHome");
        if (StaticListData.tempTeamShirtStyles[0] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.tempTeamShirtStyles[0]);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Same as the home handler, but it works on index 1 and the KitAway object.
    /// </summary>
    public void TeamSettingsChangeMaskAwayKit(Slider slider)
    {
        teamSettingsSaveButton.SetActive(true);
        StaticListData.tempTeamShirtStyles[1] = (byte)slider.value;
        Transform kit = teamSettingsPanel.transform.FindChild("KitAway");
        if (StaticListData.tempTeamShirtStyles[1] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.tempTeamShirtStyles[1]);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Only shows the save button; the toggle's value is read when SaveTeamSettings runs.
    /// </summary>
    public void AllowJoinWithoutInviteToggleClick ()
    {
        teamSettingsSaveButton.SetActive(true);
    }

    /// <summary>
    /// Commits the temp styles and colours to the committed arrays, then reads the join toggle. It
    /// sends one ReliableOrdered message on channel 0: a TeamSettingsUpdate packet-type byte, the 2
    /// style bytes, the 24 colour values and the join flag. The receiver must read the fields in
    /// this same order. The team home panel is not redrawn here.
    /// </summary>
    public void SaveTeamSettings()
    {
        teamSettingsSaveButton.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            StaticListData.teamShirtStyles[i] = StaticListData.tempTeamShirtStyles[i];
        }
        for (int i = 0; i < 24; i++)
        {
            StaticListData.teamShirtRGB[i] = StaticListData.tempTeamShirtRGB[i];
        }
        StaticListData.allowJoinWithoutInvite = teamSettingsPanel.transform.FindChild("ToggleAllowJoinWithoutInvite").GetComponent<Toggle>().isOn;
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.TeamSettingsUpdate);
        for (int i = 0; i < 2; i++)
        {
            om.Write(StaticListData.tempTeamShirtStyles[i]);
        }
        for (int i = 0; i < 24; i++)
        {
            om.Write(StaticListData.tempTeamShirtRGB[i]);
        }
        om.Write(StaticListData.allowJoinWithoutInvite);
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }
}
