using UnityEngine;
using System;

/// <summary>
/// The ScoreManager class is responsible for keeping track of scores obtained from
/// serving dishes to customers and measuring goals for levels based on the coins earned,
/// dishes served or likes received
/// </summary>
public class ScoreManager : MonoBehaviour {

	#region Fields
	[SerializeField]
	DailyTaskManager dailyTaskManager;

    [Header("Boosters")]
    [SerializeField]
    private ToggleableBooster doubleProfitBooster;
    [SerializeField]
    private ToggleableBooster easyComboBooster;
    
    [Header("Combo parameters")]
    [SerializeField]
    float comboTimerTime;
    [SerializeField] int x3ComboCoin;
    [SerializeField]
    int x4ComboCoin;
    [SerializeField]
    int x5ComboCoin;
    /// <summary>
    /// The event that subscribers can register to so that they can be notified when a combo is achieved,
    /// with the combo count, the amount of coins gained per combo and the position of the customer
    /// </summary>
    public event Action<int, int, CustomerPosition> ComboAchievedEvent;
    /// <summary>
    /// The event that subscribers can register to so that they can be notified when a change
    /// is made to the score variable
    /// </summary>
    public event Action ScoreUpdatedEvent;

    [Header("Achievements")]
    [SerializeField]
    Achievement x3ComboAchievement;
    [SerializeField]
    Achievement x4ComboAchievement;
    [SerializeField]
    Achievement x5ComboAchievement;
    [SerializeField]
    Achievement customerServeAchievement;
    [SerializeField]
    Achievement likeAchievement;
    

    int consecutiveServeCount;
	Timer comboTimer;
	int goalAmount;
	int coinsEarned;
	int comboCoinsEarned;
	int dishesServed;
	int likesReceived;
	/// <summary>
	/// The reported score is the counter that matches the current level's goal type, and any other
	/// goal type reports 0.
	/// </summary>
	public int Score{
		get{
            switch (LevelManager.Instance.CurrentGoalType)
            {
                case SubLevel.GoalType.coins:
                    return TotalCoinsEarned;
                case SubLevel.GoalType.dishes:
                    return dishesServed;
                case SubLevel.GoalType.likes:
                    return likesReceived;
                default: return 0;
            }
        }
	}
	public int CoinsEarned{
		get{return coinsEarned;}
	}
	public int ComboCoinsEarned{
		get{return comboCoinsEarned;}
	}
	public int TotalCoinsEarned{
		get{return coinsEarned + comboCoinsEarned;}
	}
    /// <summary>
    /// This multiplier applies to dish prices and combo coins. It is 2 while the double profit
    /// booster is on and 1 otherwise.
    /// </summary>
    public int coinMultiplier
    {
        get
        {
            if (doubleProfitBooster.IsEnabled)
            {
                return 2;
            }
            return 1;
        }
    }
    public float ComboTimerRemainingRatio
    {
        get
        {
            return comboTimer.GetRemainingRatio();
        }
    }

    public int comboCount
    {
        get
        {
            return consecutiveServeCount;
        }
        
    }
    #endregion

    #region MonoBehaviour Methods
    // Use this for initialization
    void Start () {
        consecutiveServeCount = 0;
		coinsEarned = 0;
		dishesServed = 0;
		likesReceived = 0;
		comboCoinsEarned = 0;
		// These are static events, so they are unsubscribed in OnDestroy to stop a destroyed
		// manager from still being called.
		Customer.FoodServed += OnFoodServed;
		Customer.FoodReceived += OnFoodReceived;
		Customer.CustomerLeaving += OnCustomerLeaving;
		Customer.PayEvent += OnCustomerPay;

		// Start timer that checks if customers are being received serially within
		// a reasonable time (i.e. combo)
		comboTimer = new Timer(1f, 0f, "combo");
	}

