/*
 * Freezes game time for an ad. StopTimeGameplay sets the time scale to zero and subscribes a
 * resume to the ad's complete, skip and fail events. Whichever comes first unsubscribes all three
 * and sets the scale back to one.
 */
using UnityEngine;

/// <summary>
/// Stops game time while a video is shown and lets it run again when the video ends.
/// </summary>
public class StopGameplayForVideoIOS : MonoBehaviour
{
    public static StopGameplayForVideoIOS instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void StopTimeGameplay()
    {
        Time.timeScale = 0f;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ResumeTimeGameplay;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += ResumeTimeGameplay;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += ResumeTimeGameplay;
    }

    /// <summary>
    /// The fail event passes an error text, which is ignored; the same resume runs.
    /// </summary>
    private void ResumeTimeGameplay(string error)
    {
        ResumeTimeGameplay();
    }

    private void ResumeTimeGameplay()
    {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ResumeTimeGameplay;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= ResumeTimeGameplay;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= ResumeTimeGameplay;
        Time.timeScale = 1f;
    }
}
