/*
 * Holds the client's downloaded data as static fields that any code can read, grouped by screen.
 * Most groups are sets of parallel lists, where index i in every list of the group describes the
 * same server, team, player or match. Each group has a Clear method that empties its lists
 * together so they stay the same length. The separate count fields and the fixed-size arrays are
 * left as they are by every Clear method. The lookup methods search matchDetPIDs or competitionTID
 * linearly and read the partner list at the index they find, while the sort methods reorder a
 * group in place, swapping every parallel list at once so rows stay whole.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/* Used for static data which will never change position in memory */
public class StaticListData
{
    /// <summary>
    /// Stand-alone counters; none of the Clear methods below resets them.
    /// </summary>
    public static int roomCount, matchCount;

    //Server list data:
    public static List<int> _uniqueServerID = new List<int>();
    /// <summary>
    /// Each server list is parallel to _uniqueServerID, so index i in all nine lists is one server;
    /// ClearTrainingServersData empties all nine together.
    /// </summary>
    public static List<string> _IP = new List<string>();
    public static List<string> _servername = new List<string>();
    public static List<byte> _curPlrCount = new List<byte>();
    public static List<byte> _maxPlrCount = new List<byte>();
    public static List<byte> _time = new List<byte>();
    public static List<bool> _botsEnabled = new List<bool>();
    public static List<byte> _location = new List<byte>();
    public static List<string> _natCode = new List<string>();
    
    //Match server data:
    public static List<int> _matchUniqueServerID = new List<int>();
    /// <summary>
    /// Parallel to _matchUniqueServerID, eleven lists in all, emptied together by ClearMatchesData.
    /// </summary>
    public static List<string> _matchIP = new List<string>();
    public static List<byte> _matchLocation = new List<byte>();
    public static List<string> _matchNatCode = new List<string>();
    public static List<string> _matchHomeTeamname = new List<string>();
    public static List<string> _matchAwayTeamname = new List<string>();
    public static List<int> _matchScoreHome = new List<int>();
    public static List<int> _matchScoreAway = new List<int>();
    public static List<byte> _matchCurPlrCount = new List<byte>();
    public static List<byte> _matchMaxPlrCount = new List<byte>();
    public static List<byte> _matchTime = new List<byte>();

    //Online teams:
    public static int onlineTeamCount;
    /// <summary>
    /// Five parallel lists. SortOnlineTeams reorders all five by _onlineTeamRank and
    /// ClearOnlineTeamsData empties them, but neither touches onlineTeamCount.
    /// </summary>
    public static List<string> _onlineTeamTeamname = new List<string>();
    public static List<byte> _onlineTeamLocation = new List<byte>();
    public static List<int> _onlineTeamRank = new List<int>();
    public static List<byte> _onlineTeamPlrsOnline = new List<byte>();
    public static List<bool> _onlineTeamIsPlaying = new List<bool>();

    //Challenge data:
    public static string[] challTeamnames = new string[2];
    /// <summary>
    /// Every challenge array has a first dimension of 2, so index 0 or 1 picks the same side in
    /// each. challShirtRGB reserves 24 bytes per side, the same length as teamShirtRGB.
    /// </summary>
    public static int[] challTID = new int[2];
    public static byte[,] challShirtStyles = new byte[2, 2];
    public static byte[,] challShirtRGB = new byte[2, 24];
    public static byte[] challActiveShirtStyle = new byte[2];
    public static byte preferredLocation;

    //Players by nation:
    public static int playersByNationCount;
    /// <summary>
    /// Kept at equal length and index-aligned; SortPlayersByNation moves each country code along
    /// with its count.
    /// </summary>
    public static List<string> playersByNationCountryCode = new List<string>();
    public static List<int> playersByNationPlrCount = new List<int>();

    //Own/own team data:
    public static bool ownAccount;
    /// <summary>
    /// ClearUserScreenData empties these seven lists, while _sameIPCount, _userCareerCount and
    /// _userInviteCount keep their values.
    /// </summary>
    public static List<string> _sameIPUsername = new List<string>();
    public static List<string> _userCareerTeamname = new List<string>();
    public static List<int> _userCareerApps = new List<int>();
    public static List<int> _userCareerGoals = new List<int>();
    public static List<int> _userCareerAsts = new List<int>();
    public static List<int> _userCareerTG = new List<int>();
    /// <summary>
    /// Fixed three-slot array that ClearUserScreenData does not reset.
    /// </summary>
    public static int[] _userCareerTrnStats = new int[3];
    public static List<string> _userInviteTeamname = new List<string>();

