using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level screen: its panels, the koala, the pointing hands, the countdown, the counter the
/// player plays against, the booster stocks and the shop with its results.
/// </summary>
public class UILevelManager : MonoBehaviour
{
    public static UILevelManager instance;

    /// <summary>
    /// One panel for each UILevelPanelType, in the order of its values.
    /// </summary>
    public List<GameObject> panels;
    public GameObject koalaPanel;
    public TutorialPanelController tutorialPanel;
    public Animator tutorialAnimator;
    public HandsManager handsManager;
    public Animation hurryUp;
    public MarkPanel markPanel;
    public GameObject countDown;
    public GameObject shopPanel;
    public ShopManager shopManager;
    public PurchaseResultManager purchaseManager;

    public Button clueButton;
    public Button superClueButton;
    public Button correctorButton;
    public Button extraButton;
    public Button nextButton;

    public Text counterText;
    public Text clueText;
    public Text superClueText;
    public Text correctorText;
    public Text scoreText;
    public Text starsText;
    public Text rewardText;

    public bool pauseByNoConnection;

    //The panels that stop the clocks while they are open
    private readonly List<UILevelPanelType> pausingPanels = new List<UILevelPanelType>
    {
        UILevelPanelType.Settings, UILevelPanelType.Correct, UILevelPanelType.TimeOver, UILevelPanelType.MovementOver
    };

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

