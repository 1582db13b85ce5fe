/*
 * Runs the adventure map screen. Every frame it copies the star total, the adventure energy and
 * each level's unlocked flag and stars onto the labels and level buttons. On start it opens any
 * world the star total has reached. A level click spends one adventure energy, records the mode
 * and level on GameManager, saves, and loads the level scene asynchronously. The panels react to
 * static events from the wheel, the shop, the purchase result and the connection check; they are
 * subscribed in Start and removed in OnDestroy, so the static events stop holding this map once it
 * is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The adventure map: the levels to play, the worlds the stars open, the daily prize wheel and the
/// way back to the main menu.
/// </summary>
public class WorldMapManager : MonoBehaviour
{
    public static WorldMapManager instance;
    public string levelSceneName = "Level";

    //One button for each adventure level, in level order
    public List<Button> levelButtons;
    public Text starsText;
    public Text energyText;
    public GameObject loadingPanel;
    public GameObject needEnergyPanel;
    public GameObject notEnoughStarsPanel;
    public GameObject unlockWorldPanel;
    public GameObject noConnectionPanel;
    public GameObject roulettePanel;
    public RouletteDailyPrizeController rouletteController;
    public GameObject shopPanel;
    public ShopManager shopManager;
    public PurchaseResultManager purchaseManager;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A later duplicate removes its whole game object, not just this component, so its
            // buttons and panels go with it.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Each handler added here is removed with the same operator in OnDestroy. Adding one
        // without the other leaves a static event pointing at a destroyed map after the scene
        // changes.
        RouletteDailyPrizeController.OnCloseRoulette += HideRoulette;
        ShopManager.OnVirtualPurchaseFailed += ShowCoinsFailedResult;
        ShopManager.OnVirtualPurchaseSuccessed += ShowSuccessResult;
        ShopManager.OnVideoFailed += ShowVideoFailedResult;
        ShopManager.OnHideShop += HideShop;
        PurchaseResultManager.OnPurchaseSuccessClose += PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose += PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose += HidePurchaseResult;
        CheckInternet.OnNoConnection += ShowNoConnection;
        CheckInternet.OnWithConnection += HideNoConnection;

        MusicManager.instance.PlayMusic(0);
        // Runs once each time the scene starts, so a world whose threshold was reached with stars
        // earned in a level opens when the map is next loaded.
        UnlockWorlds();
    }

    private void OnDestroy()
    {
        RouletteDailyPrizeController.OnCloseRoulette -= HideRoulette;
        ShopManager.OnVirtualPurchaseFailed -= ShowCoinsFailedResult;
        ShopManager.OnVirtualPurchaseSuccessed -= ShowSuccessResult;
        ShopManager.OnVideoFailed -= ShowVideoFailedResult;
        ShopManager.OnHideShop -= HideShop;
        PurchaseResultManager.OnPurchaseSuccessClose -= PurchaseSuccessClose;
        PurchaseResultManager.OnPurchaseWithCoinsFailedClose -= PurchaseWithCoinsFailedClose;
        PurchaseResultManager.OnPurchaseVideoFailedClose -= HidePurchaseResult;
        CheckInternet.OnNoConnection -= ShowNoConnection;
        CheckInternet.OnWithConnection -= HideNoConnection;
    }

    private void Update()
    {
        // These are refreshed every frame rather than on change, so stock bought in the shop or
        // won on the wheel shows up without any extra call.
        starsText.text = LevelLibrary.instance.TotalStars.ToString();
        energyText.text = ResourcesManager.instance.EnergyAdventure.ToString();
        for (int i = 0; i < levelButtons.Count; i++)
        {
            // Button i stands for level i of LevelLibrary.sudokuLevels. Its label is the level
            // number and one asterisk per star, so index 2 with 3 stars shows "3 ***".
            SudokuLevel level = LevelLibrary.instance.sudokuLevels[i];
            levelButtons[i].interactable = level.unlocked;
            levelButtons[i].GetComponentInChildren<Text>().text = (i + 1) + " " + new string('*', level.stars);
        }
    }

    /// <summary>
    /// Opens every world whose stars the player has reached.
    /// </summary>
    private void UnlockWorlds()
    {
        foreach (World world in LevelLibrary.instance.worlds)
        {
            // Worlds that are already open are skipped, so the panel and the save happen only for
            // newly opened ones. With worlds needing 0 and 6 stars, a total of 6 opens the second
            // world.
            if (!world.unlocked && LevelLibrary.instance.TotalStars >= world.starsToUnlock)
            {
                world.unlocked = true;
                unlockWorldPanel.SetActive(true);
                PlayerDataLogic.instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Plays an unlocked level of an open world for one adventure energy.
    /// </summary>
    public void PlayLevel(int numLevel)
    {
        SudokuLevel level = LevelLibrary.instance.sudokuLevels[numLevel];
        // The checks run in this order. A locked level does nothing, a closed world shows the
        // stars panel before energy is looked at, and energy is spent only after both checks pass.
        if (!level.unlocked)
        {
            return;
        }
        if (!LevelLibrary.instance.worlds[level.numWorld].unlocked)
        {
            notEnoughStarsPanel.SetActive(true);
            return;
        }
        if (ResourcesManager.instance.EnergyAdventure < 1)
        {
            needEnergyPanel.SetActive(true);
            return;
        }

        // Energy is taken and the mode and level are recorded and saved before the load starts, so
        // the saved data already holds the lower energy and the chosen level when the level scene
        // opens.
        ResourcesManager.instance.EnergyAdventure--;
        GameManager.instance.gameMode = GameMode.Adventure;
        GameManager.instance.actualLevel = numLevel;
        PlayerDataLogic.instance.SaveData();
        loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(levelSceneName);
    }

    public void ShowRoulette()
    {
        roulettePanel.SetActive(true);
    }

    public void HideRoulette()
    {
        roulettePanel.SetActive(false);
    }

    /// <summary>
    /// Puts the wheel's prize into the stocks and starts the wait for the next one.
    /// </summary>
    public void ReclaimPrize(PieceRouletteDailyWinner piece)
    {
        // The steps run in this order: the prize is added, the daily wait restarts from a zeroed
        // accumulator, the flag is cleared, everything is saved, and only then is the prize shown
        // on the wheel.
        ResourcesManager.instance.AddGenericResources(piece.rewardType, piece.quantity);
        RechargeTimeManager.instance.dailyPrizeAccumulator = 0;
        GameManager.instance.dailyPrizeAble = false;
        PlayerDataLogic.instance.SaveData();
        rouletteController.ShowDailyPrize(piece);
    }

    public void ShowEnergyShop()
    {
        shopManager.actualElementShop = ElementShop.Energy;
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
    /// A successful purchase also closes the need-energy panel behind the result.
    /// </summary>
    private void PurchaseSuccessClose()
    {
        HidePurchaseResult();
        needEnergyPanel.SetActive(false);
    }

    /// <summary>
    /// After a failed coin purchase the shop switches to its coin category.
    /// </summary>
    private void PurchaseWithCoinsFailedClose()
    {
        HidePurchaseResult();
        shopManager.ShowShopCoinElements();
    }

    private void ShowNoConnection()
    {
        noConnectionPanel.SetActive(true);
    }

    private void HideNoConnection()
    {
        noConnectionPanel.SetActive(false);
    }

    public void LoadMainMenu()
    {
        // Unlike the level scene, this loads synchronously by name and shows no loading panel.
        SceneManager.LoadScene("MainMenu");
    }
}
