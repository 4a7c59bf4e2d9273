/// <summary>
/// Lists the upgrade kinds, with None at zero so it is the default value.
/// </summary>
public enum Upgrades
{
    None,
    Berth,
    Berta,
    Willy,
    Beak
}
