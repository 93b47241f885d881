/*
 * Dispenses one side-dish ingredient, taking all its parameters from a SideDishDispenserManager
 * that must be set through SetDispenserManager before Start runs. Start hides the dispenser when
 * it or its ingredient is locked. Otherwise Start assigns the sprites, pins the preparation
 * display to the sprite's pivot and plays a one-time unlock animation. Prepare wraps the base
 * preparation with the manager's begin and end callbacks, which drive the shared looping audio.
 * Update toggles the preparing and idle effects each frame and starts preparation by itself for
 * auto-type parameters when the dispenser is empty and a next place is free.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SideDishDispenser : Dispenser
{
    [SerializeField] private RectTransform preparationDisplay;
    [SerializeField] private Image containerImage;
    [SerializeField] private GameObject idleEffect;
    [SerializeField, Tooltip("Enable this if you want the sprite of the dispenser to be controlled from the scene.\n For example, you can use an UpgradableSpriteDisplayer instead")] private bool dontUseSpriteFromParameters;
    [FormerlySerializedAs("effect"), SerializeField] private GameObject preparationEffect;

    private SideDishDispenserManager myDispenserManager;
    /// <summary>
    /// Set by the manager in Awake; when true, Start deactivates the object and OnPointerDown
    /// ignores presses.
    /// </summary>
    [ShowNonSerializedField] protected bool isLocked = false;
    public bool IsLocked { get => isLocked; set => isLocked = value; }

    private void Start()
    {
        // The lock is read only here, so changing IsLocked afterwards affects only OnPointerDown.
        if (MyParams().BaseIngredientToInstantiate.IsLocked || isLocked)
        {
            gameObject.SetActive(false);

            if (containerImage != null)
                containerImage.gameObject.SetActive(false);
        }
        else
        {
            // With dontUseSpriteFromParameters set, the sprite placed in the scene is left as is.
            if (!dontUseSpriteFromParameters)
                MyImage.sprite = myDispenserManager.MyParams.DispenserSprite;

            MyImage.color = Color.white;

            // This must run after the sprite is assigned because it reads MyImage.sprite; with no
            // sprite it only logs a warning.
            SetPreparationDisplayPosition();
            if (containerImage != null)
                containerImage.sprite = myDispenserManager.MyParams.IngredientToInstantiate.ContainerSprite;

            if (MyParams().BaseIngredientToInstantiate.IsRecentlyUnlocked_Gameplay)
            {
                MyAnimation.Play("DispenserUnlock");
                // Clearing the flag makes the unlock animation play only once.
                MyParams().BaseIngredientToInstantiate.IsRecentlyUnlocked_Gameplay = false;
            }
        }
    }

    [Button] private void SetPreparationDisplayPosition()
    {
        if (MyImage.sprite == null)
        {
            Debug.LogWarning("Sprite is null!", this);
            return;
        }

        // Finds where the sprite's pivot lands when the sprite is fitted inside the root rect with
        // its aspect ratio kept.
        Vector2 rootSize = GetComponent<RectTransform>().sizeDelta;
        Vector2 size = MyImage.sprite.rect.size;

        Vector2 expandedSize;
        expandedSize = new Vector2();

        float spriteAspect = size.x / size.y;
        float rootAspect = rootSize.x / rootSize.y;

        // if the spriteis wider than the root in relative terms
        if (spriteAspect > rootAspect)
        {
            // than it fits to the width
            expandedSize.x = rootSize.x;
            expandedSize.y = expandedSize.x / spriteAspect;
        }
        else
        {
            // otherwise is fits to the height
            expandedSize.y = rootSize.y;
            expandedSize.x = expandedSize.y * spriteAspect;
        }

        Vector2 pivot = MyImage.sprite.pivot;
        Vector2 normalizedPivot = new Vector2(pivot.x / size.x, pivot.y / size.y);
        // Example: root 200x100 with a 100x100 sprite fits by height, so expanded is 100x100;
        // pivot (50,25) normalizes to (0.5,0.25), giving anchor x = 0*100/200+0.5 = 0.5 and y =
        // -0.25*100/100+0.5 = 0.25.
        Vector2 anchor = new Vector2((normalizedPivot.x - 0.5f) * expandedSize.x / rootSize.x + 0.5f, (normalizedPivot.y - 0.5f) * expandedSize.y / rootSize.y + 0.5f);

        preparationDisplay.anchorMin = anchor;
        preparationDisplay.anchorMax = anchor;
        // Equal min and max anchors with a zero offset put the display's pivot exactly on the
        // computed point.
        preparationDisplay.anchoredPosition = Vector2.zero;
    }

    protected override IEnumerator Prepare()
    {
        // The container image is shown during preparation and hidden afterwards only when
        // ServePlaceIsSelf is set.
        if(containerImage != null)
            containerImage.enabled = true;

        // The begin and end calls bracket the base coroutine; the manager stops the shared loop
        // only when no dispenser is still preparing.
        myDispenserManager.OnPreparationBegin();

        yield return base.Prepare();

        myDispenserManager.OnPreparationEnd();

        if (myDispenserManager.MyParams.ServePlaceIsSelf && containerImage != null)
            containerImage.enabled = false;
    }

    public void OnPointerDown3()
    {
        // Passes null event data into the same press path, for callers with no event.
        OnPointerDown(null);
    }

    public void OnPointerDown2(BaseEventData eventData)
    {
        // The explicit cast throws InvalidCastException if the event data is not a
        // PointerEventData.
        OnPointerDown((PointerEventData)eventData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!isLocked)
        {
            // A press goes through when the dispenser is ready, when ServePlaceIsSelf is off, or
            // when some next place meets DispenseCondition. A self-serving dispenser that isn't
            // ready therefore ignores presses while no place is free.
            if(myState == State.ready || !myDispenserManager.MyParams.ServePlaceIsSelf || nextPlaceManager.HasPlace(out var _, DispenseCondition))
                base.OnPointerDown(eventData);
        }
    }

    private void Update()
    {
        // Both effect objects are set every frame to opposite states, and neither has a null
        // check.
        preparationEffect.SetActive(MyState == State.preparing);
        idleEffect.SetActive(myState != State.preparing);

        // Auto preparation needs auto operation type, the empty state and at least one available
        // next place.
        if (MyParams().MyPreparationType == DispenserParameters.OperationType.auto && MyState == State.empty && nextPlaceManager.AvailablePlacesCount(DispenseCondition) > 0)
            StartCoroutine(Prepare());
    }

    public void SetDispenserManager(SideDishDispenserManager newDispenserManager)
    {
        // A manager can be assigned only once; a second call logs an error and keeps the first.
        if(myDispenserManager == null)
            myDispenserManager = newDispenserManager;
        else
        Debug.LogError("THIS PLACE ALREADY HAS A DISPENSERMANAGER ASSIGNED!");
    }

    public void SetServePlaceUnlockCount(int unlockedCount)
    {
        // Used by the manager in single-device mode to limit how many serve places this
        // dispenser's next place manager treats as unlocked.
        nextPlaceManager.OverrideUnlockedCount(unlockedCount);
    }

    protected override DispenserParameters MyParams()
    {
        // All parameter reads go through the manager, so this throws NullReferenceException if no
        // manager has been assigned.
        return myDispenserManager.MyParams;
    }
}
