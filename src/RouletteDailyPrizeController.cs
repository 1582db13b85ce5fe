/*
 * Runs the daily-prize roulette screen. It switches the UI between a ready-to-spin state and a
 * waiting state, based on GameManager.instance.dailyPrizeAble. It spins the wheel in a coroutine
 * and passes the piece recorded by the last brake to WorldMapManager.instance.ReclaimPrize. The
 * field speed is shared: StartSpinWheel sets it, SpinWheel turns the wheel by it each frame, and
 * ReduceSpeed lowers it and records actualPiece. ReduceSpeed is subscribed to
 * PieceRouletteDailyWinner.OnPieceRouleteTrigger only while this component is enabled. Rewarded
 * ads can grant one respin, tracked by alreadySpinned, or shorten the wait; their handlers are
 * added just before the ad and removed by whichever handler runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteDailyPrizeController : MonoBehaviour
{

    public delegate void RouletteDailyPrizeAction();
    /// <summary>
    /// Raised by HideRoulette so listeners can close the roulette screen.
    /// </summary>
    public static event RouletteDailyPrizeAction OnCloseRoulette;
    public Text dailyRewardQuantText;
    public Text timeToWait;
    public Text respinText;
    public Image rewardImage;
    public Image markerImage;
    public Sprite clueSprite;
    public Sprite superClueSprite;
    public Sprite correctorSprite;
    public Sprite coinsSprite;
    public GameObject spinButton;
    public GameObject spinButtonAlternative;
    public GameObject watchVideoButton;
    public GameObject dailyRewardTextPanel;
    public GameObject waitDailyRewardTextPanel;
    public GameObject roulette;
    public Button watchVideoToRespin;
    public Button backButton;
    /// <summary>
    /// ReduceTime multiplies this by 3600000 before passing it to the accumulator, so a value of 2
    /// passes 7200000.
    /// </summary>
    public int reduceTimeBy;
    /// <summary>
    /// The spin speeds are in degrees per second, because SpinWheel rotates by speed *
    /// Time.deltaTime.
    /// </summary>
    public float maxSpinSpeed;
    public float minSpinSpeed;
    /// <summary>
    /// The wheel stops as soon as speed is at or below this value.
    /// </summary>
    public float thresholdSpeed;
    public float maxBrakeSpeed;
    public float minBrakeSpeed;
    float speed;
    public PieceRouletteDailyWinner actualPiece;
    /// <summary>
    /// Stops StartSpinWheel from starting a second coroutine while one is already running.
    /// </summary>
    bool spinning;
    /// <summary>
    /// Set when the screen opens before the prize is available, so Update can switch to the ready
    /// state once it becomes available.
    /// </summary>
    bool waiting;
    /// <summary>
    /// Set by ReSpin and cleared on each OnEnable, so each opening allows at most one ad-paid
    /// respin.
    /// </summary>
    bool alreadySpinned;
    public Animator marker;

    private void OnEnable()
    {
        // Alpha 0 hides the marker until SpinWheel shows it at the start of a spin.
        markerImage.color = new Color(1, 1, 1,0);
        // Subscribed only while enabled; OnDisable removes it, so pieces touching the wheel
        // elsewhere do not brake it.
        PieceRouletteDailyWinner.OnPieceRouleteTrigger += ReduceSpeed;
        dailyRewardTextPanel.SetActive(false);
        watchVideoToRespin.gameObject.SetActive(false);
        alreadySpinned = false;
        if (GameManager.instance.dailyPrizeAble) {
            spinButton.SetActive(true);
            spinButton.GetComponent<Button>().interactable = true;
            watchVideoButton.SetActive(false);
            waitDailyRewardTextPanel.SetActive(false);
        }
        else {
            spinButton.SetActive(false);
            spinButtonAlternative.GetComponent<Button>().interactable = false;
            watchVideoButton.SetActive(true);
            waitDailyRewardTextPanel.SetActive(true);
            waiting = true;
        }
    }

    private void OnDisable()
    {
        PieceRouletteDailyWinner.OnPieceRouleteTrigger -= ReduceSpeed;
    }

    private void OnDestroy()
    {
        PieceRouletteDailyWinner.OnPieceRouleteTrigger -= ReduceSpeed;
    }

    void Update()
    {
        // The countdown text is refreshed every frame while the waiting panel is visible.
        if (waitDailyRewardTextPanel.activeSelf)
        {
            timeToWait.text = GameManager.instance.ParseToStringTimeUntilNextDaliyPrice();
        }
        // Clearing waiting makes this switch to the ready state run once, at the moment the prize
        // becomes available while the screen is open.
        if (waiting && GameManager.instance.dailyPrizeAble) {
            waiting = false;
            spinButton.SetActive(true);
            spinButton.GetComponent<Button>().interactable = true;
            spinButtonAlternative.GetComponent<Button>().interactable = true;
            watchVideoButton.SetActive(false);
            waitDailyRewardTextPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the won quantity and the sprite for its reward type; a type outside the four cases
    /// keeps the previous sprite. It also hides the spin controls and re-enables the back button
    /// that StartSpinWheel disabled.
    /// </summary>
    public void ShowDailyPrize(PieceRouletteDailyWinner prizePiece) {
        dailyRewardQuantText.text = prizePiece.quantity.ToString();
        switch (prizePiece.rewardType)
        {
            case ResourcesType.Coins:
                rewardImage.sprite = coinsSprite;
                break;
            case ResourcesType.Clue:
                rewardImage.sprite = clueSprite;
                break;
            case ResourcesType.SuperClue:
                rewardImage.sprite = superClueSprite;
                break;
            case ResourcesType.Corrector:
                rewardImage.sprite = correctorSprite;
                break;
        }
        prizePiece.GetComponent<Animator>().SetBool("Grow", true);
        spinButton.SetActive(false);
        spinButtonAlternative.GetComponent<Button>().interactable = false;
        dailyRewardTextPanel.SetActive(true);
        watchVideoToRespin.gameObject.SetActive(true);
        backButton.interactable = true;

        // After a respin has been used, the respin button stays visible but cannot be pressed, and
        // its text is hidden.
        if(alreadySpinned)
        {
            watchVideoToRespin.GetComponent<DeactivateButtonIfNoVideos>().DisableAutomaticDeactivate = true;
            watchVideoToRespin.interactable = false;
            respinText.enabled = false;
        }
        else
        {
            watchVideoToRespin.GetComponent<DeactivateButtonIfNoVideos>().DisableAutomaticDeactivate = false;
            watchVideoToRespin.interactable = true;
            respinText.enabled = true;
        }

    }

    public void StartSpinWheel() {
        if (!spinning)
        {
            spinning = true;
            // Each spin starts at a random speed between the two limits.
            speed = Random.Range(minSpinSpeed, maxSpinSpeed);
            backButton.interactable = false;
            StartCoroutine(SpinWheel());
        }
    }

    IEnumerator SpinWheel() {
        markerImage.color = new Color(1, 1, 1, 1);
        // Only ReduceSpeed lowers speed. With a start of 800, a threshold of 100 and brakes of 50
        // to 150, the wheel stops after 5 to 14 successful brakes.
        while (speed > thresholdSpeed)
        {
            roulette.transform.Rotate(Vector3.back, speed * Time.deltaTime);
            // Speed divided by maxSpinSpeed gives the marker animation a value of at most 1 that
            // falls as the wheel slows.
            marker.SetFloat("Speed", speed/maxSpinSpeed);

            // Waiting for the end of the frame makes one rotation step run per frame.
            yield return new WaitForEndOfFrame();
        }
        spinning = false;
        marker.SetFloat("Speed", .1f);
        markerImage.color = new Color(1, 1, 1, 0);
        // actualPiece is the piece whose trigger applied the final successful brake.
        WorldMapManager.instance.ReclaimPrize(actualPiece);
        yield return null;
    }

    /// <summary>
    /// A brake applies only when a roll from 0 to 1 is at or below probability. A probability of 1
    /// always brakes; 0.25 brakes about one trigger in four.
    /// </summary>
    public void ReduceSpeed(PieceRouletteDailyWinner piece, float probability) {
        if (Random.Range(0f, 1f) <= probability) {
            speed -= Random.Range(minBrakeSpeed, maxBrakeSpeed);
            actualPiece = piece;
        }
    }

    /// <summary>
    /// Clears the Grow flag set by ShowDailyPrize. It runs before a respin and on close, and logs
    /// and stops if there is no piece or animator.
    /// </summary>
    public void ResetPrizePieceAnimation() {
        if (actualPiece == null) {
            Debug.LogError("No piece to set animator in roulette");
            return;
        }
        if (actualPiece.GetComponent<Animator>() == null) {
            Debug.LogError("No animator to set in roulette");
            return;
        }
        actualPiece.GetComponent<Animator>().SetBool("Grow", false);
    }

    /// <summary>
    /// The handlers are attached before the ad is shown, so completion, failure or skip each reach
    /// exactly one of them.
    /// </summary>
    public void WatchVideoToReduceTime() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ReduceTime;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnFailedToWatchVideo;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    public void ReduceTime() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReduceTime;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToWatchVideo;
        // The wait is shortened first and then saved, so the shorter wait persists.
        RechargeTimeManager.instance.fillDailyPrizeAccumulator(3600000*reduceTimeBy);
        PlayerDataLogic.instance.SaveData();
    }

    /// <summary>
    /// Both overloads remove every handler that either ad flow may have added, so one cleanup
    /// covers both respin and time-cut ads.
    /// </summary>
    public void OnFailedToWatchVideo() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReSpin;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReduceTime;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToWatchVideo;
    }

    public void OnFailedToWatchVideo(string error) {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReSpin;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReduceTime;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToWatchVideo;
    }

    public void WatchVideoToReSpin() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ReSpin;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnFailedToWatchVideo;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    /// <summary>
    /// Removes its own ad handlers first, then returns the screen to the ready-to-spin state. It
    /// marks the respin as used, so the next ShowDailyPrize disables the respin button.
    /// </summary>
    private void ReSpin() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReSpin;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToWatchVideo;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToWatchVideo;
        alreadySpinned = true;
        ResetPrizePieceAnimation();
        spinButton.SetActive(true);
        spinButton.GetComponent<Button>().interactable = true;
        spinButtonAlternative.GetComponent<Button>().interactable = true;
        dailyRewardTextPanel.SetActive(false);
        watchVideoToRespin.gameObject.SetActive(false);
    }

    public void HideRoulette() {
        // The prize piece's Grow animation is reset before listeners close the screen.
        ResetPrizePieceAnimation();
        OnCloseRoulette();
    }
}
