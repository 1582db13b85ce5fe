/// <summary>
/// The stocks a prize or a booster purchase refers to.
/// </summary>
public enum ResourcesType
{
    Coins,
    Clue,
    SuperClue,
    Corrector,
    EnergyAdventure,
    EnergyClassic
}
