/// <summary>
/// The koala's mood, in the order of its animator's Mood numbers 0..3.
/// </summary>
public enum KoalaMood
{
    Normal,
    Tutorial,
    Sad,
    Happy
}
