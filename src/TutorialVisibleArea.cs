/*
 * One highlight in the provider's pool. It moves to a target's x and y, scales its circle holder,
 * and optionally shows an outer circle and a pointing hand. While the background is tinted, the
 * outer circle appears after a 0.5 s realtime delay. With followTarget it re-reads the target
 * position every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialVisibleArea : MonoBehaviour
{
    [System.Serializable]
    public class Properties
    {
        public Transform target;
        public bool followTarget;
        public bool showCircle;
        public bool showHand;
        public float scale;
    }

    [SerializeField] private Transform circleHolder;
    [SerializeField] private Image clickableArea;
    [SerializeField] private GameObject outerCircle;
    [SerializeField] private GameObject tutorialHand;
    private bool isTinted;

    public Image MyImage => clickableArea;

    private Properties properties;

    public void Show(Properties properties)
    {
        // Without a target there is nowhere to move, so the area hides instead.
        if (properties.target == null)
        {
            Debug.LogWarning("Visible area cannot be shown without a target!");
            Hide();
            return;
        }
        this.properties = properties;
        // A scale of zero or less falls back to 1.
        float scale = properties.scale <= 0.0f ? 1.0f : properties.scale;
        circleHolder.transform.localScale = Vector3.one * scale;
        // Activated before the circle logic because a coroutine can only start on an active
        // object.
        gameObject.SetActive(true);
        if (properties.showCircle)
        {
            if (isTinted)
            {
                StartCoroutine(EnableOuterCircle());
            }
            else
            {
                outerCircle.SetActive(true);
            }
        }
        else
        {
            // Stops a pending delayed enable so it cannot turn the circle back on.
            StopAllCoroutines();
            outerCircle.SetActive(false);
        }
        tutorialHand.SetActive(properties.showHand);
        SetPosition();
        gameObject.SetActive(true);
    }

    private void SetPosition()
    {
        // Keeps the area's own z and copies only x and y from the target.
        Vector3 position = transform.position;
        position.x = properties.target.position.x;
        position.y = properties.target.position.y;
        transform.position = position;
    }

    private void Update()
    {
        // properties stays set after Hide, but Update does not run while the object is inactive.
        if (properties != null && properties.followTarget)
        {
            SetPosition();
        }
    }

    private IEnumerator EnableOuterCircle()
    {
        outerCircle.SetActive(false);
        yield return new WaitForSecondsRealtime(0.5f);
        outerCircle.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetBackgroundMode(bool isTinted)
    {
        this.isTinted = isTinted;
    }
}
