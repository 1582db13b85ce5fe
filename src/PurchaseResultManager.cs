using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel that tells how a purchase or a video went; its close tells the screen which one it
/// was.
/// </summary>
public class PurchaseResultManager : MonoBehaviour
{
    public delegate void PurchaseResultAction();
    public static event PurchaseResultAction OnPurchaseSuccessClose;
    public static event PurchaseResultAction OnPurchaseWithCoinsFailedClose;
    public static event PurchaseResultAction OnPurchaseVideoFailedClose;

    public PurchaseResult result;
    public Text resultText;

    private void OnEnable()
    {
        switch (result)
        {
            case PurchaseResult.Succes:
                resultText.text = LocalizationText.GetText("purchaseSuccessTitle");
                break;
            case PurchaseResult.CoinsFailed:
                resultText.text = LocalizationText.GetText("coinsFailedTitle");
                break;
            case PurchaseResult.VideoFailed:
                resultText.text = LocalizationText.GetText("videoFailedTitle");
                break;
        }
    }

    /// <summary>
    /// Shows how a purchase or a video went; an open panel is shown again with the new result.
    /// </summary>
    public void Show(PurchaseResult purchaseResult)
    {
        result = purchaseResult;
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        switch (result)
        {
            case PurchaseResult.Succes:
                if (OnPurchaseSuccessClose != null)
                {
                    OnPurchaseSuccessClose();
                }
                break;
            case PurchaseResult.CoinsFailed:
                if (OnPurchaseWithCoinsFailedClose != null)
                {
                    OnPurchaseWithCoinsFailedClose();
                }
                break;
            case PurchaseResult.VideoFailed:
                if (OnPurchaseVideoFailedClose != null)
                {
                    OnPurchaseVideoFailedClose();
                }
                break;
        }
    }
}
