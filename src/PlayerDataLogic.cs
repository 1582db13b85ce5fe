/*
 * Keeps the player's progress in one serializable PlayerData that lives across scene loads.
 * BuildGameDataFromPlayerData pushes it into ResourcesManager, LevelLibrary, GameManager and
 * RechargeTimeManager, falling back to new-player values when nothing was loaded. SaveData reads
 * the same managers back, stamps the time and hands the object to the identity manager to store.
 * All four managers must exist before either call, since both use their instances directly.
 */
using System;
using System.Collections.Generic;
using PriledexSystem;
using UnityEngine;

/// <summary>
/// The saved game: what PlayerData holds is pushed into the managers at the start and collected
/// from them at every save.
/// </summary>
public class PlayerDataLogic : MonoBehaviour
{
    public static PlayerDataLogic instance;
    public PlayerData playerData;

    [Serializable]
    public class PlayerData
    {
        public int coins;
        public int energyAdventure;
        public int energyClassic;
        public int maxEnergyAdventure;
        public int maxEnergyClassic;
        public int clue;
        public int superClue;
        public int corrector;
        public int extraMove;
        public float extraTime;
        //Each adventure level by its number
        public List<bool> levelsUnlocked = new List<bool>();
        /// <summary>
        /// Entry i here and in levelsScore belongs to the same level as levelsUnlocked[i]. The
        /// build reads all three at every index of levelsUnlocked, so they must stay the same
        /// length, as SaveData writes them.
        /// </summary>
        public List<int> levelsStars = new List<int>();
        public List<float> levelsScore = new List<float>();
        public List<bool> worldsUnlocked = new List<bool>();
        public ClassicSudokuData classicSudoku;
        public bool tutorialAdventureCompleted;
        public bool tutorialClassicCompleted;
        public float volumeMusic;
        public float volumeSFX;
        /// <summary>
        /// How full the daily prize is, from 0 to 1.
        /// </summary>
        public double dailyPrizeAccumulator;
        //Milliseconds since 1970 when the game was saved
        public long saveTime;
    }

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

    /// <summary>
    /// What a new player starts with.
    /// </summary>
    public static PlayerData NewPlayerData()
    {
        // Fields not set here keep their defaults: no extra moves or time, tutorials not done,
        // empty level lists. The daily prize starts full, so it can be claimed at once.
        return new PlayerData
        {
            coins = 100,
            energyAdventure = 5,
            energyClassic = 5,
            maxEnergyAdventure = 5,
            maxEnergyClassic = 5,
            clue = 3,
            superClue = 1,
            corrector = 1,
            volumeMusic = -30f,
            volumeSFX = -20f,
            dailyPrizeAccumulator = 1d,
            saveTime = Now()
        };
    }

