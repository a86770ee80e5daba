/*
 * Drives several menu screens: a striped team-stats table, role changes, kicks and invite cancels
 * for team members, match-result tabs, per-receiver chat windows, league and challenge requests,
 * and the user, play and VIP settings panels. Screen state is shared through the static StaticData
 * and StaticListData fields, which other handlers fill and read. Roster actions follow one order:
 * change the local list, clear the old rows with DeleteInstantiatedItems, rebuild the rows, then
 * send the change to the server. Each server request is a Lidgren message sent ReliableOrdered on
 * channel 0 whose first byte is a NetMSOutPacketTypes value. Chat windows are scene objects tagged
 * "ChatItem" and are found by their receiver name and receiver type.
 */
using UnityEngine;
using UnityEngine.UI;										// for Text
using System;												// for DateTime.Now
using Lidgren.Network;

public partial class MenuHandler : MonoBehaviour {

    /// <summary>
    /// Adds one row per team under "TeamStatsArea", taking field i from each of the parallel
    /// _teamStats lists, so each of those lists must hold at least teamStatsCount entries.
    /// </summary>
    public void SetTeamStats()
    {
        Transform teamStatsArea = GameObject.Find("TeamStatsArea").transform;
        GameObject teamStatsObject;
        // Alternates the row background: rows 0, 2, 4 take the odd branch and rows 1, 3, 5 take
        // the even sprite.
        bool oddBool = false;

        for (int i = 0; i < StaticListData.teamStatsCount; i++)
        {
            // instantiate new prefab to panel and set it to panel
            teamStatsObject = Instantiate(teamStatsItem);
            teamStatsObject.transform.SetParent(teamStatsArea);
            // SetParent keeps the world transform by default, which can change the local scale
            // under a scaled canvas, so the scale is reset to 1 after parenting.
            teamStatsObject.transform.localScale = new Vector3(1, 1, 1);

            // change background color in every second
            if (oddBool)
            {
                oddBool = false;
                teamStatsObject.GetComponent<Image>().sprite = even;
            }
            else
            {
                oddBool = true;
                // On iPhone and Android the odd rows get no background image at all; elsewhere
                // they use the odd sprite.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    teamStatsObject.GetComponent<Image>().enabled = false;
                }
                else
                {
                    teamStatsObject.GetComponent<Image>().sprite = odd;
                }
            }

            // set data
            teamStatsObject.transform.FindChild("TeamnameText").GetComponent<Text>().text = StaticListData._teamStatsTeamname[i];
            teamStatsObject.transform.FindChild("LocationText").GetComponent<Text>().text = StaticData.LocationToString(StaticListData._teamStatsLocation[i]);
            // Concatenating with string.Empty turns the numeric value into its text, for example a
            // rank of 3 becomes "3".
            teamStatsObject.transform.FindChild("RankText").GetComponent<Text>().text = string.Empty + StaticListData._teamStatsRank[i];
            teamStatsObject.transform.FindChild("AppsText").GetComponent<Text>().text = string.Empty + StaticListData._teamStatsApps[i];
            teamStatsObject.transform.FindChild("WinsText").GetComponent<Text>().text = string.Empty + StaticListData._teamStatsWins[i];
            teamStatsObject.transform.FindChild("DrawsText").GetComponent<Text>().text = string.Empty + StaticListData._teamStatsDraws[i];
            teamStatsObject.transform.FindChild("LossesText").GetComponent<Text>().text = string.Empty + StaticListData._teamStatsLosses[i];
        }
    }

    /// <summary>
    /// Shows the panel with the given message; the button caption also decides whether the button
    /// is shown at all.
    /// </summary>
    public void ShowInfoMsgPanel(string infoText, string buttonText)
    {
        infoMsgPanel.SetActive(true);
        infoMsgPanel.transform.FindChild("TextWhite").GetComponent<Text>().text = infoText;

        // An empty caption hides the button, which leaves the panel with no button of its own to
        // close it; any caption shows the button and sets its text.
        if (buttonText == string.Empty)
        {
            if (infoMsgPanel.transform.FindChild("Button").gameObject.activeInHierarchy)
            {
                infoMsgPanel.transform.FindChild("Button").gameObject.SetActive(false);
            }
        }
        else
        {
            infoMsgPanel.transform.FindChild("Button").gameObject.SetActive(true);
            infoMsgPanel.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = buttonText;
        }
    }

    // hides panel on OK button
    public void InfoMsgOKClick() { infoMsgPanel.SetActive(false); }

    // shows owner message box from  change adminstrator panel
    public void ConfirmOwnerPass()
    {
        if (changeAdmasPanel.activeInHierarchy) { changeAdmasPanel.SetActive(false); }
        confirmOwnerChangePanel.SetActive(true);
    }

    // changes the adminstrator status
    public void ChangeAdmasStatusClick(int admas)
    {
        // Both dialogs are closed first, so confirming and cancelling (-1) both end with no dialog
        // open.
        if (changeAdmasPanel.activeInHierarchy) { changeAdmasPanel.SetActive(false); }
        if (confirmOwnerChangePanel.activeInHierarchy) { confirmOwnerChangePanel.SetActive(false); }

        if (admas == -1) { return; }

        // Sets the new role on the first list entry whose name matches the chosen user; _username
        // and _TeamPlrsAdmas are indexed together, so position i in both is the same player.
        for (int i = 0; i < StaticListData._username.Count; i++)
        {
            if (StaticListData._username[i] == StaticData.usernameChangeAdmasStatus)
            {
                StaticListData._TeamPlrsAdmas[i] = (byte)admas;
                break;
            }
        }

        // if ownership changed
        if (admas == 3)
        {
            StaticData.admas = 2;

            for (int i = 0; i < StaticListData._username.Count; i++)
            {
                if (StaticListData._username[i] == StaticData.username)
                {
                    StaticListData._TeamPlrsAdmas[i] = StaticData.admas;
                    break;
                }
            }
        }

        // When the user changed their own entry, their own role becomes the new value; this runs
        // after the ownership block, so it has the last word.
        if (StaticData.usernameChangeAdmasStatus == StaticData.username)
        {
            StaticData.admas = (byte)admas;

            for (int i = 0; i < StaticListData._username.Count; i++)
            {
                if (StaticListData._username[i] == StaticData.username)
                {
                    StaticListData._TeamPlrsAdmas[i] = StaticData.admas;
                    break;
                }
            }
        }

        // The players screen is rebuilt from the changed lists before the server hears of the
        // change.
        DeleteInstantiatedItems();
        SetTeamPlayers();
        ShowTeamScreenPanel(TeamScreenItem.Players);

        // change adminstrator status in server
        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        // Packet layout: type byte, new role as one byte, then the target user name.
        message.Write((byte)NetMSOutPacketTypes.ChangeAdmasStatus);
        message.Write((byte)admas);
        message.Write(StaticData.usernameChangeAdmasStatus);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void AdmasButtonClick(Text username)
    {
        // Stores the target user name in a static so that ChangeAdmasStatusClick can read it after
        // the dialog closes.
        StaticData.usernameChangeAdmasStatus = username.text;
        GameObject panel = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().changeAdmasPanel;

        // Only a user whose own role is 3 can press the owner button in the dialog; it is reset on
        // each opening, so a stale state never carries over.
        if (StaticData.admas == 3) { panel.transform.FindChild("Panel").FindChild("OwnerButton").GetComponent<Button>().interactable = true; }
        else { panel.transform.FindChild("Panel").FindChild("OwnerButton").GetComponent<Button>().interactable = false; }

        panel.SetActive(true);
    }

    public void KickButtonClick(Text username)
    {
        // Remembers the user to kick until ConfirmKick runs.
        StaticData.usernameToBekick = username.text;
        GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmKickPanel.SetActive(true);
    }

    public void ConfirmKick(int action)
    {
        if (GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmKickPanel.activeInHierarchy)
        {
            GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmKickPanel.SetActive(false);
        }

        // An action of 0 means cancel: the dialog is closed and nothing is changed or sent.
        if (action == 0) { return; }

        for (int i = 0; i < StaticListData._username.Count; i++)
        {
            if (StaticListData._username[i] == StaticData.usernameToBekick)
            {
                // The entry is blanked, not removed, so the list keeps its length and the indices
                // of the parallel role list stay in step.
                StaticListData._username[i] = string.Empty;
                break;
            }
        }

        DeleteInstantiatedItems();
        SetTeamPlayers();
        ShowTeamScreenPanel(TeamScreenItem.Players);

        // send kick player to server
        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.Kick);
        // Packet layout: type byte, then the kicked user's name.
        message.Write(StaticData.usernameToBekick);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void CancelInviteClick(Text username)
    {
        // Blanks the first matching invite name, keeping the list length unchanged, rebuilds the
        // invite rows, then sends the name to the server.
        for (int i = 0; i < StaticListData._inviteUsername.Count; i++)
        {
            if (StaticListData._inviteUsername[i] == username.text)
            {
                StaticListData._inviteUsername[i] = string.Empty;
                break;
            }
        }

        DeleteInstantiatedItems();
        SetTeamInvites();

        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.CancelInvite);
        message.Write(username.text);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void ResultOverviewClick()
    {
        // Each result tab shows its panel first, clears the rows left by the previous tab, then
        // fills the new tab.
        ShowMatchDetailsPanel(MatchDetailsItem.ResultOverview, false);
        DeleteInstantiatedItems();
        SetMatchDetailsOverview();
    }

    public void ResultStatsClick()
    {
        ShowMatchDetailsPanel(MatchDetailsItem.ResultStats, false);
        DeleteInstantiatedItems();
        SetMatchDetailsStats();
    }

    public void ResultPlayersClick(bool isHome)
    {
        // isHome picks which side's players are shown, and is passed to both the panel and the row
        // builder.
        ShowMatchDetailsPanel(MatchDetailsItem.ResultPlayers, isHome);
        DeleteInstantiatedItems();
        SetMatchDetailsPlayers(isHome);
    }

    public void OpenChatWindowUser(Text username)
    {
        // A chat window is created on first use, and the messages of that receiver are then shown.
        GenerateNewChatItemIfNeeded(username.text, ReceiverType.User);
        ShowChatMessages(username.text, ReceiverType.User);
    }

    public void OpenChatWindowTeam(Text teamname)
    {
        GenerateNewChatItemIfNeeded(teamname.text, ReceiverType.Team);
        ShowChatMessages(teamname.text, ReceiverType.Team);
    }

    public void AddChatMessage(string receiver, string message, ReceiverType receiverType)
    {
        // get time and add to message oject
        DateTime newtime = DateTime.Now;
        // "H" is the 24-hour hour without a leading zero, so 9:05:03 AM gives "9:05:03" and the
        // stored line becomes "9:05:03 text".
        string time = newtime.ToString("H:mm:ss");
        message = time + " " + message;

        // Find chatitem oject and add message and do methods, if needed
        GameObject[] chatItemObjects = GameObject.FindGameObjectsWithTag("ChatItem");
        foreach (GameObject chatItemObject in chatItemObjects)
        {
            ChatItem chatItem = chatItemObject.GetComponent<ChatItem>();
            if (chatItem.receiver == receiver && chatItem.receiverType == receiverType)
            {
                chatItem.messages.Add(message);

                // If this conversation is not the one on screen, the unread count rises and its
                // badge shows the count; otherwise the open view is redrawn at once.
                if (StaticData.activeChatReceiver != receiver || StaticData.activeChatReceiverType != receiverType)
                {
                    chatItem.unreadedCount++;
                    chatItemObject.transform.FindChild("Image").GetComponent<Image>().enabled = true;
                    chatItemObject.transform.FindChild("Image").FindChild("TextWhite").GetComponent<Text>().text = string.Empty + chatItem.unreadedCount;
                }
                else { ShowChatMessages(receiver, receiverType); }
                break;
            }
        }
    }

    public void GenerateNewChatItemIfNeeded(string receiver, ReceiverType receiverType)
    {
        // A window counts as existing only when both the receiver name and the receiver type
        // match, so a user and a team with the same name get separate windows.
        bool exists = false;
        GameObject[] chatItemObjects = GameObject.FindGameObjectsWithTag("ChatItem");
        foreach (GameObject chatItemObject in chatItemObjects)
        {
            ChatItem chatItem = chatItemObject.GetComponent<ChatItem>();
            if (chatItem.receiver == receiver && chatItem.receiverType == receiverType)
            {
                exists = true;
                break;
            }
        }

        if (!exists)
        {
            Transform chatSideArea = GameObject.Find("ChatSideArea").transform;

            // The prefab reference is filled lazily from the scene's MenuHandler instance when
            // this component's own field is null.
            if (chatItem == null) { chatItem = GameObject.Find("MenuHandler").GetComponent<MenuHandler>().chatItem; }
            GameObject chatItemObject = Instantiate(chatItem);
            chatItemObject.transform.SetParent(chatSideArea);
            chatItemObject.transform.localScale = new Vector3(1, 1, 1);

            // The label shows the receiver, and the ChatItem component stores the receiver and
            // type that later lookups match against.
            chatItemObject.transform.FindChild("Button").Find("Text").GetComponent<Text>().text = receiver;
            chatItemObject.GetComponent<ChatItem>().receiver = receiver;
            chatItemObject.GetComponent<ChatItem>().receiverType = receiverType;
        }
    }

    /// <summary>
    /// Opens one chat window: it highlights its label, rebuilds the message box from its stored
    /// lines, clears its unread badge and makes it the active receiver.
    /// </summary>
    public void ShowChatMessages(GameObject chatItemObject)
    {
        // change color to selected one
        GameObject[] chatItemObjects = GameObject.FindGameObjectsWithTag("ChatItem");
        foreach (GameObject chatObject in chatItemObjects)
        {
            // Every chat label is reset to white first, so that only the selected one ends up
            // yellow.
            chatObject.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().color = _white;
        }
        chatItemObject.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().color = _yellow;

        ChatItem chatItem = chatItemObject.GetComponent<ChatItem>();
        InputField chatMessages = GameObject.Find("ChatMessagesInputField").GetComponent<InputField>();
        // The whole history is written again on each call, one message per line, instead of
        // appending only the newest line.
        chatMessages.text = string.Empty;
        for (int i = 0; i < chatItem.messages.Count; i++)
        {
            chatMessages.text = chatMessages.text + chatItem.messages[i] + Environment.NewLine;
        }

        // reset unreaded count
        chatItem.unreadedCount = 0;
        chatItemObject.transform.FindChild("Image").GetComponent<Image>().enabled = false;
        chatItemObject.transform.FindChild("Image").FindChild("TextWhite").GetComponent<Text>().text = string.Empty;

        // send messages
        StaticData.activeChatReceiver = chatItem.receiver;
        StaticData.activeChatReceiverType = chatItem.receiverType;
        ChatInputFieldsVisible(true);

        // move to latest message
        chatMessages.MoveTextEnd(false);

        // The public chat hides its show and close buttons; user and team chats show them.
        if (chatItem.receiverType == ReceiverType.Public)
        {
            if (chatPanelStuff == null) { chatPanelStuff = GameObject.Find("ChatPanelStuff"); }
            chatPanelStuff.transform.FindChild("ChatShowButton").gameObject.SetActive(false);
            chatPanelStuff.transform.FindChild("ChatCloseButton").gameObject.SetActive(false);
        }
        else
        {
            if (chatPanelStuff == null) { chatPanelStuff = GameObject.Find("ChatPanelStuff"); }
            chatPanelStuff.transform.FindChild("ChatShowButton").gameObject.SetActive(true);
            chatPanelStuff.transform.FindChild("ChatCloseButton").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Finds the window by receiver name and type and opens it through the GameObject overload.
    /// </summary>
    public void ShowChatMessages(string receiver, ReceiverType receiverType)
    {
        GameObject chatItemObject = null;
        GameObject[] chatItemObjects = GameObject.FindGameObjectsWithTag("ChatItem");
        foreach (GameObject aChatItemObject in chatItemObjects)
        {
            ChatItem chatItem = aChatItemObject.GetComponent<ChatItem>();
            if (chatItem.receiver == receiver && chatItem.receiverType == receiverType)
            {
                chatItemObject = aChatItemObject;
                break;
            }
        }
        ShowChatMessages(chatItemObject);
    }

    // set visibility for inputfields
    private void ChatInputFieldsVisible(bool visible)
    {
        // The panel is looked up by name only once and then kept in the field.
        if (chatPanelStuff == null) { chatPanelStuff = GameObject.Find("ChatPanelStuff"); }

        RectTransform chatPanelRect = chatPanelStuff.GetComponent<RectTransform>();
        // Hiding moves the panel to 9999,9999 instead of deactivating it, which keeps the object
        // active while it is out of view.
        if (visible) { chatPanelRect.anchoredPosition = new Vector2(0, 0); }
        else { chatPanelRect.anchoredPosition = new Vector2(9999, 9999); }
    }

    // closes chat window
    public void CloseChat()
    {
        // Finds the window of the active conversation, destroys it and hides the input panel.
        GameObject chatItemObject = null;
        GameObject[] chatItemObjects = GameObject.FindGameObjectsWithTag("ChatItem");
        foreach (GameObject aChatItemObject in chatItemObjects)
        {
            ChatItem chatItem = aChatItemObject.GetComponent<ChatItem>();
            if (chatItem.receiver == StaticData.activeChatReceiver && chatItem.receiverType == StaticData.activeChatReceiverType)
            {
                chatItemObject = aChatItemObject;
                break;
            }
        }

        // Only the receiver name is cleared; the receiver type keeps its last value.
        StaticData.activeChatReceiver = string.Empty;
        Destroy(chatItemObject);
        ChatInputFieldsVisible(false);
    }

    public void SendChatMessageEndEdit(InputField inputField)
    {
        // Sending on end of edit happens only on iPhone and Android; on other platforms this
        // handler does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            SendChatMessage(inputField);
        }
    }

    public void SendChatMessage(InputField inputField)
    {
        // Empty input sends nothing.
        if (inputField.text == string.Empty) { return; }

        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        // Packet layout: type byte, receiver type as a byte, receiver name, then the text.
        message.Write((byte)NetMSOutPacketTypes.ChatMsg);
        message.Write((byte)StaticData.activeChatReceiverType);
        message.Write(StaticData.activeChatReceiver);
        message.Write(inputField.text);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);

        // The sender sees their own line at once, in the form "username: text" after the time
        // stamp, without waiting for the server.
        AddChatMessage(StaticData.activeChatReceiver, StaticData.username + ": " + inputField.text, StaticData.activeChatReceiverType);
        inputField.text = string.Empty;
    }

    public void JoinToLeague()
    {
        // A team with no played matches gets an info message and no request is sent.
        if (StaticListData.ownTeamMatchCount == 0)
        {
            ShowInfoMsgPanel("Your team needs least 1 played match.", "OK");
            return;
        }

        // The join button is hidden before the request goes out.
        competitionJoinButton.gameObject.SetActive(false);
        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.JoinLeague);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void ChallengeClick(Text teamname)
    {
        // The request is sent only when a team name is given, the user has a team id other than 0
        // and a role other than 0.
        if (teamname.text == string.Empty) { return; }
        if (StaticData.tID == 0) { return; }
        if (StaticData.admas == 0) { return; }

        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.AddChallenge);
        message.Write(teamname.text);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void ChangeKit(int homeAway)
    {
        // homeAway 0 toggles the home kit and any other value toggles the away kit; style 0
        // becomes 1 and any other style becomes 0, and the screen is then redrawn.
        if (homeAway == 0)
        {
            if (StaticListData.challActiveShirtStyle[0] == 0) { StaticListData.challActiveShirtStyle[0] = 1; }
            else { StaticListData.challActiveShirtStyle[0] = 0; }
        }
        else
        {
            if (StaticListData.challActiveShirtStyle[1] == 0) { StaticListData.challActiveShirtStyle[1] = 1; }
            else { StaticListData.challActiveShirtStyle[1] = 0; }
        }
        SetChallenceScreen();
    }

    public void ChangePreferredServerLocation(int preferredLocation)
    {
        // Stores the location index given by the control.
        StaticListData.preferredLocation = (byte)preferredLocation;
    }

    public void StartChallengeClick()
    {
        // The toggles are read in order, so if more than one is on the highest index wins; if none
        // is on, the stored value is kept.
        if (challengePanel.transform.FindChild("ChallengeLocationToggle0").GetComponent<Toggle>().isOn) { StaticListData.preferredLocation = 0; }
        if (challengePanel.transform.FindChild("ChallengeLocationToggle1").GetComponent<Toggle>().isOn) { StaticListData.preferredLocation = 1; }
        if (challengePanel.transform.FindChild("ChallengeLocationToggle2").GetComponent<Toggle>().isOn) { StaticListData.preferredLocation = 2; }

        // Any value above 2 counts as no location chosen, and the challenge is not started.
        if (StaticListData.preferredLocation > 2) { ShowInfoMsgPanel("You need to select location", "OK"); return; }

        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.StartChallenge);

        // Writes team id and shirt style for side 0 and then side 1, followed by the location
        // byte.
        for (int i = 0; i < 2; i++)
        {
            message.Write(StaticListData.challTID[i]);
            message.Write(StaticListData.challActiveShirtStyle[i]);
        }

        message.Write(StaticListData.preferredLocation);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);

        // After sending, the play screen is set to show no sub-panel.
        ShowPlayScreenPanel(PlayScreenItem.None);
    }

    private void SetUserSettings()
    {
        // The flag is off while the controls are filled, so the toggle's change event does not
        // make LFTToggleClick send the loaded value back to the server.
        StaticListData.LFTToggleEnabled = false;

        // Editing works on temp copies of skin, hair and body, so the saved values stay as they
        // are until saved.
        StaticListData.tempskin = StaticListData.skin;
        StaticListData.temphair = StaticListData.hair;
        StaticListData.tempbody = StaticListData.body;

        userSettingsPanel.transform.FindChild("OutlookSlider").GetComponent<Slider>().value = GetIDFromSkinHair();
        userSettingsPanel.transform.FindChild("BodySizeSlider").GetComponent<Slider>().value = StaticListData.tempbody;
        userSettingsPanel.transform.FindChild("LookingForTeamToggle").GetComponent<Toggle>().isOn = StaticListData._LFT;

        // The preview and ability texts are drawn from the temp values set above.
        ChangePlayerOutlookSkinHair();
        ChangePlayerOutlookBody();
        SetAbilityTexts();

        // The save button starts hidden for a freshly loaded form.
        userSettingsSaveButton.SetActive(false);

        StaticListData.LFTToggleEnabled = true;
    }

    private void SetUserSettings2()
    {
        // The play settings start from skin 0, hair 1 and body 1, not from the user's saved look.
        StaticListData.tempskin = 0;
        StaticListData.temphair = 1;
        StaticListData.tempbody = 1;

        if (adsObject == null) { adsObject = GameObject.Find("AdsObject").GetComponent<AdsObject>(); }

        // The video option is shown only when the ad object reports a video is available, and
        // hidden otherwise.
        if (adsObject.IsAnyVideoAvailable()) { GameObject.Find("VipOption0").SetActive(true); }
        else if (GameObject.Find("VipOption0").activeInHierarchy) { GameObject.Find("VipOption0").SetActive(false); }

        // When the "FBLike" preference is 1 the like option is hidden; with any other value it is
        // left as it is.
        if (PlayerPrefs.GetInt("FBLike", 0) == 1)
        {
            if (GameObject.Find("VipOptionLike").activeInHierarchy) { GameObject.Find("VipOptionLike").SetActive(false); }
        }

        googlePay = GameObject.Find("GooglePay").GetComponent<GooglePay>();

        // With in-app billing on, purchased products are consumed, then the three paid options are
        // shown with the prices of _skus 0, 1 and 2, so _skus needs at least three entries.
        if (googlePay.isGoogleIABEnabled)
        {
            GoogleIAB.consumeProducts(googlePay._skus);
            GameObject.Find("VipOption1").SetActive(true);
            GameObject.Find("VipOption2").SetActive(true);
            GameObject.Find("VipOption3").SetActive(true);

            GameObject.Find("VipOption1").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[0]);
            GameObject.Find("VipOption2").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[1]);
            GameObject.Find("VipOption3").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[2]);
        }
        else
        {
            // Without billing the three paid options are hidden.
            if (GameObject.Find("VipOption1").activeInHierarchy) { GameObject.Find("VipOption1").SetActive(false); }
            if (GameObject.Find("VipOption2").activeInHierarchy) { GameObject.Find("VipOption2").SetActive(false); }
            if (GameObject.Find("VipOption3").activeInHierarchy) { GameObject.Find("VipOption3").SetActive(false); }
        }

        playSettingsPanel.transform.FindChild("OutlookSlider").GetComponent<Slider>().value = GetIDFromSkinHair();
        playSettingsPanel.transform.FindChild("BodySizeSlider").GetComponent<Slider>().value = StaticListData.tempbody;

        ChangePlayerOutlookSkinHair2();
        ChangePlayerOutlookBody2();
        SetAbilityTexts2();

        playSettingsPanel.transform.FindChild("PlaySettingsSaveButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the VIP screen and sets which offers are visible, with the same rules as the play
    /// settings panel.
    /// </summary>
    public void GetVipClick()
    {
        ShowUserScreenPanel(UserScreenItem.GetVip);
        DeleteInstantiatedItems();

        if (adsObject == null) { adsObject = GameObject.Find("AdsObject").GetComponent<AdsObject>(); }

        if (adsObject.IsAnyVideoAvailable()) { GameObject.Find("GetVip0").SetActive(true); }
        else if (GameObject.Find("GetVip0").activeInHierarchy) { GameObject.Find("GetVip0").SetActive(false); }

        if (PlayerPrefs.GetInt("FBLike", 0) == 1)
        {
            if (GameObject.Find("GetVipLike").activeInHierarchy) { GameObject.Find("GetVipLike").SetActive(false); }
        }

        googlePay = GameObject.Find("GooglePay").GetComponent<GooglePay>();

        if (googlePay.isGoogleIABEnabled)
        {
            GoogleIAB.consumeProducts(googlePay._skus);
            GameObject.Find("GetVip1").SetActive(true);
            GameObject.Find("GetVip2").SetActive(true);
            GameObject.Find("GetVip3").SetActive(true);

            GameObject.Find("GetVip1").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[0]);
            GameObject.Find("GetVip2").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[1]);
            GameObject.Find("GetVip3").transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = googlePay.GetPrice(googlePay._skus[2]);
        }
        else
        {
            if (GameObject.Find("GetVip1").activeInHierarchy) { GameObject.Find("GetVip1").SetActive(false); }
            if (GameObject.Find("GetVip2").activeInHierarchy) { GameObject.Find("GetVip2").SetActive(false); }
            if (GameObject.Find("GetVip3").activeInHierarchy) { GameObject.Find("GetVip3").SetActive(false); }
        }
    }

    // store new lft setting if toggle is set and store datas do server
    public void LFTToggleClick()
    {
        // if statics are set from server, Toggle.value or Slider.value does not send events to Text
        if (!StaticListData.LFTToggleEnabled) { return; }

        // Reads the toggle's current state and sends it to the server as one bool after the type
        // byte.
        StaticListData._LFT = GameObject.Find("LookingForTeamToggle").GetComponent<Toggle>().isOn;

        NetOutgoingMessage message = clientToMS.client.CreateMessage();
        message.Write((byte)NetMSOutPacketTypes.SaveLFT);
        message.Write(StaticListData._LFT);
        clientToMS.client.SendMessage(message, NetDeliveryMethod.ReliableOrdered, 0);
    }

    // set texts to body ability
    private void SetAbilityTexts()
    {
        // Body 0 is small, 1 normal and 2 big, and each size sets three ability labels as good,
        // normal or bad in green, yellow or red; any other value leaves the labels unchanged.
        if (StaticListData.tempbody == 0)
        {
            userSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Small";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Good";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _green;
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Bad";
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _red;
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Bad";
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _red;
        }
        if (StaticListData.tempbody == 1)
        {
            userSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Normal";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Normal";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _yellow;
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Normal";
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _yellow;
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Normal";
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _yellow;
        }
        if (StaticListData.tempbody == 2)
        {
            userSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Big";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Bad";
            userSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _red;
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Good";
            userSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _green;
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Good";
            userSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _green;
        }
    }
}
