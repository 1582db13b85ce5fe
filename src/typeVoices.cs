/// <summary>
/// The moments an alien speaks.
/// </summary>
public enum typeVoices
{
    Drag
}
