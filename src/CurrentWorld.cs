using UnityEngine;

/// <summary>
/// Runtime world selection; LoadingManager sets it at each start from the saved level states.
/// </summary>
[CreateAssetMenu(menuName = ("MainMenu/CurrentWorld"))]
public class CurrentWorld : ScriptableObject
{
    public int PreviousWorldNumber { get; set; }

    private int currentWorldNumber;
    public int CurrentWorldNumber
    {
        get => currentWorldNumber;
        // Every assignment shifts the old value into PreviousWorldNumber, even when the value is
        // the same.
        set
        {
            PreviousWorldNumber = currentWorldNumber;
            currentWorldNumber = value;
        }
    }

    public int LastUnlockedWorld { get; set; }

    public bool IsEventWorld { get; set; }
}
