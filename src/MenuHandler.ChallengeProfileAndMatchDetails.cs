/*
 * Fills MenuHandler's menu panels from values already loaded into StaticListData and StaticData.
 * It covers the challenge screen's location toggle and both teams' kits, a user's profile, career
 * and invite lists, and a match's goal timeline and team statistics. Each public Set method looks
 * up named children under a panel, or under an object found with GameObject.Find, and writes text,
 * colours and sprites into them. Those objects must therefore exist and be active, and the static
 * data must be filled before the call. List methods create one prefab row per entry and stripe the
 * rows with the odd and even sprites, while GetColorFromArray turns a slice of the kit colour
 * table into a Color32.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class MenuHandler : MonoBehaviour
{
    /// <summary>
    /// Shows the stored preferred location and both teams' names and current kits on
    /// challengePanel, using index 0 for the home team and 1 for the away team throughout.
    /// </summary>
    public void SetChallenceScreen()
    {
        // Only the values 0, 1 and 2 switch a toggle on; any other value leaves every toggle in
        // the state it already had.
        if (StaticListData.preferredLocation == 0)
        {
            challengePanel.transform.FindChild("ChallengeLocationToggle0").GetComponent<Toggle>().isOn = true;
        }
        if (StaticListData.preferredLocation == 1)
        {
            challengePanel.transform.FindChild("ChallengeLocationToggle1").GetComponent<Toggle>().isOn = true;
        }
        if (StaticListData.preferredLocation == 2)
        {
            challengePanel.transform.FindChild("ChallengeLocationToggle2").GetComponent<Toggle>().isOn = true;
        }

        challengePanel.transform.FindChild("HomeText").GetComponent<Text>().text = StaticListData.challTeamnames[0];
        challengePanel.transform.FindChild("AwayText").GetComponent<Text>().text = StaticListData.challTeamnames[1];

        // The same kit variable is reused, first for the KitHome children and then for the KitAway
        // children, and each kit is coloured in four parts: shirt base, pattern mask, shorts and
        // socks.
        Transform kit;
        kit = challengePanel.transform.FindChild("KitHome");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArray(0, SID.shirtBase, StaticListData.challActiveShirtStyle[0]);
        // The style number for a team is read from challShirtStyles at [team, active style]; a
        // value above zero selects the pattern sprite named "mask" plus that number under
        // Textures/Kits, while zero hides the mask so only the plain shirt base shows.
        if (StaticListData.challShirtStyles[0, StaticListData.challActiveShirtStyle[0]] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.challShirtStyles[0, StaticListData.challActiveShirtStyle[0]]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArray(0, SID.shirtMask, StaticListData.challActiveShirtStyle[0]);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArray(0, SID.shorts, StaticListData.challActiveShirtStyle[0]);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArray(0, SID.socks, StaticListData.challActiveShirtStyle[0]);

        // Same steps as the home kit, with team index 1 reading the away row of the style and
        // colour tables.
        kit = challengePanel.transform.FindChild("KitAway");
        kit.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArray(1, SID.shirtBase, StaticListData.challActiveShirtStyle[1]);
        if (StaticListData.challShirtStyles[1, StaticListData.challActiveShirtStyle[1]] > 0)
        {
            kit.FindChild("mask").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Kits/mask" + StaticListData.challShirtStyles[1, StaticListData.challActiveShirtStyle[1]]);
            kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArray(0, SID.shirtMask, StaticListData.challActiveShirtStyle[1]);
            kit.FindChild("mask").GetComponent<Image>().enabled = true;
        }
        else
        {
            kit.FindChild("mask").GetComponent<Image>().enabled = false;
        }
        kit.FindChild("mask").GetComponent<Image>().color = GetColorFromArray(1, SID.shirtMask, StaticListData.challActiveShirtStyle[1]);
        kit.FindChild("shorts").GetComponent<Image>().color = GetColorFromArray(1, SID.shorts, StaticListData.challActiveShirtStyle[1]);
        kit.FindChild("socks").GetComponent<Image>().color = GetColorFromArray(1, SID.socks, StaticListData.challActiveShirtStyle[1]);
    }

    /// <summary>
    /// Builds an opaque colour from three consecutive entries of challShirtRGB in row tID, read as
    /// red, green and blue starting at startID plus an offset that selects the colour block for the
    /// active shirt style.
    /// </summary>
    Color32 GetColorFromArray(int tID, int startID, int activeShirtStyle)
    {
        int cIDStart;
        // Style 0 reads the first block of the row, and any other style reads the block 12 entries
        // further on; for example, a startID of 3 with style 1 reads entries 15, 16 and 17, while
        // style 0 reads 3, 4 and 5.
        if (activeShirtStyle == 0)
        {
            cIDStart = 0;
        }
        else
        {
            cIDStart = 12;
        }

        // Alpha is fixed at 255, so kit parts are always drawn fully opaque whatever the table
        // holds.
        return new Color32(StaticListData.challShirtRGB[tID, startID + cIDStart],
                            StaticListData.challShirtRGB[tID, startID + 1 + cIDStart],
                            StaticListData.challShirtRGB[tID, startID + 2 + cIDStart],
                            255);
    }

    /// <summary>
    /// Writes the loaded user's name, text, dates, nation, role, VIP time, status and logo into
    /// userProfilePanel, turns the edit controls on or off, and adds one row for each username
    /// listed under SameIPArea.
    /// </summary>
    public void SetUserProfile()
    {
        userProfilePanel.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData.username;
        userProfilePanel.transform.FindChild("InputField").GetComponent<InputField>().text = StaticListData.userText;
        // Both dates use the pattern of abbreviated month, day without a leading zero and
        // four-digit year; the month name comes from the current culture.
        userProfilePanel.transform.FindChild("Created").FindChild("TextWhite").GetComponent<Text>().text = StaticListData.userCreateTime.ToString("MMM d, yyyy");
        userProfilePanel.transform.FindChild("LastLogin").FindChild("TextWhite").GetComponent<Text>().text = StaticListData.userLastLoginTime.ToString("MMM d, yyyy");
        userProfilePanel.transform.FindChild("Nation").FindChild("TextWhite").GetComponent<Text>().text = StaticData.CountryCodeToCountryName(StaticListData.usernation);

        // The country name doubles as the flag resource name under Flags, and an empty name falls
        // back to the Unknown flag.
        string nationname = StaticData.CountryCodeToCountryName(StaticListData.usernation);
        if (nationname != string.Empty)
        {
            userProfilePanel.transform.FindChild("Nation").FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + nationname);
        }
        else
        {
            userProfilePanel.transform.FindChild("Nation").FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
        }

        userProfilePanel.transform.FindChild("Role").FindChild("TextWhite").GetComponent<Text>().text = StaticData.GetAdmas(StaticListData._admas);
        // VIP details appear only when ownAccount is set; in that case the expiry is also copied
        // into StaticData.ownVipExpire, and the remaining time is computed against
        // StaticData.serverTime. Any other profile hides the VIP row entirely.
        if (StaticListData.ownAccount)
        {
            StaticData.ownVipExpire = StaticListData._vip;
            string vipremain = StaticData.CalculateVipRemaining(StaticData.serverTime, StaticListData._vip);
            userProfilePanel.transform.FindChild("VIP").gameObject.SetActive(true);
            userProfilePanel.transform.FindChild("VIP").FindChild("TextWhite").GetComponent<Text>().text = vipremain;
        }
        else
        {
            userProfilePanel.transform.FindChild("VIP").gameObject.SetActive(false);
        }

        if (StaticListData._LFT)
        {
            userProfilePanel.transform.FindChild("LookingForTeam").FindChild("TextWhite").GetComponent<Text>().text = "Yes";
        }
        else
        {
            userProfilePanel.transform.FindChild("LookingForTeam").FindChild("TextWhite").GetComponent<Text>().text = "No";
        }
        if (StaticListData.userisOnline)
        {
            userProfilePanel.transform.FindChild("OnlineStatus").FindChild("TextBlue").GetComponent<Text>().text = "Online";
            userProfilePanel.transform.FindChild("OnlineStatus").FindChild("TextBlue").GetComponent<Text>().color = _green;
        }
        else
        {
            userProfilePanel.transform.FindChild("OnlineStatus").FindChild("TextBlue").GetComponent<Text>().text = "Offline";
            userProfilePanel.transform.FindChild("OnlineStatus").FindChild("TextBlue").GetComponent<Text>().color = _red;
        }

        // A logo size above zero means userLogoTexture holds an image, and the whole texture
        // becomes the sprite with its pivot at the bottom-left corner; otherwise the sprite is
        // cleared.
        if (StaticListData.userLogoSize > 0)
        {
            userProfilePanel.transform.FindChild("UserLogoImage").GetComponent<Image>().sprite = Sprite.Create(StaticListData.userLogoTexture, new Rect(0, 0, StaticListData.userLogoTexture.width, StaticListData.userLogoTexture.height), Vector2.zero);
        }
        else
        {
            userProfilePanel.transform.FindChild("UserLogoImage").GetComponent<Image>().sprite = null;
        }

        // Editing is allowed when the logged-in username in StaticData matches the displayed
        // profile's username. This check is separate from the ownAccount flag used for the VIP
        // row.
        if (StaticData.username == StaticListData.username)
        {
            userLogoChangeButton.gameObject.SetActive(true);
            userTextInputField.enabled = true;
        }
        else
        {
            userLogoChangeButton.gameObject.SetActive(false);
            userTextInputField.enabled = false;
        }

        // Rows are added to whatever SameIPArea already contains, and the area is not cleared
        // first.
        Transform list = GameObject.Find("SameIPArea").transform;
        GameObject item;
        bool isOdd = false;
        for (int i = 0; i < StaticListData._sameIPCount; i++)
        {
            item = Instantiate(sameIPPlayerItem);
            item.transform.SetParent(list);
            item.transform.localScale = new Vector3(1, 1, 1);
            // Striping starts with isOdd false, so rows 0, 2, 4 and so on get the odd sprite and
            // rows 1, 3, 5 get the even sprite. On iPhone and Android the odd rows instead have
            // their Image disabled, leaving those rows without a background.
            if (isOdd)
            {
                isOdd = false;
                item.GetComponent<Image>().sprite = even;
            }
            else
            {
                isOdd = true;
                if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
                {
                    item.GetComponent<Image>().enabled = false;
                }
                else
                {
                    item.GetComponent<Image>().sprite = odd;
                }
            }
            item.transform.FindChild("UsernameText").GetComponent<Text>().text = StaticListData._sameIPUsername[i];
        }
    }

    /// <summary>
    /// Adds one row per career entry under UserCareerArea, adds up appearances, goals, assists and
    /// team goals across all rows, and then fills the total and training rows.
    /// </summary>
    public void SetUserCareer()
    {
        Transform list = GameObject.Find("UserCareerArea").transform;
        GameObject item;
        bool isOdd = false;
        int apps = 0; int goals = 0; int asts = 0; int tg = 0;

        for (int i = 0; i < StaticListData._userCareerCount; i++)
        {
            item = Instantiate(userCareerItem);
            item.transform.SetParent(list);
            item.transform.localScale = new Vector3(1, 1, 1);
            if (isOdd)
            {
                isOdd = false;
                item.GetComponent<Image>().sprite = even;
            }
            else
            {
                isOdd = true;
                if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
                {
                    item.GetComponent<Image>().enabled = false;
                }
                else
                {
                    item.GetComponent<Image>().sprite = odd;
                }
            }

            // An empty team name is shown as a red "Deleted team", and the Button on that text is
            // made non-interactive so the missing team cannot be opened.
            if (StaticListData._userCareerTeamname[i] == string.Empty)
            {
                item.transform.FindChild("TeamnameText").GetComponent<Text>().text = "Deleted team";
                item.transform.FindChild("TeamnameText").GetComponent<Text>().color = _red;
                item.transform.FindChild("TeamnameText").GetComponent<Button>().interactable = false;
            }
            else
            {
                item.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._userCareerTeamname[i];
            }

            item.transform.FindChild("AppsText").GetComponent<Text>().text = string.Empty + StaticListData._userCareerApps[i];
            item.transform.FindChild("GoalsText").GetComponent<Text>().text = string.Empty + StaticListData._userCareerGoals[i];
            item.transform.FindChild("AstsText").GetComponent<Text>().text = string.Empty + StaticListData._userCareerAsts[i];
            item.transform.FindChild("TeamGlsText").GetComponent<Text>().text = string.Empty + StaticListData._userCareerTG[i];

            // Team goal values are coloured green when positive and red when negative; zero keeps
            // the colour the prefab already has. The totals and training rows below follow the
            // same rule.
            if (StaticListData._userCareerTG[i] > 0)
            {
                item.transform.FindChild("TeamGlsText").GetComponent<Text>().color = _green;
            }
            if (StaticListData._userCareerTG[i] < 0)
            {
                item.transform.FindChild("TeamGlsText").GetComponent<Text>().color = _red;
            }

            // The totals are summed here rather than read from stored totals; for example, apps of
            // 10 and 5 give a total of 15, and team goals of 4 and -6 give -2, which is shown in
            // red.
            apps += StaticListData._userCareerApps[i];
            goals += StaticListData._userCareerGoals[i];
            asts += StaticListData._userCareerAsts[i];
            tg += StaticListData._userCareerTG[i];
        }

        Transform summaryRow = GameObject.Find("UserCareerTotal").transform;
        summaryRow.FindChild("Apps").GetComponent<Text>().text = string.Empty + apps;
        summaryRow.FindChild("Goals").GetComponent<Text>().text = string.Empty + goals;
        summaryRow.FindChild("Asts").GetComponent<Text>().text = string.Empty + asts;
        summaryRow.FindChild("TG").GetComponent<Text>().text = string.Empty + tg;

        if (tg > 0)
        {
            summaryRow.FindChild("TG").GetComponent<Text>().color = _green;
        }
        if (tg < 0)
        {
            summaryRow.FindChild("TG").GetComponent<Text>().color = _red;
        }

        // Training stats come from a fixed three-entry array holding goals, assists and team goals
        // at indexes 0, 1 and 2; there is no appearances cell for this row.
        summaryRow = GameObject.Find("UserCareerTrainingStats").transform;
        summaryRow.FindChild("Goals").GetComponent<Text>().text = string.Empty + StaticListData._userCareerTrnStats[0];
        summaryRow.FindChild("Asts").GetComponent<Text>().text = string.Empty + StaticListData._userCareerTrnStats[1];
        summaryRow.FindChild("TG").GetComponent<Text>().text = string.Empty + StaticListData._userCareerTrnStats[2];

        if (StaticListData._userCareerTrnStats[2] > 0)
        {
            summaryRow.FindChild("TG").GetComponent<Text>().color = _green;
        }
        if (StaticListData._userCareerTrnStats[2] < 0)
        {
            summaryRow.FindChild("TG").GetComponent<Text>().color = _red;
        }
    }

    /// <summary>
    /// Adds one striped row per pending invite under UserInvitesArea, showing only the inviting
    /// team's name.
    /// </summary>
    public void SetUserInvites()
    {
        Transform list = GameObject.Find("UserInvitesArea").transform;
        GameObject item;
        bool isOdd = false;

        for (int i = 0; i < StaticListData._userInviteCount; i++)
        {
            item = Instantiate(userInviteItem);
            item.transform.SetParent(list);
            item.transform.localScale = new Vector3(1, 1, 1);
            if (isOdd)
            {
                isOdd = false;
                item.GetComponent<Image>().sprite = even;
            }
            else
            {
                isOdd = true;
                if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
                {
                    item.GetComponent<Image>().enabled = false;
                }
                else
                {
                    item.GetComponent<Image>().sprite = odd;
                }
            }

            item.transform.FindChild("TeamameText").GetComponent<Text>().text = StaticListData._userInviteTeamname[i];
        }
    }

    /// <summary>
    /// Fills the overview header with both team names and the final score, then adds one row per
    /// goal in stored order. Each row shows the minute, the scorer and the running score after that
    /// goal.
    /// </summary>
    public void SetMatchDetailsOverview()
    {
        Transform item = GameObject.Find("MatchDetailsOverviewTop").transform;
        // An empty team name becomes a red "Deleted team". Real names are set back to white so the
        // red colour does not carry over on the same header object.
        if (StaticListData.matchDetTeamnames[0] == string.Empty)
        {
            item.FindChild("HomeText").GetComponent<Text>().text = "Deleted team";
            item.FindChild("HomeText").GetComponent<Text>().color = _red;
        }
        else
        {
            item.FindChild("HomeText").GetComponent<Text>().text = StaticListData.matchDetTeamnames[0];
            item.FindChild("HomeText").GetComponent<Text>().color = _white;
        }

        if (StaticListData.matchDetTeamnames[1] == string.Empty)
        {
            item.FindChild("AwayText").GetComponent<Text>().text = "Deleted team";
            item.FindChild("AwayText").GetComponent<Text>().color = _red;
        }
        else
        {
            item.FindChild("AwayText").GetComponent<Text>().text = StaticListData.matchDetTeamnames[1];
            item.FindChild("AwayText").GetComponent<Text>().color = _white;
        }

        item.FindChild("ScoreText").GetComponent<Text>().text = StaticListData.matchDetScore[0] + "-" + StaticListData.matchDetScore[1];

        item = GameObject.Find("MatchDetailsOverviewArea").transform;
        GameObject goalRow;
        bool isOdd = false;

        // These counters hold the home and away goals so far; for example, scorer teams 0, 1, 0
        // give the rows the scores 1-0, 1-1 and 2-1.
        int[] scorers = new int[2];
        string username = string.Empty;

        for (int i = 0; i < StaticListData.matchDetGoalCount; i++)
        {
            goalRow = Instantiate(teamResultOverviewItem);
            goalRow.transform.SetParent(item);
            goalRow.transform.localScale = new Vector3(1, 1, 1);
            // Unlike the profile lists, these rows use the odd sprite on every platform.
            if (isOdd)
            {
                isOdd = false;
                goalRow.GetComponent<Image>().sprite = even;
            }
            else
            {
                isOdd = true;

                goalRow.GetComponent<Image>().sprite = odd;
            }

            // Team id 0 fills the home-side cells, and any other id is treated as the away side.
            // On each row only one side's minute and username cells stay active.
            if (StaticListData.matchDetScorerTID[i] == 0)
            {
                // Home
                scorers[0]++;
                goalRow.transform.FindChild("MinHomeText").GetComponent<Text>().text = StaticListData.matchDetScorerMin[i] + "'";
                // A player id of 0 is shown as "Bot". A positive id is looked up for that team,
                // and an empty lookup result is shown as a red "Deleted user".
                if (StaticListData.matchDetScorerPID[i] == 0)
                {
                    username = "Bot";
                }
                if (StaticListData.matchDetScorerPID[i] > 0)
                {
                    username = StaticListData.MatchDetPIDToUsername(StaticListData.matchDetScorerPID[i], StaticListData.matchDetScorerTID[i]);
                }
                if (username == string.Empty)
                {
                    username = "Deleted user";
                    goalRow.transform.FindChild("UsernameHomeText").GetComponent<Text>().color = _red;
                }
                goalRow.transform.FindChild("UsernameHomeText").GetComponent<Text>().text = username;

                goalRow.transform.FindChild("MinAwayText").gameObject.SetActive(false);
                goalRow.transform.FindChild("UsernameAwayText").gameObject.SetActive(false);
            }
            else
            {
                // Away
                scorers[1]++;
                goalRow.transform.FindChild("MinAwayText").GetComponent<Text>().text = StaticListData.matchDetScorerMin[i] + "'";
                if (StaticListData.matchDetScorerPID[i] == 0)
                {
                    username = "Bot";
                }
                if (StaticListData.matchDetScorerPID[i] > 0)
                {
                    username = StaticListData.MatchDetPIDToUsername(StaticListData.matchDetScorerPID[i], StaticListData.matchDetScorerTID[i]);
                }
                if (username == string.Empty)
                {
                    username = "Deleted user";
                    goalRow.transform.FindChild("UsernameAwayText").GetComponent<Text>().color = _red;
                }

                goalRow.transform.FindChild("UsernameAwayText").GetComponent<Text>().text = username;

                goalRow.transform.FindChild("MinHomeText").gameObject.SetActive(false);
                goalRow.transform.FindChild("UsernameHomeText").gameObject.SetActive(false);
            }
            goalRow.transform.FindChild("ScoreText").GetComponent<Text>().text = scorers[0] + "-" + scorers[1];
        }
    }

    /// <summary>
    /// Fills the stats header the same way as the overview header, then writes seven fixed stat
    /// rows, MatchDetailsStatsItem0 to Item6. Each row takes its home value from index 0 and its
    /// away value from index 1 of the matching array.
    /// </summary>
    public void SetMatchDetailsStats()
    {
        Transform item = GameObject.Find("MatchDetailsStatsTop").transform;
        if (StaticListData.matchDetTeamnames[0] == string.Empty)
        {
            item.FindChild("HomeText").GetComponent<Text>().text = "Deleted team";
            item.FindChild("HomeText").GetComponent<Text>().color = _red;
        }
        else
        {
            item.FindChild("HomeText").GetComponent<Text>().text = StaticListData.matchDetTeamnames[0];
            item.FindChild("HomeText").GetComponent<Text>().color = _white;
        }

        if (StaticListData.matchDetTeamnames[1] == string.Empty)
        {
            item.FindChild("AwayText").GetComponent<Text>().text = "Deleted team";
            item.FindChild("AwayText").GetComponent<Text>().color = _red;
        }
        else
        {
            item.FindChild("AwayText").GetComponent<Text>().text = StaticListData.matchDetTeamnames[1];
            item.FindChild("AwayText").GetComponent<Text>().color = _white;
        }

        item.FindChild("ScoreText").GetComponent<Text>().text = StaticListData.matchDetScore[0] + "-" + StaticListData.matchDetScore[1];

        item = GameObject.Find("MatchDetailsStatsItem0").transform;
        // Only possession gets a percent sign; the other six rows show plain counts.
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetPossession[0] + "%";
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetPossession[1] + "%";

        item = GameObject.Find("MatchDetailsStatsItem1").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetShotsTotal[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetShotsTotal[1];

        item = GameObject.Find("MatchDetailsStatsItem2").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetShotsOnTarget[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetShotsOnTarget[1];

        item = GameObject.Find("MatchDetailsStatsItem3").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetGoalKicks[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetGoalKicks[1];

        item = GameObject.Find("MatchDetailsStatsItem4").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetCorners[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetCorners[1];

        item = GameObject.Find("MatchDetailsStatsItem5").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetThrowins[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetThrowins[1];

        item = GameObject.Find("MatchDetailsStatsItem6").transform;
        item.FindChild("HomeText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetOffsides[0];
        item.FindChild("AwayText").GetComponent<Text>().text = string.Empty + StaticListData.matchDetOffsides[1];
    }
}
