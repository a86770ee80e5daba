/*
 * Keeps the client's connection to the master server and turns each incoming data message into
 * updates of the shared stores StaticData and StaticListData, then has menuHandler show the
 * matching screen. Start creates and starts the NetClient, and ConnectToMasterServer opens the
 * connection. Each frame, Update takes at most one message off the queue and routes data messages
 * by their first byte to a PacketN handler. Handlers read fields strictly in wire order and stop
 * at the first failed read, so the server must write exactly the same order. After a connect,
 * login begins by hand or automatically; an unplanned disconnect hands control to the
 * balance-server client, which reconnects.
 */
using UnityEngine;
using System;
using Lidgren.Network;
using UnityEngine.UI;

/// <summary>
/// Needs a scene GameObject named Clients that carries ClientToBS and ClientToGS, and menuHandler
/// set from outside, before Start and the first Update run.
/// </summary>
public class ClientToMS : MonoBehaviour
{
    /// <summary>
    /// Created and started in Start. Update stops reading whenever its status is anything but
    /// Running, and every outgoing request is built from it.
    /// </summary>
    public NetClient client;
    /// <summary>
    /// The application identifier given to this configuration must equal the server's, because
    /// Lidgren refuses the handshake when they differ.
    /// </summary>
    NetPeerConfiguration config;
    /// <summary>
    /// Never assigned in this class, so it must be set from outside, for example in the Unity
    /// inspector, before any message arrives. Every handler dereferences it.
    /// </summary>
    public MenuHandler menuHandler;
    /// <summary>
    /// Cleared when login or register fails with reason 1 or 2, and when login succeeds. This class
    /// never sets it to true.
    /// </summary>
    public bool processingLoginOrRegister = false;
    ClientToBS clientToBS;
    ClientToGS clientToGS;
    /// <summary>
    /// While false, a disconnect from the master server makes Update mark the balance server
    /// offline and reconnect to it. ConnectToMasterServer resets it to false on every connection
    /// attempt, and this class never sets it to true.
    /// </summary>
    public bool disconnectBecouseJoinToGS = false;
    /// <summary>
    /// Becomes true after a successful login in Packet6. From then on, each new connection to the
    /// master server logs in again through LoginClick(true) instead of showing the login screen.
    /// </summary>
    public bool autoLogin = false;

    /// <summary>
    /// Finds the sibling clients first, then builds the peer. client.Start must run before Connect
    /// or ReadMessage do anything, so ConnectToMasterServer and Update depend on this having run.
    /// </summary>
    void Start()
    {
        // Both lookups throw if no GameObject named Clients exists. GetComponent returns null when
        // the component is missing, and later uses of clientToBS would then fail.
        clientToBS = GameObject.Find("Clients").GetComponent<ClientToBS>();
        clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
        config = new NetPeerConfiguration("NSMobile");
        client = new NetClient(config);
        client.Start();
    }

