/*
 * Runs the login scene: it picks authenticated or guest sign-in from a saved preference, then
 * loads the player's saved data and moves to the next scene. Start begins login and the InitScene
 * fade-in together. Login and load are chained through IdentityManager events. Each handler
 * unsubscribes its own phase's events before the next phase subscribes, so a late event can't run
 * a handler twice. A successful load, an empty load or repeated load failures all end in
 * WaitToLoadScene, which waits, fades out and loads nextSceneName.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PriledexSystem;

public class LoginManager : MonoBehaviour
{
    public string nextSceneName;
    public Image fadeImage;
    public Image fadeLogo;
    public Gradient colorIn;
    public Gradient colorOut;
    public float waitVideoTime;
    public float fadeIn;
    public float fadeOut;
    /// <summary>
    /// The number of failed loads allowed before giving up; loadRetries counts them and is never
    /// reset.
    /// </summary>
    private const int maxLoadRetries = 3;
    private int loadRetries;

    public void Start()
    {
        // A stored 1 means authenticated; a missing key reads as the default 0 and leads to guest
        // sign-in.
        if (PlayerPrefs.GetInt("ConnectedAsAuthorized", 0) == 1)
        {
            OnAuthenticatedClick();
        }
        else
        {
            OnGuestClick();
        }

        // Started by method name, so renaming InitScene or WaitToLoadScene means these coroutines
        // are no longer found.
        StartCoroutine("InitScene");
    }

    public void OnAuthenticatedClick()
    {
        Singleton<IdentityManager>.Instance.InitializeAsAuthenticated();

        Singleton<IdentityManager>.Instance.OnLogInSuccess += OnLogInSuccessfull;
        Singleton<IdentityManager>.Instance.OnLogInFail += OnLogInFailed;
        Singleton<IdentityManager>.Instance.LogIn();
    }

    public void OnGuestClick()
    {
        Singleton<IdentityManager>.Instance.InitializeAsGuest();

        Singleton<IdentityManager>.Instance.OnLogInSuccess += OnLogInSuccessfull;
        Singleton<IdentityManager>.Instance.OnLogInFail += OnLogInFailed;
        Singleton<IdentityManager>.Instance.LogIn();
    }

    void LoadNextScene()
    {
        SceneManager.LoadScene(nextSceneName);
    }

    private void OnLogInFailed(string message)
    {
        Debug.Log(message);

        Singleton<IdentityManager>.Instance.OnLogInFail -= OnLogInFailed;
        Singleton<IdentityManager>.Instance.OnLogInSuccess -= OnLogInSuccessfull;

        // Any login failure falls back to guest sign-in, which subscribes both login handlers
        // again; guest failures also land here and retry as guest.
        OnGuestClick();
    }

    private void OnLogInSuccessfull()
    {
        Singleton<IdentityManager>.Instance.OnLogInFail -= OnLogInFailed;
        Singleton<IdentityManager>.Instance.OnLogInSuccess -= OnLogInSuccessfull;

        //Load Game
        Singleton<IdentityManager>.Instance.OnGameLoadSuccess += OnGameLoadSucceeded;
        Singleton<IdentityManager>.Instance.OnGameLoadFail += OnGameLoadFailed;
        Singleton<IdentityManager>.Instance.OnEmptyGameLoad += OnEmptyGameLoaded;
        
        // The requested type is passed to IdentityManager, and one of the three load events
        // subscribed above is awaited in reply.
        Singleton<IdentityManager>.Instance.Load(typeof(PlayerDataLogic.PlayerData));
    }

    private void OnGameLoadSucceeded(object savedGame)
    {
        Debug.Log("Load game success");
        
        // The cast assumes savedGame is the PlayerData that the Load call requested.
        PlayerDataLogic.instance.playerData = (PlayerDataLogic.PlayerData)savedGame;

        Singleton<IdentityManager>.Instance.OnGameLoadSuccess -= OnGameLoadSucceeded;
        Singleton<IdentityManager>.Instance.OnGameLoadFail -= OnGameLoadFailed;
        Singleton<IdentityManager>.Instance.OnEmptyGameLoad -= OnEmptyGameLoaded;

        StartCoroutine("WaitToLoadScene");
    }

    /// <summary>
    /// Handlers stay attached and the load is retried up to maxLoadRetries times; a load that keeps
    /// failing then goes on as an empty load, so the scene still changes.
    /// </summary>
    private void OnGameLoadFailed(string failMessage)
    {
        Debug.Log("Load game fail: " + failMessage);

        // Post-increment compares before counting. With maxLoadRetries 3, failures seen at counts
        // 0, 1 and 2 reload; the fourth failure sees 3 and takes the empty path, so at most four
        // load attempts are made.
        if (loadRetries++ < maxLoadRetries)
            Singleton<IdentityManager>.Instance.Load(typeof(PlayerDataLogic.PlayerData));
        else
            OnEmptyGameLoaded();
    }

    private void OnEmptyGameLoaded()
    {
        Debug.Log("Load game empty");

        Singleton<IdentityManager>.Instance.OnGameLoadSuccess -= OnGameLoadSucceeded;
        Singleton<IdentityManager>.Instance.OnGameLoadFail -= OnGameLoadFailed;
        Singleton<IdentityManager>.Instance.OnEmptyGameLoad -= OnEmptyGameLoaded;

        StartCoroutine("WaitToLoadScene");
    }
    
    private IEnumerator InitScene()
    {
        float start = Time.time;
        float elapsed = 0;
        // Example: with fadeIn 2 and 1 s elapsed, 0.5 goes into the gradient, and the clamp caps
        // the last frame at 1. A fadeIn of 0 skips the loop and leaves the colors untouched.
        while(elapsed < fadeIn)
        {
            elapsed = Time.time - start;
            float normalisedTime = Mathf.Clamp(elapsed / fadeIn, 0.0f, 1.0f);

            fadeLogo.color = colorIn.Evaluate(normalisedTime);
            fadeImage.color = colorIn.Evaluate(normalisedTime);

            yield return null;
        }
    }

    private IEnumerator WaitToLoadScene()
    {
        // The pause counts real seconds, while the fade below uses scaled Time.time.
        yield return new WaitForSecondsRealtime(waitVideoTime);

        float start = Time.time;
        float elapsed = 0;
        while(elapsed < fadeOut)
        {
            elapsed = Time.time - start;
            float normalisedTime = Mathf.Clamp(elapsed / fadeOut, 0.0f, 1.0f);

            fadeLogo.color = colorOut.Evaluate(normalisedTime);
            fadeImage.color = colorOut.Evaluate(normalisedTime);

            yield return null;
        }

        // The scene changes only after the fade-out loop finishes.
        LoadNextScene();
    }
}
