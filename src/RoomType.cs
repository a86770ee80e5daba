/// <summary>
/// Two room kinds; Public is zero, hence the default value.
/// </summary>
public enum RoomType
{
    Public,
    Challenge
}
