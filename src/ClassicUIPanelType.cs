/// <summary>
/// Panels of the classic menu, in the order ClassicMenuUIManager.SetPanels adds them.
/// </summary>
public enum ClassicUIPanelType
{
    Default,
    Difficulty,
    NeedEnergy,
    Settings,
    Shop,
    PurchaseResult,
    Resources,
    NoConnection
}
