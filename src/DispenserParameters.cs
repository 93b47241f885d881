/*
 * Base settings for ingredient dispensers: whether preparing and dispensing start by click or
 * automatically, how many slots one fill covers, a success event, click audio and an upgrade
 * chain. Unlock count and cooldown come from the base dispenser unless upgrades are enabled and
 * the state is 0 or more. In that case they come from the upgrade at that index. Unlock level and
 * sub-level come from the ingredient the dispenser produces.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Upgrades;

public abstract class DispenserParameters : Upgradable {
	public enum OperationType{
		manual,
		auto
	}

	public enum FillType{
		single,
		all
	}

	[SerializeField]
	private GameEvent successfulDispenseEvent;
	[SerializeField]
	private AudioEvent clickAudio;
	[Tooltip("Manual: User has to click for the dispenser to start preparing.\nAuto: Activates automatically")]
	[SerializeField]
	protected OperationType myPreparationType;
	[Tooltip("Manual: User has to click for the dispenser to dispense after ingredients have been prepared.\nAuto: Dispenses automatically once preparation is finished")]
	[SerializeField]
	protected OperationType myDispenseType;
	[Tooltip("Single: only provides one ingredient at a time\nAll: provides as many ingredients as there are empty places.")]
	[SerializeField]
	protected FillType myFillType;

	[SerializeField]
	protected IngredientDispenser baseUpgrade;
	[SerializeField]
	protected bool canBeUpgraded;
    [SerializeField, ShowIf("canBeUpgraded")]
	protected List<IngredientDispenser> upgrades;

	/// <summary>
	/// Subclasses name the ingredient whose unlock requirements gate this dispenser.
	/// </summary>
	public abstract IngredientParameters BaseIngredientToInstantiate{
		get;
	}
	public GameEvent SuccessfulDispenseEvent{
		get{
			return successfulDispenseEvent;
		}
	}
	public AudioEvent ClickAudio{
		get{
			return clickAudio;
		}
	}

	public OperationType MyPreparationType{
		get{
			return myPreparationType;
		}
	}
	public OperationType MyDispenseType{
		get{
			return myDispenseType;
		}
	}

	public FillType MyFillType{
		get{
			return myFillType;
		}
	}
	public int UnlockedCount{
		get{
			// State -1 reads the base dispenser; state 0 reads upgrades[0], the first upgrade.
			if(!canBeUpgraded || (upgradeState < 0)){
				return baseUpgrade.UnlockedCount;
			}else{
				return upgrades[upgradeState].UnlockedCount;
			}
		}
	}

	public float CooldownTime{
		get{
			if(!canBeUpgraded || (upgradeState < 0)){
				return baseUpgrade.CooldownTime;
			}else{
				return upgrades[upgradeState].CooldownTime;
			}
		}
	}

	public override int UnlockLevel{
		get{
			// The setters are empty, so assigned values are dropped and reads keep following the
			// ingredient.
			return BaseIngredientToInstantiate.UnlockLevel;
		}set{

		}
	}
    public override int UnlockSublevel
    {
        get
        {
            return BaseIngredientToInstantiate.UnlockSublevel;
        }
        set
        {

        }
    }
    
}
