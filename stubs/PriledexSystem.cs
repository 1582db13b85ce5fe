// Stand-in for the ads and sign-in kit (namespace PriledexSystem). It is not a service: sign-in
// always succeeds and saves are JSON files in persistentDataPath, one for the guest and one for the
// account; ads are "shown" at once and complete, unless the start turns videos off, when showing
// one fails. No network, no accounts, no real ads.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace PriledexSystem
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
    }

    public class IdentityManager : Singleton<IdentityManager>
    {
        public event Action OnLogInSuccess;
        public event Action<string> OnLogInFail;
        public event Action<object> OnGameLoadSuccess;
        public event Action<string> OnGameLoadFail;
        public event Action OnEmptyGameLoad;
        public event Action<object> OnSwitchComplete;
        public event Action<string> OnSwitchFail;

        /// <summary>Asked for the progress figure kept beside each save.</summary>
        public Func<int> calculateGameValue;

        /// <summary>Only for tests: the next switch to the account fails with this message.</summary>
        public string failNextSwitchForTest;

        public bool IsGuest { get; private set; } = true;

        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        static string SavePath(bool guest)
        {
            return Path.Combine(Application.persistentDataPath, guest ? "guest-save.json" : "account-save.json");
        }

        public void InitializeAsGuest() { IsGuest = true; }
        public void InitializeAsAuthenticated() { IsGuest = false; }

        public void LogIn()
        {
            OnLogInSuccess?.Invoke();
        }

        static object Read(bool guest, Type type)
        {
            string path = SavePath(guest);
            if (!File.Exists(path)) return null;
            JsonNode node = JsonNode.Parse(File.ReadAllText(path));
            return node["data"].Deserialize(type, json) ?? throw new InvalidDataException("empty save");
        }

        /// <summary>Raises OnGameLoadSuccess with the saved object, OnEmptyGameLoad when there is none,
        /// or OnGameLoadFail on the next frame when the save cannot be read.</summary>
        public void Load(Type type)
        {
            object data;
            try { data = Read(IsGuest, type); }
            catch (Exception e)
            {
                Engine.NextFrame(() => OnGameLoadFail?.Invoke("Unreadable save: " + e.Message));
                return;
            }
            if (data == null) OnEmptyGameLoad?.Invoke();
            else OnGameLoadSuccess?.Invoke(data);
        }

        public void Save(object data)
        {
            JsonObject file = new JsonObject
            {
                ["gameValue"] = calculateGameValue != null ? calculateGameValue() : 0,
                ["data"] = JsonSerializer.SerializeToNode(data, data.GetType(), json)
            };
            File.WriteAllText(SavePath(IsGuest), file.ToJsonString());
        }

        /// <summary>Signs the guest in to the account: OnSwitchComplete with the account's saved game,
        /// or null when it has none, in which case the guest's save becomes the account's.</summary>
        public void SwitchToAuthenticated(Type type)
        {
            if (failNextSwitchForTest != null)
            {
                string message = failNextSwitchForTest;
                failNextSwitchForTest = null;
                OnSwitchFail?.Invoke(message);
                return;
            }
            object accountData;
            try { accountData = Read(false, type); }
            catch (Exception e)
            {
                OnSwitchFail?.Invoke("Unreadable account save: " + e.Message);
                return;
            }
            if (accountData == null && File.Exists(SavePath(true))) File.Copy(SavePath(true), SavePath(false), true);
            IsGuest = false;
            OnSwitchComplete?.Invoke(accountData);
        }
    }

    public class AdsManager : Singleton<AdsManager>
    {
        public event Action OnAdShowComplete;
        public event Action<string> OnAdShowFail;
        public event Action OnAdShowSkip;

        /// <summary>Set by the start (ads off / ads on).</summary>
        public bool videosAvailable = true;
        public bool Initialized { get; private set; }
        public int adsShown;

        public void Initialize() { Initialized = true; }
        public bool IsRewardedVideoAdAvailable() { return videosAvailable; }
        public bool IsInterstitialAvailable() { return videosAvailable; }

        public void ShowRewardedVideoAd() { Show(); }
        public void ShowAvailableInterstitial() { Show(); }

        void Show()
        {
            if (!videosAvailable)
            {
                OnAdShowFail?.Invoke("No video available");
                return;
            }
            adsShown++;
            OnAdShowComplete?.Invoke();
        }
    }
}
