/*
 * Shows a coin count and, when OnAnimationFinished is called, invokes the callback from the latest
 * Show and then hides itself; each Show replaces the previous callback.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class DoubleCoinEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI coinCountText;

    event System.Action onAnimationFinished;

    public void Show(int coinCount, System.Action onAnimationFinished) {
        this.onAnimationFinished = onAnimationFinished;
        coinCountText.text = coinCount.ToString();
        gameObject.SetActive(true);
    }

    public void OnAnimationFinished(){
        onAnimationFinished?.Invoke();
        gameObject.SetActive(false);
    }
}
