/// <summary>
/// Eleven enums whose members name screens, panels, tabs, search filters, receiver kinds, video
/// zone types and ad networks. Five of them (MenuItems, PlayScreenItem, PlayerStatsScreenItem,
/// CompetitionScreenItem, ADCVideoZoneType) start with None, which as the first member has the
/// value 0 and is therefore each one's default.
/// </summary>
public enum MenuItems
{
    None, LoginScreen,
    PlayScreen, UserScreen, TeamScreen, CreateTeamScreen, QuickSearchScreen,
    PlayerStatsScreen, TeamStatsScreen, CompetitionScreen, MatchDetailsScreen,
    StartScreen
}

public enum PlayScreenItem
{
    None, TrainingPanel, MatchesPanel, OnlineTeamsPanel, ChallengePanel, PlaySettingsPanel
}

public enum MatchDetBackMenu
{
    Results, Records, Competitions
}

public enum MatchDetailsItem
{
    ResultOverview, ResultStats, ResultPlayers
}

public enum QuickSearchScreenItem
{
    PlayersPanel, TeamsPanel
}

public enum PlayerStatsScreenItem
{
    None,
    Stats, AdvSearch
}

public enum AdvSearchType
{
    Nationality, Position, HaveBeenOnline, TeamLocation
}

public enum CompetitionScreenItem
{
    None,
    Table, Fixtures
}

public enum ReceiverType
{
    User,
    Team,
    Public
}

public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC
}

public enum AdNetworks
{
    AdColony,
    UnityAds
}
