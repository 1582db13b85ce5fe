using PriledexSystem;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton holding settings, mode flags and the switch from guest to authenticated
/// account.
/// </summary>
public class GameManager : MonoBehaviour
{
    // The delegate must have the same signature as the method 
    // the event will call.
    public delegate void OnSwitchToAuthAction();

    /// <summary>
    /// The events instances. 
    /// </summary>
    public event OnSwitchToAuthAction OnSwitchToAuthFinished = () => { };

    public static GameManager instance;

    public AudioMixer audioMixer;
    public int actualLevel;
    double maxTimeRefillDailyPrize;

    float volumeMusic;
    float volumeSFX;

    public bool dailyPrizeAble;
    public bool showRateMe;
    public bool showUnlockAnimation;
    public bool showNewScoreAnimation;
    public bool showUnlockRouletteAndClassic;
    public bool loadPreviousClassicSudoku;
    public bool tutorialAdventureCompleted;
    public bool tutorialClassicCompleted;
    public bool showAdAfterTimeLevel;
    public bool showWarningLastLevelCompleted;

    public DifficultyType actualDifficulty;
    public GameMode gameMode;
    // Start is called before the first frame update
    void Start()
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

        // Caps frame rate at 30 and always starts in Adventure mode, before saved data is loaded.
        Application.targetFrameRate = 30;
        gameMode = GameMode.Adventure;

        PlayerDataLogic.instance.BuildGameDataFromPlayerData();

        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            LocalizationText.SetLanguage("ES");
        }
        else
        {
            LocalizationText.SetLanguage("EN");
        }

        // Derived from dailyPrizeFillSpeed as 1 / (speed × 3,600,000).
        maxTimeRefillDailyPrize = 1d / (RechargeTimeManager.instance.dailyPrizeFillSpeed * 60d * 60d * 1000d);

        AdsManager.Instance.Initialize();

        // Survives scene loads; only the first instance reaches this line.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Setting also writes the value to the mixer's exposed "Music" parameter, in dB.
    /// </summary>
    public float VolumeMusic
    {
        get
        {
            return volumeMusic;
        }
        set
        {
            volumeMusic = value;
            audioMixer.SetFloat("Music", value);
        }
    }

    public float VolumeSFX
    {
        get
        {
            return volumeSFX;
        }
        set
        {
            volumeSFX = value;
            audioMixer.SetFloat("SFX", value);
        }
    }

    /// <summary>
    /// Removing the handlers before adding them keeps repeated clicks from subscribing twice.
    /// </summary>
    public void OnSwitchToAuthClicked()
    {
        var identityManager = IdentityManager.Instance;
        identityManager.OnSwitchComplete -= OnSwitchCompleted;
        identityManager.OnSwitchFail -= OnSwitchFailed;
        identityManager.OnSwitchComplete += OnSwitchCompleted;
        identityManager.OnSwitchFail += OnSwitchFailed;

        // Pass in the user-data-type
        identityManager.SwitchToAuthenticated(typeof(PlayerDataLogic.PlayerData));

        // Provide an implementation for CalculateGameValue if you want to support calculating that value based on the game state.
        // You can think of this as a way for the framework to request that the game calculates and returns a number based on how much progress the user has made.
        // Ex: how much gold they have or how many levels they've completed.
        identityManager.calculateGameValue = PlayerDataLogic.instance.WorthCalculator;
    }

    private void OnSwitchCompleted(object playerData)
    {
        Debug.Log("Switch to authenticated completed.");
        var identityManager = IdentityManager.Instance;
        identityManager.OnSwitchComplete -= OnSwitchCompleted;
        identityManager.OnSwitchFail -= OnSwitchFailed;

        // Only data that came back replaces the player's data; otherwise the current game stays.
        if(playerData != null)
        {
            PlayerDataLogic.instance.playerData = (PlayerDataLogic.PlayerData)playerData;
            PlayerDataLogic.instance.BuildGameDataFromPlayerData();
            PlayerDataLogic.instance.SaveData();
        }

        // Recorded even when no player data was returned.
        PlayerPrefs.SetInt("ConnectedAsAuthorized", 1);

        OnSwitchToAuthFinished();
    }

    private void OnSwitchFailed(string failMessage)
    {
        var identityManager = IdentityManager.Instance;
        identityManager.OnSwitchComplete -= OnSwitchCompleted;
        identityManager.OnSwitchFail -= OnSwitchFailed;

        Debug.Log("Switch to authenticated fail: " + failMessage);

        OnSwitchToAuthFinished();
    }

    /// <summary>
    /// Shows the time left as HH:MM. For example, 2.5 remaining hours gives "02:30".
    /// </summary>
    public string ParseToStringTimeUntilNextDaliyPrice()
    {
        double diff = 1 - RechargeTimeManager.instance.dailyPrizeAccumulator;

        // Whole minutes are counted first, with room for rounding errors, then split into hours and minutes.
        int totalMinutes = (int)(maxTimeRefillDailyPrize * diff * 60 + 1e-6);
        int hours = totalMinutes / 60;
        int minutes = totalMinutes % 60;
         
        return string.Format("{0:00}:{1:00}", hours, minutes);
    }
}
