/// <summary>
/// Six values numbered 0 to 5 in order; Home is the default.
/// </summary>
public enum TeamScreenItem
{
    Home,
    Players,
    Invites,
    Results,
    Records,
    Settings
}
