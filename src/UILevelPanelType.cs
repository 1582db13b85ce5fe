/// <summary>
/// Panels of the level screen, in the order of UILevelManager.panels.
/// </summary>
public enum UILevelPanelType
{
    Settings,
    Correct,
    Incorrect,
    TimeOver,
    MovementOver,
    PurchaseBooster,
    PowerUpVideo,
    NeedEnergy,
    ResetMomevent,
    Loading,
    NoConnection
}
