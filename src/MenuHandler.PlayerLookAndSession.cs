using UnityEngine;
using UnityEngine.UI;
using Lidgren.Network;



public partial class MenuHandler : MonoBehaviour {

    void SetAbilityTexts2() {
        if (StaticListData.tempbody == 0) {
            playSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Small";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Good";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _green;
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Bad";
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _red;
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Bad";
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _red;
        }
        if (StaticListData.tempbody == 1) {
            playSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Normal";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Normal";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _yellow;
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Normal";
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _yellow;
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Normal";
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _yellow;
        }
        if (StaticListData.tempbody == 2) {
            playSettingsPanel.transform.FindChild("BodyTypeText").GetComponent<Text>().text = "Big";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().text = "Bad";
            playSettingsPanel.transform.FindChild("Image0").FindChild("AbilityText0").GetComponent<Text>().color = _red;
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().text = "Good";
            playSettingsPanel.transform.FindChild("Image1").FindChild("AbilityText1").GetComponent<Text>().color = _green;
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().text = "Good";
            playSettingsPanel.transform.FindChild("Image2").FindChild("AbilityText2").GetComponent<Text>().color = _green;
        }
    }

    public void ChangePlayerOutlookSkinHair() {
        byte selected = (byte)userSettingsPanel.transform.FindChild("OutlookSlider").GetComponent<Slider>().value;
        
        if (selected == 0) { StaticListData.tempskin = 0; StaticListData.temphair = 0; } // A A
        if (selected == 1) { StaticListData.tempskin = 0; StaticListData.temphair = 1; } // A B
        if (selected == 2) { StaticListData.tempskin = 0; StaticListData.temphair = 2; } // A C
        if (selected == 3) { StaticListData.tempskin = 0; StaticListData.temphair = 3; } // A F
        if (selected == 4) { StaticListData.tempskin = 1; StaticListData.temphair = 0; } // B A
        if (selected == 5) { StaticListData.tempskin = 1; StaticListData.temphair = 1; } // B B

        userSettingsPanel.transform.FindChild("ModifyPlayerImage").GetComponent<Image>().sprite = modifyPlayers[GetSkinHairID()];
        userSettingsSaveButton.SetActive(true);
         
    }

    public void ChangePlayerOutlookSkinHair2() {
        byte selected = (byte)playSettingsPanel.transform.FindChild("OutlookSlider").GetComponent<Slider>().value;

        if (selected == 0) { StaticListData.tempskin = 0; StaticListData.temphair = 0; } // A A
        if (selected == 1) { StaticListData.tempskin = 0; StaticListData.temphair = 1; } // A B
        if (selected == 2) { StaticListData.tempskin = 0; StaticListData.temphair = 2; } // A C
        if (selected == 3) { StaticListData.tempskin = 0; StaticListData.temphair = 3; } // A F
        if (selected == 4) { StaticListData.tempskin = 1; StaticListData.temphair = 0; } // B A
        if (selected == 5) { StaticListData.tempskin = 1; StaticListData.temphair = 1; } // B B

        playSettingsPanel.transform.FindChild("ModifyPlayerImage").GetComponent<Image>().sprite = modifyPlayers[GetSkinHairID()];
        playSettingsPanel.transform.FindChild("PlaySettingsSaveButton").gameObject.SetActive(true);

    }

    public void ChangePlayerOutlookBody() {
        StaticListData.tempbody = (byte)userSettingsPanel.transform.FindChild("BodySizeSlider").GetComponent<Slider>().value;
        userSettingsPanel.transform.FindChild("ModifyPlayerImage").GetComponent<RectTransform>().sizeDelta = GetVector2FromBody();
        SetAbilityTexts();
        userSettingsSaveButton.SetActive(true);
        
    }