    public static string username;
    public static bool userisOnline;
    public static DateTime userCreateTime, userLastLoginTime;
    public static string usernation;
    public static int[] stats = new int[4];
    public static bool alreadyInvited;
    public static byte _admas, skin, hair, body;
    public static bool _LFT;
    public static byte tempskin, temphair, tempbody;
    public static bool LFTToggleEnabled;
    public static byte[] teamShirtStyles = new byte[2];
    public static byte[] teamShirtRGB = new byte[24];
    public static DateTime _vip;
    public static string userText;
    public static int userLogoSize;
    public static byte[] userLogoData;
    public static Texture2D userLogoTexture;
    public static int _sameIPCount, _userCareerCount, _userInviteCount;
    /// <summary>
    /// Same sizes as teamShirtStyles and teamShirtRGB: 2 and 24 bytes.
    /// </summary>
    public static byte[] tempTeamShirtStyles = new byte[2];
    public static byte[] tempTeamShirtRGB = new byte[24];

    //Own team data:
    public static List<bool> _isOnline = new List<bool>();
    /// <summary>
    /// Roster lists are parallel to _isOnline, one row per player, thirteen lists in all.
    /// ClearTeamScreenData empties them together with the invite lists below.
    /// </summary>
    public static List<byte> _number = new List<byte>();
    public static List<string> _username = new List<string>();
    public static List<string> _nation = new List<string>();
    public static List<int> _posUp = new List<int>();
    public static List<int> _posDown = new List<int>();
    public static List<int> _posLeft = new List<int>();
    public static List<int> _posRight = new List<int>();
    public static List<int> _careerApps = new List<int>();
    public static List<int> _careerGoals = new List<int>();
    public static List<int> _careerAsts = new List<int>();
    public static List<int> _teamGoals = new List<int>();
    public static List<byte> _TeamPlrsAdmas = new List<byte>();

    public static bool isOwnTeam;
    public static bool allowJoinWithoutInvite;
    public static string teamname;
    public static DateTime createTime;
    public static string founder;
    public static int logoSize;
    public static byte[] logoData;
    public static Texture2D logoTexture;
    public static int location;
    public static int rank;
    public static string teamText;
    public static int playerCount, inviteCount;

    //Invites:
    public static List<string> _inviteUsername = new List<string>();
    /// <summary>
    /// Parallel to _inviteUsername, seven invite lists in all, one row per invite.
    /// </summary>
    public static List<string> _inviteNation = new List<string>();
    public static List<int> _invitePosUp = new List<int>();
    public static List<int> _invitePosDown = new List<int>();
    public static List<int> _invitePosLeft = new List<int>();
    public static List<int> _invitePosRight = new List<int>();
    public static List<string> _inviteCurrentTeam = new List<string>();

    //Team twindow results:
    public static int resultPage;
    public static string teamnameToInspect;
    public static bool isThereNextPage;
    public static int resultCount, highestRank, lowestRank;
    /// <summary>
    /// These eight result lists are parallel, and ClearTeamResultsData empties them. resultPage,
    /// resultCount and the rank fields are not reset there.
    /// </summary>
    public static List<DateTime> _resultDate = new List<DateTime>();
    public static List<string> _resultHomeTeamname = new List<string>();
    public static List<string> _resultAwayTeamname = new List<string>();
    public static List<byte> _resultHomeScore = new List<byte>();
    public static List<byte> _resultAwayScore = new List<byte>();
    public static List<short> _resultRankChangeHome = new List<short>();
    public static List<short> _resultRankChangeAway = new List<short>();
    public static List<int> _resultMatchID = new List<int>();

