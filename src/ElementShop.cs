/// <summary>
/// Shop categories; each shop item is tagged with one of these names, or with "Shop" to show in
/// every category.
/// </summary>
public enum ElementShop
{
    Coins,
    Energy,
    Time,
    Move,
    Booster
}
