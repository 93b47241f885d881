/*
 * Runs the special offer's start-of-scene bookkeeping and keeps the map button and the offer
 * window in step with it. Start reloads the cached offer and opens a new level package timer when
 * the player has just passed a package level. If offers are unlocked, it then rolls an expired
 * early package forward and starts or ends the level package timer. Only after that does it set
 * whether the button is visible. While enabled, it hides the button and closes the window whenever
 * OnSpecialOfferEnded is raised.
 */
using System;

using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private SpecialOfferInfo specialOfferInfo;

    [SerializeField]
    private SpecialOfferButton specialOfferButton;

    [SerializeField]
    private GameEvent OnSpecialOfferEnded;

    [SerializeField]
    private GameEvent OpenSpecialOfferWindowEvent;

    [SerializeField]
    private WindowController specialOfferWindow;

    #endregion Fields

    #region Methods

    #region Unity Functions

    private void Start()
    {
        specialOfferInfo.ReloadSpecialOffer();

        // Reading IsNewPackageLevel also stores a new finished level, and that can change the Type
        // read below.
        if (specialOfferInfo.LevelPackageInfo.IsNewPackageLevel)
        {
            specialOfferInfo.StartLevelTime();
        }

        if (specialOfferInfo.IsOfferAvailable)
        {
            if (!specialOfferInfo.IsCountingDown && specialOfferInfo.Type == SpecialOfferInfo.PackageType.Early)
            {
                specialOfferInfo.OnEarlyTimeEnded();
            }

            // OnEarlyTimeEnded reloads Type, so this read sees the kind that is current after any
            // early rollover.
            if (specialOfferInfo.Type == SpecialOfferInfo.PackageType.Level)
            {
                // An expired timer ends a package that is running or starts one that has not
                // begun. A live timer still starts the package once the player has reached its
                // level.
                if (!specialOfferInfo.IsCountingDown)
                {
                    if (specialOfferInfo.LevelPackageInfo.IsStarted)
                    {
                        specialOfferInfo.OnLevelTimeEnded();
                    }
                    else
                    {
                        specialOfferInfo.StartLevelTime();
                    }
                }
                else if (PlayerInfo.LevelIndex >= specialOfferInfo.LevelPackageInfo.LevelIndex && !specialOfferInfo.LevelPackageInfo.IsStarted)
                {
                    specialOfferInfo.StartLevelTime();
                }
            }
        }

        SetSpecialOfferButtonState();
    }

    private void OnEnable()
    {
        OnSpecialOfferEnded.Register(DeActivateButton);
        OnSpecialOfferEnded.Register(CloseSpecialOfferWindow);
    }

    private void OnDisable()
    {
        OnSpecialOfferEnded.UnRegister(DeActivateButton);
        OnSpecialOfferEnded.UnRegister(CloseSpecialOfferWindow);
    }

    #endregion Unity Functions

    private void SetSpecialOfferButtonState()
    {
        specialOfferButton.gameObject.SetActive(specialOfferInfo.IsButtonAvailable);
    }

    public void OpenSpecialOfferWindow()
    {
        if (specialOfferInfo.CanShowWindow)
        {
            OpenSpecialOfferWindowEvent.Raise();
            specialOfferInfo.ShownOnce = true;
        }
    }

    public bool CanOpenWindow()
    {
        // Adds the seen-once check to CanShowWindow; OpenWindow below raises the event with no
        // check at all.
        return specialOfferInfo.CanShowWindow && !specialOfferInfo.ShownOnce;
    }

    public void OpenWindow()
    {
        OpenSpecialOfferWindowEvent.Raise();
        specialOfferInfo.ShownOnce = true;
    }

    private void CloseSpecialOfferWindow()
    {
        specialOfferWindow.CloseWindow();
    }

    private void DeActivateButton()
    {
        specialOfferButton.gameObject.SetActive(false);
    }

    #endregion Methods
}
