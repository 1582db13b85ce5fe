/*
 * Drives the classic-mode menu screen. It shows and hides panels by index, keeps the energy and
 * coin counters in step with ResourcesManager events, and turns shop, connectivity and
 * purchase-result events into panel changes. Panels live in one list whose positions must match
 * the ClassicUIPanelType values cast to int. Showing a panel is immediate, while hiding runs a
 * coroutine that waits for the panel's animator to reach Hiding before deactivating it and running
 * per-panel cleanup. Starting a new game, continuing and returning to the main menu are passed on
 * to ClassicMenuManager, and the chosen difficulty is remembered so it can be replayed after an
 * energy purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassicMenuUIManager : MonoBehaviour
{
    public static ClassicMenuUIManager instance;

    /// <summary>
    /// Filled by SetPanels; a panel's position here is the index that ShowPanel and HidePanel
    /// receive.
    /// </summary>
    private List<GameObject> panels = new List<GameObject>();
    public GameObject defaultPanel;
    public GameObject difficultyPanel;
    public GameObject needEnergyPanel;
    public GameObject settingsPanel;
    public GameObject shopPanel;
    public GameObject purchaseResultPanel;
    public GameObject resourcesPanel;
    public GameObject loadingPanel;
    public GameObject noConnectionPanel;

    public GameObject cross;

    public Button continueButton;
    public Button loginButton;

    public Text energyText;
    public Text moneyText;

    public Text ResourcesMoveExtraText;
    public Text ResourcesTimeExtraText;
    public Text ResourcesClueText;
    public Text ResourcesSuperClueText;
    public Text ResourcesCorrectorText;
    public Text ResourcesStarsText;
    public Text ResourcesAdventureEnergyText;
    public Text ResourcesClassicEnergyText;

    public Button buttonSFX;
    public Button buttonMusic;

    public Animator animButtonSFX;
    public Animator animButtonMusic;


    /// <summary>
    /// Children toggled by ShowShopElements according to their tag.
    /// </summary>
    private List<GameObject> shopElements = new List<GameObject>();

    public Sprite googlePlay;
    public Sprite gameCenter;

    public ShopManager shopManager;
    public PurchaseResultManager purchaseManager;

    /// <summary>
    /// Set when the NeedEnergy panel opens, and cleared when it closes or after a successful
    /// purchase starts the game, so only a purchase made from that panel starts a level.
    /// </summary>
    private bool loadLevelAfterPurchase;
    /// <summary>
    /// Last difficulty passed to NewSudoku, reused by PurchaseSuccessClose.
    /// </summary>
    private int diffSelected;
    /// <summary>
    /// Handle of the per-frame resources refresh, kept so that hiding the Resources panel can stop
    /// it.
    /// </summary>
    private Coroutine resourcesPanelRoutine;

    // Start is called before the first frame update
    void Start()
    {
        // Only the first instance survives; a duplicate destroys its GameObject and returns before
        // subscribing to any event.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The counters are filled once here and afterwards only through the change events
        // subscribed below.
        energyText.text = ResourcesManager.instance.EnergyClassic.ToString();
        moneyText.text = ResourcesManager.instance.Coins.ToString();

        ResourcesManager.OnEnergyClassicChange += UpdateEnergyText;
        ResourcesManager.OnCoinsChange += UpdateMoneyText;

        // Registers with ClassicMenuManager, which reaches this UI through uiClassic.
        ClassicMenuManager.instance.uiClassic = this;

        ShopManager.OnVirtualPurchaseFailed += ShowFailedPurchaseResult;
        ShopManager.OnVirtualPurchaseSuccessed += ShowSuccessedPurchaseResult;
        ShopManager.OnVideoFailed += ShowVideoFailedPurchaseResult;
        ShopManager.OnHideShop += HideShop;

        CheckInternet.OnNoConnection += ShowNoConnection;
        CheckInternet.OnWithConnection += HideNoConnection;

        PurchaseResultManager.OnPurchaseSuccessClose += PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose += PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose += PurchaseVideoFailedClose;

        SetPanels();

        loginButton.gameObject.GetComponent<Image>().sprite = googlePlay;
    }

    public void Update()
    {
        // Polled every frame: the login cross and button follow guest state, and Continue is
        // enabled only while a saved classic sudoku exists.
        SetSwitchButton(PriledexSystem.IdentityManager.Instance.IsGuest);
        if (LevelLibrary.instance.classicSudoku == null)
        {
            continueButton.interactable = false;
        }
        else
        {
            continueButton.interactable = true;
        }
    }

    public void SetSwitchButton(bool IsGuest)
    {
        // A guest sees the cross and may press login; a signed-in user gets neither.
        if (IsGuest)
        {
            cross.SetActive(true);
            loginButton.interactable = true;
        }
        else
        {
            cross.SetActive(false);
            loginButton.interactable = false;
        }
    }

    public void SetPanels()
    {
        // The order of the adds defines each panel's index, so it must follow ClassicUIPanelType,
        // with the no-connection panel kept last.
        panels.Add(defaultPanel);
        panels.Add(difficultyPanel);
        panels.Add(needEnergyPanel);
        panels.Add(settingsPanel);
        panels.Add(shopPanel);
        panels.Add(purchaseResultPanel);
        panels.Add(resourcesPanel);
        panels.Add(noConnectionPanel); //siempre poner este ultimo en la lista
    }

    /// <summary>
    /// Removes every handler added in Start so the static events stop calling into a destroyed
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        ResourcesManager.OnEnergyClassicChange -= UpdateEnergyText;
        ResourcesManager.OnCoinsChange -= UpdateMoneyText;

        ShopManager.OnVirtualPurchaseFailed -= ShowFailedPurchaseResult;
        ShopManager.OnVirtualPurchaseSuccessed -= ShowSuccessedPurchaseResult;
        ShopManager.OnVideoFailed -= ShowVideoFailedPurchaseResult;
        ShopManager.OnHideShop -= HideShop;

        CheckInternet.OnNoConnection -= ShowNoConnection;
        CheckInternet.OnWithConnection -= HideNoConnection;

        PurchaseResultManager.OnPurchaseSuccessClose -= PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose -= PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose -= PurchaseVideoFailedClose;
    }

    public void ShowPanel(int index)
    {
        SfxManager.instance.PlaySfx((int)SFXBuckets.Interface, 2);

        // Only a type not listed in the switch, such as the default panel, closes the others;
        // overlays and sub-panels open on top and leave whatever was showing visible.
        bool closAllPanels = true;
        switch (index)
        {
            case (int)ClassicUIPanelType.NoConnection:
            case (int)ClassicUIPanelType.PurchaseResult:
            case (int)ClassicUIPanelType.Shop:
                closAllPanels = false;
                break;
            case (int)ClassicUIPanelType.NeedEnergy:
                closAllPanels = false; //hacemos esto porque queremos que la pantalla de difficult no se oculte del todo
                // Marks that a purchase made now should be followed by starting the chosen
                // difficulty, and points the shop at energy items.
                loadLevelAfterPurchase = true;
                shopManager.actualElementShop = ElementShop.Energy;
                break;
            case (int)ClassicUIPanelType.Resources:
                closAllPanels = false;
                // Starts refreshing the resource counters each frame until the panel is hidden.
                resourcesPanelRoutine = StartCoroutine(UpdateResourcesPanel());
                break;
            case (int)ClassicUIPanelType.Settings:
                closAllPanels = false; //hacemos esto porque queremos que la pantalla de default no se oculte del todo
                break;
            case (int)ClassicUIPanelType.Difficulty:
                closAllPanels = false; //hacemos esto porque queremos que la pantalla de default no se oculte del todo
                break;
        }

        // Example: ShowPanel with Settings activates panels[Settings] and touches no other panel,
        // while a type that closes all turns every other panel's Show flag off and deactivates it
        // at once, with no hide animation.
        for (int i = 0; i < panels.Count; i++)
        {
            if (index == i)
            {
                panels[i].SetActive(true);
                panels[i].GetComponent<Animator>().SetBool("Show", true);
            }

            else if (closAllPanels)
            {
                panels[i].GetComponent<Animator>().SetBool("Show", false);
                panels[i].SetActive(false);
            }
        }

        // The settings toggles are set from the current volumes so their animation matches the
        // stored state.
        if (index == (int)ClassicUIPanelType.Settings) //en settings, valoramos el volumen de sonido y musica
        {
            animButtonSFX.SetFloat("VolumeSFX", GameManager.instance.VolumeSFX);
            animButtonMusic.SetFloat("VolumeMusic", GameManager.instance.VolumeMusic);
        }
    }

    private void ShowNoConnection()
    {
        // The guard keeps repeated no-connection events from replaying the show sound and
        // animation.
        if (!noConnectionPanel.activeSelf)
        {
            ShowPanel(ClassicUIPanelType.NoConnection);
        }
    }

    public void ShowPanel(ClassicUIPanelType type)
    {
        int index = (int)type;
        ShowPanel(index);
    }

    public void HideShop()
    {
        HidePanel(ClassicUIPanelType.Shop);
    }

    public void HideNoConnection()
    {
        // Hides only when the panel is visible, so a reconnection event with no panel open does
        // nothing.
        if (noConnectionPanel.activeSelf)
        {
            HidePanel(ClassicUIPanelType.NoConnection);
        }
    }

    public void HidePanel(ClassicUIPanelType type)
    {
        int index = (int)type;
        HidePanel(index);
    }

    public void HidePanel(int index)
    {
        // Hiding is asynchronous; the panel stays active until the coroutine finishes.
        StartCoroutine(WaitForPanelToHideAnimation(index));
    }
    /// <summary>
    /// On closing a successful purchase result that came from the NeedEnergy flow, the flag is
    /// cleared first and then the game with the stored difficulty is started.
    /// </summary>
    private void PurchaseSuccessClose()
    {
        HidePanel(ClassicUIPanelType.PurchaseResult);
        if (loadLevelAfterPurchase)
        {
            loadLevelAfterPurchase = false;
            NewSudoku(diffSelected);
        }
    }
    private void PurchaseVideoFailedClose()
    {
        HidePanel(ClassicUIPanelType.PurchaseResult);
    }
    /// <summary>
    /// After a coin purchase fails, the shop switches to coin items once the result panel closes.
    /// </summary>
    private void PurchaseWithCoinsFailedClose()
    {
        HidePanel(ClassicUIPanelType.PurchaseResult);
        shopManager.ShowShopCoinElements();

    }

    IEnumerator WaitForPanelToHideAnimation(int index)
    {
        SfxManager.instance.PlaySfx((int)SFXBuckets.Interface, 3);
        // Every panel used here must have an Animator component.
        Animator _animator = panels[index].GetComponent<Animator>();
        _animator.SetBool("Show", false);

        // Polls once per frame until the base layer reaches the Hiding state, so the panel stays
        // visible while the animation plays.
        while (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Hiding"))
        {
            yield return new WaitForEndOfFrame();
        }

        panels[index].SetActive(false);

        // Per-panel cleanup runs only after deactivation; Settings and Shop need none.
        switch (index)
        {
            case (int)ClassicUIPanelType.Settings:
            case (int)ClassicUIPanelType.Shop:
                break;
            case (int)ClassicUIPanelType.Resources:
                // Stops the per-frame refresh that started when the Resources panel was shown.
                if (resourcesPanelRoutine != null)
                {
                    StopCoroutine(resourcesPanelRoutine);
                    resourcesPanelRoutine = null;
                }
                break;
            case (int)ClassicUIPanelType.NeedEnergy:
                // Closing NeedEnergy cancels the pending start after a purchase.
                loadLevelAfterPurchase = false;
                break;
        }
    }

    public void ContinueSudoku()
    {
        ClassicMenuManager.instance.ContinueSudoku();
    }

    public void NewSudoku(int diff)
    {
        // Stored before anything else so a later purchase can repeat this call.
        diffSelected = diff;
        GameManager.instance.loadPreviousClassicSudoku = false;

        DifficultyType diffType = DifficultyType.Easy;

        // Example: 0 maps to Easy, 1 to Medium and 2 to Hard; any other value keeps the Easy
        // default.
        switch (diff)
        {
            case 0:
                diffType = DifficultyType.Easy;
                break;
            case 1:
                diffType = DifficultyType.Medium;
                break;
            case 2:
                diffType = DifficultyType.Hard;
                break;
        }

        ClassicMenuManager.instance.NewSudoku(diffType);
    }

    /// <summary>
    /// The argument is ignored; the text is re-read from ResourcesManager.
    /// </summary>
    public void UpdateEnergyText(int value)
    {
        energyText.text = ResourcesManager.instance.EnergyClassic.ToString();
    }

    public void UpdateMoneyText(int value)
    {
        moneyText.text = ResourcesManager.instance.Coins.ToString();
    }

    public void LoadMainMenu()
    {
        ClassicMenuManager.instance.LoadMainMenu();
    }

    public void ChangeSFX()
    {
        // Toggles between -80, the muted value, and -20: -20 becomes -80 and -80 becomes -20, and
        // any value other than exactly -80 mutes. The new value is saved and pushed to the button
        // animator.
        if (GameManager.instance.VolumeSFX == -80)
        {
            GameManager.instance.VolumeSFX = -20f;
        }
        else
        {
            GameManager.instance.VolumeSFX = -80f;
        }
        PlayerDataLogic.instance.SaveData();
        animButtonSFX.SetFloat("VolumeSFX", GameManager.instance.VolumeSFX);
    }

    public void ChangeMusic()
    {
        // Same toggle as ChangeSFX, but the unmuted music level is -30.
        if (GameManager.instance.VolumeMusic == -80)
        {
            GameManager.instance.VolumeMusic = -30f;
        }
        else
        {
            GameManager.instance.VolumeMusic = -80f;
        }
        PlayerDataLogic.instance.SaveData();
        animButtonMusic.SetFloat("VolumeMusic", GameManager.instance.VolumeMusic);
    }

    public void ShowShopCoinElements()
    {
        ShowShopElements(ElementShop.Coins);
    }
    public void ShowShopEnergyElements()
    {
        ShowShopElements(ElementShop.Energy);
    }
    public void ShowShopTimeElements()
    {
        ShowShopElements(ElementShop.Time);
    }
    public void ShowShopMoveElements()
    {
        ShowShopElements(ElementShop.Move);
    }
    public void ShowShopBoosterElements()
    {
        ShowShopElements(ElementShop.Booster);
    }
    /// <summary>
    /// Example: for Energy, items tagged "Energy" or "Shop" are shown and every other item is
    /// hidden.
    /// </summary>
    public void ShowShopElements(ElementShop type)
    {
        foreach (GameObject item in shopElements)
        {
            if (item.tag == type.ToString() || item.tag == "Shop")
            {
                item.gameObject.SetActive(true);

            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
    private void ShowFailedPurchaseResult()
    {
        // The result is stored on the purchase manager before its panel is shown.
        purchaseManager.result = PurchaseResult.CoinsFailed;
        ShowPurchaseResultPanel();
    }

    private void ShowSuccessedPurchaseResult()
    {
        purchaseManager.result = PurchaseResult.Succes;
        ShowPurchaseResultPanel();
    }

    private void ShowVideoFailedPurchaseResult()
    {
        purchaseManager.result = PurchaseResult.VideoFailed;
        ShowPurchaseResultPanel();
    }

    private void ShowPurchaseResultPanel()
    {
        ShowPanel(ClassicUIPanelType.PurchaseResult);
    }

    private IEnumerator UpdateResourcesPanel()
    {
        // Loops until stopped from WaitForPanelToHideAnimation, refreshing every counter at the
        // end of each frame.
        while (true)
        {
            ResourcesMoveExtraText.text = ": " + ResourcesManager.instance.ExtraMove.ToString();
            ResourcesTimeExtraText.text = ": " + ResourcesManager.instance.ExtraTime.ToString();
            ResourcesClueText.text = ": " + ResourcesManager.instance.Clue.ToString();
            ResourcesSuperClueText.text = ": " + ResourcesManager.instance.SuperClue.ToString();
            ResourcesCorrectorText.text = ": " + ResourcesManager.instance.Corrector.ToString();
            ResourcesStarsText.text = ": " + LevelLibrary.instance.TotalStars;

            ResourcesAdventureEnergyText.text = ": " + ResourcesManager.instance.EnergyAdventure.ToString();
            ResourcesClassicEnergyText.text = ": " + ResourcesManager.instance.EnergyClassic.ToString();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Both switch outcomes are routed to DisableLoadingPanel, so the loading panel closes whether
    /// the sign-in switch succeeds or fails.
    /// </summary>
    public void SwitchToAuth()
    {
        PriledexSystem.IdentityManager.Instance.OnSwitchComplete += DisableLoadingPanel;
        PriledexSystem.IdentityManager.Instance.OnSwitchFail += DisableLoadingPanel;

        loadingPanel.SetActive(true);

        GameManager.instance.OnSwitchToAuthClicked();
    }

    /// <summary>
    /// Failure overload; it removes both handlers so one switch attempt closes the panel once and
    /// leaves no subscription behind.
    /// </summary>
    public void DisableLoadingPanel(string error)
    {
        PriledexSystem.IdentityManager.Instance.OnSwitchComplete -= DisableLoadingPanel;
        PriledexSystem.IdentityManager.Instance.OnSwitchFail -= DisableLoadingPanel;

        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Success overload, with the same cleanup as the failure path.
    /// </summary>
    public void DisableLoadingPanel(object data)
    {
        PriledexSystem.IdentityManager.Instance.OnSwitchComplete -= DisableLoadingPanel;
        PriledexSystem.IdentityManager.Instance.OnSwitchFail -= DisableLoadingPanel;

        loadingPanel.SetActive(false);
    }
}
