using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the loaded kitchen level as a player would: it reads the orders that the waiting customers show, taps the
/// dispensers and places to prepare, bake and serve them, steps the loop, and stops when a result menu opens.
/// </summary>
public static class KitchenPlayer
{
    /// <summary>What the game showed when the level ended.</summary>
    public class Result
    {
        public string Menu;
        public SubLevel.GoalType GoalType;
        public int Score;
        public int Goal;
        public int CoinsEarned;
        public int ComboCoinsEarned;
        public int Taps;
        public float Seconds;

        public override string ToString()
        {
            return Menu + ": " + GoalType + " " + Score + "/" + Goal + ", coins earned " + CoinsEarned + " + combo " + ComboCoinsEarned
                + " (" + Taps + " taps, " + Seconds.ToString("0.0") + " s)";
        }
    }

    private const float Frame = 1f / 30f;
    private static readonly Dictionary<object, float> lastTaps = new Dictionary<object, float>();
    private static int taps;
    private static TargetDisplayer shownTarget;

    /// <summary>
    /// Plays the current level from its goal menu to its result. A fail menu is answered as the player chooses:
    /// declined by default, which loses the level. Prints each step when log is set.
    /// </summary>
    public static Result Play(float maxSeconds = 300f, bool log = true, bool declineFailMenu = true)
    {
        lastTaps.Clear();
        taps = 0;
        float start = Time.unscaledTime;
        ShowTarget(log);
        LevelManager levelManager = LevelManager.Instance;
        if (levelManager == null)
        {
            Console.WriteLine("  no kitchen level is loaded");
            return new Result { Menu = "none" };
        }
        WinMenu winMenu = GameHost.Find<WinMenu>();
        LoseMenu loseMenu = GameHost.Find<LoseMenu>();
        FailMenu failMenu = GameHost.Find<FailMenu>();
        float nextLog = 0f;
        while (Time.unscaledTime - start < maxSeconds)
        {
            if (IsShown(winMenu) || IsShown(loseMenu))
            {
                break;
            }
            if (IsShown(failMenu))
            {
                if (log)
                {
                    Console.WriteLine("  fail menu: " + Text(failMenu, "headerText"));
                }
                if (!declineFailMenu)
                {
                    break;
                }
                failMenu.Close();
            }
            else if (levelManager.MyLevelState == LevelManager.LevelState.playing)
            {
                Act();
            }
            EngineLoop.Run(0.1f, Frame);
            if (log && Time.unscaledTime >= nextLog)
            {
                nextLog = Time.unscaledTime + 5f;
                Console.WriteLine("  t=" + Time.timeSinceLevelLoad.ToString("0") + " limit " + Text(levelManager, "limitText")
                    + ", score " + Text(GameHost.Find<ScoreDisplay>(), "scoreText") + ", coins " + levelManager.MyScoreManager.TotalCoinsEarned);
            }
        }
        Result result = new Result
        {
            Menu = IsShown(winMenu) ? "WinMenu" : IsShown(loseMenu) ? "LoseMenu" : IsShown(failMenu) ? "FailMenu" : "none",
            GoalType = levelManager.CurrentGoalType,
            Score = levelManager.MyScoreManager.Score,
            Goal = levelManager.CurrentSubLevel.GoalAmount,
            CoinsEarned = levelManager.MyScoreManager.CoinsEarned,
            ComboCoinsEarned = levelManager.MyScoreManager.ComboCoinsEarned,
            Taps = taps,
            Seconds = Time.unscaledTime - start
        };
        if (log)
        {
            Console.WriteLine("  " + result);
        }
        return result;
    }

    /// <summary>
    /// The goal menu: its opening animation ends with an animation event that calls TargetDisplayer.OnMenuOpened,
    /// which flies the goal icon to the HUD and starts the level. The player reads it while it opens.
    /// </summary>
    public static void ShowTarget(bool log = true)
    {
        EngineLoop.Run(0.1f, Frame);
        if (LevelManager.Instance == null)
        {
            return;
        }
        TargetDisplayer target = GameHost.Find<TargetDisplayer>();
        if (Time.timeScale == 0f && target != null && target != shownTarget)
        {
            shownTarget = target;
            if (log)
            {
                SubLevel subLevel = LevelManager.Instance.CurrentSubLevel;
                Console.WriteLine("  target: " + Text(target, "goalText") + ", " + subLevel.MyLimitType + " " + Text(target, "limitText")
                    + (subLevel.MySecondaryLimitType == SubLevel.SecondaryLimitType.none ? "" : ", " + Text(target, "secondaryLimitText")));
            }
            EngineLoop.RunUntil(() => Time.timeScale > 0f, 5f, Frame);
        }
    }