    /// <summary>
    /// Four separate two-slot arrays declared in a single statement.
    /// </summary>
    public static int[] wonRow = new int[2], noLost = new int[2], noWin = new int[2], loseRow = new int[2];
    /// <summary>
    /// Every record array has three slots, so slot k from recordMatchID through recordRankChange
    /// describes one record.
    /// </summary>
    public static int[] recordMatchID = new int[3];
    public static DateTime[] recordDate = new DateTime[3];
    public static string[] recordHomeTeamname = new string[3];
    public static string[] recordAwayTeamname = new string[3];
    public static byte[] recordHomeScore = new byte[3];
    public static byte[] recordAwayScore = new byte[3];
    public static int[] recordRankChange = new int[3];

    //Match det data:
    public static int matchDetPlrCount, matchDetGoalCount;
    public static string[] matchDetTeamnames = new string[2];
    public static byte[] matchDetScore = new byte[2];
    public static byte[] matchDetPossession = new byte[2];
    public static byte[] matchDetGoalKicks = new byte[2];
    public static byte[] matchDetCorners = new byte[2];
    public static byte[] matchDetThrowins = new byte[2];
    public static byte[] matchDetOffsides = new byte[2];
    public static byte[] matchDetShotsTotal = new byte[2];
    public static byte[] matchDetShotsOnTarget = new byte[2];
    /// <summary>
    /// Per-player lists, parallel to matchDetPIDs. The ByPID lookups find a PID's index here and
    /// read the same index in the partner list.
    /// </summary>
    public static List<int> matchDetPIDs = new List<int>();
    public static List<byte> matchDetPlrTIDs = new List<byte>();
    public static List<string> matchDetUsernames = new List<string>();
    public static List<string> matchDetNation = new List<string>();
    public static List<int> matchDetPosUp = new List<int>();
    public static List<int> matchDetPosDown = new List<int>();
    public static List<int> matchDetPosLeft = new List<int>();
    public static List<int> matchDetPosRight = new List<int>();
    public static List<byte> matchDetTimePlayed = new List<byte>();
    /// <summary>
    /// Per-player counterparts of the two-slot matchDetShotsTotal, matchDetShotsOnTarget and
    /// matchDetOffsides arrays above; only the leading underscore tells the names apart.
    /// </summary>
    public static List<byte> _matchDetShotsTotal = new List<byte>();
    public static List<byte> _matchDetShotsOnTarget = new List<byte>();
    public static List<byte> _matchDetOffsides = new List<byte>();
    /// <summary>
    /// One entry per goal, with the scorer minute, scorer PID, scorer team and assist PID sharing
    /// an index.
    /// </summary>
    public static List<byte> matchDetScorerMin = new List<byte>();
    public static List<int> matchDetScorerPID = new List<int>();
    public static List<byte> matchDetScorerTID = new List<byte>();
    public static List<int> matchDetAssistPID = new List<int>();

    //Player stats screen:
    public static int playerStatsCount;
    /// <summary>
    /// Fourteen parallel player stats lists, all emptied by ClearPlayerStatsData.
    /// </summary>
    public static List<string> _playerStatsUsername = new List<string>();
    public static List<string> _playerStatsNation = new List<string>();
    public static List<string> _playerStatsTeamname = new List<string>();
    public static List<int> _playerStatsPosUp = new List<int>();
    public static List<int> _playerStatsPosDown = new List<int>();
    public static List<int> _playerStatsPosLeft = new List<int>();
    public static List<int> _playerStatsPosRight = new List<int>();
    public static List<int> _playerStatsCareerApps = new List<int>();
    public static List<int> _playerStatsCareerGoals = new List<int>();
    public static List<int> _playerStatsCareerAsts = new List<int>();
    public static List<int> _playerStatsPractiseGoals = new List<int>();
    public static List<int> _playerStatsPractiseAssists = new List<int>();
    public static List<int> _playerStatsCareerTeamGoals = new List<int>();
    public static List<int> _playerStatsPractiseTeamGoals = new List<int>();

