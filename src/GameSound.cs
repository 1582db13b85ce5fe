/// <summary>
/// Clip numbers of SfxManager.clips for the koala.
/// </summary>
public enum GameSound
{
    Talking = 7,
    Sad = 8,
    Happy = 9
}
