/// <summary>
/// WaitingForTeams is 0, the value Pad and MobileButton test for to ignore input before a match.
/// </summary>
public enum RoomState
{
    WaitingForTeams,
    Preparing,
    Running
}
