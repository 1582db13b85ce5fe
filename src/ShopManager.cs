/*
 * Runs the shop. It shows shop entries by category tag, keeps the coin count current through
 * ResourcesManager.OnCoinsChange, and sells packs. Coin-priced packs go through CheckCoinsSpend:
 * on success the resource is added, OnVirtualPurchaseSuccessed is raised and data is saved;
 * otherwise OnVirtualPurchaseFailed is raised. Ad rewards subscribe a reclaim handler plus
 * OnFailedToReclaim, show the ad, and let whichever handler runs remove them all. Classic energy
 * from an ad is doubled on Saturday and Sunday by the local clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{

    public delegate void PurchaseAction();
    public static event PurchaseAction OnVirtualPurchaseFailed;
    public static event PurchaseAction OnVirtualPurchaseSuccessed;
    public static event PurchaseAction OnVideoFailed;
    public static event PurchaseAction OnHideShop;
    /// <summary>
    /// The category shown each time the shop is enabled.
    /// </summary>
    public ElementShop actualElementShop;
    public GameObject shop;
    /// <summary>
    /// Filled by SetShopElements and filtered by ShowShopElements.
    /// </summary>
    List<GameObject> shopElements = new List<GameObject>();
    public Text quantClassicVideoEnergy;
    public Text quantCoins;
    /// <summary>
    /// Read on enable and again before a classic-energy ad; ReclaimEnergyClassic uses the stored
    /// value, not the day at completion.
    /// </summary>
    DayOfWeek dayOfWeek;

    /// <summary>
    /// value is not used; the text always shows the current balance.
    /// </summary>
    public void ModifyQuantCoins(int value = 0)
    {
        quantCoins.text = ResourcesManager.instance.Coins.ToString();
    }
    public void OnEnable()
    {
        // Elements are collected before they are filtered, since ShowShopElements works only on
        // the collected list.
        SetShopElements();
        ShowShopElements(actualElementShop);
        dayOfWeek = DateTime.Now.DayOfWeek;

        Debug.Log("Today is :" + dayOfWeek.ToString());

        // The displayed amount matches what ReclaimEnergyClassic grants: 2 on weekends, 1
        // otherwise.
        if(dayOfWeek == System.DayOfWeek.Saturday || dayOfWeek == System.DayOfWeek.Sunday)
        {
            quantClassicVideoEnergy.text = 2.ToString();
        }
        else
        {
            quantClassicVideoEnergy.text = 1.ToString();
        }

        ModifyQuantCoins();
        // The coin text is set once directly and then on every change until OnDisable or OnDestroy
        // removes the handler.
        ResourcesManager.OnCoinsChange += ModifyQuantCoins;
    }

    public void OnDestroy()
    {
        ResourcesManager.OnCoinsChange -= ModifyQuantCoins;
    }

    public void OnDisable()
    {
        ResourcesManager.OnCoinsChange -= ModifyQuantCoins;
    }
    public void SetShopElements()
    {
        // Without includeInactive, GetComponentsInChildren returns only active children, and each
        // call adds to the list without clearing it.
        LayoutElement[] elementsInList = shop.transform.GetComponentsInChildren<LayoutElement>();
        foreach (LayoutElement element in elementsInList)
        {
            shopElements.Add(element.gameObject);
        }
    }
    //PURCHASED COINS
    public void PurchaseCoinsPack1()
    {
        Debug.Log("Purchased Coins Pack 1");
        ResourcesManager.instance.Coins += 200;
        PlayerDataLogic.instance.SaveData();
    }
    public void PurchaseCoinsPack2()
    {
        Debug.Log("Purchased Coins Pack 2");
        ResourcesManager.instance.Coins += 500;

        PlayerDataLogic.instance.SaveData();
    }
    //PURCHASED ENERGIES
    public void PurchaseEnergyAdventurePack1()
    {
        Debug.Log("Purchased Energy Adventure Pack 1");
        // CheckCoinsSpend has already deducted the price when it returns true, so only the energy
        // is added here.
        if (CheckCoinsSpend(30))
        {
            ResourcesManager.instance.OverdoseEnergyAdventure += 3;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseEnergyAdventurePack2()
    {
        Debug.Log("Purchased Energy Adventure Pack 2");
        if (CheckCoinsSpend(45))
        {
            ResourcesManager.instance.OverdoseEnergyAdventure += 5;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }

    //WATCH VIDEOS TO OBTAIN COINS / ENERGIES
    public void WatchVideoToObtainCoins()
    {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ReclaimCoins;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnFailedToReclaim;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    /// <summary>
    /// Removes its handlers before granting 10 coins, so later ad events do not grant them again.
    /// </summary>
    public void ReclaimCoins() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimCoins;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToReclaim;
        ResourcesManager.instance.Coins += 10;
        OnVirtualPurchaseSuccessed();
        PlayerDataLogic.instance.SaveData();
    }

    public void WatchVideoToObtainClassicEnergy()
    {
        // The video can be asked for with the shop closed, so the day is taken again here.
        dayOfWeek = DateTime.Now.DayOfWeek;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ReclaimEnergyClassic;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnFailedToReclaim;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    public void WatchVideoToObtainAdventureEnergy()
    {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete += ReclaimEnergyAdventure;
        PriledexSystem.AdsManager.Instance.OnAdShowFail += OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip += OnFailedToReclaim;
        StopGameplayForVideoIOS.instance.StopTimeGameplay();
        PriledexSystem.AdsManager.Instance.ShowRewardedVideoAd();
    }

    /// <summary>
    /// Uses the dayOfWeek stored when the ad was requested, so an ad that starts on Sunday and
    /// finishes after midnight still grants 2.
    /// </summary>
    public void ReclaimEnergyClassic() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimEnergyClassic;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToReclaim;
        Debug.Log("Reclaimed classic energy");

        if(dayOfWeek == System.DayOfWeek.Saturday || dayOfWeek == System.DayOfWeek.Sunday)
        {
            ResourcesManager.instance.OverdoseEnergyClassic += 2;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            ResourcesManager.instance.OverdoseEnergyClassic++;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
    }

    public void ReclaimEnergyAdventure()
    {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimEnergyAdventure;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToReclaim;
        Debug.Log("Reclaimed adventure energy");

        ResourcesManager.instance.OverdoseEnergyAdventure++;
        OnVirtualPurchaseSuccessed();
        PlayerDataLogic.instance.SaveData();
    }

    /// <summary>
    /// Logs the ad error and then runs the same cleanup as a skip.
    /// </summary>
    public void OnFailedToReclaim(string error) {
        Debug.Log("Ad error: " + error);
        OnFailedToReclaim();
    }

    /// <summary>
    /// Removes all three reclaim handlers, because it cannot tell which ad flow was active, then
    /// raises OnVideoFailed.
    /// </summary>
    public void OnFailedToReclaim() {
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimCoins;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimEnergyAdventure;
        PriledexSystem.AdsManager.Instance.OnAdShowComplete -= ReclaimEnergyClassic;
        PriledexSystem.AdsManager.Instance.OnAdShowFail -= OnFailedToReclaim;
        PriledexSystem.AdsManager.Instance.OnAdShowSkip -= OnFailedToReclaim;
        OnVideoFailed();
    }

    //PURCHASED TIMES
    public void PurchaseTimePack1()
    {
        // Prices and amounts across the time packs: 15 coins for 15, 25 for 30, 40 for 60.
        Debug.Log("Purchased Time Pack 1");
        if (CheckCoinsSpend(15))
        {
            ResourcesManager.instance.ExtraTime += 15;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseTimePack2()
    {
        Debug.Log("Purchased Time Pack 2");
        if (CheckCoinsSpend(25))
        {
            ResourcesManager.instance.ExtraTime += 30;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseTimePack3()
    {
        Debug.Log("Purchased Time Pack 3");
        if (CheckCoinsSpend(40))
        {
            ResourcesManager.instance.ExtraTime += 60;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    //PURCHASED MOVES
    public void PurchaseMovePack1()
    {
        // Prices and amounts across the move packs: 15 coins for 1, 25 for 5, 40 for 10.
        Debug.Log("Purchased Move Pack 1");
        if (CheckCoinsSpend(15))
        {
            ResourcesManager.instance.ExtraMove++;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseMovePack2()
    {
        Debug.Log("Purchased Move Pack 2");
        if (CheckCoinsSpend(25))
        {
            ResourcesManager.instance.ExtraMove += 5;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseMovePack3()
    {
        Debug.Log("Purchased Move Pack 3");
        if (CheckCoinsSpend(40))
        {
            ResourcesManager.instance.ExtraMove += 10;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    //PURCHASED BOOSTERS
    public void PurchaseCluePack1()
    {
        // Prices and amounts across the clue packs: 10 coins for 1, 40 for 5, 70 for 10.
        Debug.Log("Purchased Clue Pack 1");
        if (CheckCoinsSpend(10))
        {
            ResourcesManager.instance.Clue ++;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseCluePack2()
    {
        Debug.Log("Purchased Clue Pack 2");
        if (CheckCoinsSpend(40))
        {
            ResourcesManager.instance.Clue += 5;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseCluePack3()
    {
        Debug.Log("Purchased Clue Pack 3");
        if (CheckCoinsSpend(70))
        {
            ResourcesManager.instance.Clue += 10;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }

    public void PurchaseSuperCluePack1()
    {
        // Prices and amounts across the super clue packs: 30 coins for 1, 120 for 5, 210 for 10.
        Debug.Log("Purchased SuperClue Pack 1");
        if (CheckCoinsSpend(30))
        {
            ResourcesManager.instance.SuperClue ++;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseSuperCluePack2()
    {
        Debug.Log("Purchased SuperClue Pack 2");
        if (CheckCoinsSpend(120))
        {
            ResourcesManager.instance.SuperClue += 5;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseSuperCluePack3()
    {
        Debug.Log("Purchased SuperClue Pack 3");
        if (CheckCoinsSpend(210))
        {
            ResourcesManager.instance.SuperClue += 10;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }

    public void PurchaseCorrectorPack1()
    {
        // Prices and amounts across the corrector packs: 20 coins for 1, 80 for 5, 140 for 10.
        Debug.Log("Purchased Corrector Pack 1");
        if (CheckCoinsSpend(20))
        {
            ResourcesManager.instance.Corrector ++;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseCorrectorPack2()
    {
        Debug.Log("Purchased Corrector Pack 2");
        if (CheckCoinsSpend(80))
        {
            ResourcesManager.instance.Corrector += 5;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }
    public void PurchaseCorrectorPack3()
    {
        Debug.Log("Purchased Corrector Pack 3");
        if (CheckCoinsSpend(140))
        {
            ResourcesManager.instance.Corrector += 10;
            OnVirtualPurchaseSuccessed();
            PlayerDataLogic.instance.SaveData();
        }
        else
        {
            OnVirtualPurchaseFailed();
        }
    }

    /// <summary>
    /// Only logs; it changes no resources and raises no event.
    /// </summary>
    public void PurchaseFailed()
    {
        Debug.Log("Purchase Failed");
    }

    /// <summary>
    /// Deducts i and returns true when the balance covers it; otherwise it leaves coins unchanged.
    /// With 45 coins and i of 45, the balance becomes 0 and it returns true; with 40 coins it
    /// returns false.
    /// </summary>
    public bool CheckCoinsSpend(int i)
    {
        if ((ResourcesManager.instance.Coins - i) >= 0)
        {
            ResourcesManager.instance.Coins = ResourcesManager.instance.Coins - i;
            return true;
        }
        return false;
    }

    //SHOP UI FUNCTIONS

    public void ShowShopCoinElements() {
        ShowShopElements(ElementShop.Coins);
    }
    public void ShowShopEnergyElements() {
        ShowShopElements(ElementShop.Energy);
    }
    public void ShowShopTimeElements() {
        ShowShopElements(ElementShop.Time);
    }
    public void ShowShopMoveElements() {
        ShowShopElements(ElementShop.Move);
    }
    public void ShowShopBoosterElements() {
        ShowShopElements(ElementShop.Booster);
    }
    /// <summary>
    /// An element is shown when its tag equals the enum name, such as "Time" for ElementShop.Time,
    /// or equals "Shop". Every other collected element is hidden.
    /// </summary>
    public void ShowShopElements(ElementShop type) {

        foreach (GameObject go in shopElements) {
            if (go.tag == type.ToString() || go.tag == "Shop") {
                go.gameObject.SetActive(true);
            }
            else {
                go.gameObject.SetActive(false);
            }
        }
    }

    public void HideShop() {
        // The event is raised only when it has listeners.
        if (OnHideShop != null) {
            OnHideShop();
        }
    }
}
