/// <summary>
/// Start offsets of the kit parts inside one team's 12 colour bytes (three bytes, R G B, each).
/// </summary>
public static class SID
{
    public const int shirtBase = 0;
    public const int shirtMask = 3;
    public const int shorts = 6;
    public const int socks = 9;
}