    public void ChangePlayerOutlookBody2() {
        StaticListData.tempbody = (byte)playSettingsPanel.transform.FindChild("BodySizeSlider").GetComponent<Slider>().value;
        playSettingsPanel.transform.FindChild("ModifyPlayerImage").GetComponent<RectTransform>().sizeDelta = GetVector2FromBody();
        SetAbilityTexts2();
        playSettingsPanel.transform.FindChild("PlaySettingsSaveButton").gameObject.SetActive(true);

    }
    Vector2 GetVector2FromBody() {
        if (StaticListData.tempbody == 0) {return new Vector2(32,65);}
        if (StaticListData.tempbody == 1) {return new Vector2(32, 70);}
        if (StaticListData.tempbody == 2) {return new Vector2(32, 75);}
        return new Vector2(32, 70);
    }
    int GetSkinHairID() {
        if (StaticListData.tempskin == 0) {
            if (StaticListData.temphair == 0) return 0; // A A
            if (StaticListData.temphair == 1) return 1; // A B
            if (StaticListData.temphair == 2) return 2; // A C
            if (StaticListData.temphair == 3) return 3; // A F
        }
        if (StaticListData.tempskin == 1) {
            if (StaticListData.temphair == 0) return 4; // B A
            if (StaticListData.temphair == 1) return 5; // B B
        }
        return 0;
    }

    int GetIDFromSkinHair() {
        if (StaticListData.tempskin == 0 && StaticListData.temphair == 0) return 0; // A A
        if (StaticListData.tempskin == 0 && StaticListData.temphair == 1) return 1; // A B
        if (StaticListData.tempskin == 0 && StaticListData.temphair == 2) return 2; // A C
        if (StaticListData.tempskin == 0 && StaticListData.temphair == 3) return 3; // A F
        if (StaticListData.tempskin == 1 && StaticListData.temphair == 0) return 4; // B A
        if (StaticListData.tempskin == 1 && StaticListData.temphair == 1) return 5; // B B
        return 0;
    }

    public void CancelJoin() {
        
        if (confirmCancelJoin.activeInHierarchy) { confirmCancelJoin.SetActive(false); }

        clientToGS.client.Disconnect("");

    }

    public void SaveUserSettings() {
        if (!StaticData.IsVip()) {
            ShowInfoMsgPanel("Only vip user can modify player", "OK");
            return;
        }

        userSettingsSaveButton.SetActive(false);
        StaticListData.skin = StaticListData.tempskin;
        StaticListData.hair = StaticListData.temphair;
        StaticListData.body = StaticListData.tempbody;

        NetOutgoingMessage msg = clientToMS.client.CreateMessage();
        
        msg.Write((byte)50);
        msg.Write(StaticListData.skin);
        msg.Write(StaticListData.hair);
        msg.Write(StaticListData.body);
        
        clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void SaveUserSettings2() {
        if (!StaticData.IsVip()) {
            ShowInfoMsgPanel("Only vip user can modify player", "OK");
            return;
        }

        playSettingsSaveButton.SetActive(false);
        StaticListData.skin = StaticListData.tempskin;
        StaticListData.hair = StaticListData.temphair;
        StaticListData.body = StaticListData.tempbody;

        NetOutgoingMessage msg = clientToMS.client.CreateMessage();

        msg.Write((byte)70);
        msg.Write(StaticListData.tempskin);
        msg.Write(StaticListData.temphair);
        msg.Write(StaticListData.tempbody);

        clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered, 0);


    }


    public void JoinWithoutInvite() {
        if (StaticData.tID > 0) { ShowInfoMsgPanel("You need to leave current team before joining to new team.","OK"); return; }

        NetOutgoingMessage msg = clientToMS.client.CreateMessage();

        msg.Write((byte)51);
        msg.Write(StaticListData.teamname); // not char,, just write it as string!        

        clientToMS.client.SendMessage(msg, NetDeliveryMethod.ReliableOrdered, 0);
    }


    

    

    public void ShowConnectingScreen(bool visible,string text) {
        
        if (visible) {
            connectingScreen.SetActive(true);
            connectingScreenText.text = text;
        }
        else {
            if (connectingScreen.activeInHierarchy) {connectingScreen.SetActive(false);}
        }
    }

    public void DownloadLatestVersion() {
        oldVersionPanel.SetActive(false);
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("https://itunes.apple.com/us/app/world-of-soccer-online/idYOUR_APP_STORE_ID");
        }
        else if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("market://details?id=com.fendevia.wos");
        }
        else {
            Application.OpenURL("http://downloads.example/wos.rar");
        }
    }

    public void Logout() {
        clientToMS.autoLogin = false;
        topPanel.SetActive(false);
        chatPanel.SetActive(false);
        clientToMS.client.Disconnect("");
        clientToBS.Connect();
    }

    public void OpenLink(string url) {
        Application.OpenURL(url);
    }

    public void VipBuyClick(string days) {
#if UNITY_ANDROID
        GoogleIAB.purchaseProduct("mvip_" + days, days);
#endif
    }
}
