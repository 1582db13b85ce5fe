/*
 * Holds the player's coins, two energy pools, clues, super clues, correctors, extra moves and
 * extra time in one persistent object reached through a static instance. Each value setter other
 * than the two maximums stores the value and then raises a static event with the stored value, so
 * listeners update after every change. The two energy setters cap increases at their maximum,
 * while the Overdose setters write past it.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it stays null until the first manager's Start has run.
	/// </summary>
	public	static ResourcesManager	instance;

	private int coins;
	private int maxEnergyAdventure;
	private int maxEnergyClassic;
	private int	energyAdventure;
	private int	energyClassic;
	private int	clue;
	private int	superClue;
	private int	corrector;
	private int	extraMove;
	private float	extraTime;

	public void Start() {
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			// A second manager destroys its own GameObject and returns before being made
			// persistent, so only the first one survives scene loads.
			DestroyObject(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public delegate void PropertyChangeAction(int newValue);
	public delegate void PropertyChangeActionFloat(float newValue);

	public static event PropertyChangeAction OnCoinsChange;
	public int Coins {
		get {
			return coins;
		}
		set {
			coins = value;
			if (OnCoinsChange != null) {
				OnCoinsChange (value);
			}
		}
	}

	public static event PropertyChangeAction OnEnergyAdventureChange;
	public int	EnergyAdventure {
		get {
			return energyAdventure;
		}
		set {
			int valueTemp = value;
			// Only raises above the maximum are capped. With max 5: from 3, setting 8 stores 5;
			// from 7 (reached by overdose), setting 9 keeps 7; from 7, setting 6 stores 6 because
			// it is a decrease.
			if (valueTemp > MaxEnergyAdventure) {
				if (valueTemp >= EnergyAdventure) {
					if(EnergyAdventure < MaxEnergyAdventure){
						valueTemp = MaxEnergyAdventure;
					}
					else{
						valueTemp = EnergyAdventure;
					}
				}
			}
			energyAdventure = valueTemp;
			if (OnEnergyAdventureChange != null) {
				// Listeners receive the stored value, so they see 5 when 8 was asked for.
				OnEnergyAdventureChange (valueTemp);
			}
		}
	}


	/// <summary>
	/// Bypasses the cap, so energy can exceed MaxEnergyAdventure. Later normal increases then leave
	/// it unchanged until it is below the maximum again.
	/// </summary>
	public int	OverdoseEnergyAdventure {
		get {
			return energyAdventure;
		}
		set {
			energyAdventure = value;
			if (OnEnergyAdventureChange != null) {
				OnEnergyAdventureChange (value);
			}
		}
	}

	public int	MaxEnergyAdventure {
		get {
			return maxEnergyAdventure;
		}
		set {
			// Raises no event and does not re-cap the current energy, so lowering the maximum
			// leaves a higher current value in place.
			maxEnergyAdventure = value;
		}
	}

	public static event PropertyChangeAction OnEnergyClassicChange;
	public int	EnergyClassic {
		get {
			return energyClassic;
		}
		set {
			int valueTemp = value;
			if (valueTemp > MaxEnergyClassic) {
				if (valueTemp >= EnergyClassic) {
					if(EnergyClassic < MaxEnergyClassic){
						valueTemp = MaxEnergyClassic;
					}
					else{
						valueTemp = EnergyClassic;
					}
				}
			}
			energyClassic = valueTemp;
			if (OnEnergyClassicChange != null) {
				OnEnergyClassicChange (valueTemp);
			}
		}
	}


	public int	OverdoseEnergyClassic {
		get {
			return energyClassic;
		}
		set {
			energyClassic = value;
			if (OnEnergyClassicChange != null) {
				OnEnergyClassicChange (value);
			}
		}
	}
		
	public int	MaxEnergyClassic {
		get {
			return maxEnergyClassic;
		}
		set {
			maxEnergyClassic = value;
            
        }
	}

	public static event PropertyChangeAction OnClueChange;
	public int	Clue {
		get {
			return clue;
		}
		set {
			clue = value;
			if (OnClueChange != null) {
				OnClueChange (value);
			}
		}
	}

	public static event PropertyChangeAction OnSuperClueChange;
	public int	SuperClue {
		get {
			return superClue;
		}
		set {
			superClue = value;
			if (OnSuperClueChange != null) {
				OnSuperClueChange (value);
			}
		}
	}

	public static event PropertyChangeAction OnCorrectorChange;
	public int	Corrector {
		get {
			return corrector;
		}
		set {
			corrector = value;
			if (OnCorrectorChange != null) {
				OnCorrectorChange (value);
			}
		}
	}

	public static event PropertyChangeActionFloat OnExtraTimeChange;
	public float	ExtraTime {
		get {
			return extraTime;
		}
		set {
			extraTime = value;
			if (OnExtraTimeChange != null) {
				OnExtraTimeChange (value);
			}
		}
	}	

	public static event PropertyChangeAction OnExtraMoveChange;
	public int	ExtraMove {
		get {
			return extraMove;
		}
		set {
			extraMove = value;
			if (OnExtraMoveChange != null) {
				OnExtraMoveChange (value);
			}
		}
	}

	/// <summary>
	/// Goes through the property setters, so the matching event fires and energy additions are
	/// capped as above. A negative quant subtracts, and a type not listed here changes nothing.
	/// </summary>
	public void	AddGenericResources(ResourcesType resourceType, int quant){
		switch (resourceType) {
		case ResourcesType.Coins:
			Coins += quant;
			break;
		case ResourcesType.Clue:
			Clue += quant;
			break;
		case ResourcesType.SuperClue:
			SuperClue += quant;
			break;
		case ResourcesType.Corrector:
			Corrector += quant;
			break;
		case ResourcesType.EnergyAdventure:
			EnergyAdventure += quant;
			break;
		case ResourcesType.EnergyClassic:
			EnergyClassic += quant;
			break;
		}
	}
}
