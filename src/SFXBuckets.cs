/// <summary>
/// Track numbers of SfxManager.audioSfxTracks.
/// </summary>
public enum SFXBuckets
{
    Interface,
    GameSounds,
    GamePlay
}
