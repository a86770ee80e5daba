/// <summary>
/// The room's state as the game server sends it, one byte (WaitingForTeams is 0). Pad and
/// MobileButton ignore input while the room is waiting for teams.
/// </summary>
public enum RoomState
{
    WaitingForTeams,
    Preparing,
    Running
}
