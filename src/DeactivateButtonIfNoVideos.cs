using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a button interactable only while a rewarded video is available, checked every frame.
/// </summary>
public class DeactivateButtonIfNoVideos : MonoBehaviour
{
    Button button;
    /// <summary>
    /// Set to leave interactable under the control of other code.
    /// </summary>
    public bool DisableAutomaticDeactivate;
    // Start is called before the first frame update
    void Start()
    {
        button = gameObject.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!DisableAutomaticDeactivate)
        {
            if (PriledexSystem.AdsManager.Instance.IsRewardedVideoAdAvailable())
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }
        }
    }
}
