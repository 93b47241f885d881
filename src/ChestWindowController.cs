/*
 * Raises the configured chest-opened event, either at once or after a one-second delay.
 */
using UnityEngine;

public class ChestWindowController : MonoBehaviour {

    [SerializeField] GameEvent OnChestOpenedEvent;

    public void DelayOnChestOpend() {
        // Unity finds the method by this string name, so renaming OnChestOpened breaks this call.
        Invoke("OnChestOpened", 1);
    }

    public void OnChestOpened() {
        OnChestOpenedEvent.Raise();
    }
}