    private static long Now()
    {
        // Unix milliseconds in UTC, the same unit as saveTime and the per-millisecond prize fill
        // speed.
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public void BuildGameDataFromPlayerData()
    {
        // With nothing loaded, a new player's data is used and kept in playerData for the next
        // save.
        if (playerData == null)
        {
            playerData = NewPlayerData();
        }

        ResourcesManager resources = ResourcesManager.instance;
        resources.MaxEnergyAdventure = playerData.maxEnergyAdventure;
        resources.MaxEnergyClassic = playerData.maxEnergyClassic;
        resources.OverdoseEnergyAdventure = playerData.energyAdventure;
        resources.OverdoseEnergyClassic = playerData.energyClassic;
        resources.Coins = playerData.coins;
        resources.Clue = playerData.clue;
        resources.SuperClue = playerData.superClue;
        resources.Corrector = playerData.corrector;
        resources.ExtraMove = playerData.extraMove;
        resources.ExtraTime = playerData.extraTime;

        List<SudokuLevel> levels = LevelLibrary.instance.sudokuLevels;
        // Only levels in both the library and the save are touched: extra library levels keep
        // their defaults and extra saved entries are ignored. An unlock is never taken back, so a
        // level open by default stays open.
        for (int i = 0; i < levels.Count && i < playerData.levelsUnlocked.Count; i++)
        {
            levels[i].unlocked = playerData.levelsUnlocked[i] || levels[i].unlocked;
            levels[i].stars = playerData.levelsStars[i];
            levels[i].score = playerData.levelsScore[i];
        }
        List<World> worlds = LevelLibrary.instance.worlds;
        for (int i = 0; i < worlds.Count && i < playerData.worldsUnlocked.Count; i++)
        {
            worlds[i].unlocked = playerData.worldsUnlocked[i] || worlds[i].unlocked;
        }
        // May be null, which ContinueSudoku reads as no board to continue.
        LevelLibrary.instance.classicSudoku = playerData.classicSudoku;

        GameManager.instance.tutorialAdventureCompleted = playerData.tutorialAdventureCompleted;
        GameManager.instance.tutorialClassicCompleted = playerData.tutorialClassicCompleted;
        GameManager.instance.VolumeMusic = playerData.volumeMusic;
        GameManager.instance.VolumeSFX = playerData.volumeSFX;

        // The prize kept filling while the game was closed.
        RechargeTimeManager.instance.dailyPrizeAccumulator = playerData.dailyPrizeAccumulator;
        // Example: saved at 0.5 and closed for 12 hours (43,200,000 ms) at one prize per 24 hours,
        // the fill reaches 1 and the prize is ready. A clock set back gives a negative gap, which
        // Max turns into 0.
        RechargeTimeManager.instance.fillDailyPrizeAccumulator(Math.Max(0, Now() - playerData.saveTime));
    }

    public void SaveData()
    {
        // A plain PlayerData rather than new-player values is enough, because every field is
        // overwritten below.
        if (playerData == null)
        {
            playerData = new PlayerData();
        }

        ResourcesManager resources = ResourcesManager.instance;
        playerData.coins = resources.Coins;
        playerData.energyAdventure = resources.EnergyAdventure;
        playerData.energyClassic = resources.EnergyClassic;
        playerData.maxEnergyAdventure = resources.MaxEnergyAdventure;
        playerData.maxEnergyClassic = resources.MaxEnergyClassic;
        playerData.clue = resources.Clue;
        playerData.superClue = resources.SuperClue;
        playerData.corrector = resources.Corrector;
        playerData.extraMove = resources.ExtraMove;
        playerData.extraTime = resources.ExtraTime;

        // The lists are rebuilt, not updated, so each holds one entry per library level in library
        // order.
        playerData.levelsUnlocked = new List<bool>();
        playerData.levelsStars = new List<int>();
        playerData.levelsScore = new List<float>();
        foreach (SudokuLevel level in LevelLibrary.instance.sudokuLevels)
        {
            playerData.levelsUnlocked.Add(level.unlocked);
            playerData.levelsStars.Add(level.stars);
            playerData.levelsScore.Add(level.score);
        }
        playerData.worldsUnlocked = LevelLibrary.instance.worlds.ConvertAll(w => w.unlocked);
        playerData.classicSudoku = LevelLibrary.instance.classicSudoku;

        playerData.tutorialAdventureCompleted = GameManager.instance.tutorialAdventureCompleted;
        playerData.tutorialClassicCompleted = GameManager.instance.tutorialClassicCompleted;
        playerData.volumeMusic = GameManager.instance.VolumeMusic;
        playerData.volumeSFX = GameManager.instance.VolumeSFX;
        playerData.dailyPrizeAccumulator = RechargeTimeManager.instance.dailyPrizeAccumulator;
        // Stamped last, so the next start measures the time away from this save.
        playerData.saveTime = Now();

        IdentityManager.Instance.Save(playerData);
    }

    /// <summary>
    /// How far the player has got: a hundred for each star, ten for each open level, plus the coins.
    /// </summary>
    public int WorthCalculator()
    {
        // Example: 50 coins and two unlocked levels, one with 3 stars, give 50 + 310 + 10 = 370.
        int worth = ResourcesManager.instance.Coins;
        foreach (SudokuLevel level in LevelLibrary.instance.sudokuLevels)
        {
            worth += level.stars * 100 + (level.unlocked ? 10 : 0);
        }
        return worth;
    }
}
