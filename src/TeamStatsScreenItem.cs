/// <summary>
/// None is the zero value, so the default selects no panel.
/// </summary>
public enum TeamStatsScreenItem
{
    None,
    Stats, AdvSearch, Records
}
