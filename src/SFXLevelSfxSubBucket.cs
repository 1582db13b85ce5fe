/// <summary>
/// Clip numbers of SfxManager.clips for the boosters.
/// </summary>
public enum SFXLevelSfxSubBucket
{
    UseClue = 4,
    UseSuperClue = 5
}