    /// <summary>A tap on the back button of the open result menu, which leaves the kitchen.</summary>
    public static void Continue()
    {
        foreach (PopupMenu menu in new PopupMenu[] { GameHost.Find<WinMenu>(), GameHost.Find<LoseMenu>() })
        {
            if (IsShown(menu))
            {
                GameHost.Tap(menu.transform.Find("ContinueButton").GetComponent<UnityEngine.UI.Button>());
                return;
            }
        }
    }

    public static bool IsShown(PopupMenu menu)
    {
        return menu != null && Wiring.Get<bool>(menu, "isShown");
    }

    /// <summary>One look at the kitchen and the taps that it calls for.</summary>
    private static void Act()
    {
        KitchenDatabase database = LevelManager.Instance.KitchenDatabase;
        List<string> dishIds = new List<string> { database.GetIdFromIndex(0), database.GetIdFromIndex(1) };
        List<Customer> waiting = GameHost.FindAll<Customer>().Where(c => c.MyState == Customer.CustomerState.waiting).ToList();
        Dictionary<string, int> wanted = dishIds.ToDictionary(id => id, id => waiting.Count(c => c.OrderContains(id)));
        List<ServePlace> servePlaces = GameHost.FindAll<ServePlace>().Where(p => p.gameObject.activeInHierarchy && !p.IsLocked).ToList();
        List<BakePlace> bakePlaces = GameHost.FindAll<BakePlace>().Where(p => p.gameObject.activeInHierarchy && !p.IsLocked).ToList();
        SideDishDispenser doughDispenser = FindDispenser(KitchenScene.Dough);
        SideDishDispenser creamDispenser = FindDispenser(KitchenScene.Cream);

        // Serve what a customer waits for; top a plain dough with cream when a customer waits for that.
        int plainDoughs = 0;
        foreach (ServePlace place in servePlaces.Where(p => !p.IsEmpty()))
        {
            string id = DishId(place);
            if (wanted.ContainsKey(id) && wanted[id] > 0)
            {
                wanted[id]--;
                Tap(place);
            }
            else if (id == dishIds[0])
            {
                plainDoughs++;
            }
        }
        if (plainDoughs > 0 && wanted[dishIds[1]] > 0 && creamDispenser != null && creamDispenser.MyState == Dispenser.State.empty)
        {
            wanted[dishIds[1]]--;
            Tap(creamDispenser);
        }

        // Take baked dishes out to the tray; throw burned ones away.
        foreach (BakePlace place in bakePlaces)
        {
            if (place.MyState == BakePlace.State.baked && servePlaces.Any(p => p.IsEmpty()))
            {
                Tap(place);
            }
            else if (place.MyState == BakePlace.State.burned)
            {
                Tap(place);
                Tap(place, true);
            }
        }

        // Put dough in the oven while the dishes on the way are fewer than the orders.
        int onTheWay = bakePlaces.Count(p => !p.IsEmpty()) + servePlaces.Count(p => !p.IsEmpty())
            + (doughDispenser != null && doughDispenser.MyState != Dispenser.State.empty ? 1 : 0);
        if (doughDispenser != null && doughDispenser.MyState == Dispenser.State.empty && onTheWay < wanted.Values.Sum() + plainDoughs
            && bakePlaces.Any(p => p.IsEmpty()))
        {
            Tap(doughDispenser);
        }
    }

    private static SideDishDispenser FindDispenser(IngredientParameters ingredient)
    {
        return GameHost.FindAll<SideDishDispenser>().FirstOrDefault(d => d.gameObject.activeInHierarchy
            && Wiring.Get<SideDishDispenserManager>(d, "myDispenserManager").MyParams.BaseIngredientToInstantiate == ingredient);
    }

    private static string DishId(BasePlace place)
    {
        List<IngredientParameters> ingredients = new List<IngredientParameters>();
        foreach (IngredientParameters ingredient in new IngredientParameters[] { KitchenScene.Dough, KitchenScene.Cream })
        {
            if (place.ContainsIngredient(ingredient))
            {
                ingredients.Add(ingredient);
            }
        }
        return Dish.GetID(ingredients);
    }

    /// <summary>A press on a dispenser or place; a second press on the same thing waits out the double-click time unless meant.</summary>
    private static void Tap(IPointerDownHandler target, bool doubleClick = false)
    {
        float last;
        if (!doubleClick && lastTaps.TryGetValue(target, out last) && Time.unscaledTime - last < 0.5f)
        {
            return;
        }
        lastTaps[target] = Time.unscaledTime;
        taps++;
        target.OnPointerDown(new PointerEventData(EventSystem.current));
    }

    private static string Text(Component component, string field)
    {
        Component text = component == null ? null : Wiring.Get<Component>(component, field);
        return text == null ? "" : text.GetComponent<TMPro.TMP_Text>().text;
    }
}
