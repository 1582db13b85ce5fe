using UnityEngine;
using UnityEngine.SceneManagement;
using PriledexSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    //TYPE OF GAMEPLAY
    //This tells us if we are on Adventure mode, so we gotta control which resources we are gonna to use
    public GameplayType gameplayType;

    //SUDOKU TIME
    //This one track the realtime that it takes the player to solve the sudoku
    //Like a Stopwatch for show the player as a way to create medals, like: Finished in less than 5 minutes

    public float totalTime;

    //SUDOKU SCORE
    //This is what we show to the player on the win pannel
    //The lowest is better, so try to grab this one
    public float score;


    //TIME
    //Time used to solve the sudoku
    //ONly for adventure levels, not for classic
    private float time;

    //CLUES USED
    //Amount of clues the player has used to solve a sudoku
    public int cluesUsed;

    //REWARD
    public int rewardCoins;


    //MOVEMENTS USED
    public int totalMoves;

    //STARS
    //the amount of stars the player gets while completing an sudoku sheet
    public int stars;

    //MOVEMENTS AVAILABLE
    private int movement;

    //SUDOKU OBJECT
    //Reference of the sudoku that is been solved on this level
    public SudokuLevel sudoku;

    //REFERENCE FOR THINGS
    public static LevelManager instance;
    //REFERENCE TO UI LEVEL MANAGER
    public UILevelManager uiLevel;

    //EVENT FOR BOOSTERS
    public delegate void BoosterAction();

    public static event BoosterAction OnCorrectorUse;
    public static event BoosterAction OnClueUse;
    public static event BoosterAction OnSuperClueUse;

    //EVENT FOR PAUSE

    public delegate void PauseAction();
    public static event PauseAction OnPause;

    [HideInInspector]
    public bool paused;
    //Property for the pause, every time it is enabled the pause event is raised
    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            paused = value;

            //if Paused is enabled we show the PausePanel on UI
            if (value)
            {
                OnPause();
            }
        }
    }

    public bool gameOver;

    public bool tutorialClassic;
    private bool nextStep;
    private bool beeping;
    private bool showedHurryUp;

    private bool stopRecordingClassicData;
    public ResourcesType selectedPowerUp;

    /// <summary>
    /// Keeps one LevelManager per scene; a second copy destroys its own object but the rest of
    /// Awake still runs on it.
    /// </summary>
    private void Awake()
    {
        //Configure instance
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        //Fetch de current sudoku we going to use in this level
        FetchSudoku();

        //grab the properties of the current Sudoku and put into the level variables
        gameplayType = sudoku.gameplayType;

        // Only one of the two budgets is loaded; Classic keeps both at zero and counts time upward
        // instead.
        switch (gameplayType)
        {
            case GameplayType.Time:
                time = sudoku.counterTimeOrMove;
                break;
            case GameplayType.Movement:
                movement = sudoku.counterTimeOrMove;
                break;
            default:
                break;
        }

        //Play music of the game
        MusicManager.instance.PlayMusic(1, true);
        //We will reset everytime we initiate a level
        stopRecordingClassicData = false;
    }

    /// <summary>
    /// Runs after every Awake, so the sudoku and the tutorial flag set in FetchSudoku are ready
    /// here.
    /// </summary>
    private void Start()
    {
        //Run tutorial when there is one
        if (sudoku.tutorial)
        {
            // Setting Paused raises OnPause, which stops both clocks until the walkthrough ends.
            Paused = true;
            TutorialPanelController.OnContinueToNextStepTutorial += GoToNextStep;

            // Only the first four adventure levels have a walkthrough; other indices with tutorial
            // set stay paused without one.
            switch (sudoku.numLevel)
            {
                case 0:
                    StartCoroutine(RunTutorialAdventurePart1());
                    break;
                case 1:
                    StartCoroutine(RunTutorialAdventurePart2());
                    break;
                case 2:
                    StartCoroutine(RunTutorialAdventurePart3());
                    break;
                case 3:
                    StartCoroutine(RunTutorialAdventurePart4());
                    break;
                default:
                    break;
            }
        }

        //Run tutorial could be called twice
        if (tutorialClassic)
        {
            Paused = true;
            TutorialPanelController.OnContinueToNextStepTutorial += GoToNextStep;
            StartCoroutine(RunTutorialClassic());
        }

        // Records the starting Classic board at once so quitting before any move still leaves a
        // resumable game.
        if (GameManager.instance != null && GameManager.instance.gameMode == GameMode.Classic)
        {
            SetClassicData();
        }
    }

    //On destroy
    private void OnDestroy()
    {
        // Unhooks every handler the walkthroughs may have added, since these are static events
        // that would otherwise keep calling a destroyed manager.
        TutorialPanelController.OnContinueToNextStepTutorial -= GoToNextStep;
        SudokuBoard.OnSolvedCorrectly -= GoToNextStep;
        CellGrid.OnOpenMarkPanel -= GoToNextStep;
        CellGrid.OnDrawMark -= GoToNextStep;
        PiecesManager.OnPieceCenterIsAvailable -= GoToNextStep;
        CellGrid.OnDrawWithPen -= GoToNextStep;
        CellGrid.OnDrawBlank -= GoToNextStep;
        PiecesManager.OnPieceCenterIsAvailable -= GoToNextStep;
        StopCoroutine("Beep");
    }

    private void SetRewardForClassic()
    {
        switch (GameManager.instance.actualDifficulty)
        {
            case DifficultyType.Easy:
                rewardCoins = LevelLibrary.instance.rewardClassicEasy;
                break;
            case DifficultyType.Medium:
                rewardCoins = LevelLibrary.instance.rewardClassicMedium;
                break;
            case DifficultyType.Hard:
                rewardCoins = LevelLibrary.instance.rewardClassicHard;
                break;
        }
    }

    private void FetchSudoku()
    {
        //Check if we don't have an GAME MANAGER running alredy, if we don't we will create an SUDOKU by for the TEST LEVEL!

        if (GameManager.instance == null)
        {
            sudoku.numSudoku = 1;
            sudoku.difficulType = DifficultyType.Easy;
            sudoku.counterTimeOrMove = 180;//Time in seconds. 3 min
            sudoku.gameplayType = GameplayType.Movement;
            sudoku.tutorial = false;
        }
        else
        {
            switch (GameManager.instance.gameMode)
            {
                //If we are playing Adventure we will fetch an SUDOKU that is inside the
                //LIBRARY OF LEVELS of Adventure mode.
                case GameMode.Adventure:
                    //Get the actual level from GAMEMANAGER and select from LIBRARY OF LEVEL of ADVENTURE and set as
                    //the current sudoku the level will use
                    sudoku = LevelLibrary.instance.sudokuLevels[GameManager.instance.actualLevel];
                    break;

                //If we are playing Classic mode we will fetch the sudoku with no counters, just play... PURAH VIDA HAHAHA
                case GameMode.Classic:
                    sudoku.difficulType = GameManager.instance.actualDifficulty;
                    sudoku.counterTimeOrMove = 0;
                    sudoku.gameplayType = GameplayType.Classic;

                    //CHECK IF WE WANT TO RETAKE BEFORE SUDOKU
                    //READ ACTUAL DIFFICULTY AND TO DEFINE THE AMOUNT OF HIDDEN CELLS (NOT PRESOLVE)
                    if (GameManager.instance.loadPreviousClassicSudoku)
                    {
                        totalTime = LevelLibrary.instance.classicSudoku.timeUsed;
                        cluesUsed = LevelLibrary.instance.classicSudoku.cluesUsed;
                        sudoku.difficulType = LevelLibrary.instance.classicSudoku.difficulType;
                        GameManager.instance.actualDifficulty = LevelLibrary.instance.classicSudoku.difficulType;
                    }
                    else
                    {
                        //check if we haven't done the tutorial yet, so we run it!
                        if (!GameManager.instance.tutorialClassicCompleted)
                        {
                            tutorialClassic = true;
                        }
                    }

                    // Fewer pre-solved cells make a harder board: 41 for Easy, 31 for Medium, 21
                    // for Hard.
                    switch (GameManager.instance.actualDifficulty)
                    {
                        case DifficultyType.Easy:
                            sudoku.numCellsPreSolved = 41;
                            break;

                        case DifficultyType.Medium:
                            sudoku.numCellsPreSolved = 31;
                            break;

                        case DifficultyType.Hard:
                            sudoku.numCellsPreSolved = 21;
                            break;
                    }

                    break;
            }
        }
       
    }

    //Update is called once per frame
    void Update()
    {
        //If we are playing on Adventure, we are going to run a countdown
        switch (gameplayType)
        {
            case GameplayType.Time:
                // Neither clock advances while paused or while the UI reports a lost connection.
                if (!Paused && !UILevelManager.instance.pauseByNoConnection)
                {
                    // Writing through AdventureTime splits the decrement between the level timer
                    // and the shared ExtraTime stock and raises TimeOver at zero.
                    AdventureTime -= Time.deltaTime;

                    // totalTime counts up alongside the countdown and becomes the score on a win,
                    // so lower is better.
                    totalTime += Time.deltaTime;

                    // Starts the countdown beep once, at 10 seconds left; the beeping flag stops
                    // the coroutine being started again every frame.
                    if (AdventureTime <= 10f && !beeping)
                    {
                        beeping = true;
                        StartCoroutine("Beep");
                    }
                    else if (AdventureTime > 10f && beeping)
                    {
                        beeping = false;
                        StopCoroutine("Beep");
                    }

                    // The hurry-up animation plays once per crossing of 20 seconds; the flag is
                    // cleared when time is added back above 20.
                    if (AdventureTime <= 20f && !showedHurryUp)
                    {
                        UILevelManager.instance.hurryUp.Play();
                        showedHurryUp = true;
                    }
                    else if (AdventureTime > 20f && showedHurryUp)
                    {
                        showedHurryUp = false;
                    }
                }
                break;

            case GameplayType.Classic:
                if (!Paused && !UILevelManager.instance.pauseByNoConnection)
                {
                    ClassicTime += Time.deltaTime;
                }
                break;
        }
    }

    private System.Collections.IEnumerator Beep()
    {
        // Plays at most ten beeps, one each time the remaining time falls to or below the next
        // whole second from 10 down to 1.
        float counter = 10;
        while (counter > 0)
        {
            // Checked every frame, so a big jump in remaining time can fire several beeps on
            // consecutive frames until the counter catches up.
            if (counter >= AdventureTime)
            {
                SfxManager.instance.PlaySfx((int)SFXBuckets.GamePlay, 6, false, true);
                Debug.Log("Beeping:" + counter);
                counter--;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    //PROPERTIES TO UPDATE CLASSIC TIME, MOVEMENTS AND PLAYERYDATA actualLevel RIGHT AFTER WE COMPLETE A SUDOKU
    //It avoids the player close the app after completing a level and don't complete the other tasks
    //It also show to the player that things were updated on UI

    //MOVEMENTS
    //Every time we change the amount of movements the available movements on screen and the playerData will uppdate on UI and on internal data

    public int Movement
    {
        // Reads as the extra-move stock plus the level's own budget, so the on-screen count
        // includes purchased or rewarded moves.
        get { return ResourcesManager.instance.ExtraMove + movement; }
        set
        {

            //Check if their is resource movements 
            if (movement > 0)
            {
                // While the level's own budget is above zero, the whole decrement lands on it and
                // the extra-move stock is left alone; with movement 5, ExtraMove 2 and Movement--
                // the new total 6 gives movement 6-2 = 4.
                movement = value - ResourcesManager.instance.ExtraMove;
            }
            else
            {
                // Once the level's budget is spent, every further change is written to the shared
                // ExtraMove stock, so moves used here draw down the player's stored extras.
                movement = 0;
                ResourcesManager.instance.ExtraMove = value;

                // Clamps the shared stock at zero so a decrement larger than what is left cannot
                // store a negative count.
                if (ResourcesManager.instance.ExtraMove < 0)
                {
                    ResourcesManager.instance.ExtraMove = 0;
                }
            }

            // Only a Movement level ends on a zero budget; Time and Classic rounds also write this
            // property without being sent to the out-of-moves panel.
            if (((ResourcesManager.instance.ExtraMove + movement) <= 0) && gameplayType == GameplayType.Movement)
            {
                //MANDAR PARA A TELA DE FIM DE JOGO, ROLA O LUGAR DO VICIOO. Time's Up or movement
                OnPlayerWithoutMovements();
            }
        }
    }

    //CLASSIC TIME

    //It  use a get to define the value of the classic time, because the time only matters while 
    //LevelManager.instance.paused - false
    public float ClassicTime
    {
        get { return totalTime; }
        set
        {
            totalTime = value;
        }
    }
            

    //ADVENTURE TIME

    public float AdventureTime
    {
        // Same split as Movement: the remaining time is the shared ExtraTime stock plus the
        // level's own countdown.
        get { return ResourcesManager.instance.ExtraTime + time; }
        set
        {
            //Check if we have resource time
            if (time > 0f)
            {
                // While the level's own time is positive, the frame delta comes off it; with time
                // 30, ExtraTime 20 and a 0.5 s frame, AdventureTime becomes 49.5 and time becomes
                // 29.5.
                time = value - ResourcesManager.instance.ExtraTime;
            }
            else
            {
                // After the level's time reaches zero, the countdown eats into the shared
                // ExtraTime stock, which is clamped at zero below.
                time = 0f;
                ResourcesManager.instance.ExtraTime = value;

                if (ResourcesManager.instance.ExtraTime < 0)
                {
                    ResourcesManager.instance.ExtraTime = 0;
                }
            }

            // The gameOver check keeps the TimeOver panel from being raised again once the round
            // has ended; both sources are zeroed so the total reads exactly zero.
            if (AdventureTime <= 0 && !gameOver)
            {
                time = 0f;
                ResourcesManager.instance.ExtraTime = 0;
                gameOver = true;
                //MANDAR PARA A TELA DE FIM DE JOGO, ROLA O LUGAR DO VICIOO. Time's Up or movement
                UILevelManager.instance.ShowPanel(UILevelPanelType.TimeOver);
            }
        }
    }

    //MANAGE WHAT HAPPENS WHEN A PlAYER FILL THE GAME OVER, 
    //SHOW HIM THE OPTIONS LIKE:

    //NO MOVEMENTS LEFT
    //LET'S WATCH A VIDEO TO GAIN MORE MOVEMENTS AND KEEP SOLVING THE SUDOKU
    //YES || NO

    //TIME'S UP
    //LET'S WATCH A VIDEO TO GAIN MORE TIME AND KEEP SOLVING THE SUDOKU YES || NO

    public void OnPlayerWithoutMovements()
    {
        //SHOW THE PANEL ON SCREEN
        gameOver = true;
        UILevelManager.instance.ShowPanel(UILevelPanelType.MovementOver);
    }


    //MANAGE WHAT HAPPENS WHEN PLAYER FINISH A SUDOKU
    //SHOW HIM RESULT:
    //WIN: We congratulate the player and return an Panel with all the Win it has measured on that Sudoku
    public void OnSudokuSolved()
    {
        Debug.Log("Solved Correctly!");
        gameOver = true;
        

        // Steps run in this order because rewards depend on the stars from SettleScoreAndStars,
        // and CheckAndApplyMaxScore compares against the level's stored best before it is
        // overwritten.
        LevelLibrary.instance.CheckIfCompletedLastLevel(GameManager.instance.actualLevel);
        SettleScoreAndStars();
        SettleRewards();
        UnlockRewards();
        CheckAndApplyMaxScore();
        // In Classic a win clears the saved unfinished board (SetClassicData with reset) and that
        // call also saves; other modes save directly.
        if(GameManager.instance.gameMode == GameMode.Classic)
        {
            SetClassicData(true);
        }
        else
        {
            PlayerDataLogic.instance.SaveData();
        }

        UILevelManager.instance.ShowPanel(UILevelPanelType.Correct);        
    }

    private void CheckAndApplyMaxScore()
    {
        // A lower score is better; a stored score of zero or less means the level has never been
        // finished, so any first result is kept.
        if (score <= sudoku.score || sudoku.score <= 0)
        {
            sudoku.score = score;
        }

        // Stars only ever rise, and the new-score animation flag is set only when they do.
        if (stars > sudoku.stars)
        {
            sudoku.stars = stars;
            GameManager.instance.showNewScoreAnimation = true;
        }
    }

    public void SettleScoreAndStars()
    {
        switch (gameplayType)
        {
            case GameplayType.Time:
                score = totalTime;
                SetStarsForAdventure();
                break;

            case GameplayType.Classic:
                score = totalTime;
                break;

            case GameplayType.Movement:
                score = totalMoves;
                SetStarsForAdventure();
                break;
        }
    }

    public void SettleRewards()
    {
        switch (gameplayType)
        {
            case GameplayType.Time:
                SetRewardForAdventure();
                break;

            case GameplayType.Classic:
                SetRewardForClassic();
                break;

            case GameplayType.Movement:
                SetRewardForAdventure();
                break;
        }
    }

    private void SetStarsForAdventure()
    {
        // At least one star for any solve; a score at or under each threshold upgrades it, so
        // score3Stars is expected to be the smaller bound.
        stars = 1;
        if (score <= sudoku.score2Stars)
            stars = 2;
        if (score <= sudoku.score3Stars)
            stars = 3;
    }

    private void SetRewardForAdventure()
    {
        // Star counts outside 1..3 leave rewardCoins unchanged.
        switch (stars)
        {
            case 1: rewardCoins = sudoku.reward1Stars; break;
            case 2: rewardCoins = sudoku.reward2Stars; break;
            case 3: rewardCoins = sudoku.reward3Stars; break;
        }
    }
    
    public void UnlockRewards()
    {
        // The last level in the library has no successor to unlock; Classic mode never unlocks
        // levels but still collects its coins below.
        if (GameManager.instance.actualLevel < (LevelLibrary.instance.sudokuLevels.Count - 1) && 
            GameManager.instance.gameMode == GameMode.Adventure)
        {
            Debug.Log("Unlock next level");

            // The unlock animation is requested only when the next level was locked before this
            // win.
            if (LevelLibrary.instance.sudokuLevels[GameManager.instance.actualLevel + 1].unlocked == false)
            {
                GameManager.instance.showUnlockAnimation = true;
            } 

            LevelLibrary.instance.sudokuLevels[GameManager.instance.actualLevel + 1].unlocked = true;
        }
        // Coins are paid on every solve, including replays of an already finished level.
        ResourcesManager.instance.Coins += rewardCoins;
    }

    //RESULT:
    //LOSE: THE PLAYER GET THE WARNING THAT HE HAVENT SOLVE THE SUDOKU CORRECTLY, HE CAN GO BACK TO PLAY AND TRY AGAIN
    public void OnSudokuCompletedWithErrors()
    {
        Debug.Log("Try again!");

        // An incorrect board only offers a retry while moves or time remain; Classic always counts
        // as having time.
        if (CheckExtraTime())
        {
            UILevelManager.instance.ShowPanel(UILevelPanelType.Incorrect);
        }
        else
        {
            //RETURN THE PANEL BECAUSE THE PLAYER IS OUT OF TIME OR MOVEMENTS
            if (instance.gameplayType == GameplayType.Movement)
            {
                UILevelManager.instance.ShowPanel(UILevelPanelType.MovementOver);
            }
            else
            {
                UILevelManager.instance.ShowPanel(UILevelPanelType.TimeOver);
            }
        }
    }

    //Used when a booster is selected and used!!
    public void OnCorrectorClicked()
    {
        selectedPowerUp = ResourcesType.Corrector;
        if (CheckCorrectorUse(1))
        {
            //call the post booster action the selected booster has
            OnCorrectorUse();
            if(GameManager.instance.gameMode == GameMode.Classic)
            {
                SetClassicData();
            }
        }
        else
        {
            uiLevel.ShowPanel(UILevelPanelType.PurchaseBooster);
        }
    }

    public void UseCorrectorWithinCode()
    {
        //call the post booster action the selected booster has
        OnCorrectorUse();
    }

    /// <summary>
    /// The parameter is how many charges to spend.
    /// </summary>
    public bool CheckCorrectorUse(int amount)
    {
        // In a guided walkthrough the booster is free and its use advances the walkthrough step.
        if (sudoku.tutorial)
        {
            GoToNextStep();
            return true;
        }

        // With no pen-drawn cells there is nothing to correct, so the use succeeds without
        // spending a charge.
        if (!SudokuBoard.instance.CheckIfThereAreDrawedWithPenCells())
            return true;

        else if (ResourcesManager.instance.Corrector - amount >= 0)
        {
            ResourcesManager.instance.Corrector -= amount;
            cluesUsed++;
            //DataBase Save Corrector
            PlayerDataLogic.instance.SaveData();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnClueUseClicked()
    {
        selectedPowerUp = ResourcesType.Clue;
        if (CheckClueUse(1))
        {
            // A clue counts as a move: it costs one move on Movement levels and always adds to
            // totalMoves, which is the Movement score.
            if (!sudoku.tutorial)
            {
                if (gameplayType == GameplayType.Movement)
                {
                    Movement--;
                }
                totalMoves++;
            }
            
            //call the post booster action the selected booster has
            OnClueUse();
            if (GameManager.instance.gameMode == GameMode.Classic)
            {
                SetClassicData();
            }
        }
        else
        {
            uiLevel.ShowPanel(UILevelPanelType.PurchaseBooster);
        }
    }

    /// <summary>
    /// Same rules as the corrector check except there is no free use on an empty board.
    /// </summary>
    public bool CheckClueUse(int amount)
    {
        if (sudoku.tutorial)
        {
            GoToNextStep();
            return true;
        }

        if (ResourcesManager.instance.Clue - amount >= 0)
        {
            ResourcesManager.instance.Clue -= amount;
            cluesUsed++;
            //DataBase Save Clue
            PlayerDataLogic.instance.SaveData();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnSuperClueClicked()
    {
        selectedPowerUp = ResourcesType.SuperClue;
        if (CheckSuperClueUse(1))
        {
            //call the post booster action the selected booster has
            OnSuperClueUse();
            if (GameManager.instance.gameMode == GameMode.Classic)
            {
                SetClassicData();
            }
        }
        else
        {
            uiLevel.ShowPanel(UILevelPanelType.PurchaseBooster);
        }
    }

    public bool CheckSuperClueUse(int amount)
    {
        if (sudoku.tutorial)
        {
            GoToNextStep();
            return true;
        }

        if (ResourcesManager.instance.SuperClue - amount >= 0)
        {
            ResourcesManager.instance.SuperClue -= amount;
            cluesUsed++;
            //DataBase Save Super Clue
            PlayerDataLogic.instance.SaveData();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void WatchVideoForPurchase()
    {
        // The free charge goes to whichever booster was last tapped, recorded in selectedPowerUp
        // by the click handlers.
        switch (selectedPowerUp)
        {
            case ResourcesType.Corrector:
                ResourcesManager.instance.Corrector++;
                break;
            case ResourcesType.Clue:
                ResourcesManager.instance.Clue++;
                break;
            case ResourcesType.SuperClue:
                ResourcesManager.instance.SuperClue++;
                break;
            default:
                break;
        }
        PlayerDataLogic.instance.SaveData();
        uiLevel.HidePanel(UILevelPanelType.PowerUpVideo);
    }

    public void CheckBuyMoreTime()
    {
        bool isVideoReady = true;
        gameOver = false;

        // The flag is fixed to true here, so the extra 20 seconds is always granted.
        if (isVideoReady)
        {
            // Adding through AdventureTime goes to the level timer while it is positive, otherwise
            // to the shared ExtraTime stock.
            AdventureTime += 20f;
        }
        else
        {
        }
    }

    internal void CheckBuyMoreMovements()
    {
        bool isVideoReady = true;
        gameOver = false;

        if (isVideoReady)
        {
            // Three moves are added through Movement, so they land on the level budget or the
            // shared ExtraMove stock by the same split.
            Movement += 3;
        }
        else
        {
        }
    }

    //if the player play at adventure mode, he passes through an Ad after movement levels and every 2 time levels!
    private void ShowAdAfterAdventureLevel()
    {
        // Movement levels show an ad after every round; interstitials are preferred and a rewarded
        // video is the fallback.
        if (sudoku.gameplayType == GameplayType.Movement)
        {
            if (AdsManager.Instance.IsInterstitialAvailable())
            {
                StopGameplayForVideoIOS.instance.StopTimeGameplay();
                AdsManager.Instance.ShowAvailableInterstitial();
            }
            else if (AdsManager.Instance.IsRewardedVideoAdAvailable())
            {
                StopGameplayForVideoIOS.instance.StopTimeGameplay();
                AdsManager.Instance.ShowRewardedVideoAd();
            }
        }
        else if (sudoku.gameplayType == GameplayType.Time)
        {
            // Time levels alternate through a flag on GameManager, so only every second round
            // shows an ad.
            if (!GameManager.instance.showAdAfterTimeLevel)
                GameManager.instance.showAdAfterTimeLevel = true;
            else
            {
                GameManager.instance.showAdAfterTimeLevel = false;
                if (AdsManager.Instance.IsInterstitialAvailable())
                {
                    StopGameplayForVideoIOS.instance.StopTimeGameplay();
                    AdsManager.Instance.ShowAvailableInterstitial();
                }
                else if (AdsManager.Instance.IsRewardedVideoAdAvailable())
                {
                    StopGameplayForVideoIOS.instance.StopTimeGameplay();
                    AdsManager.Instance.ShowRewardedVideoAd();
                }
            }
        }   
    }

    public void RetryLevel()
    {
        // Retrying costs one energy of the current mode; without it the need-energy panel is shown
        // and the scene is not reloaded.
        if (CheckEnergy(1))
        {
            if (GameManager.instance.gameMode == GameMode.Adventure)
            {
                ShowAdAfterAdventureLevel();
            }
            else if (GameManager.instance.gameMode == GameMode.Classic)
            {
                StopGameplayForVideoIOS.instance.StopTimeGameplay();
                AdsManager.Instance.ShowRewardedVideoAd();
            }

            // Reloading the active scene rebuilds this manager, which fetches the level again in
            // Awake.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            uiLevel.ShowPanel(UILevelPanelType.NeedEnergy);
        }
    }

    public void GoToNextLevel()
    {
        if (CheckEnergy(1))
        {
            if (GameManager.instance.gameMode == GameMode.Adventure)
            {
                ShowAdAfterAdventureLevel();
            }
            else if (GameManager.instance.gameMode == GameMode.Classic)
            {
                StopGameplayForVideoIOS.instance.StopTimeGameplay();
                AdsManager.Instance.ShowRewardedVideoAd();
            }

            // The level index is advanced before the reload so the new scene's Awake fetches the
            // next sudoku; the animation flags are cleared so they do not carry over.
            GameManager.instance.actualLevel++;
            GameManager.instance.showUnlockAnimation = false;
            GameManager.instance.showNewScoreAnimation = false;

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            uiLevel.ShowPanel(UILevelPanelType.NeedEnergy);
        }
    }

    public bool CheckEnergy(int amount)
    {
        // Time and Movement levels draw on the adventure energy pool; every other gameplay type
        // draws on the classic pool.
        if (instance.gameplayType == GameplayType.Movement || instance.gameplayType == GameplayType.Time)
        {
            if (ResourcesManager.instance.EnergyAdventure - amount >= 0)
            {
                ResourcesManager.instance.EnergyAdventure -= amount;
                PlayerDataLogic.instance.SaveData();
                return true;
            }
            else
            {
                return false;
            }
        }

        else
        {
           if (ResourcesManager.instance.EnergyClassic - amount >= 0)
            {
                ResourcesManager.instance.EnergyClassic -= amount;
                PlayerDataLogic.instance.SaveData();
                return true;
            }
            else
            {
                return false;
            }

        }
    }
        
    public void ExitLevel()
    {
        // An adventure level only shows the between-rounds ad when the round ended.
        if (GameManager.instance.gameMode == GameMode.Adventure)
        {
            PlayerDataLogic.instance.SaveData();
            if (gameOver)
            {
                ShowAdAfterAdventureLevel();
            }
            SceneManager.LoadScene("WorldMap");
        }
        else if (GameManager.instance.gameMode == GameMode.Classic)
        {
            // In Classic an ended round drops nothing extra, an unfinished round is recorded so it
            // can be resumed, and during the first walkthrough the board is not recorded.
            if(gameOver)
            {
                StopGameplayForVideoIOS.instance.StopTimeGameplay();
                AdsManager.Instance.ShowRewardedVideoAd();
                PlayerDataLogic.instance.SaveData();
            }
            else if(!tutorialClassic)
            {
                SetClassicData();
            }
            else
            {
                PlayerDataLogic.instance.SaveData();
            }
            SceneManager.LoadScene("ClassicMenu");
        }
    }

    public void ResetMovements()
    {
        SudokuBoard.instance.ResetMovements();
        uiLevel.HidePanel(UILevelPanelType.ResetMomevent);

        if (GameManager.instance.gameMode == GameMode.Classic)
        {
            SetClassicData();
        }
    }

    public bool CheckExtraTime()
    {
        // Classic never runs out, so this is always true there.
        if ((gameplayType == GameplayType.Movement && Movement > 0) || (gameplayType == GameplayType.Time && AdventureTime > 0) || gameplayType == GameplayType.Classic)
            return true;
        else
            return false;
    }

    #region Tutorial
    //RUN TUTORIAL CLASSIC

    //The first time we play classic we have a tutorial that starts runs after this event for us.
    //Before that we pause the game, then after the tutorial we enable the pause again.

    //We will mix tutorial steps with Kowala message and actions the player has to do to follow the tutorial

    private IEnumerator RunTutorialClassic()
    {
        //the intro talk whos talking to the player
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic1"));
        //wait until the player click the message button
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        // nextStep is cleared after each wait so one continue press advances exactly one step.
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic2"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic3"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic4"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic5"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        //Hide Koalamessage and show the hands BLINKING
        UILevelManager.instance.HideKoalaMessage();
        List<int> handActions;
        
        //Configure hands
        //PiecesManager Hand
        handActions = new List<int>();
        handActions.Clear();
        handActions.Add(4); //Pieces Manager Hand will point at desired object
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        //block buttons
        UILevelManager.instance.extraButton.interactable = false;
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = false;
        //Set PiecesManager to block the roulette and the pieces
        PiecesManager.instance.blockMovementRoulette = true;
        PiecesManager.instance.blockCheckPieces = true;
        PiecesManager.instance.DisableEveryPieceExceptSelected();
        //clean the sudokuboard
        SudokuBoard.instance.ClearBoard();
        //block cells
        SudokuBoard.instance.DisableEveryCellExceptCenter(true);
        //Enable HighLight in the center cell
        SudokuBoard.instance.EnableHighlight(4, 4);
        //Hook up the case the player draws something and alert the tutorial to continue
        CellGrid.OnOpenMarkPanel += GoToNextStep;
        //wait TILL PLAYER OPENS THE CELL'S DRAWER
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;


        //GUIDE THE PLAYER TO USE MARK
        handActions.Clear();
        handActions.Add(10); //Pieces Manager Hand will point at desired object
        UILevelManager.instance.handsManager.AnimateHands(handActions);   
        //unhook the old one, it is not needed anymore
        CellGrid.OnOpenMarkPanel -= GoToNextStep;
        //hook the up the Mark action to continue to the next step
        CellGrid.OnDrawMark += GoToNextStep;
        //wait
        while (!nextStep)
            yield return new WaitForEndOfFrame();


        //WAIT SOME TIME TO SEE THE EFFECT OF THE MARK, then reset the FLAGS and go on

        yield return new WaitForSeconds(1f);
        CellGrid.OnDrawMark -= GoToNextStep;
        nextStep = false;
        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);


        //FINALLY TALK TO THE PLAYER AND HE CAN FREELY PLAY
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialClassic6"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;
        //finally block the tutorial rules
        UILevelManager.instance.HideKoalaMessage();

        //Reinitiate level mechanics, because we are going to create a new one, 
        GameManager.instance.tutorialClassicCompleted = true;
        PlayerDataLogic.instance.SaveData();
        UILevelManager.instance.ShowPanel(UILevelPanelType.Loading);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

    }

    //RUN CODE TO TUTORIAL ON LEVELS 1 TILL 4
    private IEnumerator RunTutorialAdventurePart1()
    {
        //the intro talk whos talking to the player
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure1"));
        //Clean sudoku board
        SudokuBoard.instance.ClearBoard();
        //block every button
        UILevelManager.instance.extraButton.interactable = false;
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = false;
        //wait for the message to be closed and continue
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure2"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure3"));
        UILevelManager.instance.tutorialAnimator.SetInteger("TutorialState", 1);
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure4"));
        UILevelManager.instance.tutorialAnimator.SetInteger("TutorialState", 2);
        SudokuBoard.instance.ShowBottomRocks();
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.tutorialAnimator.SetInteger("TutorialState", 0);
        yield return new WaitForEndOfFrame();

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure5"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure6.1"));
        UILevelManager.instance.tutorialAnimator.SetInteger("TutorialState", 0);
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure6.2"));
        UILevelManager.instance.tutorialAnimator.SetInteger("TutorialState", 0);
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;


        UILevelManager.instance.HideKoalaMessage();
        //CONFIGURA PANEIS 
        PiecesManager.instance.blockMovementRoulette = false;
        PiecesManager.instance.blockCheckPieces = true;
        PiecesManager.instance.DisableEveryPieceExceptSelected(6);
        PiecesManager.instance.roulette.IncrementGoTo(4);

        List<int> handActions;
        handActions = new List<int>();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        SudokuBoard.instance.ClearBoard();
        SudokuBoard.instance.DisableEveryCell();
        SudokuBoard.instance.CreateFakeLineSolved();

        CellGrid.OnDrawWithPen += GoToNextStep;
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        CellGrid.OnDrawWithPen -= GoToNextStep;
        nextStep = false;

        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure6.3"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        // Unlock next level
        if (!LevelLibrary.instance.sudokuLevels[1].unlocked)
        {
            GameManager.instance.showUnlockAnimation = true;
        }
        LevelLibrary.instance.sudokuLevels[1].unlocked = true;
        ExitLevel();
    }
    private IEnumerator RunTutorialAdventurePart2()
    {
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure7"));
        SudokuBoard.instance.ClearBoard();
        UILevelManager.instance.extraButton.interactable = false;
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = false;
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure8"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure9"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.HideKoalaMessage();
        //CONFIGURA PANEIS 
        List<int> handActions;
        handActions = new List<int>();
        handActions.Add(6); //Pieces Manager Hand
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        PiecesManager.instance.blockMovementRoulette = true;
        PiecesManager.instance.blockCheckPieces = true;
        PiecesManager.instance.DisableEveryPieceExceptSelected();
        SudokuBoard.instance.ClearBoard();
        SudokuBoard.instance.DisableEveryCell();
        SudokuBoard.instance.CreateFakeCrossSolved();

        CellGrid.OnDrawBlank += GoToNextStep;
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        nextStep = false;
        CellGrid.OnDrawBlank -= GoToNextStep;

        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure10"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        //TUTORIAL PEN
        UILevelManager.instance.HideKoalaMessage();
        //CONFIGURA PANEIS 
        PiecesManager.instance.blockMovementRoulette = false;
        PiecesManager.instance.DisableEveryPieceExceptSelected(0);
        PiecesManager.instance.roulette.IncrementGoTo(1);

        CellGrid.OnDrawWithPen += GoToNextStep;
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        CellGrid.OnDrawWithPen -= GoToNextStep;
        nextStep = false;

        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure11"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        // Unlock next level
        if (!LevelLibrary.instance.sudokuLevels[2].unlocked)
        {
            GameManager.instance.showUnlockAnimation = true;
        }
        LevelLibrary.instance.sudokuLevels[2].unlocked = true;
        ExitLevel();
    }
    private IEnumerator RunTutorialAdventurePart3()
    {
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure12"));
        SudokuBoard.instance.ClearBoard();
        UILevelManager.instance.extraButton.interactable = false;
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = false;
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure13"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        UILevelManager.instance.HideKoalaMessage();

        SudokuBoard.instance.DisableEveryCell();
        SudokuBoard.instance.CreateFakeRegionSolved();
        SudokuBoard.OnSolvedCorrectly += GoToNextStep;
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        nextStep = false;
        SudokuBoard.OnSolvedCorrectly -= GoToNextStep;
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure14"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        // Unlock next level
        if (!LevelLibrary.instance.sudokuLevels[3].unlocked)
        {
            GameManager.instance.showUnlockAnimation = true;
        }
        LevelLibrary.instance.sudokuLevels[3].unlocked = true;
        ExitLevel();
    }
    private IEnumerator RunTutorialAdventurePart4()
    {
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure15"));
        SudokuBoard.instance.ClearBoard();
        UILevelManager.instance.extraButton.interactable = false;
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = false;
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure16"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        //Hand Clue Button
        UILevelManager.instance.HideKoalaMessage();
        List<int> handActions;
        handActions = new List<int>();
        handActions.Clear();
        handActions.Add(9); //ClueButtonHand
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        //Fill some cells
        SudokuBoard.instance.ClearBoard();
        SudokuBoard.instance.SolveEveryRegionButCenter();
        //Enable Clue button
        UILevelManager.instance.clueButton.interactable = true;
        //Disable movements while we use clue
        PiecesManager.instance.DisableEveryPieceExceptSelected();
        PiecesManager.instance.blockMovementRoulette = true;
        PiecesManager.instance.blockCheckPieces = true;
        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        nextStep = false;
        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure17"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;


        UILevelManager.instance.HideKoalaMessage();
        //Hand Super Clue Button - Imposible to press
        handActions.Clear();
        handActions.Add(8); //SuperClueButtonHand
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        //Fill some cells
        SudokuBoard.instance.ClearBoard();
        SudokuBoard.instance.SolveEveryRegionButCenter();
        //Enable Super Clue button
        UILevelManager.instance.clueButton.interactable = false;
        UILevelManager.instance.superClueButton.interactable = true;
        

        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        nextStep = false;

        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure18"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        //Hand Corrector button
        UILevelManager.instance.HideKoalaMessage();
        handActions.Clear();
        handActions.Add(7); //CorrectorButtonHand
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        //Fill some cells
        SudokuBoard.instance.ClearBoard();   
        SudokuBoard.instance.SolveEveryRegionButCenter();
        SudokuBoard.instance.FillCenterRegion();

        UILevelManager.instance.superClueButton.interactable = false;
        UILevelManager.instance.correctorButton.interactable = true;

        while (!nextStep)
            yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(1f);
        nextStep = false;
        handActions.Clear();
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure19"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;

        //RESET MOVEMENTS
        
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure20"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;
        

        //Guide to resume movements
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure21"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;
        UILevelManager.instance.extraButton.interactable = true;
        handActions.Clear();
        handActions.Add(11);
        UILevelManager.instance.handsManager.AnimateHands(handActions);
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure22"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;
        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Tutorial, LocalizationText.GetText("tutorialAdventure23"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();
        nextStep = false;



        UILevelManager.instance.ShowKoalaMessage(KoalaMood.Happy, LocalizationText.GetText("tutorialAdventure24"));
        while (!nextStep)
            yield return new WaitForEndOfFrame();


        // Unlock next level
        if (!LevelLibrary.instance.sudokuLevels[4].unlocked)
        {
            GameManager.instance.showUnlockAnimation = true;
        }
        LevelLibrary.instance.sudokuLevels[4].unlocked = true;
        //Unlock classic mode and roulete mode after 5 adventure mode level
        if (!GameManager.instance.tutorialAdventureCompleted)
        {
            GameManager.instance.showUnlockRouletteAndClassic = true;
            GameManager.instance.tutorialAdventureCompleted = true;
        }
        ExitLevel();
    }


    #endregion

    /// <summary>
    /// Shared handler for continue presses, booster uses and board events during walkthroughs.
    /// </summary>
    public void GoToNextStep()
    {
        nextStep = true;
    }


    /// <summary>
    /// Returns the remaining moves after the change; walkthrough rounds neither spend nor count
    /// moves.
    /// </summary>
    public int DecreaseMovement(int amount)
    {
        if (!sudoku.tutorial)
        {
            if (gameplayType == GameplayType.Movement)
            {
                Movement -= amount;
            }
            totalMoves += amount;
        }
        return Movement;
    }

    public void SetClassicData(bool reset = false)
    {
        // Records the current board as the resumable free-play game unless asked to reset or
        // recording was already stopped for this round.
        if (!reset && !stopRecordingClassicData)
        {
            // A fresh record replaces the old one every time, so the stored clues, time and cells
            // always match the current state.
            LevelLibrary.instance.classicSudoku = new ClassicSudokuData();
            LevelLibrary.instance.classicSudoku.cluesUsed = instance.cluesUsed;
            LevelLibrary.instance.classicSudoku.timeUsed = instance.totalTime;
            LevelLibrary.instance.classicSudoku.difficulType = GameManager.instance.actualDifficulty;
            LevelLibrary.instance.classicSudoku.cellDataList = new List<CellData>();
            SudokuBoard.instance.SaveCells(LevelLibrary.instance.classicSudoku.cellDataList);
        }
        else
        {
            // Reset clears the resume flag and the stored board, and stops any later call in this
            // round from re-recording it, so a finished game cannot be resumed.
            GameManager.instance.loadPreviousClassicSudoku = false;
            LevelLibrary.instance.classicSudoku = null;
            stopRecordingClassicData = true;
        }
        // Saves in both branches so the stored board and its removal persist right away.
        PlayerDataLogic.instance.SaveData();


    }
}
