/*
 * Popup that animates one task's progress bar from PreviousCount to Count over about one second.
 * It holds the result for 0.7 seconds and then plays the close animation. OnAnimationEnded hides
 * the object again, and ShowPopup reactivates it for the next task.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskPopup : MonoBehaviour
{
    public Animator animator;
    public TextMeshProUGUI taskDesc, progressText;
    public Image progressBar;
    public DailyTaskManager dailyTaskManager;

    public void ShowPopup(int index)
    {
        gameObject.SetActive(true);
        taskDesc.text = dailyTaskManager.dailyTasks[index].Description;
        StartCoroutine(Progress(index));
    }

    public IEnumerator Progress(int index)
    {
        // Clamping keeps an out-of-range index on the first or last slot.
        index = Mathf.Clamp(index, 0, dailyTaskManager.dailyTasks.Length - 1);
        float startPoint = dailyTaskManager.dailyTasks[index].PreviousCount / (float)dailyTaskManager.dailyTasks[index].Info.count;
        float endPoint = dailyTaskManager.dailyTasks[index].Count / (float)dailyTaskManager.dailyTasks[index].Info.count;
        progressBar.fillAmount = startPoint;

        progressText.text = (int)(dailyTaskManager.dailyTasks[index].Info.count * startPoint) + "/" + dailyTaskManager.dailyTasks[index].Info.count;

        var delay = new WaitForSeconds(.7f);
        float timer = 0;
        // The timer advances by frame time up to 1, so the lerp covers about one second. For
        // example, with PreviousCount 2, Count 4 and a target of 5, the bar goes from 0.4 to 0.8
        // and the text from 2/5 to 4/5. The int cast truncates, so 0.79 × 5 shows 3.
        while (timer < 1)
        {
            timer += Time.deltaTime;

            float fill = Mathf.Lerp(startPoint, endPoint, timer);
            progressBar.fillAmount = fill;
            progressText.text = (int)(dailyTaskManager.dailyTasks[index].Info.count * fill) + "/" + dailyTaskManager.dailyTasks[index].Info.count;
            yield return null;
        }

        yield return delay;
        animator.Play("TaskPopup_Close");
    }

    public void OnAnimationEnded()
    {
        gameObject.SetActive(false);
    }
}
