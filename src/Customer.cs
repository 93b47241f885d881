/*
 * Runs one customer's visit as a chain of coroutines: walk in, wait on a patience timer while
 * orders are served, then walk out, with the state going from ready through entering, waiting and
 * leaving back to ready. Each order goes from waiting to receiving when a dish is sent, to
 * received when it lands, and to paid when payment fires. Serving adds patience, and the remaining
 * patience ratio sets mood, whether a like is earned, and the tip multiplier. Static events report
 * waiting, serving, receipt, payment and departure, and cupcake and pudding boosters act on the
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using NaughtyAttributes;

public class Customer : MonoBehaviour, IComparable<Customer>
{
    [SerializeField] private CustomerDatabase customerDatabase;
    [SerializeField] private CustomerAudio_Remote audioRemote;
    [SerializeField] private GameObject person;
    [SerializeField] private int moveSpeed;
    [SerializeField] private float timeToAdd;
    [SerializeField] private Tip_Remote tipRemote;
    [SerializeField] private ParticleSystem puddingedParticleSystem;
    [SerializeField] private FlyingScore flyingScorePrefab;
    [SerializeField] private GameEvent LevelFinishedEvent;

    [Header("Audio")]
    [SerializeField] private AudioEvent orderShowAudio;
    [SerializeField] private AudioEvent orderReceiveAudio;
    [SerializeField] private float audioInterval;
    /// <summary>
    /// One entry per displayed order, rebuilt on each InitializeAndRun.
    /// </summary>
    private List<OrderInstance> myOrders;
    private CustomerState myState;
    private Animator myAnimator;
    private Properties properties;
    private Timer myTimer;
    /// <summary>
    /// Recomputed from the remaining patience when an order is received and when the level ends, so
    /// payment uses the ratio at that moment.
    /// </summary>
    private float paymentMultiplier;
    private bool isLike = true;
    /// <summary>
    /// Set by a pudding; while it is set, received orders add no time, and the wait loop clears it
    /// once the remaining ratio falls below 1.
    /// </summary>
    private bool isPuddinged = false;
    private CustomerData customerData;
    public static event System.Action WaitingEvent;
    public static event System.Action<string, CustomerPosition> FoodServed;
    public static event System.Action<string> FoodReceived;
    public static event System.Action<string[], float> PayEvent;
    public static event System.Action<bool, bool> CustomerLeaving;
    public float TimerRemainingTime => myTimer.GetRemainingTime();
    public CustomerState MyState => myState;

    private Animator MyAnimator
    {
        get
        {
            if (myAnimator == null) myAnimator = GetComponent<Animator>();
            return myAnimator;
        }
    }

    public bool IsPuddinged =>isPuddinged;

    private void Awake()
    {
        myState = CustomerState.ready;
        // Registered in Awake and released in OnDestroy, so a customer hears the level end in any
        // state; AnimatedPay itself pays only while the customer is waiting.
        LevelFinishedEvent.Register(OnLevelFinished);
    }

    private void OnDestroy()
    {
        LevelFinishedEvent.UnRegister(OnLevelFinished);
    }
    public void InitializeAndRun(Properties newProperties)
    {
        properties = newProperties;
        GetComponent<RectTransform>().localPosition = properties.enterPosition;

        gameObject.SetActive(true);
        // Hides every existing appearance under person, counting down, before a new one is taken
        // from randomly chosen customer data.
        for (int i = person.transform.childCount - 1; i >= 0; i--)
        {
            person.transform.GetChild(i).gameObject.SetActive(false);
        }
        customerData = customerDatabase.GetRandomCustomerData();
        customerData.Parts.Get<PooledMonobehaviour>(person.transform).transform.gameObject.name = "Parts";
        MyAnimator.runtimeAnimatorController = customerData.Controller;
        // Rebind resets the animator so the new controller starts from its default state.
        MyAnimator.Rebind();

        myOrders = new List<OrderInstance>();
        // Orders are capped by the number of display slots: with 4 ordered dishes and 3 slots,
        // only the first 3 are kept, with image indexes 0 to 2. Dish indexes are turned into ids
        // through the kitchen database.
        for (int i = 0; i < properties.orders.Count && i < properties.customerPosition.dishDisplaysCount; i++)
        {
            myOrders.Add(new OrderInstance(LevelManager.Instance.KitchenDatabase.GetIdFromIndex(properties.orders[i]), i));
        }
        properties.customerPosition.ClosePopup();
        isLike = true;
        isPuddinged = false;
        // nextAudioTime is static, so this clears any wait left by another customer's clip before
        // this customer's enter line.
        nextAudioTime = Time.time;
        properties.customerPosition.SetLikeImageVisibility(properties.levelIsLikeBased);
        StartCoroutine(EnterRestaurant());
    }

    IEnumerator EnterRestaurant()
    {
        myState = CustomerState.entering;
        MyAnimator.ResetTrigger("Idle");
        MyAnimator.ResetTrigger("Leave");
        MyAnimator.SetInteger("Mood", (int)CustomerMood.good);
        Vector3 leftScalePivot = Vector3.one;
        // The customer is mirrored horizontally when the entry point's x is less than the exit
        // point's x.
        if (properties.enterPosition.x < properties.exitPosition.x)
        {
            leftScalePivot.x *= -1f;
        }
        transform.localScale = leftScalePivot;
        RectTransform myRectTransform = GetComponent<RectTransform>();

        Vector3 targetLocalPosition = properties.customerPosition.transform.localPosition;

        // MoveTowards lands exactly on the target on the last step, so the equality test ends the
        // loop; moveSpeed is in local units per second.
        while (myRectTransform.localPosition != targetLocalPosition)
        {
            myRectTransform.localPosition = Vector3.MoveTowards(myRectTransform.localPosition, targetLocalPosition, moveSpeed * Time.deltaTime);

            yield return null;
        }

        TryPlayAudio(CustomerData.AudioType.enter, audioRemote.EnterProbability);
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        myState = CustomerState.waiting;
        MyAnimator.SetTrigger("Idle");
        MyAnimator.SetInteger("Mood", (int)CustomerMood.good);
        Vector3 leftScalePivot = Vector3.one;
        // While waiting, the customer is always mirrored, whatever side it entered from.
        leftScalePivot.x *= -1f;
        transform.localScale = leftScalePivot;
        properties.customerPosition.OpenPopup();
        orderShowAudio.Play();
        // Unused slots get null, so no dish from a previous customer stays visible.
        for (int i = 0; i < properties.customerPosition.dishDisplaysCount; i++)
        {
            if (myOrders.Count > i)
            {
                properties.customerPosition.SetDishDisplay(i, myOrders[i].dishId);
            }
            else
            {
                properties.customerPosition.SetDishDisplay(i, null);
            }
        }

        myTimer = new Timer(LevelManager.Instance.CurrentSubLevel.CustomerPatience, properties.initialTimerFill, "customer");
        WaitingEvent?.Invoke();

        float audioCheckTime = Time.time;
        // Waiting goes on past the timeout while any dish is still in flight, so a dish sent in
        // time is still received before the customer leaves.
        while (!myTimer.IsFinished() || myOrders.FindIndex(order => order.state == OrderInstance.OrderState.receiving) >= 0)
        {
            float currentTimeRatio = myTimer.GetRemainingRatio();
            // A pudding's effect lasts only until the ratio drops below 1 again.
            if (currentTimeRatio < 1)
            {
                isPuddinged = false;
                puddingedParticleSystem.Stop();
                puddingedParticleSystem.Clear();
            }
            properties.customerPosition.UpdateTimer(currentTimeRatio);

            // Mood bands are above 0.5 good, above 0.25 average, and otherwise bad; at 0.4 the
            // mood is average and the like is lost until serving or a booster restores it.
            if (currentTimeRatio > 0.5f)
            {
                MyAnimator.SetInteger("Mood", (int)CustomerMood.good);
            }
            else
            {
                isLike = false;
                properties.customerPosition.SetLikeImageVisibility(false);
                if (currentTimeRatio > 0.25f)
                {
                    MyAnimator.SetInteger("Mood", (int)CustomerMood.average);
                }
                else
                {
                    MyAnimator.SetInteger("Mood", (int)CustomerMood.bad);
                }
            }

            // Idle chatter is tried at most once per audioInterval seconds and is skipped once the
            // level has finished.
            if (Time.time > audioCheckTime) // User given minimum interval
            {
                audioCheckTime = Time.time + audioInterval;
                if (LevelManager.Instance.MyLevelState != LevelManager.LevelState.finished)
                {
                    TryPlayAudio(currentTimeRatio > 0.5f ? CustomerData.AudioType.happy : CustomerData.AudioType.unhappy, audioRemote.IdleProbability);
                }
            }
            yield return null;
        }
        properties.customerPosition.UpdateTimer(0f);

        StartCoroutine(ExitRestaurant());
    }

    IEnumerator ExitRestaurant()
    {
        myState = CustomerState.leaving;
        puddingedParticleSystem.Stop();
        puddingedParticleSystem.Clear();

        // Received and paid orders both count, since payment may already have happened before
        // leaving.
        bool allOrderReceived = myOrders.FindAll(x => x.state == OrderInstance.OrderState.received || x.state == OrderInstance.OrderState.paid).Count == myOrders.Count;

        // Listeners learn whether the like was kept and whether every order was served.
        CustomerLeaving?.Invoke(isLike, allOrderReceived);
        if (allOrderReceived)
        {
            TryPlayAudio(CustomerData.AudioType.exit, audioRemote.ExitProbability);
        }

        MyAnimator.SetInteger("Mood", allOrderReceived ? (int)CustomerMood.good : (int)CustomerMood.bad);
        MyAnimator.SetTrigger("Leave");

        Vector3 leftScalePivot = Vector3.one;
        if (properties.enterPosition.x < properties.exitPosition.x)
        {
            leftScalePivot.x *= -1f;
        }
        transform.localScale = leftScalePivot;

        properties.customerPosition.ClosePopup();
        // The seat is freed as soon as leaving starts, before the walk out ends.
        properties.customerPosition.IsFull = false;
        transform.SetAsFirstSibling();

        RectTransform myRectTransform = GetComponent<RectTransform>();
        while (myRectTransform.localPosition != properties.exitPosition)
        {
            myRectTransform.localPosition = Vector3.MoveTowards(myRectTransform.localPosition, properties.exitPosition, moveSpeed * Time.deltaTime);

            yield return null;
        }

        // Back to ready and inactive, so the object can be used for another visit.
        myState = CustomerState.ready;
        gameObject.SetActive(false);
    }

    private void ResetTimer()
    {
        myTimer?.Reset();
    }

    public void ApplyCupcake()
    {
        ResetTimer();
        myTimer.AddTime(1f, false);  
        isLike = true;
        properties.customerPosition.SetLikeImageVisibility(properties.levelIsLikeBased);
        // Besides the timer, a cupcake restores like eligibility and flashes the timer bar.
        properties.customerPosition.AnimateTimerBarHighlight();
    }

    public void ApplyPudding()
    {
        if (myTimer.GetRemainingTime() <= myTimer.timerDuration)
        {
            // Adds the elapsed time plus 10 seconds; for example, 20 s elapsed adds 30 s.
            myTimer?.AddTime(myTimer.GetElapsedTime() + 10f, false);
            isPuddinged = true;
            isLike = true;
            properties.customerPosition.SetLikeImageVisibility(properties.levelIsLikeBased);
            puddingedParticleSystem.Play();
        }
    }

    void InstantiateFlyingDish(int orderIndex, string dishId)
    {
        // The dish flies from its display slot to the goal icon, and FoodReceived is raised only
        // when it arrives.
        flyingScorePrefab.Create(SubLevel.GoalType.dishes,
            LevelManager.Instance.OnTopCanvas,
            properties.customerPosition.DishDisplayTransform(myOrders[orderIndex].imageIndex).position,
            GameObject.FindWithTag("GoalIcon").transform,
            () => { FoodReceived.Invoke(dishId); });
    }

    void InstantiateFlyingCoin()
    {
        // In coin goals, payment waits until the coin reaches the goal icon.
        flyingScorePrefab.Create(SubLevel.GoalType.coins,
            LevelManager.Instance.OnTopCanvas,
            properties.customerPosition.FlyingCoinPosition,
            GameObject.FindWithTag("GoalIcon").transform,
            () => { Pay(); });
    }

    void InstantiateFlyingLike()
    {
        // The like icon at the customer is hidden as the flying like takes its place.
        properties.customerPosition.SetLikeImageVisibility(false);
        flyingScorePrefab.Create(SubLevel.GoalType.likes,
            LevelManager.Instance.OnTopCanvas,
            properties.customerPosition.LikeImagePosition,
            GameObject.FindWithTag("GoalIcon").transform, null);
    }

    void OnLevelFinished()
    {
        // The multiplier is refreshed first so end-of-level payment uses the current patience.
        UpdatePaymentMultiplier();

        AnimatedPay();
    }

    void AnimatedPay()
    {
        // Only a waiting customer pays here, and only for orders already received.
        if (myState == CustomerState.waiting)
        {
            if (myOrders.FindIndex(x => x.state == OrderInstance.OrderState.received) >= 0)
            {
                if (LevelManager.Instance.CurrentGoalType == SubLevel.GoalType.coins)
                {
                    InstantiateFlyingCoin();
                }
                else
                {
                    Pay();
                }
            }
        }
    }

    void Pay()
    {
        // Each received order is marked paid so later calls skip it; for example, two received
        // dishes give a two-id array with the current multiplier.
        var orders = myOrders.FindAll(x => x.state == OrderInstance.OrderState.received);
        var ids = new List<string>();
        foreach (var order in orders)
        {
            order.state = OrderInstance.OrderState.paid;
            ids.Add(order.dishId);
        }
        PayEvent?.Invoke(ids.ToArray(), paymentMultiplier);
    }

    void OnAllOrdersReceived()
    {
        AnimatedPay();

        // Like
        if (LevelManager.Instance.CurrentGoalType == SubLevel.GoalType.likes && isLike)
        {
            InstantiateFlyingLike();
        }

        // Stops the wait loop so it cannot start its own exit, then leaves after one second.
        StopAllCoroutines();
        StartCoroutine(DelayedExitRestaurant());
    }

    IEnumerator DelayedExitRestaurant()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(ExitRestaurant());
    }

    /// <summary>
    /// Shared by all customers so voice lines do not overlap: a new line may start only after the
    /// last clip's length has passed.
    /// </summary>
    private static float nextAudioTime = 0;
    private static SimpleAudioEvent lastPlayedAudio;
    /// <summary>
    /// Plays a random clip of the given type with the given probability, and only in the native
    /// language; if the pick equals the last clip any customer played, nothing plays this time.
    /// </summary>
    private void TryPlayAudio(CustomerData.AudioType type, float probability, bool allowOverlap = false)
    {
        if ((Time.time > nextAudioTime || allowOverlap) && UnityEngine.Random.Range(0f, 1f) <= probability)
        {
            var audios = customerData.GetAudioList(type);
            if (audios.Count > 0 && (LanguageInfo.isNativeLanguage))
            {
                int rand = UnityEngine.Random.Range(0, audios.Count);
                if (audios[rand] != lastPlayedAudio)
                {
                    audios[rand].Play();
                    nextAudioTime = Time.time + audios[rand].clip.length;
                    lastPlayedAudio = audios[rand];
                }
            }
        }
    }

    public bool ReceiveOrder(string dishId)
    {
        // Only an order already in flight can be received.
        int orderIndex = myOrders.FindIndex(x => x.dishId == dishId && x.state == OrderInstance.OrderState.receiving);
        bool foundOrder = orderIndex >= 0;

        bool allOrderReceived = false;
        if (foundOrder)
        {
            myOrders[orderIndex].state = OrderInstance.OrderState.received;

            // Everything counts as received once no order is waiting or in flight.
            allOrderReceived = myOrders.FindIndex(x => x.state == OrderInstance.OrderState.waiting || x.state == OrderInstance.OrderState.receiving) < 0;

            UpdatePaymentMultiplier();

            // Time is added only when no pudding is active; the like comes back only if patience
            // is above half and orders remain, so the last order cannot restore it.
            if(!isPuddinged)
            {
                myTimer?.AddTime(timeToAdd, true);
                if(myTimer.GetRemainingRatio() > 0.5f && !allOrderReceived)
                {
                    isLike = true;
                    properties.customerPosition.SetLikeImageVisibility(properties.levelIsLikeBased);
                }
            }
            properties.customerPosition.AnimateDishDisplay(myOrders[orderIndex].imageIndex);
            if (LevelManager.Instance.CurrentGoalType == SubLevel.GoalType.dishes)
            {
                InstantiateFlyingDish(orderIndex, dishId);
            }
            else
            {
                FoodReceived.Invoke(dishId);
            }
        }

        // After the level ends, a customer with no dish left in flight pays at once for what has
        // arrived; this also happens when no matching order was found.
        if(allOrderReceived)
        {
            OnAllOrdersReceived();
        }
        else if(LevelManager.Instance.MyLevelState == LevelManager.LevelState.finished)
        {
            if(myOrders.FindIndex(x => x.state == OrderInstance.OrderState.receiving) < 0)
            {
                AnimatedPay();
            }
        }
        return foundOrder;
    }

    public bool SetOrderToReceiving(string dishId)
    {
        // The first waiting order for the dish is taken, so duplicate dishes are served one at a
        // time in order.
        int orderIndex = myOrders.FindIndex(x => x.dishId == dishId && x.state == OrderInstance.OrderState.waiting);
        if (orderIndex >= 0)
        {
            orderReceiveAudio.Play();
            FoodServed?.Invoke(dishId, properties.customerPosition);
            // Marked receiving so the wait loop holds on until the dish lands.
            myOrders[orderIndex].state = OrderInstance.OrderState.receiving;
            return true;
        }
        return false;
    }

    public bool OrderContains(string dishId)
    {
        return myOrders.FindIndex(x => x.dishId == dishId && x.state == OrderInstance.OrderState.waiting) >= 0;
    }

    public Transform GetFirstImage(string dishId)
    {
        // Returns null when no waiting order holds this dish.
        int orderIndex = myOrders.FindIndex(x => x.dishId == dishId && x.state == OrderInstance.OrderState.waiting);
        if (orderIndex >= 0)
        {
            return properties.customerPosition.DishDisplayTransform(myOrders[orderIndex].imageIndex);
        }
        return null;
    }

    public int CompareTo(Customer other)
    {
        // Sorts by remaining patience, least first.
        return TimerRemainingTime.CompareTo(other.TimerRemainingTime);
    }

    public enum CustomerState
    {
        ready, entering, waiting, leaving
    }

    private void UpdatePaymentMultiplier()
    {
        if (myTimer != null)
        {
            // For example, a tip of 0.5 with 60% patience left gives 1 + 0.5 × 0.6 = 1.3.
            paymentMultiplier = 1f + tipRemote.tip * myTimer.GetRemainingRatio();
        }
    }

    /// <summary>
    /// Per-visit setup passed to InitializeAndRun; orders holds kitchen dish indexes, not ids.
    /// </summary>
    public class Properties
    {
        public CustomerPosition customerPosition;
        public Vector3 enterPosition, exitPosition;
        public List<int> orders;
        public bool levelIsLikeBased;
        public float initialTimerFill;
    }

    private class OrderInstance
    {
        public string dishId;
        /// <summary>
        /// The display slot this order occupies.
        /// </summary>
        public int imageIndex;
        public OrderState state;
        public OrderInstance(string newDishId,int newImageIndex )
        {
            dishId = newDishId;
            imageIndex = newImageIndex;
            state = OrderState.waiting;
        }

        public enum OrderState
        {
            waiting, receiving, received, paid
        }
    }
}
