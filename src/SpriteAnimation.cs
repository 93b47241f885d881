/*
 * Plays a sprite sequence on a UI Image by swapping its sprite every few frames. It either loops
 * from the last frame back to the first or bounces back and forth.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour
{

    #region Fields

    [SerializeField]
    private Image image;

    [SerializeField]
    private Sprite[] sprites;

    [SerializeField]
    private float delay;

    [SerializeField]
    private bool hasReverse;

    private int frameIndex;
    private bool reverse;
    private int delayCounter;

    #endregion Fields

    #region Methods

    #region Unity Functions

    private void Update()
    {
        delayCounter++;

        // The delay is counted in frames, not seconds, and truncated; a delay below 1 shows a
        // frame every update.
        if (delayCounter < (int)delay)
        {
            return;
        }

        delayCounter = 0;
        image.sprite = sprites[frameIndex];

        if (!reverse)
        {
            frameIndex++;
        }
        else
        {
            frameIndex--;
        }

        // With reverse on, four sprites play 0,1,2,3,2,1,0,1 and so on; the direction flips when
        // the index reaches either end.
        if (hasReverse)
        {
            if (frameIndex == sprites.Length - 1)
            {
                reverse = true;
            }
            else if (frameIndex == 0)
            {
                reverse = false;
            }
        }
        else
        {
            // Without reverse, the index wraps to 0 after the last sprite.
            if (frameIndex == sprites.Length)
            {
                frameIndex = 0;
            }
        }
    }

    #endregion Unity Functions

    #endregion Methods
}
