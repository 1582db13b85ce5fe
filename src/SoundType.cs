/// <summary>
/// Track numbers of SfxManager.audioSfxTracks, as the koala panel names them.
/// </summary>
public enum SoundType
{
    Interface,
    GameSounds,
    GamePlay
}
