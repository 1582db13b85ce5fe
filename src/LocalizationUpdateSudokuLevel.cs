/*
 * Localizes the labels of the sudoku level's dialogs: incorrect and correct answers, failed and
 * completed levels, missing boosters, settings, no more sudokus, reset, buying time or moves, time
 * or moves running out, the shop tabs and the energy prompt. Like the adventure menu, it relies on
 * the base class to call SetAllText once at Start and again on every language change. Each label
 * is written only if its reference is set, so a scene can hold any subset of these dialogs. Many
 * buttons share common keys such as "back", "purchase", "retry" and "goToMap", so one translation
 * covers every dialog that uses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUpdateSudokuLevel : LocalizationUpdateComponentTextCustom
{
    /// <summary>
    /// Fields come in groups, one per dialog, usually a title, a body and one or two buttons; the
    /// key each one reads is chosen in SetAllText, not by the field name.
    /// </summary>
    public Text incorrectTitle;
    public Text incorrectBody;
    public Text correctTitle;
    public Text correctBody;
    public Text correctButton;
    public Text failedTitle;
    public Text failedBody;
    public Text failedRetryButton;
    public Text failedMapButton;
    public Text completedTitle;
    public Text completedRetryButton;
    public Text completedMapButton;
    /// <summary>
    /// The booster dialog's buttons reuse the generic "back" and "purchase" keys.
    /// </summary>
    public Text dontHaveEnoughBoosterTitle;
    public Text dontHaveEnoughBoosterBody;
    public Text dontHaveEnoughBoosterBack;
    public Text dontHaveEnoughBoosterPurchase;
    public Text settingsTitle;
    public Text settingsBackButton;
    public Text settingsMapButton;
    public Text noMoreSudokusTitle;
    public Text noMoreSudokusBody;
    public Text noMoreGoToMapButton;
    public Text resetTitle;
    public Text resetBody;
    public Text resetBackButton;
    public Text resetResetButton;
    public Text purchaseTimeTitle;
    public Text purchaseTimeBody;
    public Text purchaseTimeBackButton;
    public Text purchaseTimePurchaseButton;
    public Text purchaseMoveTitle;
    public Text purchaseMoveBody;
    public Text purchaseMoveBackButton;
    public Text purchaseMovePurchaseButton;
    public Text timeOverTitle;
    public Text timeOverBody;
    public Text timeContinueButton;
    public Text timePurchaseButton;
    public Text moveOverTitle;
    public Text moveOverBody;
    public Text moveContinueButton;
    public Text movePurchaseButton;
    public Text coinsShopSelection;
    public Text energyShopSelection;
    public Text timeShopSelection;
    public Text moveShopSelection;
    public Text boosterShopSelection;
    public Text shopTitle;
    /// <summary>
    /// The needEnergy group reads the same keys as the adventure menu's NotEnoughEnergy fields, so
    /// both screens show the same energy text.
    /// </summary>
    public Text needEnergyTop;
    public Text needEnergyText1;
    public Text needEnergyText2;
    public Text needEnergyAskButton;
    public Text needEnergyBuyButton;

    /// <summary>
    /// Called by the base Start and by each LocalizationText.OnChangeLanguage event. It overwrites
    /// every assigned label, so calling it twice is harmless, and any text set elsewhere on these
    /// labels is replaced.
    /// </summary>
    public override void SetAllText()
    {
        if(incorrectTitle)
        {
            incorrectTitle.text = LocalizationText.GetText("incorrectTitle");
        }

        if(incorrectBody)
        {
            incorrectBody.text = LocalizationText.GetText("incorrectBody");
        }

        if(correctTitle)
        {
            correctTitle.text = LocalizationText.GetText("correctTitle");
        }

        if(correctBody)
        {
            correctBody.text = LocalizationText.GetText("correctBody");
        }

        if(correctButton)
        {
            // Uses "continueDefaultButton", a separate key from the "continue" read by the time
            // and move continue buttons below, so the two can be translated differently.
            correctButton.text = LocalizationText.GetText("continueDefaultButton");
        }

        if(failedTitle)
        {
            failedTitle.text = LocalizationText.GetText("failedTitle");
        }

        if(failedBody)
        {
            failedBody.text = LocalizationText.GetText("failedBody");
        }

        if(failedRetryButton)
        {
            // The retry and map buttons of the failed and completed dialogs share "retry" and
            // "goToMap".
            failedRetryButton.text = LocalizationText.GetText("retry");
        }

        if(failedMapButton)
        {
            failedMapButton.text = LocalizationText.GetText("goToMap");
        }

        if(completedTitle)
        {
            completedTitle.text = LocalizationText.GetText("completedTitle");
        }

        if(completedRetryButton)
        {
            completedRetryButton.text = LocalizationText.GetText("retry");
        }

        if(completedMapButton)
        {
            completedMapButton.text = LocalizationText.GetText("goToMap");
        }

        if(dontHaveEnoughBoosterTitle)
        {
            dontHaveEnoughBoosterTitle.text = LocalizationText.GetText("dontHaveEnoughBoosterTitle");
        }

        if(dontHaveEnoughBoosterBody)
        {
            dontHaveEnoughBoosterBody.text = LocalizationText.GetText("dontHaveEnoughBoosterBody");
        }

        if(dontHaveEnoughBoosterBack)
        {
            dontHaveEnoughBoosterBack.text = LocalizationText.GetText("back");
        }

        if(dontHaveEnoughBoosterPurchase)
        {
            dontHaveEnoughBoosterPurchase.text = LocalizationText.GetText("purchase");
        }

        if(settingsTitle)
        {
            // The settings title shares the "settings" key with the adventure menu's settings
            // label.
            settingsTitle.text = LocalizationText.GetText("settings");
        }

        if(settingsBackButton)
        {
            settingsBackButton.text = LocalizationText.GetText("back");
        }

        if(settingsMapButton)
        {
            settingsMapButton.text = LocalizationText.GetText("goToMap");
        }

        if(noMoreSudokusTitle)
        {
            noMoreSudokusTitle.text = LocalizationText.GetText("noMoreSudokusTitle");
        }

        if(noMoreSudokusBody)
        {
            noMoreSudokusBody.text = LocalizationText.GetText("noMoreSudokusBody");
        }

        if(noMoreGoToMapButton)
        {
            // Four buttons in this method read "goToMap", so changing that one entry relabels all
            // of them.
            noMoreGoToMapButton.text = LocalizationText.GetText("goToMap");
        }

        if(resetTitle)
        {
            resetTitle.text = LocalizationText.GetText("resetTitle");
        }

        if(resetBody)
        {
            resetBody.text = LocalizationText.GetText("resetBody");
        }

        if(resetBackButton)
        {
            resetBackButton.text = LocalizationText.GetText("back");
        }

        if(resetResetButton)
        {
            // The reset dialog's confirm button reads "reset"; its back button shares the generic
            // "back".
            resetResetButton.text = LocalizationText.GetText("reset");
        }

        // The purchase-time and purchase-move dialogs mirror each other: each has its own title
        // and body keys and shares the "back" and "purchase" keys.
        if(purchaseTimeTitle)
        {
            purchaseTimeTitle.text = LocalizationText.GetText("purchaseTimeTitle");
        }

        if (purchaseTimeBody)
        {
            purchaseTimeBody.text = LocalizationText.GetText("purchaseTimeBody");
        }

        if (purchaseTimeBackButton)
        {
            purchaseTimeBackButton.text = LocalizationText.GetText("back");
        }

        if (purchaseTimePurchaseButton)
        {
            purchaseTimePurchaseButton.text = LocalizationText.GetText("purchase");
        }

        if (purchaseMoveTitle)
        {
            purchaseMoveTitle.text = LocalizationText.GetText("purchaseMoveTitle");
        }

        if (purchaseMoveBody)
        {
            purchaseMoveBody.text = LocalizationText.GetText("purchaseMoveBody");
        }

        if (purchaseMoveBackButton)
        {
            purchaseMoveBackButton.text = LocalizationText.GetText("back");
        }

        if (purchaseMovePurchaseButton)
        {
            purchaseMovePurchaseButton.text = LocalizationText.GetText("purchase");
        }

        if(timeOverTitle)
        {
            timeOverTitle.text = LocalizationText.GetText("timeOverTitle");
        }

        if(timeOverBody)
        {
            timeOverBody.text = LocalizationText.GetText("timeOverBody");
        }

        if(timeContinueButton)
        {
            // The out-of-time and out-of-moves dialogs both use "continue" and "purchase" for
            // their buttons.
            timeContinueButton.text = LocalizationText.GetText("continue");
        }

        if(timePurchaseButton)
        {
            timePurchaseButton.text = LocalizationText.GetText("purchase");
        }

        if(moveOverTitle)
        {
            moveOverTitle.text = LocalizationText.GetText("moveOverTitle");
        }

        if(moveOverBody)
        {
            moveOverBody.text = LocalizationText.GetText("moveOverBody");
        }

        if(moveContinueButton)
        {
            moveContinueButton.text = LocalizationText.GetText("continue");
        }

        if(movePurchaseButton)
        {
            movePurchaseButton.text = LocalizationText.GetText("purchase");
        }

        if (coinsShopSelection)
        {
            // Each shop tab label uses a key that matches its field name; the shop title below
            // uses "shop", as in the adventure menu.
            coinsShopSelection.text = LocalizationText.GetText("coinsShopSelection");
        }

        if (energyShopSelection)
        {
            energyShopSelection.text = LocalizationText.GetText("energyShopSelection");
        }

        if (timeShopSelection)
        {
            timeShopSelection.text = LocalizationText.GetText("timeShopSelection");
        }

        if (moveShopSelection)
        {
            moveShopSelection.text = LocalizationText.GetText("moveShopSelection");
        }

        if (boosterShopSelection)
        {
            boosterShopSelection.text = LocalizationText.GetText("boosterShopSelection");
        }

        if (shopTitle)
        {
            shopTitle.text = LocalizationText.GetText("shop");
        }

        if (needEnergyTop)
        {
            // These keys are named after the adventure menu's fields, not these; for example
            // needEnergyAskButton reads "askNotEnoughEnergy".
            needEnergyTop.text = LocalizationText.GetText("titleNotEnoughEnergy");
        }

        if (needEnergyText1)
        {
            needEnergyText1.text = LocalizationText.GetText("text1NotEnoughEnergy");
        }

        if(needEnergyText2)
        {
            needEnergyText2.text = LocalizationText.GetText("text2NotEnoughEnergy");
        }

        if (needEnergyAskButton)
        {
            needEnergyAskButton.text = LocalizationText.GetText("askNotEnoughEnergy");
        }

        if(needEnergyBuyButton)
        {
            needEnergyBuyButton.text = LocalizationText.GetText("buyNotEnoughEnergy");
        }
    }
}
