/// <summary>
/// Five values numbered 0 to 4; Profile is the default, GetVip last.
/// </summary>
public enum UserScreenItem
{
    Profile,
    Career,
    Invites,
    Settings,
    GetVip
}
