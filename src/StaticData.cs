using System;
using System.Collections.Generic;
using System.IO;

/* Session and match state shared by every scene, and the look-ups the screens use */
public class StaticData
{
    public static int version = 1;

    //Session:
    public static string username = string.Empty;
    public static string password = string.Empty;
    public static string teamname = string.Empty;
    public static int pID, tID, uniqueID;
    public static byte admas;
    public static DateTime ownVipExpire, serverTime;
    public static bool unlimitedVip;
    public static int sortingID;
    public static string usernameChangeAdmasStatus = string.Empty;
    public static string usernameToBekick = string.Empty;
    public static string activeChatReceiver = string.Empty;
    public static ReceiverType activeChatReceiverType;

    //Joining a game server:
    public static string selectedServerIP = string.Empty;
    public static int selectedServerUniqueID;
    public static bool isSpectator;
    public static bool isMouseControl = true;

    //Match:
    public static int uniquePID;
    public static bool statsWindowVisible, botsEnabled, officiallyStarted, timerEnabled;
    public static RoomState roomState;
    public static RoomType roomType;
    public static int autostartTimeout;
    public static float nextAutostartTimeout;
    public static int time, maxPlayers, homeSide, period;
    public static int[] score = new int[2];
    public static string[] teamnames = new string[] { string.Empty, string.Empty };
    public static string[] shortname = new string[] { string.Empty, string.Empty };
    public static byte[] shirtStyle = new byte[2];
    /// <summary>
    /// Per team four kit parts (0 shirt base, 1 mask, 2 shorts, 3 socks), each R, G and B.
    /// </summary>
    public static byte[,,] shirtColors = new byte[2, 4, 3];
    public static int[] possession = new int[2];
    public static int[] shotsTotal = new int[2];
    public static int[] shotsOnGoal = new int[2];
    public static int[] goalKicks = new int[2];
    public static int[] corners = new int[2];
    public static int[] offsides = new int[2];
    public static int[] throwIns = new int[2];
    public static int[] refFlagging = new int[2];
    public static int blockedArea, tIDAllowedToBlockedArea;
    public static float[] blockedAreaCoords = new float[2];

    //Nations, read once from the Nations.txt table shipped in the assembly (code;name;3-letter code):
    public static List<NationData> nations = new List<NationData>();

    public static void GenerateNationData()
    {
        if (nations.Count > 0)
        {
            return;
        }
        using (StreamReader reader = new StreamReader(typeof(StaticData).Assembly.GetManifestResourceStream("Nations.txt")))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split(';');
                if (parts.Length == 3)
                {
                    nations.Add(new NationData(parts[0], parts[1], parts[2]));
                }
            }
        }
    }

    /// <summary>
    /// The look-ups below give string.Empty for a code or name not in the table; callers show the
    /// Unknown flag for it.
    /// </summary>
    public static string CountryCodeToCountryName(string countryCode)
    {
        foreach (NationData nation in nations)
        {
            if (nation.countryCode == countryCode) return nation.countryName;
        }
        return string.Empty;
    }

    public static string CountryCodeTo3Letter(string countryCode)
    {
        foreach (NationData nation in nations)
        {
            if (nation.countryCode == countryCode) return nation.country3Letter;
        }
        return string.Empty;
    }

    public static string countryNameTocountryCode(string countryName)
    {
        foreach (NationData nation in nations)
        {
            if (nation.countryName == countryName) return nation.countryCode;
        }
        return string.Empty;
    }

    public static string LocationToString(int location)
    {
        if (location == 0) return "Europe";
        if (location == 1) return "America";
        if (location == 2) return "Asia";
        return string.Empty;
    }

    /// <summary>
    /// Team roles: 0 member, 1 captain, 2 admin, 3 owner.
    /// </summary>
    public static string GetAdmas(byte admas)
    {
        if (admas == 0) return "Member";
        if (admas == 1) return "Captain";
        if (admas == 2) return "Admin";
        if (admas == 3) return "Owner";
        return string.Empty;
    }

    /// <summary>
    /// The counters tell how long a player stayed in each part of the pitch. More time up front than
    /// back makes a forward, and a clear side is put in front, e.g. "Left Defender".
    /// </summary>
    public static string GetPosition(int up, int down, int left, int right)
    {
        if (up + down + left + right == 0) return "-";
        string side = string.Empty;
        if (left > right) side = "Left ";
        if (right > left) side = "Right ";
        if (up >= down) return side + "Forward";
        return side + "Defender";
    }

    /// <summary>
    /// VIP is bought: it holds while the expiry the master server reported lies after its time.
    /// </summary>
    public static bool IsVip()
    {
        return unlimitedVip || ownVipExpire > serverTime;
    }

    public static string CalculateVipRemaining(DateTime serverTime, DateTime vipExpire)
    {
        if (unlimitedVip) return "Unlimited";
        TimeSpan remaining = vipExpire.Subtract(serverTime);
        if (remaining.Ticks <= 0) return "Not VIP";
        return remaining.Days + " days " + remaining.Hours + " hours";
    }
}
