/*
 * Runs one sub-level of play from scene start to the result menus. Awake reads the current
 * sub-level's limits, subscribes to booster, kitchen, customer and flying-object events, and
 * builds a pool of customer objects; the start event then launches a countdown coroutine for
 * time-limited levels and a spawning coroutine that seats pooled customers. Either coroutine
 * ending leads to LevelFinished, which waits for flying objects to settle and then opens the win
 * or fail menu by comparing score to goal. Boosters and ad callbacks restart those coroutines and
 * resume play, while trash, burn and unhappy-customer events can pause the level and open the fail
 * menu. The counters remainingCustomers and pendingCustomers are shared by spawning, leaving and
 * boosters, and their sum is the shown limit on customer-count levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Kept as a static singleton through Instance, which menus such as LoseMenu read from.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [SerializeField] private KitchenDatabase kitchenDatabase;
    [Header("Customer related stuff")]
    [SerializeField] private List<CustomerPosition> customerPositions;
    /// <summary>
    /// Entries 0 and 1 are the two side points that customers enter from and exit to, so at least
    /// two are needed; entry 0 is also where pooled customers are first placed.
    /// </summary>
    [SerializeField] private List<GameObject> instantiationPosition;
    [SerializeField] private GameObject customerPrefab;

    [Header("Level related stuff")]
    [SerializeField] private CurrentLevelHolder currentLevelholder;
    [SerializeField] LevelResultManager levelResultManager;
    [SerializeField] private ScoreManager myScoreManager;

    [Header("Canvas stuff")]
    [SerializeField] private TextMeshProUGUI limitText;
    [SerializeField] WinMenu winMenu;
    [SerializeField] LoseMenu loseMenu;
    [SerializeField] FailMenu failMenu;
    [SerializeField] GameObject banner;
    [SerializeField] TextMeshProUGUI bannerText;
    [SerializeField] private LocalizedString closedString;
    [SerializeField] private LocalizedString timeUpString;
    [SerializeField] Transform onTopCanvas;

    [Header("Boosters")]
    [SerializeField] private ConsumableBooster addTimeBooster;
    [SerializeField] private ConsumableBooster addCustomersBooster;
    [SerializeField] private ConsumableBooster secondChanceBooster;
    [SerializeField] private ConsumableBooster puddingBooster;
    [SerializeField] private ConsumableBooster cupcakeBooster;

    [Header("Events")]
    [SerializeField] private GameEvent puddingConsumedEvent;
    [SerializeField] private GameEvent cupcakeConsumedEvent;
    [SerializeField] private GameEvent LevelFinishedEvent;
    [SerializeField] private GameEvent stopBgmEvent;
    [SerializeField] private GameEvent playBgmEvent;
    [SerializeField] private GameEvent StartGameEvent;

    [Header("Other stuff")]
    [SerializeField] UpgradingKitchenHolder upgradingKitchenHolder;
    [SerializeField] Currency coins;

    /// <summary>
    /// Raised by the MyLevelState setter on every assignment, even when the value does not change.
    /// </summary>
    public event Action<LevelState> LevelStateChangedEvent;

    // OnBurned and OnTrashed need to reference the same subscription
    public event Action<Transform, Action, SubLevel.SecondaryLimitType> RunFailTutorial;

    List<Customer> customers;
    /// <summary>
    /// Customers still to be spawned; it is clamped to zero and reset by the add-customer boosters.
    /// </summary>
    int remainingCustomers = 0;
    int generatedCustomers = 0;
    /// <summary>
    /// Counts customers spawned through GenerateImmediateCustomer; when nonzero, GenerateCustomers
    /// waits for the waiting customers to clear instead of its usual random delay.
    /// </summary>
    int immediateCustomers = 0;
    /// <summary>
    /// Customers spawned who have not left yet; the limit text on customer-count levels shows
    /// remainingCustomers plus this value.
    /// </summary>
    int pendingCustomers = 0;
    /// <summary>
    /// Seconds for the next LevelTimer run: the sub-level's TimeLimit at first, then overwritten by
    /// the add-time booster or ad.
    /// </summary>
    int timerLength = 0;
    LevelState myLevelState;

    /// <summary>
    /// Kept up to date by FlyingObjectBase.StateChangedEvent; LevelFinished waits until it returns
    /// to zero.
    /// </summary>
    int flyingObjectCount;

    public KitchenDatabase KitchenDatabase { get => kitchenDatabase; }
    public Transform OnTopCanvas { get => onTopCanvas; }
    public LevelState MyLevelState { get => myLevelState; private set { myLevelState = value; LevelStateChangedEvent?.Invoke(myLevelState); } }
    public ScoreManager MyScoreManager { get => myScoreManager; }
    public SubLevel CurrentSubLevel { get => currentLevelholder.CurrentSubLevel; }
    public SubLevel.GoalType CurrentGoalType { get => currentLevelholder.CurrentSubLevel.MyGoalType; }
    /// <summary>
    /// Extra levels always give zero gems.
    /// </summary>
    public int CurrentGemReward { get => currentLevelholder.IsExtraLevel ? 0 : currentLevelholder.CurrentSubLevel.GemReward; }
    /// <summary>
    /// A ticket is given only on a normal level whose sub-level index equals the level's ticket
    /// sub-level index.
    /// </summary>
    public int CurrentTicketReward { get => currentLevelholder.IsExtraLevel || currentLevelholder.SubLevelIndex != currentLevelholder.Level.TicketSubLevelIndex ? 0 : 1; }

    public static LevelManager Instance
    {
        get { return instance; }
    }
    private static LevelManager instance;

    public enum LevelState
    {
        playing,
        paused,
        finished
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        if (instance != this)
        {
            Debug.LogError("LEVELMANAGER ALREADY EXISTS!");
            Destroy(gameObject);
        }

        // Done before anything else reads the sub-level, so its required ingredients are unlocked
        // for the rest of setup.
        currentLevelholder.CurrentSubLevel.UnlockAllNecessaryIngredients();

        // To record last played level index and its kitchen's sign
        int sign = Math.Sign(currentLevelholder.CurrentSubLevel.MyKitchenInfo.Index);
        // The stored level index is one-based and carries the sign of the kitchen's index; for
        // LevelIndex 2 and kitchen index -3 the sign is -1, so -3 is stored, and a kitchen index
        // of 0 stores 0.
        LastPlayedLevel.LevelIndex = (currentLevelholder.LevelIndex + 1) * sign;
        LastPlayedLevel.SubLevelIndex = currentLevelholder.SubLevelIndex + 1;

        // Assigned through the property so listeners get the playing state.
        MyLevelState = LevelState.playing;
        // Clears any timer pause left over from a previous scene, for example the pause of every
        // timer while a level's result was decided.
        Timer.UnpauseTimers(null);
        // Resets the shared counters, since one LevelManager handles only one run of the scene.
        flyingObjectCount = 0;

        generatedCustomers = 0;
        immediateCustomers = 0;
        pendingCustomers = 0;
        timerLength = currentLevelholder.CurrentSubLevel.TimeLimit;
        remainingCustomers = currentLevelholder.CurrentSubLevel.CustomerLimit;

        // Timers and spawning wait until StartGameEvent is raised; OnStart does that work.
        StartGameEvent.Register(OnStart);

        puddingBooster.BoosterToggledEvent += OnPuddingToggled;
        cupcakeBooster.BoosterToggledEvent += OnCupcakeToggled;
        addTimeBooster.BoosterToggledEvent += OnAddTimeToggled;
        addCustomersBooster.BoosterToggledEvent += OnAddCustomersToggled;
        secondChanceBooster.BoosterToggledEvent += OnSecondChanceToggled;

        // These events are static, so each subscription must be undone in OnDestroy or it would
        // keep calling into a destroyed manager.
        BasePlace.GlobalTrashedEvent += OnTrashed;
        BakePlace.GlobalBurnedEvent += OnBurned;
        Customer.CustomerLeaving += OnCustomerLeaving;

        FlyingObjectBase.StateChangedEvent += OnFlyingObjectStateChange;

        if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
        {
            limitText.text = timerLength.ToString();
        }
        else
        {
            // pendingCustomers is still 0 here, so this shows the sub-level's CustomerLimit.
            limitText.text = (remainingCustomers + pendingCustomers).ToString();
        }

        InstantiateCustomers();
    }

    void OnFlyingObjectStateChange(bool state)
    {
        if (state) { flyingObjectCount++; }
        else { flyingObjectCount--; }
    }

    /// <summary>
    /// Unregisters first so the start logic runs only once even if the event is raised again.
    /// </summary>
    void OnStart()
    {
        StartGameEvent.UnRegister(OnStart);

        if (currentLevelholder.CurrentSubLevel == null)
        {
            Debug.LogError("LEVELMANAGER: SUBLEVEL IS NULL!");
        }

        // With infinite patience, every timer tagged "customer" is paused for the whole level;
        // OnDestroy unpauses them.
        if (currentLevelholder.CurrentSubLevel.InfinitePatience)
        {
            Timer.PauseTimers("customer");
        }

        if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
        {
            // The coroutines are started by name because Stop and other callers stop or restart
            // them by the same string, which only works for string-started coroutines.
            StartCoroutine("LevelTimer");
        }
        StartCoroutine("GenerateCustomers");
    }

    /// <summary>
    /// Counts down timerLength seconds and shows the remaining time truncated to whole seconds
    /// (12.7 shows "12"). When the timer ends it stops spawning, shows the time-up banner and
    /// starts LevelFinished.
    /// </summary>
    IEnumerator LevelTimer()
    {
        Timer levelTimer = new Timer(timerLength, 1f, "level");

        limitText.text = ((int)(levelTimer.GetRemainingTime())).ToString();

        while (!levelTimer.IsFinished())
        {
            limitText.text = ((int)(levelTimer.GetRemainingTime())).ToString();
            yield return null;
        }

        Stop();
        bannerText.text = timeUpString.ToString();
        banner.SetActive(true);
        StartCoroutine("LevelFinished");
    }

    /// <summary>
    /// Creates the customer pool once: one customer more than there are seats, all at entry point 0
    /// and parented to this object. GenerateCustomer reuses these instead of instantiating new
    /// ones.
    /// </summary>
    private void InstantiateCustomers()
    {
        customers = new List<Customer>();
        for (int i = 0; i < customerPositions.Count + 1; i++)
        {
            Customer instantiatedCustomer = Instantiate(customerPrefab, instantiationPosition[0].transform.position, Quaternion.identity, transform).GetComponent<Customer>();
            customers.Add(instantiatedCustomer);
        }
    }

    List<Customer> ReadyCustomers()
    {
        return customers.FindAll((Customer customer) => customer.MyState == Customer.CustomerState.ready);
    }

    List<CustomerPosition> EmptyCustomerPositions()
    {
        return customerPositions.FindAll((CustomerPosition customerPosition) => !customerPosition.IsFull);
    }

    /// <summary>
    /// Seats a customer right away, skipping the walk-in, with its patience timer starting at
    /// timerFill (clamped to 0..1). On success it updates the same counters as the spawning loop
    /// and also increments immediateCustomers; if no seat or ready customer is free, nothing
    /// changes.
    /// </summary>
    public void GenerateImmediateCustomer(float timerFill)
    {
        if (GenerateCustomer(true, timerFill))
        {
            // The clamp keeps the count from going below 0, so at 0 it stays 0 while
            // pendingCustomers still grows.
            remainingCustomers = Mathf.Clamp(remainingCustomers - 1, 0, currentLevelholder.CurrentSubLevel.CustomerLimit);
            pendingCustomers += 1;
            if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.customerCount)
            {
                limitText.text = (remainingCustomers + pendingCustomers).ToString();
            }
            generatedCustomers += 1;
            immediateCustomers += 1;
        }
    }

    /// <summary>
    /// Returns false without change unless at least one ready customer and one empty seat exist.
    /// Otherwise it picks a random ready customer and a random empty seat (or the first empty seat
    /// when jumping), fills in its properties and starts it.
    /// </summary>
    private bool GenerateCustomer(bool jumpToCustomerPosition, float timerFill = 1)
    {
        timerFill = Mathf.Clamp01(timerFill);

        // Randomly decide which customer is generated
        List<Customer> readyCustomers = ReadyCustomers();

        // Randomly decide where is the customer generated
        List<CustomerPosition> emptyPositions = EmptyCustomerPositions();

        // If there's room for customer, spawn a customer
        if (readyCustomers.Count > 0 && emptyPositions.Count > 0)
        {
            int customerIndex = UnityEngine.Random.Range(min: 0, max: readyCustomers.Count);
            int positionIndex = jumpToCustomerPosition ? 0 : UnityEngine.Random.Range(0, emptyPositions.Count);

            Customer selectedCustomer = readyCustomers[customerIndex];
            CustomerPosition selectedPosition = emptyPositions[positionIndex];
            Customer.Properties properties = new Customer.Properties();

            properties.customerPosition = selectedPosition;
            // Orders cycle through OrderList by spawn count; with 3 entries, the fourth customer
            // (generatedCustomers 3) gets entry 0 again.
            properties.orders = currentLevelholder.CurrentSubLevel.OrderList[generatedCustomers % currentLevelholder.CurrentSubLevel.OrderList.Count].intDishes;
            properties.levelIsLikeBased = currentLevelholder.CurrentSubLevel.MyGoalType == SubLevel.GoalType.likes;
            properties.initialTimerFill = timerFill;

            // Random.Range with int bounds excludes the maximum, so this is 0 or 1; the exit uses
            // the other index, so a customer always leaves by the side opposite its entry.
            int enterIndex = UnityEngine.Random.Range(0, 2);
            // A jumping customer starts at its seat's own position, so it has no walk-in.
            properties.enterPosition = jumpToCustomerPosition ? selectedPosition.transform.localPosition : instantiationPosition[enterIndex].GetComponent<RectTransform>().localPosition;
            properties.exitPosition = instantiationPosition[1 - enterIndex].GetComponent<RectTransform>().localPosition;
            // Marked full before the customer runs so the next call cannot pick the same seat.
            selectedPosition.IsFull = true;
            // Moving it to the first sibling places it first in hierarchy order, which in UI draws
            // it behind the other children.
            selectedCustomer.transform.SetAsFirstSibling();
            selectedCustomer.InitializeAndRun(properties);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Spawning loop. After a first wait it seats customers one at a time with a random gap,
    /// retrying every second when nothing is free. On customer-count levels it ends when
    /// remainingCustomers reaches 0, shows the closed banner, waits for seated and arriving
    /// customers to finish and starts LevelFinished; on time levels only Stop ends it.
    /// </summary>
    IEnumerator GenerateCustomers()
    {
        if (immediateCustomers != 0)
        {
            WaitForSeconds waitForOneSecond = new WaitForSeconds(1);
            // Polls once a second until no customer is waiting, so immediate customers are served
            // before regular spawning starts.
            while (customers.FindAll((Customer customer) => customer.MyState == Customer.CustomerState.waiting).Count > 0)
            {
                yield return waitForOneSecond;
            }
            immediateCustomers = 0;
        }
        else
        {
            // A float random delay between the sub-level's two TimeBetweenCustomers values.
            yield return new WaitForSeconds(UnityEngine.Random.Range(CurrentSubLevel.TimeBetweenCustomers[0], CurrentSubLevel.TimeBetweenCustomers[1]));
        }

        while (true)
        {
            if (GenerateCustomer(false))
            {
                remainingCustomers = Mathf.Clamp(remainingCustomers - 1, 0, currentLevelholder.CurrentSubLevel.CustomerLimit);
                pendingCustomers += 1;
                if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.customerCount)
                {
                    limitText.text = (remainingCustomers + pendingCustomers).ToString();
                }
                generatedCustomers += 1;

                // Check if you should continue to generate new customers
                if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.customerCount && remainingCustomers <= 0)
                {
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(CurrentSubLevel.TimeBetweenCustomers[0], CurrentSubLevel.TimeBetweenCustomers[1]));
                }
            }
            else
            {
                // No free seat or ready customer: try again in a second without touching the
                // counters.
                yield return new WaitForSeconds(1);
            }
        }

        bannerText.text = closedString.ToString();
        banner.SetActive(true);

        // Checked every frame; customers still entering count too, so the level does not finish
        // while one is walking in.
        while (customers.FindIndex((Customer customer) => customer.MyState == Customer.CustomerState.waiting || customer.MyState == Customer.CustomerState.entering) >= 0)
        {
            yield return null;
        }

        StartCoroutine("LevelFinished");
    }

    /// <summary>
    /// Finds waiting customers whose order contains dishId, orders them by Customer's own
    /// comparison and returns the first together with its first image for that dish. On no match
    /// both outputs are null and the result is false.
    /// </summary>
    public bool HasCustomer(out Customer availableCustomer, out Transform targetImage, string dishId)
    {
        List<Customer> availableCustomers = customers.FindAll((Customer customer) => customer.MyState == Customer.CustomerState.waiting && customer.OrderContains(dishId));

        if (availableCustomers.Count > 0)
        {
            availableCustomers.Sort();
            availableCustomer = availableCustomers[0];
            targetImage = availableCustomer.GetFirstImage(dishId);
            return true;
        }
        else
        {
            availableCustomer = null;
            targetImage = null;
            return false;
        }
    }

    /// <summary>
    /// Ends only the spawning coroutine; LevelTimer, if running, keeps going.
    /// </summary>
    public void Stop()
    {
        StopCoroutine("GenerateCustomers");
    }

    /// <summary>
    /// Marks the level finished, pauses every timer and raises LevelFinishedEvent, then decides the
    /// result once no object is flying. A win opens the win menu and records the result; otherwise
    /// the fail menu opens with an out-of-time or out-of-customers prompt, from which the continue
    /// boosters can resume play.
    /// </summary>
    IEnumerator LevelFinished()
    {
        MyLevelState = LevelState.finished;
        Timer.PauseTimers(null);

        LevelFinishedEvent.Raise();

        // Leaves the loop only when the count is zero both before and after a one-second wait; if
        // something starts flying during that second, waiting starts over.
        while (true)
        {
            if (flyingObjectCount != 0) { yield return null; }
            else
            {
                yield return new WaitForSeconds(1);
                if (flyingObjectCount == 0)
                {
                    break;
                }
            }
        }
        stopBgmEvent.Raise();

        // A score equal to the goal wins, for example 120 of 120.
        if (myScoreManager.Score >= currentLevelholder.CurrentSubLevel.GoalAmount)
        {
            winMenu.Open(myScoreManager.CoinsEarned, myScoreManager.ComboCoinsEarned);
            levelResultManager.SetResult(true, myScoreManager.TotalCoinsEarned);
            CheckAppTag();
        }
        else
        {
            if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
            {
                failMenu.Open(FailMenu.PromptType.outOfTime);
            }
            else
            {
                failMenu.Open(FailMenu.PromptType.outOfCustomers);
            }
        }
    }

    /// <summary>
    /// Ends the level at once as a loss, without waiting for flying objects, and records the loss
    /// with the total coins earned.
    /// </summary>
    public void LevelLost(bool isBecauseOfSecondaryLimit)
    {
        MyLevelState = LevelState.finished;
        stopBgmEvent.Raise();

        loseMenu.Open(myScoreManager.Score, currentLevelholder.CurrentSubLevel.GoalAmount, isBecauseOfSecondaryLimit);
        levelResultManager.SetResult(false, myScoreManager.TotalCoinsEarned);
        CheckAppTag();
    }

    void CheckAppTag()
    {
        // Both conditions must hold, and HappySegment.instance may be null, in which case nothing
        // happens.
        if (currentLevelholder.LevelIndex == 4 && coins.Count >= 500000)
        {
            HappySegment happySegment = HappySegment.instance;
            if (happySegment != null)
            {
                happySegment.AppTag_Change(AppEnum.android_h);
            }
        }
    }

    /// <summary>
    /// The kitchen info is stored in the shared holder before the scene load so the upgrade scene
    /// can read which kitchen to show.
    /// </summary>
    public void UpgradeScene()
    {
        upgradingKitchenHolder.KitchenInfo = CurrentSubLevel.MyKitchenInfo;
        LoadingManager.LoadScene(GameScene.Upgrade);
    }

    /// <summary>
    /// A loss with zero coins is recorded only if the state is not finished; otherwise the scene is
    /// left with no new result.
    /// </summary>
    public void ExitScene()
    {
        Debug.Log("EXITING SCENE");
        if (MyLevelState != LevelState.finished)
        {
            levelResultManager.SetResult(false, 0);
        }
        LoadingManager.LoadScene(GameScene.World);
    }

    /// <summary>
    /// Applies pudding to every waiting customer that does not have it yet; the consumed event is
    /// raised only when at least one customer received it. The toggle value is not used.
    /// </summary>
    private void OnPuddingToggled(bool value)
    {
        List<Customer> availableCustomers = customers.FindAll((Customer customer) => customer.MyState == Customer.CustomerState.waiting && !customer.IsPuddinged);
        if (availableCustomers.Count > 0)
        {
            for (int i = 0; i < availableCustomers.Count; i++)
            {
                availableCustomers[i].ApplyPudding();
            }
            puddingConsumedEvent.Raise();
        }
    }

    /// <summary>
    /// Applies a cupcake to a single customer: the first waiting one under Customer's own ordering.
    /// Nothing is consumed when no one is waiting.
    /// </summary>
    private void OnCupcakeToggled(bool state)
    {
        List<Customer> availableCustomers = customers.FindAll((Customer customer) => customer.MyState == Customer.CustomerState.waiting);
        if (availableCustomers.Count > 0)
        {
            availableCustomers.Sort();
            availableCustomers[0].ApplyCupcake();
            cupcakeConsumedEvent.Raise();
        }
    }

    private void OnSecondChanceToggled(bool value)
    {
        ContinueLevel();
    }

    public void SecondChance_Ad()
    {
        ContinueLevel();
    }

    /// <summary>
    /// Gives 30 more seconds by restarting both the timer and spawning with the new length, then
    /// resumes play; AddTime_Ad does the same with 10 seconds.
    /// </summary>
    private void OnAddTimeToggled(bool value)
    {
        timerLength = 30;
        StartCoroutine("GenerateCustomers");
        StartCoroutine("LevelTimer");
        ContinueLevel();
    }

    public void AddTime_Ad()
    {
        timerLength = 10;
        StartCoroutine("GenerateCustomers");
        StartCoroutine("LevelTimer");
        ContinueLevel();
    }

    /// <summary>
    /// Allows 3 more customers and restarts spawning. The text shows only remainingCustomers here;
    /// later updates add pendingCustomers again.
    /// </summary>
    private void OnAddCustomersToggled(bool value)
    {
        remainingCustomers = 3;
        limitText.text = remainingCustomers.ToString();
        StartCoroutine("GenerateCustomers");
        ContinueLevel();
    }

    public void AddCustomers_Ad()
    {
        remainingCustomers = 1;
        limitText.text = remainingCustomers.ToString();
        StartCoroutine("GenerateCustomers");
        ContinueLevel();
    }

    /// <summary>
    /// The state is set to playing before SetPause, because SetPause ignores calls while finished;
    /// without that, Time.timeScale would stay 0. Timers paused by LevelFinished are then resumed
    /// and music restarts.
    /// </summary>
    private void ContinueLevel()
    {
        banner.SetActive(false);
        MyLevelState = LevelState.playing;
        SetPause(false);
        Timer.UnpauseTimers(null);
        playBgmEvent.Raise();
    }

    /// <summary>
    /// Does nothing once the level is finished. Pausing stops game time through Time.timeScale = 0,
    /// and unpausing restores it to 1.
    /// </summary>
    public void SetPause(bool state)
    {
        if (MyLevelState != LevelState.finished)
        {
            if (state)
            {
                MyLevelState = LevelState.paused;
                Time.timeScale = 0f;
            }
            else
            {
                MyLevelState = LevelState.playing;
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// Ignored after the level has finished. On no-trash levels any trashing pauses the game and
    /// opens the trashed fail prompt, through the tutorial hook when it has subscribers.
    /// </summary>
    void OnTrashed()
    {
        if (MyLevelState == LevelState.finished) { return; }
        if (currentLevelholder.CurrentSubLevel.MySecondaryLimitType == SubLevel.SecondaryLimitType.noTrash)
        {
            SetPause(true);
            if (RunFailTutorial != null)
            {
                RunFailTutorial(null, () => failMenu.Open(FailMenu.PromptType.trashed), SubLevel.SecondaryLimitType.noTrash);
            }
            else
            {
                failMenu.Open(FailMenu.PromptType.trashed);
            }
        }
    }

    /// <summary>
    /// Like OnTrashed but for no-burn levels, and it also marks the level finished after opening
    /// the prompt, so later events are ignored; timeScale stays 0 until ContinueLevel.
    /// </summary>
    void OnBurned(Transform transform)
    {
        if (MyLevelState == LevelState.finished) { return; }
        if (currentLevelholder.CurrentSubLevel.MySecondaryLimitType == SubLevel.SecondaryLimitType.noBurn)
        {
            SetPause(true);
            if (RunFailTutorial != null)
            {
                RunFailTutorial(transform, () => failMenu.Open(FailMenu.PromptType.burned), SubLevel.SecondaryLimitType.noBurn);
            }
            else
            {
                failMenu.Open(FailMenu.PromptType.burned);
            }
            MyLevelState = LevelState.finished;
        }
    }

    /// <summary>
    /// Runs for every leaving customer: the pending count drops by one but never below 0 and the
    /// limit text updates even after finishing. Only then does the no-unhappy-customer rule apply,
    /// failing the level on an unhappy leave.
    /// </summary>
    void OnCustomerLeaving(bool isLike, bool isHappy)
    {
        if (pendingCustomers > 0)
        {
            pendingCustomers -= 1;
        }

        if (currentLevelholder.CurrentSubLevel.MyLimitType == SubLevel.LimitType.customerCount)
        {
            limitText.text = (remainingCustomers + pendingCustomers).ToString();
        }

        if (MyLevelState == LevelState.finished) { return; }
        if (currentLevelholder.CurrentSubLevel.MySecondaryLimitType == SubLevel.SecondaryLimitType.noUnhappyCustomer && !isHappy)
        {
            SetPause(true);
            if (RunFailTutorial != null)
            {
                RunFailTutorial(null, () => failMenu.Open(FailMenu.PromptType.unhappyCustomer), SubLevel.SecondaryLimitType.noUnhappyCustomer);
            }
            else
            {
                failMenu.Open(FailMenu.PromptType.unhappyCustomer);
            }
        }
    }

    /// <summary>
    /// Clears the singleton only if it points to this object, removes every subscription made in
    /// Awake and undoes the customer timer pause from OnStart.
    /// </summary>
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        StartGameEvent.UnRegister(OnStart);

        puddingBooster.BoosterToggledEvent -= OnPuddingToggled;
        cupcakeBooster.BoosterToggledEvent -= OnCupcakeToggled;
        addTimeBooster.BoosterToggledEvent -= OnAddTimeToggled;
        addCustomersBooster.BoosterToggledEvent -= OnAddCustomersToggled;
        secondChanceBooster.BoosterToggledEvent -= OnSecondChanceToggled;

        BasePlace.GlobalTrashedEvent -= OnTrashed;
        BakePlace.GlobalBurnedEvent -= OnBurned;
        Customer.CustomerLeaving -= OnCustomerLeaving;

        FlyingObjectBase.StateChangedEvent -= OnFlyingObjectStateChange;

        if (currentLevelholder.CurrentSubLevel.InfinitePatience)
        {
            Timer.UnpauseTimers("customer");
        }
    }
}