	// Update is called once per frame
	void Update () {
        // Once the combo timer runs out the chain is broken, so the next serve starts counting
        // again.
        if (comboTimer.IsFinished())
        {
            consecutiveServeCount = 0;
        }
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Only combo counts 3, 4 and 5 pay a bonus, and any other count pays 0.
    /// </summary>
    int GetComboCoin(int comboCount)
    {
        switch (comboCount)
        {
            case 3: return x3ComboCoin;
            case 4: return x4ComboCoin;
            case 5: return x5ComboCoin;
            default: return 0;
        }
    }

    void UpdateComboAchievement(int comboCount)
    {
        switch (comboCount)
        {
            case 3:
                x3ComboAchievement.Count++;
                break;
            case 4:
                x4ComboAchievement.Count++;
                break;
            case 5:
                x5ComboAchievement.Count++;
                break;
        }
    }
    #endregion

    #region Event Subscribers

    /// <summary>
    /// Callback function that is fired whenever a dish is served to a
    /// particular customer
    /// </summary>
    /// <param name="customerPosition"> the position of the customer who
    /// was served</param>
    void OnFoodServed(string dishId, CustomerPosition customerPosition){
		// A serve while the combo timer is still running extends the chain. A serve after it has
		// finished starts a new chain at 1.
		if (!comboTimer.IsFinished()) {
            ++consecutiveServeCount;
            if (consecutiveServeCount >= 3)
            {
                // The stored bonus is multiplied but the event gets the base coin. For example,
                // x4ComboCoin 10 with double profit adds 20 to comboCoinsEarned while listeners
                // receive 10.
                int coin = GetComboCoin(consecutiveServeCount);
                comboCoinsEarned += coin * coinMultiplier;

                // Invoke the combo event anytime the customers are served
                // consecutively within the valid comboTimer time
                ComboAchievedEvent?.Invoke(consecutiveServeCount, coin, customerPosition);
                UpdateComboAchievement(consecutiveServeCount);
                // The chain is capped at 5. Dropping to 0 makes the branch below end the timer, so
                // the next serve counts as 1.
                if (consecutiveServeCount == 5) {
                    consecutiveServeCount = 0;
                }
            }
        } else {
			consecutiveServeCount = 1;
		}

        // continue the combo
        if (consecutiveServeCount > 0)
        {
            if (comboTimer == null)
            {
                comboTimer = new Timer(comboTimerTime * (easyComboBooster.IsEnabled ? 2 : 1), 1f, "combo");
            }
            else
            {
                comboTimer.Reset(comboTimerTime * (easyComboBooster.IsEnabled ? 2 : 1));
            }
        }
        else
        {
            // The count is 0 only right after a 5 combo. Ending the timer here keeps the next
            // serve from extending the old chain.
            comboTimer.Reset(0f);
        }
    }
    
    void OnFoodReceived(string dishId){
		dishesServed++;
        ScoreUpdatedEvent?.Invoke();
		dailyTaskManager.SetResult("dish",1);
    }
    /// <summary>
    /// Each price is multiplied by coinMultiplier before the tip is applied. For example, price 10
    /// doubled to 20 with paymentMultiplier 1.25 pays 25 and reports a tip of 5.
    /// </summary>
    void OnCustomerPay(string[] dishes,float paymentMultiplier){
		for (int i = 0; i < dishes.Length; i++) {
			int price = LevelManager.Instance.KitchenDatabase.GetPrice(dishes[i]) * coinMultiplier;
			int payment = Mathf.RoundToInt((float)price * paymentMultiplier);
			dailyTaskManager.SetResult ("tipcoin", payment - price);
			coinsEarned += payment;
		}
        ScoreUpdatedEvent?.Invoke();
    }
    /// <summary>
    /// Callback method that is fired whenever a customer leaves (whether happy or unhappy).
    /// It counts likes and served customers and updates the related tasks and achievements
    /// </summary>
    void OnCustomerLeaving(bool isLike, bool isHappy){
		// Likes always count toward the score, but the like task and achievement only advance on
		// likes-goal levels.
		if (isLike) {
			if (LevelManager.Instance.CurrentGoalType == SubLevel.GoalType.likes) {
				dailyTaskManager.SetResult ("like", 1);
				likeAchievement.Count++;
			}
			likesReceived++;
		}
		if (isHappy) {
			dailyTaskManager.SetResult ("serve", 1);
			customerServeAchievement.Count++;
		}
        ScoreUpdatedEvent?.Invoke();
    }
    void OnDestroy()
    {
        Customer.FoodServed -= OnFoodServed;
        Customer.FoodReceived -= OnFoodReceived;
        Customer.CustomerLeaving -= OnCustomerLeaving;
        Customer.PayEvent -= OnCustomerPay;
    }
    #endregion
}
