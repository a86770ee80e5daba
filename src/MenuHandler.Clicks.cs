/*
 * Click and input handlers for the menu screens, partly defining MenuHandler. Most handlers read
 * values from UI controls, found by scene name or by child paths under a panel, check them, and
 * then build a Lidgren message for clientToMS.client. That message starts with a
 * NetMSOutPacketTypes byte and is sent ReliableOrdered on channel 0, so the server receives fields
 * in the order they are written. Other handlers open a shared dialog (file chooser,
 * advanced-search list, colour picker) and put the follow-up work in its yes/no or OK/cancel
 * callbacks. State carried between calls lives in StaticData and StaticListData, such as
 * credentials, the chosen server, the team name and the temporary kit colours. Handlers that ask
 * for a new list first destroy the tagged list items built earlier.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Lidgren.Network;
using System.IO;

public partial class MenuHandler : MonoBehaviour {

    /// <summary>
    /// With autoLogin true the credentials come from StaticData, otherwise from the two named input
    /// fields. Both are trimmed, so "  bob " is checked and sent as "bob". The method returns
    /// without any message if a login or register is already pending, or if either value is empty
    /// or longer than 15 characters after trimming.
    /// </summary>
    public void LoginClick(bool autoLogin) {
        string un = string.Empty;
        string pw = string.Empty;

        if(autoLogin) {
            un = StaticData.username;
            pw = StaticData.password;
        } else {
            InputField usernameInputField = GameObject.Find("UsernameInputField").GetComponent<InputField>();
            InputField passwordInputField = GameObject.Find("PasswordInputField").GetComponent<InputField>();
            un = usernameInputField.text;
            pw = passwordInputField.text;
        }

        un = un.Trim();
        pw = pw.Trim();

        if(clientToMS.processingLoginOrRegister) {
            return;
        }
        if(un == string.Empty) {
            return;
        }
        if(pw == string.Empty) {
            return;
        }
        if(un.Length > 15) {
            return;
        }
        if(pw.Length > 15) {                    // yes, length of password = length of username
            return;
        }

        // Only the username is kept in PlayerPrefs, and the stored password is overwritten with an
        // empty string. The password stays in StaticData only, for the rest of the session.
        PlayerPrefs.SetString("NSMobileUsername", un);
        PlayerPrefs.SetString("NSMobilePassword", string.Empty);
        StaticData.username = un;
        StaticData.password = pw;
        
        // This flag is set before the send so that more clicks are dropped by the check above.
        // Nothing in this file clears it again.
        clientToMS.processingLoginOrRegister = true;
        
        // The payload order is packet type, username, password, then the platform byte.
        // RegisterClick writes the same layout with only the packet type changed.
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.LoginRequest);
        om.Write(un);
        om.Write(pw);
        om.Write(PlatformToByte());
        
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }
    
    /// <summary>
    /// This follows the same checks, storage and payload as the manual path of LoginClick, but
    /// always reads the input fields and sends RegisterRequest.
    /// </summary>
    public void RegisterClick() {
        InputField usernameInputField = GameObject.Find("UsernameInputField").GetComponent<InputField>();
        InputField passwordInputField = GameObject.Find("PasswordInputField").GetComponent<InputField>();
        string un = usernameInputField.text;
        string pw = passwordInputField.text;

        un = un.Trim();
        pw = pw.Trim();

        if(clientToMS.processingLoginOrRegister) {
            return;
        }
        if(un == string.Empty) {
            return;
        }
        if(pw == string.Empty) {
            return;
        }
        if(un.Length > 15) {
            return;
        }
        if(pw.Length > 15) {                    // yes, length of password = length of username
            return;
        }
        PlayerPrefs.SetString("NSMobileUsername", un);
        PlayerPrefs.SetString("NSMobilePassword", string.Empty);
        StaticData.username = un;
        StaticData.password = pw;
        
        clientToMS.processingLoginOrRegister = true;
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.RegisterRequest);
        om.Write(un);
        om.Write(pw);
        om.Write(PlatformToByte());
        
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// Maps the running platform to the byte sent with login and register: iPhone gives 1, Android
    /// gives 2, and any other platform (editor, desktop) gives 0.
    /// </summary>
    public byte PlatformToByte() {
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            return 1;
        } else if(Application.platform == RuntimePlatform.Android) {
            return 2;
        } else {
            return 0;
        }
    }
    
    /// <summary>
    /// Shows the play screen with no sub-panel and clears old list items. It then asks for the
    /// training server list straight away, so that list is the first content shown.
    /// </summary>
    public void PlayClick() {
        ShowMenuItem(MenuItems.PlayScreen, 2);
        ShowPlayScreenPanel(PlayScreenItem.None);
        DeleteInstantiatedItems();

        TrainingClick();
    }
    
    /// <summary>
    /// The trailing byte selects the kind of server list (0 here, 1 in MatchesClick). The reply is
    /// handled outside this file.
    /// </summary>
    public void TrainingClick() {
        DeleteInstantiatedItems();
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.OnlineServers);
        om.Write((byte)0);          // 0 = training
        
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void MatchesClick() {
        DeleteInstantiatedItems();
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.OnlineMatchServers);
        om.Write((byte)1);          // 1 = match
        
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void OnlineTeamsClick() {
        DeleteInstantiatedItems();

        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.OnlineTeams);
 
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// Only sets up the file chooser and its callbacks. The file is read, checked and uploaded when
    /// the user confirms a file, and either callback hides the chooser again.
    /// </summary>
    public void LogoChangeClick(bool isTeamLogo) {
        fileChooser.setup(FileChooser.OPENSAVE.OPEN, "png|jpg");
        fileChooser.callbackYes = (filename) => {
            fileChooser.gameObject.SetActive(false);
            Texture2D currentTexture = null;
            if(System.IO.File.Exists(filename)) {
                byte[] fileData;
                fileData = System.IO.File.ReadAllBytes(filename);
                // An empty file is dropped silently. Files over 100000 bytes show a message, so a
                // 100001-byte image is refused and anything up to 100000 is uploaded.
                if(fileData.Length == 0) {
                    return;
                }
                if(fileData.Length > 100000) {          // 100KB
                    ShowInfoMsgPanel("Image too big. Max size 100KB", "OK");
                    return;
                }
                // The 2x2 size is only a starting size, because Texture2D.LoadImage resizes the
                // texture to the decoded image. The sprite covers the whole texture with its pivot
                // at the bottom-left corner.
                currentTexture = new Texture2D(2, 2);
                currentTexture.LoadImage(fileData);
                if(isTeamLogo) {
                    GameObject.Find("LogoImage").GetComponent<Image>().sprite = Sprite.Create(currentTexture, new Rect(0.0f, 0.0f, currentTexture.width, currentTexture.height), Vector2.zero);
                } else {
                    GameObject.Find("UserLogoImage").GetComponent<Image>().sprite = Sprite.Create(currentTexture, new Rect(0.0f, 0.0f, currentTexture.width, currentTexture.height), Vector2.zero);
                }
                
                // Layout: packet type, team/user flag, int byte count, padding to a byte boundary,
                // then the raw bytes. The count lets the receiver know how many bytes to read
                // after the padding.
                NetOutgoingMessage om = clientToMS.client.CreateMessage();
                om.Write((byte)NetMSOutPacketTypes.LogoChange);
                om.Write(isTeamLogo);
                om.Write(fileData.Length);
                om.WritePadBits();
                om.Write(fileData);
                
                clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
                
                // The empty second argument is passed as the button text while the upload runs.
                // The final result is not handled here.
                ShowInfoMsgPanel("Uploading...", string.Empty);
            } else {
                Debug.Log("The file does not exist: " + filename);
            }
        };
        fileChooser.callbackNo = () => {
            fileChooser.gameObject.SetActive(false);
        };
    }
    
    /// <summary>
    /// Each AdvSearch* picker below fills the shared advSearchDialog with one list type. On a
    /// choice it writes the chosen text into the matching Item slot of the player or team search
    /// panel, and that text is read back later by AdvSearchPlrsClick or AdvSearchTeamsClick.
    /// </summary>
    public void AdvSearchNationality() {
        advSearchDialog.Setup(AdvSearchType.Nationality);
        advSearchDialog.callbackYes = ((clickedItem) => {
            advSearchDialog.gameObject.SetActive(false);
            playerStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Text").GetComponent<Text>().text = clickedItem;
        });
        advSearchDialog.callbackNo = () => {
            advSearchDialog.gameObject.SetActive(false);
        };
    }

    public void AdvSearchPosition() {
        advSearchDialog.Setup(AdvSearchType.Position);
        advSearchDialog.callbackYes = ((clickedItem) => {
            advSearchDialog.gameObject.SetActive(false);
            playerStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Text").GetComponent<Text>().text = clickedItem;
        });
        advSearchDialog.callbackNo = () => {
            advSearchDialog.gameObject.SetActive(false);
        };
    }
    
    public void AdvSearchHaveBeenOnline() {
        advSearchDialog.Setup(AdvSearchType.HaveBeenOnline);
        advSearchDialog.callbackYes = ((clickedItem) => {
            advSearchDialog.gameObject.SetActive(false);
            playerStatsAdvSearchPanel.transform.FindChild("Item4").FindChild("Text").GetComponent<Text>().text = clickedItem;
        });
        advSearchDialog.callbackNo = () => {
            advSearchDialog.gameObject.SetActive(false);
        };
    }

    public void AdvSearchTeamLocation() {
        advSearchDialog.Setup(AdvSearchType.TeamLocation);
        advSearchDialog.callbackYes = ((clickedItem) => {
            advSearchDialog.gameObject.SetActive(false);
            teamStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Text").GetComponent<Text>().text = clickedItem;
        });
        advSearchDialog.callbackNo = () => {
            advSearchDialog.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// This reuses the HaveBeenOnline list from the player search but writes into Item1 of the team
    /// search panel.
    /// </summary>
    public void AdvSearchTeamHaveBeenOnline() {
        advSearchDialog.Setup(AdvSearchType.HaveBeenOnline);
        advSearchDialog.callbackYes = ((clickedItem) => {
            advSearchDialog.gameObject.SetActive(false);
            teamStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Text").GetComponent<Text>().text = clickedItem;
        });
        advSearchDialog.callbackNo = () => {
            advSearchDialog.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// Every filter starts at -1 (empty string for country), which is sent when its toggle is off.
    /// Each enabled filter replaces that value with a code, so the server receives all six fields
    /// on every search.
    /// </summary>
    public void AdvSearchPlrsClick() {
        string country = string.Empty;
        int position = -1;
        int age = -1;
        int vip = -1;
        int haveBeenOnline = -1;
        int moneyMax = -1;
        
        if(playerStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            country = StaticData.countryNameTocountryCode(playerStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Text").GetComponent<Text>().text);
        }
        // The displayed text is mapped back to its index in advSearchDialog.positions, so a label
        // matching neither entry leaves the filter at -1.
        if(playerStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string pos = playerStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Text").GetComponent<Text>().text;
            if(pos == advSearchDialog.positions[0]) {
                position = 0;
            }
            if(pos == advSearchDialog.positions[1]) {
                position = 1;
            }
        }
        if(playerStatsAdvSearchPanel.transform.FindChild("Item2").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            // Age is typed text. Empty text keeps -1, and text that is not a whole number makes
            // Convert.ToInt32 throw before anything is sent.
            string strAge = playerStatsAdvSearchPanel.transform.FindChild("Item2").FindChild("InputField").GetComponent<InputField>().text;
            if(strAge != string.Empty) {
                age = Convert.ToInt32(strAge);
            }
        }
        // For the VIP and money filters only the toggle matters, and 0 is sent when it is on.
        if(playerStatsAdvSearchPanel.transform.FindChild("Item3").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            vip = 0;
        }
        if(playerStatsAdvSearchPanel.transform.FindChild("Item4").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string pos = playerStatsAdvSearchPanel.transform.FindChild("Item4").FindChild("Text").GetComponent<Text>().text;
            if(pos == advSearchDialog.haveBeenOnline[0]) {
                haveBeenOnline = 0;                                     // LastWeek
            }
            if(pos == advSearchDialog.haveBeenOnline[1]) {
                haveBeenOnline = 1;                                     // LastMonth
            }
            if(pos == advSearchDialog.haveBeenOnline[2]) {
                haveBeenOnline = 2;                                     // LastYear
            }
        }
        if(playerStatsAdvSearchPanel.transform.FindChild("Item5").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            moneyMax = 0;
        }

        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.AdvancedSearchPlayers);
        om.Write(country);
        om.Write(position);
        om.Write(age);
        om.Write(vip);
        om.Write(haveBeenOnline);
        om.Write(moneyMax);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// Team search follows the same scheme as the player search: -1 means the filter is off.
    /// Location and the online period are mapped to list indices, and the three typed numbers go
    /// through Convert.ToInt32, which throws on non-numeric text.
    /// </summary>
    public void AdvSearchTeamsClick() {
        int location = -1;
        int haveBeenOnline = -1;
        int adminsOnline = -1;
        int averageStrength = -1;
        int averageChemistry = -1;
        int money = -1;
        
        if(teamStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string pos = teamStatsAdvSearchPanel.transform.FindChild("Item0").FindChild("Text").GetComponent<Text>().text;
            // With "Lisbon" at teamLocation[2], for example, selecting it makes location 2. Text
            // matching none of the three entries keeps -1.
            if(pos == advSearchDialog.teamLocation[0]) {
                location = 0;
            }
            if(pos == advSearchDialog.teamLocation[1]) {
                location = 1;
            }
            if(pos == advSearchDialog.teamLocation[2]) {
                location = 2;
            }
        }
        if(teamStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string pos = teamStatsAdvSearchPanel.transform.FindChild("Item1").FindChild("Text").GetComponent<Text>().text;
            if(pos == advSearchDialog.haveBeenOnline[0]) {
                haveBeenOnline = 0;
            }
            if(pos == advSearchDialog.haveBeenOnline[1]) {
                haveBeenOnline = 1;
            }
            if(pos == advSearchDialog.haveBeenOnline[2]) {
                haveBeenOnline = 2;
            }
        }
        if(teamStatsAdvSearchPanel.transform.FindChild("Item2").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            adminsOnline = 0;
        }
        if(teamStatsAdvSearchPanel.transform.FindChild("Item3").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string strStrength = teamStatsAdvSearchPanel.transform.FindChild("Item3").FindChild("InputField").GetComponent<InputField>().text;
            if(strStrength != string.Empty) {
                averageStrength = Convert.ToInt32(strStrength);
            }
        }
        if(teamStatsAdvSearchPanel.transform.FindChild("Item4").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string strChem = teamStatsAdvSearchPanel.transform.FindChild("Item4").FindChild("InputField").GetComponent<InputField>().text;
            if(strChem != string.Empty) {
                averageChemistry = Convert.ToInt32(strChem);
            }
        }
        if(teamStatsAdvSearchPanel.transform.FindChild("Item5").FindChild("Toggle").GetComponent<Toggle>().isOn) {
            string strMoney = teamStatsAdvSearchPanel.transform.FindChild("Item5").FindChild("InputField").GetComponent<InputField>().text;
            if(strMoney != string.Empty) {
                money = Convert.ToInt32(strMoney);
            }
        }

        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.AdvancedSearchTeams);
        om.Write(location);
        om.Write(haveBeenOnline);
        om.Write(adminsOnline);
        om.Write(averageStrength);
        om.Write(averageChemistry);
        om.Write(money);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// Empty text is not sent. The boolean after the packet type tells the server which text to
    /// save: true here, and false in SaveUserText.
    /// </summary>
    public void SaveTeamText(InputField inputField) {
        if(inputField.text == string.Empty) {
            return;
        }
        
		NetOutgoingMessage om = clientToMS.client.CreateMessage();
		om.Write((byte)NetMSOutPacketTypes.SaveText);
        om.Write(true);
        om.Write(inputField.text);
		
        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void SaveUserText(InputField inputField) {
        if(inputField.text == string.Empty) {
            return;
        }
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.SaveText);
        om.Write(false);
        om.Write(inputField.text);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// kitPart selects which triple of tempTeamShirtRGB to overwrite: 0 gives 0–2, 1 gives 6–8, 2
    /// gives 9–11, 3 gives 12–14, 4 gives 18–20 and 5 gives 21–23. For parts 0 and 3, inc moves the
    /// write three places when the home or away toggle is off. The toggles are read when the picker
    /// opens, not when a colour is chosen.
    /// </summary>
    public void ChangeKitColors(int kitPart) {
        picker.gameObject.SetActive(true);
        bool baseHome = teamSettingsPanel.transform.FindChild("ToggleHome").GetComponent<Toggle>().isOn;
        bool baseAway = teamSettingsPanel.transform.FindChild("ToggleAway").GetComponent<Toggle>().isOn;
        int inc = 0;
        picker.callbackOK = (color) => {
            // Shows the save button so the edited temporary colours can be saved. Nothing is sent
            // to the server from this callback.
            teamSettingsSaveButton.SetActive(true);
            
            // Example: choosing part 0 while ToggleHome is off sets inc to 3, so the colour goes
            // to indices 3, 4 and 5.
            if(kitPart == 0) {
                if(!baseHome) {
                    inc += 3;
                }
                StaticListData.tempTeamShirtRGB[0 + inc] = color.r;
                StaticListData.tempTeamShirtRGB[1 + inc] = color.g;
                StaticListData.tempTeamShirtRGB[2 + inc] = color.b;
            }
            if(kitPart == 1) {
                StaticListData.tempTeamShirtRGB[6] = color.r;
                StaticListData.tempTeamShirtRGB[7] = color.g;
                StaticListData.tempTeamShirtRGB[8] = color.b;
            }
            if(kitPart == 2) {
                StaticListData.tempTeamShirtRGB[9] = color.r;
                StaticListData.tempTeamShirtRGB[10] = color.g;
                StaticListData.tempTeamShirtRGB[11] = color.b;
            }
            if(kitPart == 3) {
                if(!baseAway) {
                    inc += 3;
                }
                StaticListData.tempTeamShirtRGB[12 + inc] = color.r;
                StaticListData.tempTeamShirtRGB[13 + inc] = color.g;
                StaticListData.tempTeamShirtRGB[14 + inc] = color.b;
            }
            if(kitPart == 4) {
                StaticListData.tempTeamShirtRGB[18] = color.r;
                StaticListData.tempTeamShirtRGB[19] = color.g;
                StaticListData.tempTeamShirtRGB[20] = color.b;
            }
            if(kitPart == 5) {
                StaticListData.tempTeamShirtRGB[21] = color.r;
                StaticListData.tempTeamShirtRGB[22] = color.g;
                StaticListData.tempTeamShirtRGB[23] = color.b;
            }
            
            // After any change both kit previews are repainted from the temporary arrays. The mask
            // image is coloured only when that kit's style index in tempTeamShirtStyles is above
            // zero.
            Transform t = teamSettingsPanel.transform.FindChild("KitHome");
            t.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtBase, 0);
            if(StaticListData.tempTeamShirtStyles[0] > 0) {
                t.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtMask, 0);
            }
            t.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shorts, 0);
            t.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.socks, 0);
            t = teamSettingsPanel.transform.FindChild("KitAway");
            t.FindChild("shirtBase").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtBase, 1);
            if(StaticListData.tempTeamShirtStyles[1] > 0) {
                t.FindChild("mask").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shirtMask, 1);
            }
            t.FindChild("shorts").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.shorts, 1);
            t.FindChild("socks").GetComponent<Image>().color = GetColorFromArrayForTeamSettings(SID.socks, 1);
            picker.gameObject.SetActive(false);
        };
        picker.callbackCancel = () => {
            picker.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// Destroys all instances of every list-item tag used by the menu lists. Callers run it before
    /// requesting or showing a new list, so old rows never mix with the reply.
    /// </summary>
    public void DeleteInstantiatedItems() {
        DeleteGameObjectsWithTag("CompetitionItem");
        DeleteGameObjectsWithTag("CompetitionFixturesItem");
        DeleteGameObjectsWithTag("TeamResultPlayerItem");
        DeleteGameObjectsWithTag("TeamResultOverviewItem");
        DeleteGameObjectsWithTag("QuickSearchPlayersItem");
        DeleteGameObjectsWithTag("QuickSearchTeamsItem");
        DeleteGameObjectsWithTag("TeamStatsItem");
        DeleteGameObjectsWithTag("PlayerStatsItem");
        DeleteGameObjectsWithTag("OnlineTeamItem");
        DeleteGameObjectsWithTag("MatchesItem");
        DeleteGameObjectsWithTag("SameIPPlayerItem");
        DeleteGameObjectsWithTag("UserCareerItem");
        DeleteGameObjectsWithTag("UserInviteItem");
        DeleteGameObjectsWithTag("TrainingServerItem");
        DeleteGameObjectsWithTag("TeamPlayerItem");
        DeleteGameObjectsWithTag("TeamInviteItem");
        DeleteGameObjectsWithTag("TeamResultItem");
        DeleteGameObjectsWithTag("PlrsByNationItem");
    }
    
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the objects may still be found by name or
    /// tag for the rest of this frame.
    /// </summary>
    void DeleteGameObjectsWithTag(string _tag) {
        GameObject[] gameObjects;
        gameObjects = GameObject.FindGameObjectsWithTag(_tag);
        foreach(GameObject taggedObject in gameObjects) {
            Destroy(taggedObject);
        }
    }

    public void TrainingServernameClick(TrainingServerData trainingServerData) {
    }
    
    /// <summary>
    /// Non-VIP players do not connect right away. The server's IP and ID are stored, and the play
    /// settings panel is opened, where JoinToServer later connects with the stored values. VIP
    /// players connect at once.
    /// </summary>
    public void TrainingServerJoinClick(TrainingServerData trainingServerData) {
        if(!StaticData.IsVip()) {
            StaticData.selectedServerIP = trainingServerData.IP;
            StaticData.selectedServerUniqueID = trainingServerData.uniqueServerID;
            StaticData.isSpectator = false;
            ShowPlayScreenPanel(PlayScreenItem.PlaySettingsPanel);
            SetUserSettings2();
            return;
        }
        
        // Shows the confirm/cancel join control on the scene object named MenuHandler while the
        // connection is made.
        GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmCancelJoin.SetActive(true);
        
        ClientToGS clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
        
        StaticData.isSpectator = false;
        clientToGS.ConnectToGameServer(trainingServerData.IP, trainingServerData.uniqueServerID);
    }
    
    /// <summary>
    /// Spectator joins skip the VIP check and the settings panel. They set isSpectator before
    /// connecting, so the flag is already set when ConnectToGameServer runs.
    /// </summary>
    public void TrainingServerJoinClickSpectator(TrainingServerData trainingServerData) {
        GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmCancelJoin.SetActive(true);
        
        ClientToGS clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
        
        StaticData.isSpectator = true;
        clientToGS.ConnectToGameServer(trainingServerData.IP, trainingServerData.uniqueServerID);
    }
    
    /// <summary>
    /// Same flow as TrainingServerJoinClick, applied to match servers.
    /// </summary>
    public void MatchServerJoinClick(TrainingServerData trainingServerData) {
        if(!StaticData.IsVip()) {
            StaticData.selectedServerIP = trainingServerData.IP;
            StaticData.selectedServerUniqueID = trainingServerData.uniqueServerID;
            StaticData.isSpectator = false;
            ShowPlayScreenPanel(PlayScreenItem.PlaySettingsPanel);
            SetUserSettings2();
            return;
        }
        
		GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmCancelJoin.SetActive(true);
		
		ClientToGS clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
		
        StaticData.isSpectator = false;
        clientToGS.ConnectToGameServer(trainingServerData.IP, trainingServerData.uniqueServerID);
    }

	public void MatchServerJoinClickSpectator(TrainingServerData trainingServerData) {
		GameObject.Find("MenuHandler").GetComponent<MenuHandler>().confirmCancelJoin.SetActive(true);
		
		ClientToGS clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
		
        StaticData.isSpectator = true;
        clientToGS.ConnectToGameServer(trainingServerData.IP, trainingServerData.uniqueServerID);
    }
    
    /// <summary>
    /// Second step of the non-VIP join path: it connects with the server that
    /// TrainingServerJoinClick or MatchServerJoinClick stored in StaticData.
    /// </summary>
    public void JoinToServer() {
        confirmCancelJoin.SetActive(true);
        clientToGS.ConnectToGameServer(StaticData.selectedServerIP, StaticData.selectedServerUniqueID);
    }
    
    public void OwnUserClick() {
        clientToMS.RequestUserData(StaticData.username);
    }
    
    /// <summary>
    /// Looks up the ClientToMS component on the Clients object instead of using the class field,
    /// then requests data for the name shown in the clicked label.
    /// </summary>
    public void UserClick(Text username) {
        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        clientToMS.RequestUserData(username.text);
    }
    
    /// <summary>
    /// An empty team name opens the create-team screen instead of sending a request.
    /// </summary>
    public void OwnTeamClick() {
        if(StaticData.teamname == string.Empty) {
            ShowMenuItem(MenuItems.CreateTeamScreen, 1);
            return;
        }
        clientToMS.RequestTeamData(StaticData.teamname);
    }
    
    public void TeamClick(Text teamname) {
        ClientToMS clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
        clientToMS.RequestTeamData(teamname.text);
    }

    /// <summary>
    /// Opens the profile of the current chat partner: user data when the receiver type is User,
    /// team data for any other type.
    /// </summary>
    public void ShowUserOrTeam() {
        if(StaticData.activeChatReceiverType == ReceiverType.User) {
            clientToMS.RequestUserData(StaticData.activeChatReceiver);
        } else {
            clientToMS.RequestTeamData(StaticData.activeChatReceiver);
        }
    }

    /// <summary>
    /// Location stays -1 unless a location toggle is on. If more than one is on, the last one
    /// checked wins, so toggles 0 and 2 together give 2.
    /// </summary>
    public void CreateTeamClick() {
        InputField teamname = GameObject.Find("CreateTeamInputField").GetComponent<InputField>();
        bool allowjoin = GameObject.Find("AllowJoiningWithoutInviteToggle").GetComponent<Toggle>().isOn;
        sbyte location = -1;
        if(GameObject.Find("CreateTeamLocationToggle0").GetComponent<Toggle>().isOn) {
            location = 0;
        }
        if(GameObject.Find("CreateTeamLocationToggle1").GetComponent<Toggle>().isOn) {
            location = 1;
        }
        if(GameObject.Find("CreateTeamLocationToggle2").GetComponent<Toggle>().isOn) {
            location = 2;
        }
        
        // An empty team name returns silently, while a missing location shows a message.
        if(teamname.text == string.Empty) {
            return;
        }
        if(location == -1) {
            ShowInfoMsgPanel("You need to select location", "OK");
            return;
        }
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.CreateTeam);
        om.Write(teamname.text);
        om.Write(allowjoin);
        // The location is written as an sbyte, so it takes one byte on the wire, unlike the int
        // locations sent by the search and competition requests.
        om.Write(location);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// The search runs on end-edit only on iPhone and Android. On other platforms the search has to
    /// be started through QuickSearch directly.
    /// </summary>
    public void QuickSearchEndEdit(InputField inputField) {
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            QuickSearch(inputField);
        }
    }

    /// <summary>
    /// The input box is cleared only after a non-empty trimmed term is found, so an all-space entry
    /// stays in the box and is not sent.
    /// </summary>
    public void QuickSearch(InputField inputField) {
        string search = inputField.text.Trim();
		if(search == string.Empty) {
			return;
		}
        inputField.text = string.Empty;
        
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.QuickSearch);
        om.Write(search);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }
    
    /// <summary>
    /// The two quick-search buttons switch panels, clear the old rows, and then rebuild the list
    /// from the results already held locally. No new request is sent.
    /// </summary>
    public void QuickSearchPlayersButtonClick() {
        ShowQuickSearchScreenPanel(QuickSearchScreenItem.PlayersPanel);
        DeleteInstantiatedItems();
        SetSearchResultsPlayers();
    }
    
    public void QuickSearchTeamsButtonClick() {
        ShowQuickSearchScreenPanel(QuickSearchScreenItem.TeamsPanel);
        DeleteInstantiatedItems();
        SetSearchResultsTeams();
    }

    /// <summary>
    /// A player with a team ID above zero sends location -1 with division and group 0. A player
    /// without one asks for location 1, division 1, group 1.
    /// </summary>
    public void CompetitionsClick() {
        if(StaticData.tID > 0) {
            RequestCompetition(-1, 0, 0);
        } else {
            RequestCompetition(1, 1, 1);
        }
    }

	public void MiscClick() {
		NetOutgoingMessage om = clientToMS.client.CreateMessage();
		om.Write((byte)NetMSOutPacketTypes.MiscRequest);
		clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
	}

    public void CompetitionByLocClick(int location) {
        RequestCompetition(location, 1, 1);
    }

    /// <summary>
    /// The slider values are cast down, so a fractional value such as 2.7 becomes 2. They are
    /// combined with the location stored in StaticListData.
    /// </summary>
    public void CompetitionBySlidersClick() {
        byte division = (byte)currentDivSlider.GetComponent<Slider>().value;
        ushort group = (byte)currentGroupSlider.GetComponent<Slider>().value;
        
        RequestCompetition(StaticListData.competitionLocation, division, group);
    }

    /// <summary>
    /// Layout after the packet type: int location, byte division, ushort group. Every competition
    /// request in this file goes through this method.
    /// </summary>
    public void RequestCompetition(int location, byte division, ushort _group) {
        NetOutgoingMessage om = clientToMS.client.CreateMessage();
        om.Write((byte)NetMSOutPacketTypes.CompetitionCategories);
        om.Write(location);
        om.Write(division);
        om.Write(_group);

        clientToMS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }
}
