/// <summary>
/// What a level counts: time left, moves left, or classic time counting up.
/// </summary>
public enum GameplayType
{
    Time,
    Movement,
    Classic
}
