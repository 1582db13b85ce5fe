/*
 * Fills the classic menu's text labels with localized strings looked up by key. SetAllText checks
 * each Text field in turn and, when it is assigned, replaces its text with the result of
 * LocalizationText.GetText for a fixed key, mostly the field's own name. Unassigned fields are
 * skipped, so a scene may wire only some of these labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUpdateClassicMenu : LocalizationUpdateComponentTextCustom
{

	public Text topDefaulttitle;
	public Text resourcesTitle;
	public Text continueDefaultButton;
	public Text newGameDefaultButton;
	public Text showResources;
	public Text selectDifficultyTop;
	public Text selectDifficultyEasy;
	public Text selectDifficultyMedium;
	public Text selectDifficultyHard;
	public Text settings;
	public Text coinsShopSelection;
	public Text energyShopSelection;
	public Text timeShopSelection;
	public Text moveShopSelection;
	public Text boosterShopSelection;
	public Text askNotEnoughEnergy;
	public Text buyNotEnoughEnergy;
	public Text titleNotEnoughEnergy;
	public Text text1NotEnoughEnergy;
	public Text text2NotEnoughEnergy;
	public Text hide;
	public Text shop;

	/// <summary>
	/// Unity's bool conversion on a Text is false when the reference is unassigned or its object
	/// destroyed, so each such label is skipped rather than throwing; labels are set independently
	/// in this fixed order.
	/// </summary>
	public override void SetAllText ()
	{
		// Title
		if (topDefaulttitle) {
			topDefaulttitle.text = LocalizationText.GetText ("topDefaulttitle");
		}
		
		// Resources
		if (resourcesTitle) {
			// The key here is resources, not the field name, so renaming the field does not change
			// the lookup.
			resourcesTitle.text = LocalizationText.GetText ("resources");
		}
		
		// Continue Button name
		if (continueDefaultButton) {
			continueDefaultButton.text = LocalizationText.GetText ("continueDefaultButton");
		}
		
		// New Game Button name
		if (newGameDefaultButton) {
			newGameDefaultButton.text = LocalizationText.GetText ("newGameDefaultButton");
		}

		// Show Resources
		if (showResources) {
			showResources.text = LocalizationText.GetText ("showResources");
		}

		// Select Difficulty Top
		if (selectDifficultyTop) {
			selectDifficultyTop.text = LocalizationText.GetText ("selectDifficultyTop");
		}

		// Select Difficulty Easy
		if (selectDifficultyEasy) {
			selectDifficultyEasy.text = LocalizationText.GetText ("selectDifficultyEasy");
		}

		// Select Difficulty Medium
		if (selectDifficultyMedium) {
			selectDifficultyMedium.text = LocalizationText.GetText ("selectDifficultyMedium");
		}

		// Select Difficulty Hard
		if (selectDifficultyHard) {
			selectDifficultyHard.text = LocalizationText.GetText ("selectDifficultyHard");
		}
		
		// Settings
		if (settings) {
			settings.text = LocalizationText.GetText ("settings");
		}

		// Coins Shop Selection
		if (coinsShopSelection) {
			coinsShopSelection.text = LocalizationText.GetText ("coinsShopSelection");
		}
		
		// Energy Shop Selection
		if (energyShopSelection) {
			energyShopSelection.text = LocalizationText.GetText ("energyShopSelection");
		}
		
		// Time Shop Selection
		if (timeShopSelection) {
			timeShopSelection.text = LocalizationText.GetText ("timeShopSelection");
		}
		
		// Move Shop Selection
		if (moveShopSelection) {
			moveShopSelection.text = LocalizationText.GetText ("moveShopSelection");
		}

		// Booster Shop Selection
		if (boosterShopSelection) {
			boosterShopSelection.text = LocalizationText.GetText ("boosterShopSelection");
		}

		// popupNotEnoughEnergy
		if (askNotEnoughEnergy) {
			// This and the next four labels fill the not-enough-energy popup; their keys match
			// their field names.
			askNotEnoughEnergy.text = LocalizationText.GetText ("askNotEnoughEnergy");
		}

		if (buyNotEnoughEnergy) {
			buyNotEnoughEnergy.text = LocalizationText.GetText ("buyNotEnoughEnergy");
		}

		if (titleNotEnoughEnergy) {
			titleNotEnoughEnergy.text = LocalizationText.GetText ("titleNotEnoughEnergy");
		}

		if (text1NotEnoughEnergy) {
			text1NotEnoughEnergy.text = LocalizationText.GetText ("text1NotEnoughEnergy");
		}

		if (text2NotEnoughEnergy) {
			text2NotEnoughEnergy.text = LocalizationText.GetText ("text2NotEnoughEnergy");
		}

		if (hide) {
			hide.text = LocalizationText.GetText ("hide");
		}

		if (shop) {
			// Adding a label means a public Text field, a key and another guarded block like this
			// one.
			shop.text = LocalizationText.GetText ("shop");
		}

	}
}