        // The mark buttons get their values once, before any cell opens the panel.
        markPanel.gameObject.SetActive(true);
        markPanel.SetPanelMark();
        markPanel.Disappear();
    }

    private void Start()
    {
        ResourcesManager.OnClueChange += UpdateClueText;
        ResourcesManager.OnSuperClueChange += UpdateSuperClueText;
        ResourcesManager.OnCorrectorChange += UpdateCorrectorText;
        CheckInternet.OnNoConnection += ShowNoConnection;
        CheckInternet.OnWithConnection += HideNoConnection;
        TutorialPanelController.OnContinueToNextStepTutorial += PlayContinueSound;
        ShopManager.OnVirtualPurchaseFailed += ShowCoinsFailedResult;
        ShopManager.OnVirtualPurchaseSuccessed += ShowSuccessResult;
        ShopManager.OnVideoFailed += ShowVideoFailedResult;
        ShopManager.OnHideShop += HideShop;
        PurchaseResultManager.OnPurchaseSuccessClose += PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose += PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose += HidePurchaseResult;

        UpdateClueText(0);
        UpdateSuperClueText(0);
        UpdateCorrectorText(0);

        // A level with no walkthrough starts paused behind the countdown, which unpauses it.
        if (!LevelManager.instance.sudoku.tutorial && !LevelManager.instance.tutorialClassic)
        {
            LevelManager.instance.Paused = true;
            countDown.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        ResourcesManager.OnClueChange -= UpdateClueText;
        ResourcesManager.OnSuperClueChange -= UpdateSuperClueText;
        ResourcesManager.OnCorrectorChange -= UpdateCorrectorText;
        CheckInternet.OnNoConnection -= ShowNoConnection;
        CheckInternet.OnWithConnection -= HideNoConnection;
        TutorialPanelController.OnContinueToNextStepTutorial -= PlayContinueSound;
        ShopManager.OnVirtualPurchaseFailed -= ShowCoinsFailedResult;
        ShopManager.OnVirtualPurchaseSuccessed -= ShowSuccessResult;
        ShopManager.OnVideoFailed -= ShowVideoFailedResult;
        ShopManager.OnHideShop -= HideShop;
        PurchaseResultManager.OnPurchaseSuccessClose -= PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose -= PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose -= HidePurchaseResult;
    }

    private void Update()
    {
        // The countdown may end under a pausing panel; the clocks stay stopped until it closes.
        if (AnyPausingPanelOpen() && !LevelManager.instance.Paused)
        {
            LevelManager.instance.Paused = true;
        }

        switch (LevelManager.instance.gameplayType)
        {
            case GameplayType.Time:
                counterText.text = FormatTime(LevelManager.instance.AdventureTime);
                break;
            case GameplayType.Movement:
                counterText.text = LevelManager.instance.Movement.ToString();
                break;
            case GameplayType.Classic:
                counterText.text = FormatTime(LevelManager.instance.ClassicTime);
                break;
        }
    }

    /// <summary>
    /// Whole seconds as m:ss, so 75.4 reads "1:15".
    /// </summary>
    public static string FormatTime(float seconds)
    {
        int whole = Mathf.CeilToInt(Mathf.Max(seconds, 0f) - 0.001f);
        return string.Format("{0}:{1:00}", whole / 60, whole % 60);
    }

    private void UpdateClueText(int value)
    {
        clueText.text = ResourcesManager.instance.Clue.ToString();
    }

    private void UpdateSuperClueText(int value)
    {
        superClueText.text = ResourcesManager.instance.SuperClue.ToString();
    }

    private void UpdateCorrectorText(int value)
    {
        correctorText.text = ResourcesManager.instance.Corrector.ToString();
    }

    public void ShowPanel(UILevelPanelType type)
    {
        SfxManager.instance.PlaySfx((int)SFXBuckets.Interface, 2);
        if (pausingPanels.Contains(type))
        {
            LevelManager.instance.Paused = true;
        }

        if (type == UILevelPanelType.Correct)
        {
            ShowResult();
        }

        GameObject panel = panels[(int)type];
        panel.SetActive(true);
        panel.GetComponent<Animator>().SetBool("Show", true);
    }

    public void HidePanel(UILevelPanelType type)
    {
        StartCoroutine(WaitForPanelToHideAnimation(type));
    }

    private IEnumerator WaitForPanelToHideAnimation(UILevelPanelType type)
    {
        SfxManager.instance.PlaySfx((int)SFXBuckets.Interface, 3);
        Animator animator = panels[(int)type].GetComponent<Animator>();
        animator.SetBool("Show", false);
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Hiding"))
        {
            yield return new WaitForEndOfFrame();
        }

        panels[(int)type].SetActive(false);
        // The clocks run again unless the countdown or a walkthrough still holds them.
        if (pausingPanels.Contains(type) && !AnyPausingPanelOpen())
        {
            LevelManager.instance.Paused = countDown.activeSelf || LevelManager.instance.sudoku.tutorial || LevelManager.instance.tutorialClassic;
        }
    }

    private bool AnyPausingPanelOpen()
    {
        return pausingPanels.Exists(p => panels[(int)p].activeSelf);
    }

    /// <summary>
    /// Fills the win panel; Next is on only when there is a next adventure level to go to.
    /// </summary>
    private void ShowResult()
    {
        // A last move or clue that wins the level has already spent the moves: the win is what shows.
        panels[(int)UILevelPanelType.TimeOver].SetActive(false);
        panels[(int)UILevelPanelType.MovementOver].SetActive(false);
        LevelManager level = LevelManager.instance;
        scoreText.text = level.gameplayType == GameplayType.Movement ? level.score.ToString() : FormatTime(level.score);
        starsText.text = level.gameplayType == GameplayType.Classic ? "" : new string('*', level.stars);
        rewardText.text = "+" + level.rewardCoins;
        nextButton.interactable = GameManager.instance.gameMode != GameMode.Adventure || LevelLibrary.instance.CheckIfCanGoToNextLevel();
    }

    public void ShowKoalaMessage(KoalaMood mood, string text)
    {
        koalaPanel.SetActive(true);
        tutorialPanel.ShowKoalaMessage(mood, text);
    }

    private void PlayContinueSound()
    {
        SfxManager.instance.PlaySfx((int)SFXBuckets.Interface, 3);
    }

    public void HideKoalaMessage()
    {
        koalaPanel.SetActive(false);
    }

    private void ShowNoConnection()
    {
        pauseByNoConnection = true;
        if (!panels[(int)UILevelPanelType.NoConnection].activeSelf)
        {
            ShowPanel(UILevelPanelType.NoConnection);
        }
    }

    private void HideNoConnection()
    {
        pauseByNoConnection = false;
        if (panels[(int)UILevelPanelType.NoConnection].activeSelf)
        {
            HidePanel(UILevelPanelType.NoConnection);
        }
    }

    /// <summary>
    /// The continue of the time-over panel: 20 more seconds.
    /// </summary>
    public void ContinueAfterTimeOver()
    {
        LevelManager.instance.CheckBuyMoreTime();
        HidePanel(UILevelPanelType.TimeOver);
    }

    /// <summary>
    /// The continue of the moves-over panel: 3 more moves.
    /// </summary>
    public void ContinueAfterMovementOver()
    {
        LevelManager.instance.CheckBuyMoreMovements();
        HidePanel(UILevelPanelType.MovementOver);
    }

    /// <summary>
    /// Opens the level's shop on one category: energy from the need-energy panel, time or moves
    /// from the panels that end a round.
    /// </summary>
    public void ShowShop(ElementShop element)
    {
        shopManager.actualElementShop = element;
        shopPanel.SetActive(true);
    }

    public void HideShop()
    {
        shopPanel.SetActive(false);
    }

    private void ShowSuccessResult()
    {
        purchaseManager.Show(PurchaseResult.Succes);
    }

    private void ShowCoinsFailedResult()
    {
        purchaseManager.Show(PurchaseResult.CoinsFailed);
    }

    private void ShowVideoFailedResult()
    {
        purchaseManager.Show(PurchaseResult.VideoFailed);
    }

    private void HidePurchaseResult()
    {
        purchaseManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// The energy is in: the need-energy panel closes, so that Next or Retry can be pressed again.
    /// </summary>
    private void PurchaseSuccessClose()
    {
        HidePurchaseResult();
        if (panels[(int)UILevelPanelType.NeedEnergy].activeSelf)
        {
            HidePanel(UILevelPanelType.NeedEnergy);
        }
    }

    private void PurchaseWithCoinsFailedClose()
    {
        HidePurchaseResult();
        shopManager.ShowShopCoinElements();
    }

    /// <summary>
    /// A rewarded video for one of the booster the player ran out of.
    /// </summary>
    public void WatchVideoForBooster()
    {
        HidePanel(UILevelPanelType.PurchaseBooster);
        ShowPanel(UILevelPanelType.PowerUpVideo);
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += OnBoosterVideoComplete;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnBoosterVideoFailed;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnBoosterVideoFailed;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    private void OnBoosterVideoComplete()
    {
        RemoveBoosterVideoHandlers();
        LevelManager.instance.WatchVideoForPurchase();
    }

    private void OnBoosterVideoFailed(string error)
    {
        OnBoosterVideoFailed();
    }

    private void OnBoosterVideoFailed()
    {
        RemoveBoosterVideoHandlers();
        HidePanel(UILevelPanelType.PowerUpVideo);
    }

    private void RemoveBoosterVideoHandlers()
    {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= OnBoosterVideoComplete;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnBoosterVideoFailed;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnBoosterVideoFailed;
    }
}