    //Team stats screen:
    public static int teamStatsCount, ownTeamMatchCount;
    /// <summary>
    /// Seven parallel team stats lists emptied by ClearTeamStatsData; teamStatsCount and
    /// ownTeamMatchCount are not reset there.
    /// </summary>
    public static List<string> _teamStatsTeamname = new List<string>();
    public static List<int> _teamStatsLocation = new List<int>();
    public static List<int> _teamStatsRank = new List<int>();
    public static List<int> _teamStatsApps = new List<int>();
    public static List<int> _teamStatsWins = new List<int>();
    public static List<int> _teamStatsDraws = new List<int>();
    public static List<int> _teamStatsLosses = new List<int>();

    //Competition screen:
    public static bool competitionFixturesDownloaded;
    public static int competitionMaxDiv;
    public static int competitionLocation;
    public static byte competitionDivision;
    public static ushort competitionGroup;
    public static DateTime competitionFixtureServerTime, competitionFixtureTimeNow;
    public static int competitionResultsCount, competitionFixturesCount;
    /// <summary>
    /// Team names in slot order. SortCompetitionTeams never reorders this array or competitionTID,
    /// so GetCompetitionTeamname and ConvertDBTIDToSlotTID still map slots correctly after the
    /// table is sorted. competitionTeamname below is the array that gets reordered.
    /// </summary>
    public static string[] competitionTeamnameNonSorted = new string[12];
    public static int[] competitionTID = new int[12];
    public static string[] competitionTeamname = new string[12];
    public static byte[] competitionApps = new byte[12];
    public static byte[] competitionWins = new byte[12];
    public static byte[] competitionDraws = new byte[12];
    public static byte[] competitionLosses = new byte[12];
    public static ushort[] competitionGF = new ushort[12];
    public static ushort[] competitionGA = new ushort[12];
    public static int[] competitionP = new int[12];
    /// <summary>
    /// Rebuilt from zero on every SortCompetitionTeams call.
    /// </summary>
    public static int[] competitionSortingPoints = new int[12];
    /// <summary>
    /// Fixture rows, parallel across these seven lists and emptied by ClearCompetitionData, which
    /// leaves the twelve-slot table arrays untouched.
    /// </summary>
    public static List<int> competitionMatchID = new List<int>();
    public static List<int> competitionFixtureTID0 = new List<int>();
    public static List<int> competitionFixtureTID1 = new List<int>();
    public static List<byte> competitionFixtureResult0 = new List<byte>();
    public static List<byte> competitionFixtureResult1 = new List<byte>();
    public static List<bool> competitionFixtureIsPlayed = new List<bool>();
    public static List<DateTime> competitionFixtureTime = new List<DateTime>();

    //Quick search screen:
    public static int _searchResPlrsCount, _searchResTeamCount;
    /// <summary>
    /// Two parallel groups: player results run from here to _searchRespractiseTeamGoals, and team
    /// results start at _searchResTeamnames. ClearQuickSearchScreenData empties both groups.
    /// </summary>
    public static List<string> _searchResUsernames = new List<string>();
    public static List<string> _searchResNation = new List<string>();
    public static List<int> _searchResPosUP = new List<int>();
    public static List<int> _searchResPosDown = new List<int>();
    public static List<int> _searchResPosLeft = new List<int>();
    public static List<int> _searchResPosRight = new List<int>();
    public static List<string> _searchResPlrTeamname= new List<string>();
    public static List<int> _searchResCareerTotalApps = new List<int>();
    public static List<int> _searchResCareerTotalGoals = new List<int>();
    public static List<int> _searchResCareerTotalAsts = new List<int>();
    public static List<int> _searchResCareerTotalTeamGoals = new List<int>();
    public static List<int> _searchResPractiseGoals = new List<int>();
    public static List<int> _searchResPractiseAssists = new List<int>();
    public static List<int> _searchRespractiseTeamGoals = new List<int>();
    public static List<string> _searchResTeamnames = new List<string>();
    public static List<int> _searchResLocation = new List<int>();
    public static List<int> _searchResRank = new List<int>();
    public static List<int> _searchResTPCount = new List<int>();
    public static List<int> _searchResApps = new List<int>();
    public static List<int> _searchResWins = new List<int>();
    public static List<int> _searchResDraws = new List<int>();
    public static List<int> _searchResLosses = new List<int>();

