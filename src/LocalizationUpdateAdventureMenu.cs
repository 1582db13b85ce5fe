/*
 * Fills the adventure menu's UI Text fields with strings looked up by key from LocalizationText.
 * This happens in SetAllText, which the base class runs at Start and again on every language
 * change. Each field is checked and set on its own, so a field left unassigned in the Inspector is
 * skipped and the rest still update.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUpdateAdventureMenu : LocalizationUpdateComponentTextCustom
{
    public Text showResources;
    /// <summary>
    /// Looked up under the key "resources", not under its own field name.
    /// </summary>
    public Text resourcesTitle;
    /// <summary>
    /// These five energy labels read the same keys as the needEnergy labels in
    /// LocalizationUpdateSudokuLevel, so one translation covers both screens.
    /// </summary>
    public Text askNotEnoughEnergy;
    public Text buyNotEnoughEnergy;
    public Text titleNotEnoughEnergy;
    public Text text1NotEnoughEnergy;
    public Text text2NotEnoughEnergy;
    public Text complete;
    public Text back;
    public Text play;
    public Text settings;
    public Text returnToMainMenu;
    public Text shopTitle;
    public Text dailyReward;
    public Text winDailyReward;
    public Text reclaim;
    public Text rateText;
    public Text rate;
    public Text later;
    public Text hide;
    public Text notEnoughStarsTitle;
    public Text notEnoughStarsBodyTop;
    public Text notEnoughStarsBodyBottom;
    /// <summary>
    /// Shares the "back" key with the back field rather than having its own entry.
    /// </summary>
    public Text backNotEnoughStars;
    public Text unlockWorldTitle;
    public Text unlockWorldBody;
    public Text unlockButton;

    /// <summary>
    /// May run many times, so it only assigns text and keeps no state. Unity's bool test on a Text
    /// is false for an unassigned reference and for a destroyed object, and either one is skipped.
    /// </summary>
    public override void SetAllText()
    {
        if (showResources)
        {
            showResources.text = LocalizationText.GetText("showResources");
        }

        if (resourcesTitle)
        {
            resourcesTitle.text = LocalizationText.GetText("resources");
        }

        if (askNotEnoughEnergy)
        {
            askNotEnoughEnergy.text = LocalizationText.GetText("askNotEnoughEnergy");
        }

        if (buyNotEnoughEnergy)
        {
            buyNotEnoughEnergy.text = LocalizationText.GetText("buyNotEnoughEnergy");
        }

        if (titleNotEnoughEnergy)
        {
            titleNotEnoughEnergy.text = LocalizationText.GetText("titleNotEnoughEnergy");
        }

        if (text1NotEnoughEnergy)
        {
            text1NotEnoughEnergy.text = LocalizationText.GetText("text1NotEnoughEnergy");
        }

        if (text2NotEnoughEnergy)
        {
            text2NotEnoughEnergy.text = LocalizationText.GetText("text2NotEnoughEnergy");
        }

        if (complete)
        {
            complete.text = LocalizationText.GetText("complete");
        }

        if (back)
        {
            back.text = LocalizationText.GetText("back");
        }

        if (play)
        {
            play.text = LocalizationText.GetText("play");
        }

        if (settings)
        {
            settings.text = LocalizationText.GetText("settings");
        }

        if (returnToMainMenu)
        {
            returnToMainMenu.text = LocalizationText.GetText("returnToMainMenu");
        }

        if (dailyReward)
        {
            dailyReward.text = LocalizationText.GetText("dailyReward");
        }

        if (winDailyReward)
        {
            winDailyReward.text = LocalizationText.GetText("winDailyReward");
        }

        if (reclaim)
        {
            reclaim.text = LocalizationText.GetText("reclaim");
        }

        if (rateText)
        {
            rateText.text = LocalizationText.GetText("rateText");
        }

        if (rate)
        {
            rate.text = LocalizationText.GetText("rate");
        }

        if (later)
        {
            later.text = LocalizationText.GetText("later");
        }

        if (hide)
        {
            hide.text = LocalizationText.GetText("hide");
        }

        if(notEnoughStarsTitle)
        {
            notEnoughStarsTitle.text = LocalizationText.GetText("notEnoughStarsTitle");
        }

        if (notEnoughStarsBodyTop)
        {
            notEnoughStarsBodyTop.text = LocalizationText.GetText("notEnoughStarsBodyTop");
        }

        if (notEnoughStarsBodyBottom)
        {
            notEnoughStarsBodyBottom.text = LocalizationText.GetText("notEnoughStarsBodyBottom");
        }

        if (backNotEnoughStars)
        {
            backNotEnoughStars.text = LocalizationText.GetText("back");
        }

        if(unlockWorldTitle)
        {
            unlockWorldTitle.text = LocalizationText.GetText("unlockWorldTitle");
        }

        if(unlockWorldBody)
        {
            unlockWorldBody.text = LocalizationText.GetText("unlockWorldBody");
        }

        if(unlockButton)
        {
            // Key is "unlock", not the field name.
            unlockButton.text = LocalizationText.GetText("unlock");
        }

        if (shopTitle)
        {
            // Declared among the other fields but filled last; the order has no effect because
            // each assignment stands alone.
            shopTitle.text = LocalizationText.GetText("shop");
        }
    }
}