    /// <summary>
    /// Starts an asynchronous connect. The result arrives later as a StatusChanged message in
    /// Update, which calls ConnectedToMasterServer on success.
    /// </summary>
    public void ConnectToMasterServer(string ip) {

        // On iOS or Android with the balance client's isLocalHostForTablets switch on, the given
        // address is replaced by the one from GetIpToBS. On every other platform, ip is used as
        // passed in.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            if (clientToBS.isLocalHostForTablets) {
                ip = clientToBS.GetIpToBS();
            }
        }
        // Reset before connecting, so that an unplanned drop of this new connection falls back to
        // the balance server.
        disconnectBecouseJoinToGS = false;
        menuHandler.ShowConnectingScreen(true, "Connecting to master server...");
        // The port is fixed; only the host differs between calls.
        client.Connect(ip, 14244);
    }

    /// <summary>
    /// Polls once per frame. Only one message is read per call, so a backlog of N queued messages
    /// takes N frames to drain.
    /// </summary>
    void Update()
    {
        // Before Start has run, or after the peer shuts down, nothing is read.
        if (client.Status != NetPeerStatus.Running)
        {
            return;
        }
        NetIncomingMessage inmsg;

        // Null means the queue is empty. Nothing was taken, so nothing needs recycling and the
        // method returns before Recycle.
        if ((inmsg = client.ReadMessage()) == null) {
            return;
        }

        switch (inmsg.MessageType) {
            // Library log messages of all four levels are taken from the queue and dropped without
            // output.
            case NetIncomingMessageType.VerboseDebugMessage:
            case NetIncomingMessageType.DebugMessage:
            case NetIncomingMessageType.WarningMessage:
            case NetIncomingMessageType.ErrorMessage:
                break;
            case NetIncomingMessageType.StatusChanged:
                // For StatusChanged the first byte is the new NetConnectionStatus. Other states,
                // such as InitiatedConnect, pass both checks below and are ignored.
                NetConnectionStatus status = (NetConnectionStatus)inmsg.ReadByte();
                if (status == NetConnectionStatus.Connected)
                {
                    Debug.Log("Connected to MS");
                    ConnectedToMasterServer();
                }

                // A disconnect that is meant to happen must set disconnectBecouseJoinToGS
                // beforehand, which skips the fallback to the balance server.
                if (status == NetConnectionStatus.Disconnected)
                {
                    Debug.Log("Disconnected MS1");
                    if (disconnectBecouseJoinToGS == false)
                    {
                        Debug.Log("Disconnected MS2");
                        // The balance client is marked offline before its Connect is called, so it
                        // starts from an offline state.
                        clientToBS.isBalanceServerOnline = false;
                        clientToBS.Connect();
                    }
                }

                break;
            case NetIncomingMessageType.Data:
                // An empty data message carries no packet type, so it is dropped; reading a byte
                // from it would fail.
                if (inmsg.LengthBytes < 1) {
                    break;
                }
                // The first byte selects the handler, which then reads the rest in order. Values
                // with no matching test run no handler, and the message is only recycled. Example:
                // a payload starting with 31 goes to Packet31 with the read position just past
                // that byte.
                byte packetType = inmsg.ReadByte();
                if (packetType == 5) { Packet5(inmsg); } //Login or register failed
                if (packetType == 6) { Packet6(inmsg); } //Login or register successfull
                if (packetType == 7) { Packet7(inmsg); } //Training servers
                if (packetType == 27) { Packet27(inmsg); } //User data
                if (packetType == 28) { Packet28(inmsg); } //Team data
                if (packetType == 29) { Packet29(inmsg); } //Team create successfull
                if (packetType == 30) { Packet30(inmsg); } //Online teams
                if (packetType == 31) { Packet31(inmsg); } //Matches 
                if (packetType == 32) { Packet32(inmsg); } //Quick search results
                if (packetType == 33) { Packet33(inmsg); } //Player stats
                if (packetType == 34) { Packet34(inmsg); } //Team stats
                if (packetType == 35) { Packet35(inmsg); } //Team record
                if (packetType == 37) { Packet37(inmsg); } //Own team became found
                if (packetType == 42) { Packet42(inmsg); } //Team results
                if (packetType == 43) { Packet43(inmsg); } //Match details
                if (packetType == 45) { Packet45(inmsg); } //Public, team, direct messages
                if (packetType == 46) { Packet46(inmsg); } //Challence team update
                if (packetType == 52) { Packet52(inmsg); } //Match creation informing
                if (packetType == 55) { Packet55(inmsg); } //Other packet for update of number of online players
                if (packetType == 57) { Packet57(inmsg); } //Other packet for information about new invite in team
                if (packetType == 60) { Packet60(inmsg); } //Competition ranking (table)
                if (packetType == 61) { Packet61(inmsg); } //Competition results and fixtures
                if (packetType == 71) { Packet71(inmsg); } //Other packet for info about new vip expire
                if (packetType == 76) { Packet76(inmsg); } //Players by nation

                break;
            default:
                // Any other message type is only logged with its type, length, delivery method and
                // channel.
                Debug.Log("Unhandled type: " + inmsg.MessageType + " " + inmsg.LengthBytes + " bytes " + inmsg.DeliveryMethod + "|" + inmsg.SequenceChannel);
                break;
        }
        // The message goes back to the peer's pool after every handled or ignored message,
        // including when a handler returned early on a failed read. It must not be touched after
        // this line.
        client.Recycle(inmsg);
    }

    /// <summary>
    /// Maps the server's one-byte reason to a UI reaction. Only reasons 1 and 2 clear the pending
    /// login/register flag, 3 to 6 only show a message, 7 to 9 navigate, and any other value does
    /// nothing.
    /// </summary>
    void Packet5(NetIncomingMessage inmsg) //Login or register failed
    {
        byte reason;
        // A message without a reason byte is ignored entirely, and processingLoginOrRegister stays
        // unchanged.
        try {
            reason = inmsg.ReadByte();
        }
        catch {
            return;
        }
        // Reasons 1 and 2 are the only ones that answer a login or register attempt, so only they
        // clear processingLoginOrRegister.
        if (reason == 1) {
            menuHandler.ShowInfoMsgPanel("Username already taken", "OK");
            processingLoginOrRegister = false;
        }
        if (reason == 2) {
            menuHandler.ShowInfoMsgPanel("Invalid username or password", "OK");
            processingLoginOrRegister = false;
        }
        if (reason == 3) {
            menuHandler.ShowInfoMsgPanel("Teamname already taken", "OK");
        }
        if (reason == 4) {
            menuHandler.ShowInfoMsgPanel("Unable to invite." + Environment.NewLine + "Maximum 50 invites reached", "OK");
        }
        if (reason == 5) {
            menuHandler.ShowInfoMsgPanel("Unable to join." + Environment.NewLine + "Team have maximum 50 players", "OK");
        }
        if (reason == 6) {
            menuHandler.ShowInfoMsgPanel("You need to pass your owner rights to someone else before leaving team", "OK");
        }

        if (reason == 7) {
            // Reason 7 clears the user's team membership in StaticData (the byte set to 0, team id
            // 0, empty name), then opens the own user screen so it shows the cleared state.
            StaticData.admas = 0;
            StaticData.tID = 0;
            StaticData.teamname = string.Empty;
            menuHandler.OwnUserClick();
        }
        if (reason == 8) {
            // Reason 8 acts as if OK had been pressed on the info panel, and reason 9 reopens the
            // competitions view. Neither shows any text.
            menuHandler.InfoMsgOKClick();
        }
        if (reason == 9) {
            menuHandler.CompetitionsClick();
        }
    }

    /// <summary>
    /// Reads the whole login payload into locals first and writes shared state only once every
    /// field has been read, so a truncated message returns with StaticData and the UI unchanged.
    /// Wire order: three counter ints, player id, team id, unique id, six VIP-expiry ints, six
    /// server-time ints, invite count, one byte, username, team name, one bool.
    /// </summary>
    void Packet6(NetIncomingMessage inmsg) //Login or register successfull
    {
        int plrsOnline;
        try {
            plrsOnline = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        int regUsers;
        try {
            regUsers = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        int regTeams;
        try {
            regTeams = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        int pID;
        try {
            pID = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        int tID;
        try {
            tID = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        int uniqueID;
        try {
            uniqueID = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Every date on the wire is six ints in DateTime constructor order: year, month, day,
        // hour, minute, second.
        int[] ownVipExpire = new int[6];
        for (int i = 0; i < 6; i++)
        {
            try
            {
                ownVipExpire[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        int[] serverTime = new int[6];
        for (int i = 0; i < 6; i++)
        {
            try
            {
                serverTime[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        int teamInviteCount;
        try {
            teamInviteCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        byte admas;
        try {
            admas = inmsg.ReadByte();
        }
        catch {
            return;
        }
        String username;
        try {
            username = inmsg.ReadString();
        }
        catch {
            return;
        }
        String teamname;
        try {
            teamname = inmsg.ReadString();
        }
        catch {
            return;
        }
        bool unlimitedVip;
        try {
            unlimitedVip = inmsg.ReadBoolean();
        }
        catch {
            return;
        }

        StaticData.pID = pID;
        StaticData.tID = tID;
        StaticData.uniqueID = uniqueID;
        // The DateTime constructor throws ArgumentOutOfRangeException when any of the six parts is
        // out of range, for example month 0 or 13.
        StaticData.ownVipExpire = new DateTime(ownVipExpire[0], ownVipExpire[1], ownVipExpire[2], ownVipExpire[3], ownVipExpire[4], ownVipExpire[5]);
        StaticData.serverTime = new DateTime(serverTime[0], serverTime[1], serverTime[2], serverTime[3], serverTime[4], serverTime[5]);
        StaticData.admas = admas;
        StaticData.username = username;
        StaticData.teamname = teamname;
        StaticData.unlimitedVip = unlimitedVip;

        menuHandler.plrsOnlineText.text = "Players online: " + plrsOnline;
        menuHandler.registeredUsersText.text = "Players total: " + regUsers;
        menuHandler.registeredTeamsText.text = "Teams total: " + regTeams;
        // The top-bar online count may be requested again once canRequestPlrsOnline is set and
        // Time.time passes this mark, 10 seconds from now.
        menuHandler.nextPlrsOnlineRequestTime = Time.time + 10.0f;
        menuHandler.canRequestPlrsOnline = true;
        // From here on, a reconnect to the master server logs in automatically through
        // ConnectedToMasterServer.
        autoLogin = true;
        processingLoginOrRegister = false;
        menuHandler.WoSLogoImage.SetActive(false);
        menuHandler.TopAndChatPanelsVisible(true);

        // The Public chat entry is always created. The team chat entry is added and shown only
        // when StaticData.teamname is not empty.
        menuHandler.GenerateNewChatItemIfNeeded("Public", ReceiverType.Public);
        if (StaticData.teamname != string.Empty) {
            menuHandler.GenerateNewChatItemIfNeeded(StaticData.teamname, ReceiverType.Team);
            menuHandler.ShowChatMessages(StaticData.teamname, ReceiverType.Team);
        }
        // Zero or a negative count shows nothing and 1 uses the singular text. Any larger count is
        // inserted into the plural text, so 4 shows "You have 4 invites. See My Profile->Invites".
        if (teamInviteCount == 1) {
            menuHandler.ShowInfoMsgPanel("You have invite. See My Profile->Invites", "OK");
        }
        if (teamInviteCount > 1) {
            menuHandler.ShowInfoMsgPanel("You have " + teamInviteCount + " invites. See My Profile->Invites", "OK");
        }
        // PlayClick runs before TrainingClick, so navigation ends on the play screen's training
        // section.
        menuHandler.PlayClick();
        menuHandler.TrainingClick();
    }

    /// <summary>
    /// Replaces the training-server list. It clears the store, reads a count, then reads that many
    /// records of nine fields into parallel lists. The list is redrawn only if every record was
    /// read.
    /// </summary>
    void Packet7(NetIncomingMessage inmsg) //Training servers
    {
        // Cleared before reading, so a failed read leaves an empty or partial list instead of the
        // previous one, and the screen is not redrawn.
        StaticListData.ClearTrainingServersData();
        try {
            StaticListData.roomCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        // The loop is bounded by the stored count. A zero or negative count reads nothing, and the
        // panel is still redrawn with an empty list.
        for (int i = 0; i < StaticListData.roomCount; i++) {
            try {
                // Each record appends one entry to each of the nine lists, so index i in every
                // list describes the same server. If a read fails mid-record, the lists filled
                // before it hold one more entry than the rest.
                StaticListData._uniqueServerID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._IP.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._servername.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._curPlrCount.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._maxPlrCount.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._time.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._botsEnabled.Add(inmsg.ReadBoolean());
            }
            catch {
                return;
            }
            try {
                StaticListData._location.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._natCode.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
        }
        // The panel is shown first, then old items are deleted and the list is rebuilt from the
        // lists above.
        menuHandler.ShowPlayScreenPanel(PlayScreenItem.TrainingPanel);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetTrainingServers();
    }

    /// <summary>
    /// Fills the profile store in this order: name, own-account flag, text, then logo size and
    /// bytes. Only for the own account: VIP expiry, server time and invited team names. Then
    /// creation and last-login dates, flags and bytes, appearance bytes, nation, three career ints,
    /// same-IP names and career rows. The server must leave out the own-account block exactly when
    /// the flag is false, or every later field is misread.
    /// </summary>
    void Packet27(NetIncomingMessage inmsg) //User data
    {
        StaticListData.ClearUserScreenData();

        int[] user_vip = new int[6];
        int[] user_serverTime = new int[6];
        int[] user_createTime = new int[6];
        int[] user_lastLoginTime = new int[6];

        try {
            StaticListData.username = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticListData.ownAccount = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.userText = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticListData.userLogoSize = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // A size of zero or less means no logo. The logo fields then keep whatever
        // ClearUserScreenData left in them.
        if (StaticListData.userLogoSize > 0) {
            StaticListData.userLogoData = new Byte[StaticListData.userLogoSize];
            try {
                inmsg.SkipPadBits(); //Fix for logo loading from server. It does not fill array with data without that
            }
            catch {
                return;
            }

            try {
                // ReadBytes returns a new array, which replaces the one allocated just above.
                StaticListData.userLogoData = inmsg.ReadBytes(StaticListData.userLogoSize);
            }
            catch {
                return;
            }
            // The 2x2 size is only a starting size. LoadImage resizes the texture to the decoded
            // image, which must be PNG or JPG data.
            StaticListData.userLogoTexture = new Texture2D(2, 2);
            StaticListData.userLogoTexture.LoadImage(StaticListData.userLogoData);
        }
        if (StaticListData.ownAccount) {
            for (int i = 0; i < 6; i++)
            {
                try
                {
                    user_vip[i] = inmsg.ReadInt32();
                }
                catch
                {
                    return;
                }
            }
            StaticListData._vip = new DateTime(user_vip[0], user_vip[1], user_vip[2], user_vip[3], user_vip[4], user_vip[5]);
            for (int i = 0; i < 6; i++)
            {
                try
                {
                    user_serverTime[i] = inmsg.ReadInt32();
                }
                catch
                {
                    return;
                }
            }
            // The own-account block also refreshes the global StaticData.serverTime, not only the
            // profile store.
            StaticData.serverTime = new DateTime(user_serverTime[0], user_serverTime[1], user_serverTime[2], user_serverTime[3], user_serverTime[4], user_serverTime[5]);
            try {
                StaticListData._userInviteCount = inmsg.ReadInt32();
            }
            catch {
                return;
            }

            // A zero or negative invite count reads no team names.
            for (int i = 0; i < StaticListData._userInviteCount; i++) {
                try {
                    StaticListData._userInviteTeamname.Add(inmsg.ReadString());
                }
                catch {
                    return;
                }
            }
        }

        for (int i = 0; i < 6; i++)
        {
            try
            {
                user_createTime[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        StaticListData.userCreateTime = new DateTime(user_createTime[0], user_createTime[1], user_createTime[2], user_createTime[3], user_createTime[4], user_createTime[5]);

        for (int i = 0; i < 6; i++)
        {
            try
            {
                user_lastLoginTime[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        StaticListData.userLastLoginTime = new DateTime(user_lastLoginTime[0], user_lastLoginTime[1], user_lastLoginTime[2], user_lastLoginTime[3], user_lastLoginTime[4], user_lastLoginTime[5]);

        try {
            StaticListData.userisOnline = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            // Two bytes in a row: the first goes to StaticListData._admas for the viewed profile,
            // and the second overwrites the global StaticData.admas that Packet6 set at login.
            StaticListData._admas = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticData.admas = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData._LFT = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.skin = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData.hair = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData.body = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData.usernation = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticListData.alreadyInvited = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            // The three career ints fill slots 0 to 2 of an existing array, which must already
            // hold at least three elements.
            StaticListData._userCareerTrnStats [0] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData._userCareerTrnStats [1] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData._userCareerTrnStats [2] = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        //Users with same ip
        try {
            // Count of other users sharing this user's IP address, followed by that many names.
            StaticListData._sameIPCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        for (int i = 0; i < StaticListData._sameIPCount; i++) {
            try {
                StaticListData._sameIPUsername.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
        }

        try {
            StaticListData._userCareerCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        // Five fields per career row, each appended to its own list, so index i of all five lists
        // belongs to the same team.
        for (int i = 0; i < StaticListData._userCareerCount; i++) {
            try {
                StaticListData._userCareerTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._userCareerApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._userCareerGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._userCareerAsts.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._userCareerTG.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        // The UI switches only after every field has been read. A truncated message leaves the
        // store partly filled and the previous screen showing.
        menuHandler.ShowMenuItem(MenuItems.UserScreen, 2);
        menuHandler.ShowUserScreenPanel(UserScreenItem.Profile);
        menuHandler.SetUserScreenButtonVisibles();
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetUserProfile();
    }

    /// <summary>
    /// Fills the team-screen store from the reply to RequestTeamData. Fixed-size parts come first:
    /// a byte, flags, name, rank, four stats, location, text, founder, logo, shirt data, rank
    /// extremes, streak pairs, three records and the creation date. The variable player and invite
    /// lists follow. The team screen is rebuilt only when every read succeeds.
    /// </summary>
    void Packet28(NetIncomingMessage inmsg) //Team data
    {
        StaticListData.ClearTeamScreenData();

        int[] creationTime = new int[6];
        int[] recordDate = new int[6];

        try {
            // The first byte overwrites the global StaticData.admas rather than a field in the
            // team store, so every team-data reply refreshes it.
            StaticData.admas = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData.isOwnTeam = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.allowJoinWithoutInvite = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.teamname = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticListData.rank = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            // The four stats fill slots 0 to 3 of an existing array.
            StaticListData.stats [0] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.stats [1] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.stats [2] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.stats [3] = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.location = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.teamText = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticListData.founder = inmsg.ReadString();
        }
        catch {
            return;
        }

        try {
            StaticListData.logoSize = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        if (StaticListData.logoSize > 0) {
            StaticListData.logoData = new Byte[StaticListData.logoSize];
            try {
                inmsg.SkipPadBits(); //Fix for logo loading from server. It does not fill array with data without that
            }
            catch {
                return;
            }

            try {
                StaticListData.logoData = inmsg.ReadBytes(StaticListData.logoSize);
            }
            catch {
                return;
            }
            StaticListData.logoTexture = new Texture2D(2, 2);
            StaticListData.logoTexture.LoadImage(StaticListData.logoData);
        }
        // Two style bytes, then 24 colour bytes, fill fixed arrays. Packet46 reads the same 2 + 24
        // layout for each challenge side.
        for (int i = 0; i < 2; i++) {
            try {
                StaticListData.teamShirtStyles[i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
        }
        for (int i = 0; i < 24; i++) {
            try {
                StaticListData.teamShirtRGB[i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
        }
        try {
            StaticListData.highestRank = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.lowestRank = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Fields are interleaved by index: wonRow[0], loseRow[0], noLost[0], noWin[0], then the
        // same four for index 1, eight ints in total.
        for (int i = 0; i < 2; i++) {
            try {
                StaticListData.wonRow[i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
            try {
                StaticListData.loseRow[i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
            try {
                StaticListData.noLost[i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
            try {
                StaticListData.noWin[i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
        }

        // Three record matches follow, each with a match id, six date ints, home name, away name,
        // home score byte, away score byte and an int rank change.
        for (int i = 0; i < 3; i++) {
            try {
                StaticListData.recordMatchID [i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
            // recordDate is a scratch buffer reused for every record. Its parts are copied into a
            // new DateTime before the next record overwrites them.
            for (int rec = 0; rec < 6; rec++)
            {
                try
                {
                    recordDate[rec] = inmsg.ReadInt32();
                }
                catch
                {
                    return;
                }
            }
            StaticListData.recordDate[i] = new DateTime(recordDate[0], recordDate[1], recordDate[2], recordDate[3], recordDate[4], recordDate[5]);
            try {
                StaticListData.recordHomeTeamname [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
            try {
                StaticListData.recordAwayTeamname [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
            try {
                StaticListData.recordHomeScore [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.recordAwayScore [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.recordRankChange [i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
        }
        for (int i = 0; i < 6; i++)
        {
            try
            {
                creationTime[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        StaticListData.createTime = new DateTime(creationTime[0], creationTime[1], creationTime[2], creationTime[3], creationTime[4], creationTime[5]);

        try {
            StaticListData.playerCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Thirteen fields per player, each appended to its own list, so one player sits at the
        // same index in all thirteen lists. A failed read mid-player leaves the lists uneven and
        // skips the redraw.
        for (int i = 0; i < StaticListData.playerCount; i++) {
            try {
                StaticListData._username.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._nation.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._posUp.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._posDown.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._posLeft.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._posRight.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._TeamPlrsAdmas.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._number.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._isOnline.Add(inmsg.ReadBoolean());
            }
            catch {
                return;
            }
            try {
                StaticListData._careerApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._careerGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._careerAsts.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        //Team invites
        try {
            StaticListData.inviteCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        // Seven fields per invited player, with the same index alignment as the player lists.
        for (int i = 0; i < StaticListData.inviteCount; i++) {
            try {
                StaticListData._inviteUsername.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._inviteNation.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._invitePosUp.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._invitePosDown.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._invitePosLeft.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._invitePosRight.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._inviteCurrentTeam.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
        }

        // Only after every read succeeds is the team screen opened on its home tab and rebuilt
        // from the store.
        menuHandler.ShowMenuItem(MenuItems.TeamScreen, 2);
        menuHandler.ShowTeamScreenPanel(TeamScreenItem.Home);
        menuHandler.SetTeamScreenButtonVisibles();
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetTeamHome();
    }

    /// <summary>
    /// Stores the new team's id and name as the user's own and sets StaticData.admas to 3, then
    /// requests that team's data. The reply, handled by Packet28, overwrites admas with the
    /// server's byte.
    /// </summary>
    void Packet29(NetIncomingMessage inmsg) //Team create successfull
    {
        int tID;
        try {
            tID = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        String teamname;
        try {
            teamname = inmsg.ReadString();
        }
        catch {
            return;
        }
        // Both values are assigned together after both reads succeed, so a short message leaves
        // the previous team untouched.
        StaticData.tID = tID;
        StaticData.teamname = teamname;
        StaticData.admas = 3;
        // RequestTeamData ignores an empty name, so an empty team name from the server sends no
        // request.
        RequestTeamData(StaticData.teamname);
    }

    /// <summary>
    /// Replaces the online-teams list. It reads a count, then for each team a name, location byte,
    /// rank int, online-player byte and playing flag into five parallel lists. It then sorts and
    /// redraws.
    /// </summary>
    void Packet30(NetIncomingMessage inmsg) //Online teams
    {
        StaticListData.ClearOnlineTeamsData();
        try {
            StaticListData.onlineTeamCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        for (int i = 0; i < StaticListData.onlineTeamCount; i++) {
            try {
                StaticListData._onlineTeamTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._onlineTeamLocation.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._onlineTeamRank.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._onlineTeamPlrsOnline.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._onlineTeamIsPlaying.Add(inmsg.ReadBoolean());
            }
            catch {
                return;
            }
        }
        // Reached only when all five lists hold one entry per team and have the same length.
        StaticListData.SortOnlineTeams();
        menuHandler.ShowPlayScreenPanel(PlayScreenItem.OnlineTeamsPanel);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetOnlineTeams();
    }

    /// <summary>
    /// Replaces the live-matches list with count records of eleven fields each. Within a record,
    /// each score byte comes just before its team name.
    /// </summary>
    void Packet31(NetIncomingMessage inmsg) //Matches 
    {
        StaticListData.ClearMatchesData();
        try {
            StaticListData.matchCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Eleven appends per match keep the eleven lists aligned by index. A failed read mid-match
        // leaves them uneven and the redraw is skipped.
        for (int i = 0; i < StaticListData.matchCount; i++) {
            try {
                StaticListData._matchUniqueServerID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchIP.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchLocation.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchNatCode.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchCurPlrCount.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchMaxPlrCount.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchTime.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchScoreHome.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchHomeTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchScoreAway.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchAwayTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
        }
        menuHandler.ShowPlayScreenPanel(PlayScreenItem.MatchesPanel);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetMatches();
    }

    /// <summary>
    /// Reads the quick-search reply: two flags for which kind of search was made, a player block
    /// (count, then fourteen fields each) and a team block (count, then eight fields each). It then
    /// chooses which results panel to show.
    /// </summary>
    void Packet32(NetIncomingMessage inmsg) //Quick search results
    {
        StaticListData.ClearQuickSearchScreenData();

        bool isUserSearch;
        try {
            isUserSearch = inmsg.ReadBoolean();
        }
        catch {
            return;
        }

        bool isTeamSearch;
        try {
            isTeamSearch = inmsg.ReadBoolean();
        }
        catch {
            return;
        }

        // Both blocks are always present in the message. An empty block is just a count of zero.
        try {
            StaticListData._searchResPlrsCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        for (int i = 0; i < StaticListData._searchResPlrsCount; i++) {
            // Fourteen fields per player, one list each; index i of every list is the same player.
            try {
                StaticListData._searchResUsernames.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResNation.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPosUP.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPosDown.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPosLeft.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPosRight.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPlrTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResCareerTotalApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResCareerTotalGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResCareerTotalAsts.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResCareerTotalTeamGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPractiseGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResPractiseAssists.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchRespractiseTeamGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        try {
            StaticListData._searchResTeamCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        for (int i = 0; i < StaticListData._searchResTeamCount; i++) {
            // Eight fields per team. The panel is chosen only after both blocks have been read.
            try {
                StaticListData._searchResTeamnames.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                // Team location is read as an int here, while Packet30 reads it as a byte. Each
                // handler must match its own packet layout.
                StaticListData._searchResLocation.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }

            try {
                StaticListData._searchResRank.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResTPCount.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResWins.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResDraws.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._searchResLosses.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        bool showPlayers = false;
        bool showTeams = false;
        menuHandler.ShowMenuItem(MenuItems.QuickSearchScreen, 2);
        // Each tab button is clickable only when its block holds at least one result.
        if (StaticListData._searchResPlrsCount > 0) {
            menuHandler.quickSearchPlayersButton.GetComponent<Button>().interactable = true;
        }
        else {
            menuHandler.quickSearchPlayersButton.GetComponent<Button>().interactable = false;
        }
        if (StaticListData._searchResTeamCount > 0) {
            menuHandler.quickSearchTeamsButton.GetComponent<Button>().interactable = true;
        }
        else {
            menuHandler.quickSearchTeamsButton.GetComponent<Button>().interactable = false;
        }
        // The players panel is shown and cleared first as a default. The branches below may show
        // it again or switch to teams.
        menuHandler.ShowQuickSearchScreenPanel(QuickSearchScreenItem.PlayersPanel);
        menuHandler.DeleteInstantiatedItems();

        // Priority runs: explicit user search shows players, then explicit team search shows
        // teams, then whichever block is non-empty, players first. Example: both flags false, 0
        // players and 3 teams shows teams. An explicit user search with 0 players still shows the
        // empty players panel.
        if (isUserSearch) {
            showPlayers = true;
        }
        else if (isTeamSearch) {

            showTeams = true;
        }
        else if (StaticListData._searchResPlrsCount > 0) {

            showPlayers = true;
        }
        else if (StaticListData._searchResTeamCount > 0) {

            showTeams = true;
        }
        else {
            // With no flag set and no results, both tab labels are painted white and a "No
            // results" message is shown. No list is built.
            menuHandler.quickSearchTeamsButton.transform.FindChild("Text").GetComponent<Text>().color = menuHandler._white;
            menuHandler.quickSearchPlayersButton.transform.FindChild("Text").GetComponent<Text>().color = menuHandler._white;
            menuHandler.ShowInfoMsgPanel("No results", "OK");
        }

        if (showPlayers) {
            menuHandler.ShowQuickSearchScreenPanel(QuickSearchScreenItem.PlayersPanel);
            menuHandler.DeleteInstantiatedItems();
            menuHandler.SetSearchResultsPlayers();
        }

        if (showTeams) {
            menuHandler.ShowQuickSearchScreenPanel(QuickSearchScreenItem.TeamsPanel);
            menuHandler.DeleteInstantiatedItems();
            menuHandler.SetSearchResultsTeams();
        }
    }

    /// <summary>
    /// Replaces the player-stats table with count rows of fourteen fields, draws it, then
    /// highlights the header column for the current sort.
    /// </summary>
    void Packet33(NetIncomingMessage inmsg) //Player stats
    {
        StaticListData.ClearPlayerStatsData();
        try {
            StaticListData.playerStatsCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        for (int i = 0; i < StaticListData.playerStatsCount; i++) {
            // Fourteen appends per row in wire order: name, nation, team, four position ints,
            // three practice ints, then career team goals, appearances, goals and assists.
            try {
                StaticListData._playerStatsUsername.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsNation.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPosUp.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPosDown.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPosLeft.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPosRight.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPractiseGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPractiseAssists.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsPractiseTeamGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }

            try {
                StaticListData._playerStatsCareerTeamGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsCareerApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsCareerGoals.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._playerStatsCareerAsts.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        menuHandler.ShowPlayerStatsScreenPanel(PlayerStatsScreenItem.Stats);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetPlayerStats();

        // GameObject.Find skips inactive objects, so the header must be active here. Labels Text1
        // to Text7 are reset to blue, then "Text" plus StaticData.sortingID turns yellow;
        // sortingID 4 highlights Text4. A sortingID with no matching child makes FindChild return
        // null, and GetComponent then throws.
        Transform topItem = GameObject.Find("PlayerStatsItemTop").transform;
        for (int i = 0; i < 7; i++) {
            topItem.FindChild("Text" + (i + 1)).GetComponent<Text>().color = menuHandler._blue;
        }
        topItem.FindChild("Text" + StaticData.sortingID).GetComponent<Text>().color = menuHandler._yellow;
    }

    /// <summary>
    /// Same flow as Packet33 for team statistics: count rows of seven fields, a redraw, then the
    /// header highlight.
    /// </summary>
    void Packet34(NetIncomingMessage inmsg) //Team stats
    {

        StaticListData.ClearTeamStatsData();

        try {
            StaticListData.teamStatsCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }

        for (int i = 0; i < StaticListData.teamStatsCount; i++) {
            // Seven appends per team row: name, location, rank, appearances, wins, draws, losses.
            try {
                StaticListData._teamStatsTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsLocation.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsRank.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsApps.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsWins.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsDraws.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._teamStatsLosses.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }

        menuHandler.ShowTeamStatsScreenPanel(TeamStatsScreenItem.Stats);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetTeamStats();

        Transform topItem = GameObject.Find("TeamStatsItemTop").transform;
        // This header has five labels, Text1 to Text5, so sortingID must be between 1 and 5 for
        // this table.
        for (int i = 0; i < 5; i++) {
            topItem.FindChild("Text" + (i + 1)).GetComponent<Text>().color = menuHandler._blue;
        }
        topItem.FindChild("Text" + StaticData.sortingID).GetComponent<Text>().color = menuHandler._yellow;
    }

    /// <summary>
    /// Switches the team-stats screen to its records tab and leaves both stores unchanged.
    /// </summary>
    void Packet35(NetIncomingMessage inmsg) //Team record
    {
        menuHandler.ShowTeamStatsScreenPanel(TeamStatsScreenItem.Records);
    }

    /// <summary>
    /// Updates the user's own team id, name and byte in StaticData, then opens the own-team view.
    /// Each field is assigned as it is read, so a truncated message can leave a new id alongside
    /// the old name.
    /// </summary>
    void Packet37(NetIncomingMessage inmsg) //Own team became found
    {
        try {
            StaticData.tID = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticData.teamname = inmsg.ReadString();
        }
        catch {
            return;
        }
        try {
            StaticData.admas = inmsg.ReadByte();
        }
        catch {
            return;
        }

        menuHandler.OwnTeamClick();
    }

    /// <summary>
    /// Reads one page of team results: a next-page flag, a count, then for each result a match id,
    /// two score bytes, two 16-bit rank changes, two team names and a six-int date. It then redraws
    /// and sets the paging buttons.
    /// </summary>
    void Packet42(NetIncomingMessage inmsg) //Team results
    {
        StaticListData.ClearTeamResultsData();
        int[] matchDate = new int[6];
        try {
            StaticListData.isThereNextPage = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.resultCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        for (int i = 0; i < StaticListData.resultCount; i++) {
            try {
                StaticListData._resultMatchID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData._resultHomeScore.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._resultAwayScore.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                // Rank changes here are signed 16-bit values, unlike the 32-bit rank change read
                // for Packet28's records.
                StaticListData._resultRankChangeHome.Add(inmsg.ReadInt16());
            }
            catch {
                return;
            }
            try {
                StaticListData._resultRankChangeAway.Add(inmsg.ReadInt16());
            }
            catch {
                return;
            }
            try {
                StaticListData._resultHomeTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData._resultAwayTeamname.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            for (int j = 0; j < 6; j++)
            {
                try
                {
                    matchDate[j] = inmsg.ReadInt32();
                }
                catch
                {
                    return;
                }
            }
            // matchDate is reused for every row. Each DateTime is built before the next row
            // overwrites the buffer.
            StaticListData._resultDate.Add(new DateTime(matchDate[0], matchDate[1], matchDate[2], matchDate[3], matchDate[4], matchDate[5]));
        }
        menuHandler.ShowTeamScreenPanel(TeamScreenItem.Results);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetTeamResults();

        // Next is clickable only when the server reported another page. Prev is clickable only
        // when StaticListData.resultPage is above zero, so page 0 disables it.
        if (StaticListData.isThereNextPage == true) {
            // GameObject.Find skips inactive objects, so TeamResultsPanel must be active when
            // these lookups run.
            GameObject.Find("TeamResultsPanel").transform.FindChild("NextButton").GetComponent<Button>().interactable = true;
        }
        else {
            GameObject.Find("TeamResultsPanel").transform.FindChild("NextButton").GetComponent<Button>().interactable = false;
        }
        if (StaticListData.resultPage > 0) {
            GameObject.Find("TeamResultsPanel").transform.FindChild("PrevButton").GetComponent<Button>().interactable = true;
        }
        else {
            GameObject.Find("TeamResultsPanel").transform.FindChild("PrevButton").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Fills match details. For sides 0 and 1 it reads a name and eight stat bytes, then goals
    /// (count, then scorer id, assist id, minute byte, side byte), then players (count, then twelve
    /// fields each). The details screen opens on its overview only after every read.
    /// </summary>
    void Packet43(NetIncomingMessage inmsg) //Match details
    {
        StaticListData.ClearMatchDetailsData();

        // Per-side fields are grouped by side: all nine for side 0 are read before any for side 1.
        for (int i = 0; i < 2; i++) {
            try {
                StaticListData.matchDetTeamnames [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetScore [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetGoalKicks [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetCorners [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetThrowins [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPossession [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetOffsides [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetShotsTotal [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetShotsOnTarget [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
        }
        try {
            StaticListData.matchDetGoalCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Each goal adds four entries, so index i across the four goal lists describes one goal.
        for (int i = 0; i < StaticListData.matchDetGoalCount; i++) {
            try {
                StaticListData.matchDetScorerPID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetAssistPID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetScorerMin.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetScorerTID.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
        }
        try {
            StaticListData.matchDetPlrCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Twelve appends per player, with the player's side byte third. Index i is the same player
        // in every list.
        for (int i = 0; i < StaticListData.matchDetPlrCount; i++) {
            try {
                StaticListData.matchDetUsernames.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPIDs.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPlrTIDs.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                // Per-player offside and shot counts go to the underscore-prefixed lists, separate
                // from the per-side arrays of similar names read above.
                StaticListData._matchDetOffsides.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchDetShotsTotal.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData._matchDetShotsOnTarget.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetTimePlayed.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPosUp.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPosDown.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPosLeft.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetPosRight.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.matchDetNation.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
        }

        menuHandler.ShowMenuItem(MenuItems.MatchDetailsScreen, 2);
        menuHandler.ShowMatchDetailsPanel(MatchDetailsItem.ResultOverview, false);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetMatchDetailsOverview();
    }

    /// <summary>
    /// Files one chat message under a conversation keyed by name and receiver kind. Wire order:
    /// type byte, receiver name, text, sender, sender's team. Every stored line has the form
    /// "sender: text".
    /// </summary>
    void Packet45(NetIncomingMessage inmsg) //Public, team, direct messages
    {
        byte messageType;
        try {
            messageType = inmsg.ReadByte();
        }
        catch {
            return;
        }
        string receiverName;
        try {
            receiverName = inmsg.ReadString();
        }
        catch {
            return;
        }
        String message;
        try {
            message = inmsg.ReadString();
        }
        catch {
            return;
        }
        String sender;
        try {
            sender = inmsg.ReadString();
        }
        catch {
            return;
        }
        String senderTeam;
        try {
            senderTeam = inmsg.ReadString();
        }
        catch {
            return;
        }
        // Type 0 is filed as a user conversation under the sender's name.
        if (messageType == 0) {
            menuHandler.GenerateNewChatItemIfNeeded(sender, ReceiverType.User);
            menuHandler.AddChatMessage(sender, sender + ": " + message, ReceiverType.User);
        }
        else if (messageType == 1) {
            // Type 1 goes to the chat named by receiverName if the sender is in the user's own
            // team, to that team's chat if the sender is in another team, and to a user chat with
            // the sender if the sender has no team. Example: own team "A" and senderTeam "B" files
            // the message under "B".
            if (senderTeam == StaticData.teamname) {
                menuHandler.GenerateNewChatItemIfNeeded(receiverName, ReceiverType.Team);
                menuHandler.AddChatMessage(receiverName, sender + ": " + message, ReceiverType.Team);
            }
            else if (senderTeam != string.Empty) {
                menuHandler.GenerateNewChatItemIfNeeded(senderTeam, ReceiverType.Team);
                menuHandler.AddChatMessage(senderTeam, sender + ": " + message, ReceiverType.Team);
            }
            else {
                menuHandler.GenerateNewChatItemIfNeeded(sender, ReceiverType.User);
                menuHandler.AddChatMessage(sender, sender + ": " + message, ReceiverType.User);
            }
        }
        else {
            // Every type value other than 0 and 1 lands in the Public chat.
            menuHandler.GenerateNewChatItemIfNeeded("Public", ReceiverType.Public);
            menuHandler.AddChatMessage("Public", sender + ": " + message, ReceiverType.Public);
        }
    }

    /// <summary>
    /// Loads both sides of a team challenge: two team ids, a location byte, then for each side a
    /// name, two shirt-style bytes and 24 colour bytes into row i of the two-dimensional arrays. It
    /// resets the active styles, builds the screen, then shows its panel.
    /// </summary>
    void Packet46(NetIncomingMessage inmsg) //Challenge team update
    {
        for (int i = 0; i < 2; i++) {
            try {
                StaticListData.challTID [i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
        }
        try {
            StaticListData.preferredLocation = inmsg.ReadByte();
        }
        catch {
            return;
        }
        for (int i = 0; i < 2; i++) {
            try {
                StaticListData.challTeamnames [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
            for (int j = 0; j < 2; j++) {
                try {
                    StaticListData.challShirtStyles [i, j] = inmsg.ReadByte();
                }
                catch {
                    return;
                }
            }
            for (int j = 0; j < 24; j++) {
                try {
                    StaticListData.challShirtRGB [i, j] = inmsg.ReadByte();
                }
                catch {
                    return;
                }
            }

        }
        // Side 0 starts on style 0 and side 1 on style 1, whatever was selected before.
        StaticListData.challActiveShirtStyle [0] = 0;
        StaticListData.challActiveShirtStyle [1] = 1;

        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetChallenceScreen();
        menuHandler.ShowPlayScreenPanel(PlayScreenItem.ChallengePanel);
    }

    /// <summary>
    /// Reads the home and away team names and tells the user the match was created. If either name
    /// is missing, nothing is shown.
    /// </summary>
    void Packet52(NetIncomingMessage inmsg) //Match creation informing
    {
        string[] homeNAway = new string[2];
        for (int i = 0; i < 2; i++) {
            try {
                // Index 0 is used as the home name and index 1 as the away name in the message
                // text.
                homeNAway [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
        }
        menuHandler.ShowInfoMsgPanel("Match " + homeNAway [0] + " vs " + homeNAway [1] + " created. It will appear soon to matches section", "OK");
    }

    /// <summary>
    /// Updates only the online-player text; the totals set in Packet6 stay as they were.
    /// </summary>
    void Packet55(NetIncomingMessage inmsg) //Other packet for update of number of online players
    {
        int plrsOnline;
        try {
            plrsOnline = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        menuHandler.plrsOnlineText.text = "Players online: " + plrsOnline;
    }

    /// <summary>
    /// Shows a fixed invite notice without changing any stored state.
    /// </summary>
    void Packet57(NetIncomingMessage inmsg) //Other packet for informtion about new invite in team
    {
        menuHandler.ShowInfoMsgPanel("You got invite. See My Profile->Invites", "OK");
    }

    /// <summary>
    /// Reads the competition table: two flags, own-team match count, maximum division, location,
    /// division byte, group as unsigned 16-bit, then twelve team rows of nine fields into fixed
    /// arrays. It sorts, opens the table and sets the join button.
    /// </summary>
    void Packet60(NetIncomingMessage inmsg) //Competition ranking (table)
    {
        StaticListData.ClearCompetitionData();
        // Cleared so that fixtures count as not loaded until Packet61 has finished for this table.
        StaticListData.competitionFixturesDownloaded = false;

        bool canOwnTeamJoin;
        try {
            canOwnTeamJoin = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        bool isPreCompetitionTime;
        try {
            isPreCompetitionTime = inmsg.ReadBoolean();
        }
        catch {
            return;
        }
        try {
            StaticListData.ownTeamMatchCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.competitionMaxDiv = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.competitionLocation = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        try {
            StaticListData.competitionDivision = inmsg.ReadByte();
        }
        catch {
            return;
        }
        try {
            StaticListData.competitionGroup = inmsg.ReadUInt16();
        }
        catch {
            return;
        }

        // The row count is fixed at twelve rather than sent, so the server must always send
        // exactly twelve rows.
        for (int i = 0; i < 12; i++) {
            try {
                StaticListData.competitionTID [i] = inmsg.ReadInt32();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionTeamname [i] = inmsg.ReadString();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionApps [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionWins [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionDraws [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionLosses [i] = inmsg.ReadByte();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionGF [i] = inmsg.ReadUInt16();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionGA [i] = inmsg.ReadUInt16();
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionP [i] = inmsg.ReadUInt16();
            }
            catch {
                return;
            }
            // The copy is taken before SortCompetitionTeams runs, so it keeps the names in arrival
            // order.
            StaticListData.competitionTeamnameNonSorted [i] = StaticListData.competitionTeamname [i];
        }
        // Sorting runs only after all twelve rows are in place.
        StaticListData.SortCompetitionTeams();
        menuHandler.ShowMenuItem(MenuItems.CompetitionScreen, 2);
        menuHandler.ShowCompetitionScreenPanel(CompetitionScreenItem.Table);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetCompetition();

        // The join button shows only when the first flag is true and the second is false. Every
        // other combination hides it.
        if (canOwnTeamJoin && !isPreCompetitionTime) {
            menuHandler.competitionJoinButton.gameObject.SetActive(true);
        }
        else {
            menuHandler.competitionJoinButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one combined list in seven parallel lists: played results first with isPlayed true,
    /// then upcoming fixtures with isPlayed false and match id and scores of 0. Example: 3 results
    /// and 2 fixtures give five entries per list, with indices 0 to 2 played and 3 to 4 upcoming.
    /// </summary>
    void Packet61(NetIncomingMessage inmsg) //Competition results and fixtures
    {
        int[] fixtureTime = new int[6];
        for (int i = 0; i < 6; i++)
        {
            try
            {
                fixtureTime[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        try {
            // Built inside a try, so a part out of range (month 13, say) returns here and nothing
            // is drawn.
            StaticListData.competitionFixtureServerTime = new DateTime(fixtureTime[0], fixtureTime[1], fixtureTime[2], fixtureTime[3], fixtureTime[4], fixtureTime[5]);
        }
        catch {
            return;
        }
        // The local clock is captured at the same moment the server time is stored, so the pair
        // relates server time to local time later on.
        StaticListData.competitionFixtureTimeNow = DateTime.Now;
        try {
            StaticListData.competitionResultsCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Each result has five fields: match id, two team ids and two score bytes.
        for (int i = 0; i < StaticListData.competitionResultsCount; i++) {
            try {
                StaticListData.competitionMatchID.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionFixtureTID0.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionFixtureTID1.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionFixtureResult0.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionFixtureResult1.Add(inmsg.ReadByte());
            }
            catch {
                return;
            }

            // A played result has no time of its own on the wire, so it records the server time
            // read above.
            StaticListData.competitionFixtureTime.Add(StaticListData.competitionFixtureServerTime);
            StaticListData.competitionFixtureIsPlayed.Add(true);
            // Overwrites the just-added ids at index i with their slot form. Index i is that entry
            // only if the lists were empty on entry, and nothing in this handler clears them.
            StaticListData.competitionFixtureTID0 [i] = StaticListData.ConvertDBTIDToSlotTID(StaticListData.competitionFixtureTID0 [i]);
            StaticListData.competitionFixtureTID1 [i] = StaticListData.ConvertDBTIDToSlotTID(StaticListData.competitionFixtureTID1 [i]);
        }
        try {
            StaticListData.competitionFixturesCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Each fixture has two team ids and six date ints. The date is built from the reused
        // fixtureTime buffer, which overwrites the server-time parts already stored above.
        for (int i = 0; i < StaticListData.competitionFixturesCount; i++) {
            try {
                StaticListData.competitionFixtureTID0.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            try {
                StaticListData.competitionFixtureTID1.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
            for (int j = 0; j < 6; j++)
            {
                try
                {
                    fixtureTime[j] = inmsg.ReadInt32();
                }
                catch
                {
                    return;
                }
            }
            try {
                StaticListData.competitionFixtureTime.Add(new DateTime(fixtureTime[0], fixtureTime[1], fixtureTime[2], fixtureTime[3], fixtureTime[4], fixtureTime[5]));
            }
            catch {
                return;
            }
            // Upcoming fixtures get match id 0, scores 0 and isPlayed false, so all seven lists
            // stay the same length.
            StaticListData.competitionMatchID.Add(0);
            StaticListData.competitionFixtureResult0.Add(0);
            StaticListData.competitionFixtureResult1.Add(0);
            StaticListData.competitionFixtureIsPlayed.Add(false);
        }

        menuHandler.ShowCompetitionScreenPanel(CompetitionScreenItem.Fixtures);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetCompetitionFixtures();

        // Set only after the whole reply has been read and drawn. Any early return leaves it
        // false, as Packet60 set it.
        StaticListData.competitionFixturesDownloaded = true;
    }

    /// <summary>
    /// Applies the new VIP expiry to both the login state and the profile store, so either view
    /// shows it without a new request.
    /// </summary>
    void Packet71(NetIncomingMessage inmsg) //Other packet for info about new vip expire
    {
        int[] newOwnVipExpire = new int[6];
        for (int i = 0; i < 6; i++)
        {
            try
            {
                newOwnVipExpire[i] = inmsg.ReadInt32();
            }
            catch
            {
                return;
            }
        }
        StaticData.ownVipExpire = new DateTime(newOwnVipExpire[0], newOwnVipExpire[1], newOwnVipExpire[2], newOwnVipExpire[3], newOwnVipExpire[4], newOwnVipExpire[5]);
        StaticListData._vip = new DateTime(newOwnVipExpire[0], newOwnVipExpire[1], newOwnVipExpire[2], newOwnVipExpire[3], newOwnVipExpire[4], newOwnVipExpire[5]);
    }

    /// <summary>
    /// Reads pairs of country code and player count, sorts them, then shows the start screen with
    /// the nation list.
    /// </summary>
    void Packet76(NetIncomingMessage inmsg) //Players by nation
    {
        StaticListData.ClearPlayersByNationData();
        try {
            StaticListData.playersByNationCount = inmsg.ReadInt32();
        }
        catch {
            return;
        }
        // Each nation adds a string code and an int count at the same index of the two lists.
        for (int i = 0; i < StaticListData.playersByNationCount; i++) {
            try {
                StaticListData.playersByNationCountryCode.Add(inmsg.ReadString());
            }
            catch {
                return;
            }
            try {
                StaticListData.playersByNationPlrCount.Add(inmsg.ReadInt32());
            }
            catch {
                return;
            }
        }
        StaticListData.SortPlayersByNation();
        // The start screen opens with argument 1, where the other screens in this class pass 2 and
        // the login screen passes 0.
        menuHandler.ShowMenuItem(MenuItems.StartScreen, 1);
        menuHandler.DeleteInstantiatedItems();
        menuHandler.SetPlrsByNation();
    }

    /// <summary>
    /// Called from Update when the connection status becomes Connected. It hides the connecting
    /// screen, then logs in or shows the login screen.
    /// </summary>
    void ConnectedToMasterServer() {
        
        menuHandler.ShowConnectingScreen(false, string.Empty);
        // autoLogin is true after any successful login, so a reconnect logs in straight away.
        // Otherwise the login screen is shown and its fields are filled by
        // SetLoginDataToInputFields.
        if (autoLogin) {
            menuHandler.LoginClick(true);
        }
        else {
            menuHandler.loginScreen.SetActive(true);
            menuHandler.SetLoginDataToInputFields();
            menuHandler.ShowMenuItem(MenuItems.LoginScreen, 0);
            // The version message is sent only on this manual path, never before an automatic
            // login.
            SendVersionToMS();
        }
    }

    /// <summary>
    /// Asks for a profile with packet 27. The reply comes back with the same type and is handled by
    /// Packet27. An empty name sends nothing.
    /// </summary>
    public void RequestUserData(String username) {
        if (username == string.Empty) {
            return;
        }
        NetOutgoingMessage outmsg = client.CreateMessage();
        outmsg.Write((byte)27);
        outmsg.Write(username);
        // ReliableOrdered delivery resends lost messages and keeps requests in the order they were
        // sent.
        client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered);
    }

    /// <summary>
    /// Packet 73 carries the platform byte from menuHandler followed by StaticData.version.
    /// </summary>
    void SendVersionToMS() {
        NetOutgoingMessage outmsg = client.CreateMessage();
        outmsg.Write((byte)73);
        outmsg.Write(menuHandler.PlatformToByte());
        outmsg.Write(StaticData.version);
        client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered);
    }

    /// <summary>
    /// Packet 28 carries the team name, and the reply is handled by Packet28. Empty names are
    /// ignored, which also covers Packet29 when the server sends an empty name.
    /// </summary>
    public void RequestTeamData(String teamname) {
        if (teamname == string.Empty) {
            return;
        }
        NetOutgoingMessage outmsg = client.CreateMessage();
        outmsg.Write((byte)28);
        outmsg.Write(teamname);
        client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered);
    }
}
