/// <summary>
/// Packet types the client sends to the master server, written as the first byte of the message.
/// Where the server has a reply, the request carries the reply's number (OnlineServers asks for and
/// gets 7). The numbers must not collide with each other nor with the literal types the client
/// writes directly: 27, 28, 50, 51, 70 and 73.
/// </summary>
public enum NetMSOutPacketTypes : byte
{
    LoginRequest = 1,
    RegisterRequest = 2,
    LogoChange = 3,
    SaveText = 4,
    OnlineServers = 7,
    AdvancedSearchPlayers = 8,
    AdvancedSearchTeams = 9,
    AcceptReject = 10,
    InvitePlayer = 11,
    LeaveTeam = 12,
    TeamSettingsUpdate = 13,
    CancelInvite = 14,
    ChangeAdmasStatus = 15,
    JoinLeague = 16,
    Kick = 17,
    SaveLFT = 18,
    CreateTeam = 29,
    OnlineTeams = 30,
    OnlineMatchServers = 31,
    QuickSearch = 32,
    PlayerStats = 33,
    TeamStats = 34,
    TeamRecords = 35,
    Results = 42,
    MatchDetails = 43,
    ChatMsg = 45,
    AddChallenge = 46,
    StartChallenge = 52,
    PlayersOnline = 55,
    CompetitionCategories = 60,
    Fixtures = 61,
    MiscRequest = 76
}