    //Methods:
    public static int MatchDetGetShotsTotalByPID(int pID)
    {
        // Linear search for the first row whose PID matches. _matchDetShotsTotal must have an
        // entry at the found index, otherwise indexing throws. Returns 0 when the PID is absent,
        // so a missing player reads the same as one with no shots.
        for (int i = 0; i < matchDetPIDs.Count; i++)
        {
            if (matchDetPIDs[i] == pID)
            {
                return _matchDetShotsTotal[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Same search as MatchDetGetShotsTotalByPID, reading _matchDetShotsOnTarget instead; 0 when
    /// the PID is not found.
    /// </summary>
    public static int MatchDetGetShotsOnTargetByPID(int pID)
    {
        for (int i = 0; i < matchDetPIDs.Count; i++)
        {
            if (matchDetPIDs[i] == pID)
            {
                return _matchDetShotsOnTarget[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Same search, reading _matchDetOffsides; 0 when the PID is not found.
    /// </summary>
    public static int MatchDetGetOffsidesByPID(int pID)
    {
        for (int i = 0; i < matchDetPIDs.Count; i++)
        {
            if (matchDetPIDs[i] == pID)
            {
                return _matchDetOffsides[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Finds the scorer by PID and compares their team ID with the team credited with the goal.
    /// Example: a player with team ID 0 and teamScored 1 gives their username plus " (Own goal)",
    /// while teamScored 0 gives just the username. An unknown PID yields an empty string.
    /// </summary>
    public static string MatchDetPIDToUsername(int id, byte teamScored)
    {
        for (int i = 0; i < matchDetPIDs.Count; i++)
        {
            if (matchDetPIDs[i] == id)
            {
                if (matchDetPlrTIDs[i] != teamScored)
                    return matchDetUsernames[i] + " (Own goal)";
                return matchDetUsernames[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Counts goals whose scorer PID and scorer team both match, so a player's goals credited to
    /// the other side are counted only when tID names that side. Example: entries (PID 5, TID 0),
    /// (5, 1), (7, 0) give 1 for (5, 0) and 1 for (5, 1).
    /// </summary>
    public static int CountMatchDetGoalCount(int pID, int tID)
    {
        int x = 0;
        for (int i = 0; i < matchDetGoalCount; i++)
        {
            if (matchDetScorerPID[i] == pID && matchDetScorerTID[i] == tID)
            {
                x++;
            }
        }
        return x;
    }

    /// <summary>
    /// Counts every goal entry whose assist PID matches, with no team check.
    /// </summary>
    public static int CountMatchDetAstsCount(int pID)
    {
        int x = 0;
        for (int i = 0; i < matchDetGoalCount; i++)
        {
            if (matchDetAssistPID[i] == pID)
            {
                x++;
            }
        }
        return x;
    }

    /// <summary>
    /// Empties all sixteen per-player and per-goal lists at once so they stay aligned. The two-slot
    /// arrays, team names and counts keep their previous values until they are overwritten.
    /// </summary>
    public static void ClearMatchDetailsData()
    {
        matchDetPIDs.Clear();
        matchDetPlrTIDs.Clear();
        matchDetUsernames.Clear();
        matchDetScorerMin.Clear();
        matchDetScorerPID.Clear();
        matchDetScorerTID.Clear();
        matchDetNation.Clear();
        matchDetPosUp.Clear();
        matchDetPosDown.Clear();
        matchDetPosLeft.Clear();
        matchDetPosRight.Clear();
        matchDetTimePlayed.Clear();
        matchDetAssistPID.Clear();
        _matchDetShotsTotal.Clear();
        _matchDetShotsOnTarget.Clear();
        _matchDetOffsides.Clear();
    }

    public static void ClearCompetitionData()
    {
        competitionMatchID.Clear();
        competitionFixtureTID0.Clear();
        competitionFixtureTID1.Clear();
        competitionFixtureTime.Clear();
        competitionFixtureResult0.Clear();
        competitionFixtureResult1.Clear();
        competitionFixtureIsPlayed.Clear();
    }

    /// <summary>
    /// Empties both search result groups, players and teams, in one call.
    /// </summary>
    public static void ClearQuickSearchScreenData()
    {
        _searchResUsernames.Clear();
        _searchResNation.Clear();
        _searchResPosUP.Clear();
        _searchResPosDown.Clear();
        _searchResPosLeft.Clear();
        _searchResPosRight.Clear();
        _searchResPlrTeamname.Clear();
        _searchResCareerTotalApps.Clear();
        _searchResCareerTotalGoals.Clear();
        _searchResCareerTotalAsts.Clear();
        _searchResCareerTotalTeamGoals.Clear();
        _searchResPractiseGoals.Clear();
        _searchResPractiseAssists.Clear();
        _searchRespractiseTeamGoals.Clear();
        _searchResTeamnames.Clear();
        _searchResLocation.Clear();
        _searchResRank.Clear();
        _searchResTPCount.Clear();
        _searchResApps.Clear();
        _searchResWins.Clear();
        _searchResDraws.Clear();
        _searchResLosses.Clear();
    }

    public static void ClearPlayerStatsData()
    {
        _playerStatsUsername.Clear();
        _playerStatsTeamname.Clear();
        _playerStatsNation.Clear();
        _playerStatsPosUp.Clear();
        _playerStatsPosDown.Clear();
        _playerStatsPosLeft.Clear();
        _playerStatsPosRight.Clear();
        _playerStatsCareerApps.Clear();
        _playerStatsCareerGoals.Clear();
        _playerStatsCareerAsts.Clear();
        _playerStatsPractiseGoals.Clear();
        _playerStatsPractiseAssists.Clear();
        _playerStatsCareerTeamGoals.Clear();
        _playerStatsPractiseTeamGoals.Clear();
    }

    public static void ClearTeamStatsData()
    {
        _teamStatsTeamname.Clear();
        _teamStatsLocation.Clear();
        _teamStatsRank.Clear();
        _teamStatsApps.Clear();
        _teamStatsWins.Clear();
        _teamStatsDraws.Clear();
        _teamStatsLosses.Clear();
    }

    public static void ClearTrainingServersData()
    {
        _uniqueServerID.Clear();
        _IP.Clear();
        _servername.Clear();
        _curPlrCount.Clear();
        _maxPlrCount.Clear();
        _time.Clear();
        _botsEnabled.Clear();
        _location.Clear();
        _natCode.Clear();
    }

    public static void ClearMatchesData()
    {
        _matchUniqueServerID.Clear();
        _matchIP.Clear();
        _matchLocation.Clear();
        _matchNatCode.Clear();
        _matchHomeTeamname.Clear();
        _matchAwayTeamname.Clear();
        _matchScoreHome.Clear();
        _matchScoreAway.Clear();
        _matchCurPlrCount.Clear();
        _matchMaxPlrCount.Clear();
        _matchTime.Clear();
    }

    public static void ClearOnlineTeamsData()
    {
        _onlineTeamTeamname.Clear();
        _onlineTeamLocation.Clear();
        _onlineTeamRank.Clear();
        _onlineTeamPlrsOnline.Clear();
        _onlineTeamIsPlaying.Clear();
    }

    public static void ClearUserScreenData()
    {
        _sameIPUsername.Clear();
        _userCareerTeamname.Clear();
        _userCareerApps.Clear();
        _userCareerGoals.Clear();
        _userCareerAsts.Clear();
        _userCareerTG.Clear();
        _userInviteTeamname.Clear();
    }

    public static void ClearTeamScreenData()
    {
        _isOnline.Clear();
        _number.Clear();
        _username.Clear();
        _nation.Clear();
        _posUp.Clear();
        _posDown.Clear();
        _posLeft.Clear();
        _posRight.Clear();
        _careerApps.Clear();
        _careerGoals.Clear();
        _careerAsts.Clear();
        _teamGoals.Clear();
        _TeamPlrsAdmas.Clear();
        _inviteUsername.Clear();
        _inviteNation.Clear();
        _invitePosUp.Clear();
        _invitePosDown.Clear();
        _invitePosLeft.Clear();
        _invitePosRight.Clear();
        _inviteCurrentTeam.Clear();
    }

    public static void ClearTeamResultsData()
    {
        _resultDate.Clear();
        _resultHomeTeamname.Clear();
        _resultAwayTeamname.Clear();
        _resultHomeScore.Clear();
        _resultAwayScore.Clear();
        _resultRankChangeHome.Clear();
        _resultRankChangeAway.Clear();
        _resultMatchID.Clear();
    }

    public static void ClearPlayersByNationData()
    {
        playersByNationCountryCode.Clear();
        playersByNationPlrCount.Clear();
    }

    /// <summary>
    /// Bubble sort in descending order of player count, moving each country code with its count.
    /// The strict less-than leaves equal counts in their original order. Example: counts [3, 7, 5]
    /// become [7, 5, 3]. Only the count list's length bounds the loops, so both lists must be the
    /// same length.
    /// </summary>
    public static void SortPlayersByNation()
    {
        for (int a = playersByNationPlrCount.Count - 1; a > 0; a--)
        {
            for (int i = 0; i <= a - 1; i++)
            {
                if (playersByNationPlrCount[i] < playersByNationPlrCount[i + 1])
                {
                    int tempCount = playersByNationPlrCount[i];
                    string tempCountryCode = playersByNationCountryCode[i];
                    playersByNationPlrCount[i] = playersByNationPlrCount[i + 1];
                    playersByNationPlrCount[i + 1] = tempCount;
                    playersByNationCountryCode[i] = playersByNationCountryCode[i + 1];
                    playersByNationCountryCode[i + 1] = tempCountryCode;
                }
            }
        }
    }

    /// <summary>
    /// Same descending bubble sort, keyed on _onlineTeamRank, so the larger rank value comes first.
    /// It swaps all five online team lists so each row stays whole, and the other four lists must
    /// be at least as long as _onlineTeamRank.
    /// </summary>
    public static void SortOnlineTeams()
    {
        for (int a = _onlineTeamRank.Count - 1; a > 0; a--)
        {
            for (int i = 0; i <= a - 1; i++)
            {
                if (_onlineTeamRank[i] < _onlineTeamRank[i + 1])
                {
                    int tempRank = _onlineTeamRank[i];
                    string tempTeamname = _onlineTeamTeamname[i];
                    byte tempLocation = _onlineTeamLocation[i];
                    byte tempPlrsOnline = _onlineTeamPlrsOnline[i];
                    bool tempIsPlaying = _onlineTeamIsPlaying[i];
                    _onlineTeamRank[i] = _onlineTeamRank[i + 1];
                    _onlineTeamRank[i + 1] = tempRank;
                    _onlineTeamTeamname[i] = _onlineTeamTeamname[i + 1];
                    _onlineTeamTeamname[i + 1] = tempTeamname;
                    _onlineTeamLocation[i] = _onlineTeamLocation[i + 1];
                    _onlineTeamLocation[i + 1] = tempLocation;
                    _onlineTeamPlrsOnline[i] = _onlineTeamPlrsOnline[i + 1];
                    _onlineTeamPlrsOnline[i + 1] = tempPlrsOnline;
                    _onlineTeamIsPlaying[i] = _onlineTeamIsPlaying[i + 1];
                    _onlineTeamIsPlaying[i + 1] = tempIsPlaying;
                }
            }
        }
    }

    /// <summary>
    /// Ranks all twelve slots by pairwise comparison. Each of the 66 pairs gives one point to the
    /// team that places higher, so a team's total is how many of the other eleven it beats, and the
    /// totals sum to 66. The bubble sort below then orders the table by those totals, highest
    /// first.
    /// </summary>
    public static void SortCompetitionTeams()
    {
        // A fresh zeroed array is needed because the loop below only increments and would
        // otherwise add to the totals from the previous call.
        competitionSortingPoints = new int[12];
        for (int a = 0; a < 12; a++)
        {
            for (int b = a + 1; b < 12; b++)
            {
                //P:
                if (competitionP[a] > competitionP[b])
                {
                    competitionSortingPoints[a]++;
                }
                if (competitionP[a] < competitionP[b])
                {
                    competitionSortingPoints[b]++;
                }
                // A tie on P falls through to goal difference, then goals for, then team name. GF
                // and GA are ushort, but the subtraction is done in int, so a negative difference
                // compares correctly. Example: both teams on 10, a at 5-3 (GD 2) and b at 4-1 (GD
                // 3), so b gets the point.
                if (competitionP[a] == competitionP[b])
                {
                    //GD:
                    if ((competitionGF[a] - competitionGA[a]) > (competitionGF[b] - competitionGA[b]))
                    {
                        competitionSortingPoints[a]++;
                    }
                    if ((competitionGF[a] - competitionGA[a]) < (competitionGF[b] - competitionGA[b]))
                    {
                        competitionSortingPoints[b]++;
                    }
                    if ((competitionGF[a] - competitionGA[a]) == (competitionGF[b] - competitionGA[b]))
                    {
                        //GF:
                        if (competitionGF[a] > competitionGF[b])
                        {
                            competitionSortingPoints[a]++;
                        }
                        if (competitionGF[a] < competitionGF[b])
                        {
                            competitionSortingPoints[b]++;
                        }
                        // Final tie-break: a gets the point only when CompareTo returns -1, and
                        // any other result, including identical names, gives it to b. A null name
                        // in slot a would throw here, which can only happen when P, GD and GF all
                        // tie.
                        if (competitionGF[a] == competitionGF[b])
                        {
                            //Teamname:
                            if (competitionTeamname[a].CompareTo(competitionTeamname[b]) == -1)
                            {
                                competitionSortingPoints[a]++;
                            }
                            else
                            {
                                competitionSortingPoints[b]++;
                            }
                        }
                    }
                }
            }
        }

        //BubbleSort:
        for (int j = (12 - 1); j > 0; j--)
        {
            // Swaps name, apps, wins, draws, losses, GF, GA, P and sorting points together so each
            // table row stays whole.
            for (int i = 0; i < j; i++)
            {
                if (competitionSortingPoints[i] < competitionSortingPoints[i + 1])
                {
                    string tempTeamname = competitionTeamname[i];
                    byte tempApps = competitionApps[i];
                    byte tempWins = competitionWins[i];
                    byte tempDraws = competitionDraws[i];
                    byte tempLosses = competitionLosses[i];
                    ushort tempGF = competitionGF[i];
                    ushort tempGA = competitionGA[i];
                    int tempP = competitionP[i];
                    int tempPoints = competitionSortingPoints[i];
                    
                    competitionTeamname[i] = competitionTeamname[i + 1];
                    competitionApps[i] = competitionApps[i + 1];
                    competitionWins[i] = competitionWins[i + 1];
                    competitionDraws[i] = competitionDraws[i + 1];
                    competitionLosses[i] = competitionLosses[i + 1];
                    competitionGF[i] = competitionGF[i + 1];
                    competitionGA[i] = competitionGA[i + 1];
                    competitionP[i] = competitionP[i + 1];
                    competitionSortingPoints[i] = competitionSortingPoints[i + 1];

                    competitionTeamname[i + 1] = tempTeamname;
                    competitionApps[i + 1] = tempApps;
                    competitionWins[i + 1] = tempWins;
                    competitionDraws[i + 1] = tempDraws;
                    competitionLosses[i + 1] = tempLosses;
                    competitionGF[i + 1] = tempGF;
                    competitionGA[i + 1] = tempGA;
                    competitionP[i + 1] = tempP;
                    competitionSortingPoints[i + 1] = tempPoints;
                }
            }
        }
    }

    /// <summary>
    /// Reads the unsorted, slot-ordered name. -1, the not-found result of ConvertDBTIDToSlotTID,
    /// maps to an empty string, and any other id outside 0 to 11 throws IndexOutOfRangeException.
    /// </summary>
    public static string GetCompetitionTeamname(int id)
    {
        if (id == -1) return string.Empty;
        return competitionTeamnameNonSorted[id];
    }

    /// <summary>
    /// Linear search over the twelve slots for a database team ID, returning the first matching
    /// slot, so a duplicate ID resolves to the lower slot, or -1 if none matches. Example: if
    /// competitionTID[4] holds the ID, the result is 4, which GetCompetitionTeamname accepts
    /// directly.
    /// </summary>
    public static int ConvertDBTIDToSlotTID(int dbTID)
    {
        for (int a = 0; a < 12; a++)
        {
            if (dbTID == competitionTID[a])
                return a;
        }
        return -1;
    }
}
