/// <summary>
/// Names ten missions, with TheEscape as value zero and so the default.
/// </summary>
public enum Missions
{
    TheEscape,
    LootLootLoot,
    TheGreatBattle,
    FreeWilly,
    TheThreasureMap,
    Breakthrough,
    TreasureIsland,
    TheKraken,
    TheKingOfPirates,
    TheSiege,
}
