/// <summary>
/// What the purchase result panel reports.
/// </summary>
public enum PurchaseResult
{
    Succes,
    CoinsFailed,
    VideoFailed
}
