/*
 * Builds the kitchen's data assets first and its scene hierarchy later. MakeData hands
 * MakeKitchenData to EngineLoop.Build. That method creates the ingredients, dispensers, oven,
 * tray, dish database, kitchen infos, customers and level lists, and wires the booster, music and
 * holder assets. It keeps the station parameters and the database in static fields. Build and
 * BuildEvent read those fields when they create the scene's managers, so MakeData has to run
 * before either of them. BuildKitchen chains the dough dispenser to the oven and the oven to the
 * tray, with the cream dispenser feeding the tray. It adds the HUD, menus, boosters, music and
 * pools, then calls Wiring.Fill and clears the references that stay empty.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: the kitchen's data, and the Kitchen scene's objects with the game's components.
/// The kitchen: a dough dispenser fills an oven of two bake places, a baked dough goes on a tray of two serve places,
/// where a cream dispenser may top it. Dish 0 is "dough", dish 1 is "cream+dough".
/// </summary>
public static class KitchenScene
{
    /// <summary>
    /// Set only by MakeKitchenData and null until it runs. Dough is the main ingredient of the oven
    /// and tray and the first ingredient of both dishes.
    /// </summary>
    public static SideDishIngredientParameters Dough { get; private set; }
    public static SideDishIngredientParameters Cream { get; private set; }
    /// <summary>
    /// BuildKitchen reads this for the pooled dish prefab, so building the scene before the data
    /// dereferences a null database.
    /// </summary>
    public static KitchenDatabase Database { get; private set; }
    /// <summary>
    /// Levels is the main map, extended past its four authored levels. EventLevels holds the two
    /// event levels, played with the event kitchen info.
    /// </summary>
    public static LevelList Levels { get; private set; }
    public static LevelList EventLevels { get; private set; }

    /// <summary>
    /// Only BuildKitchen consumes these four parameter assets, pairing each with the scene manager
    /// of the same station.
    /// </summary>
    private static SideDishDispenserManagerParameters doughDispenser;
    private static SideDishDispenserManagerParameters creamDispenser;
    private static BakePlaceManagerParameters oven;
    private static ServePlaceManagerParameters tray;

    public static void MakeData()
    {
        EngineLoop.Build(MakeKitchenData);
    }

    private static void MakeKitchenData()
    {
        // The dish prefab comes first because the ingredients are bound to its displays, and the
        // oven, tray and database all refer to it.
        MainDish dish = DishPrefab();

        // Ingredient takes name, unlock level, price and move condition. Dough unlocks at level 0
        // and sells for 5, and it may only leave its dispenser onto an empty place. Cream unlocks
        // at level 1 and sells for 4, which fits level1's orders using only dish 0.
        Dough = Ingredient("dough", 0, 5, new IngredientParameters.MoveCondition { mustBeEmpty = true });
        Cream = Ingredient("cream", 1, 4, new IngredientParameters.MoveCondition());
        // Together these two checks let cream leave its dispenser only onto a place that already
        // holds dough and no cream yet. This rules out both a bare topping and a second topping.
        Cream.MoveFromDispenserCondition.ingredientsToCheck.Add(new IngredientParameters.MoveCondition.IngredientCondition { ingredient = Dough, mustExist = true });
        Cream.MoveFromDispenserCondition.ingredientsToCheck.Add(new IngredientParameters.MoveCondition.IngredientCondition { ingredient = Cream, mustExist = false });
        // Indexes 0 and 1 follow the order in which DishPrefab adds the Dough and Cream displays.
        // Reordering either list binds an ingredient to the wrong image.
        Wiring.Set(Wiring.Get<List<IngredientDisplay>>(dish, "ingredientDisplays")[0], "ingredient", Dough);
        Wiring.Set(Wiring.Get<List<IngredientDisplay>>(dish, "ingredientDisplays")[1], "ingredient", Cream);

        // Dough's dispenser cools down in 1.5 s, or 0.5 s once upgraded. Cream's cools down in 1
        // s, or 0.4 s upgraded. Both upgrades cost 20.
        doughDispenser = Dispenser("doughDispenser", Dough, 1.5f, 0.5f, 20);
        creamDispenser = Dispenser("creamDispenser", Cream, 1f, 0.4f, 20);
        // Two oven places are unlocked and a dough burns after 6 s. The free base tier bakes in 3
        // s and its one upgrade bakes in 1.5 s for 25; both tiers are prefabs from OvenTier.
        oven = GameAssets.Make<BakePlaceManagerParameters>("oven", "mainIngredient", Dough, "unlockedCount", 2,
            "dishPrefab", dish.gameObject, "burnTime", 6f, "canBeUpgraded", true,
            "baseUpgrade", OvenTier("Oven", 3f, 0), "upgrades", new List<BakePlaceManager> { OvenTier("Oven+1", 1.5f, 25) });
        // The tray has two places and allows trashing, which the noTrash secondary limit of some
        // sub levels depends on.
        tray = GameAssets.Make<ServePlaceManagerParameters>("tray", "mainIngredient", Dough, "unlockedCount", 2,
            "dishPrefab", dish.gameObject, "trashingAllowed", true);

        // A dish's position in this list is its dish index: entry 0 is dough alone and entry 1 is
        // dough plus cream. Sub's order arrays and PoolInitializer's GetIdFromIndex(0) both index
        // into it.
        Database = GameAssets.Make<KitchenDatabase>("KitchenDatabase", "dishes", new List<KitchenDatabase.DishData>
        {
            Wiring.With(new KitchenDatabase.DishData(), "prefab", dish, "ingredients", new List<IngredientParameters> { Dough }),
            Wiring.With(new KitchenDatabase.DishData(), "prefab", dish, "ingredients", new List<IngredientParameters> { Dough, Cream })
        });

        // Both kitchen infos share this one upgradable list. They differ only in index and
        // download label. The tray is not in the list.
        List<Upgradable> upgradables = new List<Upgradable> { Dough, Cream, doughDispenser, creamDispenser, oven };
        KitchenInfo kitchen = GameAssets.Make<KitchenInfo>("kitchenInfo", "index", 0, "downloadLabel", "kitchen1", "upgradables", upgradables);
        KitchenInfo eventKitchen = GameAssets.Make<KitchenInfo>("eventKitchenInfo", "index", -1, "downloadLabel", "event1", "upgradables", upgradables);

        MakeCustomers();

        // Each Sub row gives name, kitchen, limit type and amount, secondary limit, goal type and
        // amount, then one int array per order. For example, "1_1" lasts 3 customers, aims at 15
        // coins and has three orders: dish 0, dish 0, then two dish 0s.
        Levels = GameAssets.Make<LevelList>("levelList", "levels", new List<Level>
        {
            Level("level1",
                Sub("1_1", kitchen, SubLevel.LimitType.customerCount, 3, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 15, new[] { 0 }, new[] { 0 }, new[] { 0, 0 }),
                Sub("1_2", kitchen, SubLevel.LimitType.time, 40, SubLevel.SecondaryLimitType.noBurn, SubLevel.GoalType.dishes, 4, new[] { 0 }, new[] { 0, 0 }),
                Sub("1_3", kitchen, SubLevel.LimitType.customerCount, 4, SubLevel.SecondaryLimitType.noUnhappyCustomer, SubLevel.GoalType.likes, 3, new[] { 0 }, new[] { 0, 0 })),
            Level("level2",
                Sub("2_1", kitchen, SubLevel.LimitType.time, 45, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 30, new[] { 1 }, new[] { 0 }, new[] { 0, 1 }),
                Sub("2_2", kitchen, SubLevel.LimitType.customerCount, 4, SubLevel.SecondaryLimitType.noTrash, SubLevel.GoalType.dishes, 5, new[] { 1, 0 }, new[] { 1 }),
                Sub("2_3", kitchen, SubLevel.LimitType.time, 50, SubLevel.SecondaryLimitType.noBurn, SubLevel.GoalType.likes, 4, new[] { 0, 1 }, new[] { 1 })),
            Level("level3",
                Sub("3_1", kitchen, SubLevel.LimitType.customerCount, 5, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 50, new[] { 1, 1 }, new[] { 0, 1 }),
                Sub("3_2", kitchen, SubLevel.LimitType.time, 50, SubLevel.SecondaryLimitType.noUnhappyCustomer, SubLevel.GoalType.dishes, 6, new[] { 1 }, new[] { 0, 0 }),
                Sub("3_3", kitchen, SubLevel.LimitType.customerCount, 6, SubLevel.SecondaryLimitType.noTrash, SubLevel.GoalType.likes, 5, new[] { 1, 0 }, new[] { 1 })),
            Level("level4",
                Sub("4_1", kitchen, SubLevel.LimitType.customerCount, 3, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 15, new[] { 0 }, new[] { 0, 0 }),
                Sub("4_2", kitchen, SubLevel.LimitType.time, 45, SubLevel.SecondaryLimitType.noBurn, SubLevel.GoalType.dishes, 5, new[] { 1 }, new[] { 0, 0 }),
                Sub("4_3", kitchen, SubLevel.LimitType.customerCount, 5, SubLevel.SecondaryLimitType.noUnhappyCustomer, SubLevel.GoalType.likes, 4, new[] { 0, 1 }, new[] { 1 }))
        });
        // The map goes on past the first chests (levels 2, 7, 15) and the daily tasks (level 25) with the same three levels again.
        for (int i = Levels.Levels.Count; i < WorldScene.LevelButtons; i++)
        {
            // With four authored levels the loop starts at i = 4 and repeats by index modulo 3. So
            // i = 4 adds level2, i = 5 adds level3, i = 6 adds level1, and so on. level4 is never
            // repeated, and nothing is added if WorldScene.LevelButtons is 4 or less.
            Levels.Levels.Add(Levels.Levels[i % 3]);
        }
        // Every event sub level uses the event kitchen info and no secondary limit. Their goals
        // match the main levels' pattern of coins, dishes and likes.
        EventLevels = GameAssets.Make<LevelList>("eventLevelList", "levels", new List<Level>
        {
            Level("eventLevel1",
                Sub("e1_1", eventKitchen, SubLevel.LimitType.customerCount, 3, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 20, new[] { 1 }, new[] { 0 }),
                Sub("e1_2", eventKitchen, SubLevel.LimitType.time, 40, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.dishes, 4, new[] { 0, 1 }),
                Sub("e1_3", eventKitchen, SubLevel.LimitType.customerCount, 4, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.likes, 3, new[] { 1 })),
            Level("eventLevel2",
                Sub("e2_1", eventKitchen, SubLevel.LimitType.customerCount, 3, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.coins, 20, new[] { 0 }, new[] { 1 }),
                Sub("e2_2", eventKitchen, SubLevel.LimitType.time, 40, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.dishes, 4, new[] { 1 }, new[] { 0, 1 }),
                Sub("e2_3", eventKitchen, SubLevel.LimitType.customerCount, 4, SubLevel.SecondaryLimitType.none, SubLevel.GoalType.likes, 3, new[] { 0, 1 }))
        });

        // The kitchen's consumable boosters: pudding and cupcake are used up when the level applies them to a customer,
        // the fail menu's boosters when they are enabled.
        Wiring.Set(GameAssets.Get<ConsumableBooster>("puddingBooster"), "consumeEvent", GameAssets.Get<GameEvent>("puddingConsumedEvent"));
        Wiring.Set(GameAssets.Get<ConsumableBooster>("cupcakeBooster"), "consumeEvent", GameAssets.Get<GameEvent>("cupcakeConsumedEvent"));
        foreach (string booster in new[] { "addTimeBooster", "addCustomersBooster", "secondChanceBooster" })
        {
            // Unlike pudding and cupcake above, each of these three fail menu boosters gets
            // consumeOnEnable set and its consume event cleared.
            Wiring.With(GameAssets.Get<ConsumableBooster>(booster), "consumeOnEnable", true, "consumeEvent", null);
        }

        // The kitchen's music, looped on the music group.
        GameAssets.Make<SimpleAudioEvent>("kitchenMusic", "clip", GameAssets.Placeholder(typeof(AudioClip), "kitchenMusic"),
            "playType", AudioEvent.PlayTypes.Loop, "groupName", "MUSIC");

        // A customer tips up to a fifth of the price, by the patience left.
        Wiring.Set(GameAssets.Get<Tip_Remote>(), "remoteObject", new Tip_RemoteData { tip = 0.2f });

        // The holders as saved in their asset files: level 1 of the kitchen.
        Wiring.Set(GameAssets.Get<CurrentLevelHolder>(), "level", Levels.Levels[0]);
        // The kitchen holder is set through its public KitchenInfo property rather than
        // Wiring.Set, and starts on the main kitchen info, not the event one.
        GameAssets.Get<UpgradingKitchenHolder>().KitchenInfo = kitchen;
    }

    /// <summary>
    /// Every ingredient gets a base tier and one upgrade priced 30 that adds 3 to its selling
    /// price. Dough goes from 5 to 8 and cream from 4 to 7. Sprites use the ingredient's name, with
    /// "+1" for the upgrade, and unlocking always happens at sub level 0.
    /// </summary>
    private static SideDishIngredientParameters Ingredient(string name, int unlockLevel, int price, IngredientParameters.MoveCondition condition)
    {
        return GameAssets.Make<SideDishIngredientParameters>(name, "ingredientName", name, "canBeUpgraded", true,
            "unlockLevel", unlockLevel, "unlockSublevel", 0, "moveFromDispenserCondition", condition,
            "baseSideUpgrade", Wiring.With(new SideDishIngredient(), "ingredientPrice", price, "ingredientSprite", Art(name), "ingredientDisplaySprite", Art(name), "upgradeSprite", Art(name)),
            "sideUpgrades", new List<SideDishIngredient>
            {
                Wiring.With(new SideDishIngredient(), "ingredientPrice", price + 3, "upgradePrice", 30, "ingredientSprite", Art(name + "+1"), "ingredientDisplaySprite", Art(name + "+1"), "upgradeSprite", Art(name + "+1"))
            });
    }

    /// <summary>
    /// Every dispenser has a multi-device appearance, manual preparation, automatic dispensing and
    /// single fill, with one unlocked device in both tiers. The upgrade changes only the cooldown,
    /// the price and the sprites.
    /// </summary>
    private static SideDishDispenserManagerParameters Dispenser(string name, SideDishIngredientParameters ingredient, float cooldown, float upgradedCooldown, int upgradePrice)
    {
        return GameAssets.Make<SideDishDispenserManagerParameters>(name, "ingredientToInstantiate", ingredient,
            "myAppearanceType", SideDishDispenserManagerParameters.AppearanceType.multiDevice,
            "myPreparationType", DispenserParameters.OperationType.manual, "myDispenseType", DispenserParameters.OperationType.auto,
            "myFillType", DispenserParameters.FillType.single, "canBeUpgraded", true,
            "baseUpgrade", Wiring.With(new IngredientDispenser(), "unlockedCount", 1, "cooldownTime", cooldown, "dispenserSprite", Art(name), "upgradeSprite", Art(name)),
            "upgrades", new List<IngredientDispenser>
            {
                Wiring.With(new IngredientDispenser(), "unlockedCount", 1, "cooldownTime", upgradedCooldown, "upgradePrice", upgradePrice, "dispenserSprite", Art(name + "+1"), "upgradeSprite", Art(name + "+1"))
            });
    }

    /// <summary>An oven tier: a prefab of a bake place manager that holds the tier's bake time and price.</summary>
    private static BakePlaceManager OvenTier(string name, float bakeTime, int price)
    {
        GameObject prefab = EngineLoop.CreatePrefab(name);
        // Each tier's image sprite is named after the tier, so "Oven" and "Oven+1" get separate
        // art.
        prefab.AddComponent<Image>().sprite = Art(name);
        return Wiring.With(prefab.AddComponent<BakePlaceManager>(), "bakeTime", bakeTime, "upgradePrice", price);
    }

    /// <summary>The dish prefab: a container and one image per ingredient.</summary>
    private static MainDish DishPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("Dish");
        MainDish dish = prefab.AddComponent<MainDish>();
        // Plate is the container and the pool starts at four dishes. Dough is added before Cream,
        // and MakeKitchenData's ingredientDisplays[0] and [1] rely on that order.
        Wiring.With(dish, "container", Wiring.Make("Plate", prefab.transform, typeof(Image)), "initialPoolSize", 4,
            "ingredientDisplays", new List<IngredientDisplay>
            {
                Wiring.Make("Dough", prefab.transform, typeof(Image), typeof(IngredientDisplay)).GetComponent<IngredientDisplay>(),
                Wiring.Make("Cream", prefab.transform, typeof(Image), typeof(IngredientDisplay)).GetComponent<IngredientDisplay>()
            });
        return dish;
    }

    /// <summary>
    /// The free customer list is a new asset. The purchasable list is an existing asset whose packs
    /// are overwritten. The customer database then refers to both by field name.
    /// </summary>
    private static void MakeCustomers()
    {
        CustomerList free = GameAssets.Make<CustomerList>("customerList_free", "customerDatas", new List<CustomerDatabase.CustomerPack>
        {
            Wiring.With(new CustomerDatabase.CustomerPack(), "name", "neighbours", "customerDatas", new List<CustomerData> { Customer("boy"), Customer("girl") })
        });
        // The character offer's customer, bought in the shop; the special offer info holds the same list.
        CustomerList purchasable = Wiring.Set(GameAssets.Get<CustomerList>("customerList_purchasable"), "customerDatas", new List<CustomerDatabase.CustomerPack>
        {
            Wiring.With(new CustomerDatabase.CustomerPack(), "name", "chef", "isFree", false, "icon", Art("chef"), "customerDatas", new List<CustomerData> { Customer("chef") })
        });
        GameAssets.Make<CustomerDatabase>("CustomerDatabase", "customerList_free", free, "customerList_purchasable", purchasable);
    }

    /// <summary>
    /// Each customer gets a parts prefab carrying its sprite and a PooledMonobehaviour, which is
    /// stored as "parts". Its controller is a new RuntimeAnimatorController named after the
    /// customer.
    /// </summary>
    private static CustomerData Customer(string name)
    {
        GameObject parts = EngineLoop.CreatePrefab(name + "Parts");
        parts.AddComponent<Image>().sprite = Art(name);
        return GameAssets.Make<CustomerData>(name, "controller", new RuntimeAnimatorController { name = name },
            "parts", parts.AddComponent<PooledMonobehaviour>());
    }

    private static Level Level(string name, params SubLevel[] subLevels)
    {
        // Every level marks sub level index 2, the third, as its ticket sub level. This is valid
        // here because every Level call passes exactly three sub levels.
        return GameAssets.Make<Level>(name, "subLevels", new List<SubLevel>(subLevels), "ticketSubLevelIndex", 2);
    }

    /// <summary>A sub level; each order is a list of dish indexes into the kitchen database.</summary>
    private static SubLevel Sub(string name, KitchenInfo kitchen, SubLevel.LimitType limitType, int limit, SubLevel.SecondaryLimitType secondary,
        SubLevel.GoalType goalType, int goal, params int[][] orders)
    {
        // Each int array becomes one Order whose intDishes are dish indexes; {0, 1} is an order of
        // a dough and a cream dough.
        List<Order> orderList = new List<Order>();
        foreach (int[] dishes in orders)
        {
            Order order = new Order();
            order.intDishes.AddRange(dishes);
            orderList.Add(order);
        }
        // The limit's field name depends on the limit type. "1_2" with time and 40 sets timeLimit
        // to 40, while "1_1" with customerCount and 3 sets customerLimit to 3. Every sub level
        // rewards 1 gem, spaces customers 1 to 3 s apart and gives them 30 s of patience.
        return GameAssets.Make<SubLevel>("subLevel" + name, "myKitchenInfo", kitchen, "myLimitType", limitType,
            limitType == SubLevel.LimitType.time ? "timeLimit" : "customerLimit", limit, "mySecondaryLimitType", secondary,
            "myGoalType", goalType, "goalAmount", goal, "gemReward", 1, "timeBetweenCustomers", new Vector2(1f, 3f),
            "customerPatience", 30f, "orderList", orderList);
    }

    private static Sprite Art(string name)
    {
        // Art depends on GameAssets.Placeholder returning a Sprite when asked for typeof(Sprite);
        // otherwise the cast throws.
        return (Sprite)GameAssets.Placeholder(typeof(Sprite), name);
    }

    public static void Build()
    {
        BuildKitchen();
    }

    /// <summary>The event kitchen is the same kitchen, played on an event level (kitchen index -1).</summary>
    public static void BuildEvent()
    {
        // The event exit is added after the whole kitchen exists, on top of the same hierarchy
        // that Build makes.
        BuildKitchen();
        TutorialAndEventParts.EventKitchenExit();
    }

    private static void BuildKitchen()
    {
        // The root has no parent, so the kitchen is a top-level object, and the HUD hangs under
        // it.
        GameObject root = Wiring.Make("Kitchen", null);
        Transform hud = Wiring.Make("Hud", root.transform).transform;

        // These prefabs come first because the score display, goal displayer, places and customer
        // prefab refer to them, and all three are pooled at the end.
        FlyingObject flyingObject = Flying<FlyingObject>("FlyingObject");
        FlyingScore flyingScore = Flying<FlyingScore>("FlyingScore");
        ComboEffect comboEffect = ComboPrefab();

        // A combo has 4 s to continue. Combos of 3, 4 and 5 pay 3, 5 and 10 coins.
        ScoreManager scoreManager = Wiring.With(Wiring.Make<ScoreManager>(root.transform),
            "comboTimerTime", 4f, "x3ComboCoin", 3, "x4ComboCoin", 5, "x5ComboCoin", 10);
        ScoreDisplay scoreDisplay = Wiring.Make<ScoreDisplay>(hud);
        Image goalIcon = Wiring.Make("GoalIcon", scoreDisplay.transform, typeof(Image)).GetComponent<Image>();
        // Unity throws when a tag is not defined in the project, so "GoalIcon" and
        // "SecondaryLimitIcon" must exist in its tag list.
        goalIcon.gameObject.tag = "GoalIcon";
        Image secondaryLimitIcon = Wiring.Make("SecondaryLimitIcon", scoreDisplay.transform, typeof(Image)).GetComponent<Image>();
        secondaryLimitIcon.gameObject.tag = "SecondaryLimitIcon";
        Wiring.Make("Check", secondaryLimitIcon.transform, typeof(Image));
        // There are five fill objects, one per combo bar step, all under the score display.
        GameObject[] comboBarFills = new GameObject[5];
        for (int i = 0; i < comboBarFills.Length; i++)
        {
            comboBarFills[i] = Wiring.Make("ComboBarFill" + i, scoreDisplay.transform, typeof(Image));
        }
        Wiring.With(scoreDisplay, "myScoreManager", scoreManager, "goalTypeImage", goalIcon, "secondaryLimitImage", secondaryLimitIcon,
            "comboBarFills", comboBarFills, "comboEffectPrefab", comboEffect, "timeToUpdateScore", 0.5f);
        // The goal menu opens on unscaled time, the level paused, and its clip's event starts the level.
        TargetDisplayer targetDisplayer = Wiring.Make("TargetDisplayer", hud, typeof(Animator), typeof(TargetDisplayer)).GetComponent<TargetDisplayer>();
        Animator goalAnimator = targetDisplayer.GetComponent<Animator>();
        goalAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Wiring.ClipEvent(goalAnimator, "Open", "OnMenuOpened");
        // The goal text starts with an empty term. The displayer gets its Localize, its parameters
        // manager, and one localized string per goal type and secondary limit type.
        GameObject goalText = LocalizedText(targetDisplayer.transform, "GoalText", "");
        Wiring.With(targetDisplayer, "animator", goalAnimator, "flyingObjectPrefab", flyingObject, "goalText", goalText.GetComponent<Localize>(),
            "goalAmountLocalizationParamsManager", goalText.GetComponent<LocalizationParamsManager>(),
            "coinText", new LocalizedString("UI/Goal_Coins"), "dishText", new LocalizedString("UI/Goal_Dishes"), "likeText", new LocalizedString("UI/Goal_Likes"),
            "noBurnText", new LocalizedString("UI/NoBurn"), "noTrashText", new LocalizedString("UI/NoTrash"),
            "noUnhappyCustomerText", new LocalizedString("UI/NoUnhappyCustomer"));

        LevelManager levelManager = Wiring.Make<LevelManager>(root.transform);
        // Customers stand at x = -200 and 200, and enter from x = -900 and 900. All these points
        // are at y = 300 under the level manager.
        List<CustomerPosition> positions = new List<CustomerPosition> { Position(levelManager.transform, -200f), Position(levelManager.transform, 200f) };
        List<GameObject> entrances = new List<GameObject> { Point("EnterLeft", levelManager.transform, -900f), Point("EnterRight", levelManager.transform, 900f) };
        Wiring.With(levelManager, "customerPositions", positions, "instantiationPosition", entrances,
            "customerPrefab", CustomerPrefab(flyingScore), "myScoreManager", scoreManager,
            "closedString", new LocalizedString("UI/Closed"), "timeUpString", new LocalizedString("UI/TimeUp"));

        // The tray is built before the oven and both before the dispensers, since each station is
        // handed the manager that comes after it.
        ServePlaceManager trayManager = Wiring.Make<ServePlaceManager>(root.transform, "Tray");
        List<ServePlace> servePlaces = new List<ServePlace>();
        for (int i = 0; i < 2; i++)
        {
            // Serve places get an Animation component. Bake places get a radial timer instead, and
            // both kinds use the flying object prefab to move dishes.
            ServePlace place = Wiring.Make("ServePlace" + i, trayManager.transform, typeof(Image), typeof(Animation), typeof(ServePlace)).GetComponent<ServePlace>();
            servePlaces.Add(Wiring.With(place, "FlyingDishPrefab", flyingObject));
        }
        Wiring.With(trayManager, "myParams", tray, "places", servePlaces);

        BakePlaceManager ovenManager = Wiring.Make<BakePlaceManager>(root.transform, "Oven");
        List<BakePlace> bakePlaces = new List<BakePlace>();
        for (int i = 0; i < 2; i++)
        {
            BakePlace place = Wiring.Make("BakePlace" + i, ovenManager.transform, typeof(Image), typeof(BakePlace)).GetComponent<BakePlace>();
            bakePlaces.Add(Wiring.With(place, "FlyingDishPrefab", flyingObject, "radialTimerDisplay", RadialTimer(place.transform)));
        }
        // The oven passes its baked dough on to the tray manager.
        Wiring.With(ovenManager, "myParams", oven, "places", bakePlaces, "nextPlaceManager", trayManager);

        // These are kept because both managers' altParams are cleared once the hierarchy is
        // filled.
        SideDishDispenserManager doughManager = DispenserStation(root.transform, "DoughDispenser", doughDispenser, ovenManager);
        SideDishDispenserManager creamManager = DispenserStation(root.transform, "CreamDispenser", creamDispenser, trayManager);

        // Tapping continue on the win menu leaves through the level manager's ExitScene, and
        // tapping upgrade goes to UpgradeScene.
        WinMenu winMenu = Wiring.Make("WinMenu", hud, typeof(Animator), typeof(WinMenu)).GetComponent<WinMenu>();
        Wiring.Make("Buttons", winMenu.transform, typeof(FinishButtonController_GamePlay));
        OnTap(winMenu.transform, "ContinueButton", levelManager.ExitScene);
        OnTap(winMenu.transform, "UpgradeButton", levelManager.UpgradeScene);
        LoseMenu loseMenu = Wiring.Make("LoseMenu", hud, typeof(Animator), typeof(LoseMenu)).GetComponent<LoseMenu>();
        OnTap(loseMenu.transform, "ContinueButton", levelManager.ExitScene);
        // The lose menu's score text shows the UI/LoseScore term, and its parameters manager is
        // handed to LoseMenu.
        Wiring.Set(loseMenu, "localizationParamsManager", LocalizedText(loseMenu.transform, "ScoreText", "UI/LoseScore").GetComponent<LocalizationParamsManager>());
        FailMenu failMenu = Wiring.Make("FailMenu", hud, typeof(Animator), typeof(FailMenu)).GetComponent<FailMenu>();
        // OnTap returns the button, so the same call both wires OnUseBooster and stores the button
        // as useBoosterButton.
        Wiring.Set(failMenu, "useBoosterButton", OnTap(failMenu.transform, "UseBoosterButton", failMenu.OnUseBooster));
        OnTap(failMenu.transform, "WatchAdButton", failMenu.OnWatchAd);
        OnTap(failMenu.transform, "CloseButton", failMenu.Close);
        VideoAd videoAd = Wiring.Make<VideoAd>(failMenu.transform);
        // The ad's zone comes from ReviveZone, and its show event calls back into the fail menu.
        // The menu is 900 wide with the ad button and 600 wide without it.
        videoAd.zoneId = ReviveZone();
        UnityEventTools.AddPersistentListener(videoAd.showEvent, failMenu.OnVideoAdShowEvent);
        Wiring.With(failMenu, "videoAd", videoAd, "withAdWidth", 900f, "withoutAdWidth", 600f,
            "header_burn", new LocalizedString("UI/Fail_Burn"), "header_trash", new LocalizedString("UI/Fail_Trash"),
            "header_noCustomer", new LocalizedString("UI/Fail_NoCustomer"), "header_noTime", new LocalizedString("UI/Fail_NoTime"),
            "header_unhappyCustomer", new LocalizedString("UI/Fail_UnhappyCustomer"), "prompt_secondChance", new LocalizedString("UI/Prompt_SecondChance"),
            "prompt_customer", new LocalizedString("UI/Prompt_Customers"), "prompt_customer_ad", new LocalizedString("UI/Prompt_Customers_Ad"),
            "prompt_time", new LocalizedString("UI/Prompt_Time"), "prompt_time_ad", new LocalizedString("UI/Prompt_Time_Ad"));

        // Each of the four toggleable boosters gets an image display on the HUD. The two
        // consumable ones get buttons whose "Button" child calls OnClick.
        foreach (string booster in new[] { "doubleProfitBooster", "instantCookBooster", "noBurnBooster", "waiterBooster" })
        {
            BoosterDisplay display = Wiring.Make(booster + "Display", hud, typeof(Image), typeof(BoosterDisplay)).GetComponent<BoosterDisplay>();
            Wiring.With(display, "myBooster", GameAssets.Get<ToggleableBooster>(booster), "myImage", display.GetComponent<Image>());
        }
        foreach (string booster in new[] { "puddingBooster", "cupcakeBooster" })
        {
            BoosterButton button = Wiring.Make(booster + "Button", hud, typeof(BoosterButton)).GetComponent<BoosterButton>();
            Wiring.Set(button, "myBooster", GameAssets.Get<ConsumableBooster>(booster));
            OnTap(button.transform, "Button", button.OnClick);
        }
        PauseMenu(hud, levelManager);
        // The store's windows, which the pause menu's boosters and the fail menu's gem revive open.
        WorldSceneParts.Shop(hud);
        // The music plays with the scene and when the level goes on, and stops when the level ends and with the scene.
        Wiring.With(Wiring.Make<BGMPlayer>(root.transform), "musics", new List<AudioEvent> { GameAssets.Get<AudioEvent>("kitchenMusic") },
            "playOnEnable", true, "stopOnDisable", true, "eventsToPlayOn", new[] { GameAssets.Get<GameEvent>("playBgmEvent") },
            "eventsToStopOn", new[] { GameAssets.Get<GameEvent>("stopBgmEvent") });
        // Both database entries share the one dish prefab, so pooling dish 0's prefab covers both
        // dishes. The flying object, flying score and combo effect are pooled with it.
        Wiring.Set(Wiring.Make<PoolInitializer>(root.transform), "poolPrefabs",
            new List<PooledMonobehaviour> { Database.GetPrefab(Database.GetIdFromIndex(0)), flyingObject, flyingScore, comboEffect });

        Wiring.Fill(root);
        TutorialAndEventParts.KitchenTutorials();

        // The references that the scene leaves empty on purpose.
        Wiring.Set(doughManager, "altParams", null);
        Wiring.Set(creamManager, "altParams", null);
        foreach (PopupMenu menu in hud.GetComponentsInChildren<PopupMenu>(true))
        {
            Wiring.Set(menu, "ShowEvent", null);
            Wiring.Set(menu, "HideEvent", null);
        }
        // The level manager's banner field has to be set by this point, since it is read and
        // hidden here.
        Wiring.Get<GameObject>(levelManager, "banner").SetActive(false);
    }

    /// <summary>
    /// The back key and the pause menu: with no window open the back key pauses the level and opens the menu; closing it
    /// (its resume or the back key) goes on with the level and applies the boosters toggled in it. Its exit leaves the level,
    /// at once with unlimited energy, else after a warning that the level's energy is lost. It holds the music and sound
    /// settings.
    /// </summary>
    private static void PauseMenu(Transform hud, LevelManager levelManager)
    {
        // The gameplay back button's OnNothingToClose first pauses the level with true, then opens
        // the pause menu. Its OnClose unpauses with false before raising ApplyBoosterEvent, in
        // that listener order.
        Wiring.Make<BackButton>(hud);
        PopupMenu pauseMenu = Wiring.Make("PauseMenu", hud, typeof(Animator), typeof(PopupMenu)).GetComponent<PopupMenu>();
        UnityEvent nothingToClose = Wiring.Get<UnityEvent>(Wiring.Make<GameplayBackButton>(hud), "OnNothingToClose");
        UnityEventTools.AddBoolPersistentListener(nothingToClose, levelManager.SetPause, true);
        UnityEventTools.AddPersistentListener(nothingToClose, pauseMenu.Open);
        UnityEvent onClose = Wiring.Get<UnityEvent>(pauseMenu, "OnClose");
        UnityEventTools.AddBoolPersistentListener(onClose, levelManager.SetPause, false);
        UnityEventTools.AddPersistentListener(onClose, GameAssets.Get<GameEvent>("ApplyBoosterEvent").Raise);
        OnTap(pauseMenu.transform, "ResumeButton", pauseMenu.Close);
        foreach (string booster in new[] { "doubleProfitBooster", "instantCookBooster", "noBurnBooster", "waiterBooster" })
        {
            // Each toggle's image is the Image of its own "Button" child, which calls the toggle's
            // OnClick.
            BoosterToggle toggle = Wiring.Make<BoosterToggle>(pauseMenu.transform, booster + "Toggle");
            Wiring.With(toggle, "myBooster", GameAssets.Get<ToggleableBooster>(booster), "myImage", OnTap(toggle.transform, "Button", toggle.OnClick).GetComponent<Image>());
        }
        // The music and sound toggles (their sprites: 0 off, 1 on) and the links to the game's pages.
        Setting setting = Wiring.Make<Setting>(pauseMenu.transform);
        Wiring.With(setting, "musicBtn_image", OnTap(setting.transform, "Music", setting.Music_set).GetComponent<Image>(),
            "soundBtn_image", OnTap(setting.transform, "Sound", setting.Sound_set).GetComponent<Image>(),
            "toggleSprite", WorldSceneParts.Art("toggle"));
        OnTap(setting.transform, "Instagram", setting.Button_insta);
        OnTap(setting.transform, "Home", setting.Button_home);

        // The warning popup's cancel button only closes it. Its exit button is one of the two
        // leave paths below.
        PopupMenu warning = Wiring.Make("ExitWarning", hud, typeof(Animator), typeof(PopupMenu)).GetComponent<PopupMenu>();
        LocalizedText(warning.transform, "Text", "UI/ExitLevelWarning");
        OnTap(warning.transform, "CancelButton", warning.Close);
        PauseMenuExitButton exit = Wiring.Make<PauseMenuExitButton>(pauseMenu.transform, "ExitButton");
        OnTap(exit.transform, "Button", exit.OnClick);
        UnityEventTools.AddPersistentListener(Wiring.Get<UnityEvent>(exit, "OnLimitedEnergy"), warning.Open);
        // Both leave paths, the unlimited-energy exit and the warning's exit button, unpause the
        // level before ExitScene. They get the same two listeners in the same order.
        foreach (UnityEvent leave in new UnityEvent[] { Wiring.Get<UnityEvent>(exit, "OnUnlimitedEnergy"), Wiring.Make<Button>(warning.transform, "ExitButton").onClick })
        {
            UnityEventTools.AddBoolPersistentListener(leave, levelManager.SetPause, false);
            UnityEventTools.AddPersistentListener(leave, levelManager.ExitScene);
        }
    }

    private static SideDishDispenserManager DispenserStation(Transform parent, string name, SideDishDispenserManagerParameters parameters, BasePlaceManager next)
    {
        // Each station has one manager with a single dispenser, which carries an Image, an
        // Animation, a radial timer and the next manager it feeds.
        SideDishDispenserManager manager = Wiring.Make<SideDishDispenserManager>(parent, name + "Manager");
        SideDishDispenser dispenser = Wiring.Make(name, manager.transform, typeof(Image), typeof(Animation), typeof(SideDishDispenser)).GetComponent<SideDishDispenser>();
        Wiring.With(dispenser, "nextPlaceManager", next, "radialTimerDisplay", RadialTimer(dispenser.transform));
        return Wiring.With(manager, "myParams", parameters, "dispensers", new List<SideDishDispenser> { dispenser });
    }

    private static RadialTimerDisplay RadialTimer(Transform parent)
    {
        RadialTimerDisplay timer = Wiring.Make<RadialTimerDisplay>(parent, "RadialTimer");
        GameObject content = Wiring.Make("Content", timer.transform);
        // The timer's content starts inactive.
        content.SetActive(false);
        return Wiring.With(timer, "content", content);
    }

    private static CustomerPosition Position(Transform parent, float x)
    {
        // The object is named Left for a negative x and Right otherwise, so -200 gives
        // CustomerPositionLeft and 200 gives CustomerPositionRight.
        CustomerPosition position = Wiring.Make<CustomerPosition>(parent, "CustomerPosition" + (x < 0 ? "Left" : "Right"));
        position.transform.localPosition = new Vector3(x, 300f, 0f);
        GameObject popup = Wiring.Make("Popup", position.transform, typeof(Animation));
        List<DishDisplay> dishDisplays = new List<DishDisplay>();
        // Two dish displays per popup match the orders above, whose arrays hold one or two dishes.
        for (int i = 0; i < 2; i++)
        {
            dishDisplays.Add(Wiring.Make("DishDisplay" + i, popup.transform, typeof(Image), typeof(Animation), typeof(DishDisplay)).GetComponent<DishDisplay>());
        }
        return Wiring.With(position, "popup", popup.GetComponent<Animation>(), "dishDisplays", dishDisplays);
    }

    private static GameObject Point(string name, Transform parent, float x)
    {
        GameObject point = Wiring.Make(name, parent);
        // The point is an empty object, used only for its position at (x, 300) under the level
        // manager.
        point.transform.localPosition = new Vector3(x, 300f, 0f);
        return point;
    }

    /// <summary>The customer prefab: walks in, shows its orders at its position, waits, pays and walks out.</summary>
    private static GameObject CustomerPrefab(FlyingScore flyingScore)
    {
        GameObject prefab = EngineLoop.CreatePrefab("Customer");
        prefab.AddComponent<Animator>();
        Customer customer = prefab.AddComponent<Customer>();
        // The customer moves at 1200, and timeToAdd and audioInterval are both 5 s. It gets the
        // flying score prefab before Fill completes the prefab.
        Wiring.With(customer, "moveSpeed", 1200, "timeToAdd", 5f, "audioInterval", 5f, "flyingScorePrefab", flyingScore);
        Wiring.Fill(prefab);
        return prefab;
    }

    private static T Flying<T>(string name) where T : FlyingObjectBase
    {
        GameObject prefab = EngineLoop.CreatePrefab(name);
        prefab.AddComponent<Image>();
        T flying = prefab.AddComponent<T>();
        // Every flying prefab starts with a pool of three.
        Wiring.Set(flying, "initialPoolSize", 3);
        Wiring.Fill(prefab);
        return flying;
    }

    private static ComboEffect ComboPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("ComboEffect");
        ComboEffect combo = prefab.AddComponent<ComboEffect>();
        // The three terms, in order, give the fonts for combos 3, 4 and 5, the same counts as the
        // ScoreManager's combo coin fields.
        Wiring.Set(combo, "comboCountTextFonts", new[] { new LocalizedString("Combo3"), new LocalizedString("Combo4"), new LocalizedString("Combo5") });
        Wiring.Fill(prefab);
        return combo;
    }

    /// <summary>A text under parent that shows a term, with its parameters.</summary>
    public static GameObject LocalizedText(Transform parent, string name, string term)
    {
        GameObject text = Wiring.Make(name, parent, typeof(TMPro.TextMeshProUGUI), typeof(Localize), typeof(LocalizationParamsManager));
        // An empty term, as the goal text uses, leaves the text to be set through its Localize
        // later.
        text.GetComponent<Localize>().mTerm = term;
        return text;
    }

    /// <summary>A button under parent whose tap calls the given method, as wired in the Inspector.</summary>
    public static Button OnTap(Transform parent, string name, UnityAction call)
    {
        Button button = Wiring.Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // The tap is a persistent listener, and the button is returned so callers can keep it or
        // take its Image.
        UnityEventTools.AddPersistentListener(button.onClick, call);
        return button;
    }

    private static string ReviveZone()
    {
        // The first video zone's name is used. "revive" is the fallback when the settings asset is
        // missing or its zone list is null or empty.
        MonetizationSettings settings = Resources.Load<MonetizationSettings>("Monetization Settings");
        return settings != null && settings.VideoZones != null && settings.VideoZones.Count > 0 ? settings.VideoZones[0].zoneName : "revive";
    }
}
