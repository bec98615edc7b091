/*
 * Draws a tuning level as a row of NGUI color-tagged ">" marks and animates the row growing from
 * empty to full length over half a second. SetRange clears all three labels, then starts a
 * coroutine on the one chosen by id. The coroutine rebuilds the string every frame with more marks
 * until the time fraction reaches 1.
 */
using System.Collections;
using System.Text;

using UnityEngine;

public class MainMenuTuningBarAnimation : MonoBehaviour
{
    public UILabel engineTuningLabel;
    public UILabel runningGearTuningLabel;
    public UILabel bodyTuningLabel;

    private float animationTime = 0.5f;

    /// <summary>
    /// markCount is the number of marks drawn so far, not the final length. Marks below minCount
    /// are white, marks from minCount up to current are orange, and the rest are gray; e.g.
    /// markCount 5, minCount 1, current 3 gives white, orange, orange, gray, gray.
    /// </summary>
    private string CreateTuningBarString(int markCount, int minCount, int current)
    {
        StringBuilder result = new StringBuilder();

        for (int i = 0; i < markCount; i++)
        {
            if (i < minCount)
            {
                result.Append("[FFFFFF]>[-]");
            }
            else
            {
                if (i < current)
                {
                    result.Append("[FFA100]>[-]");
                }
                else
                {
                    result.Append("[808080]>[-]");
                }
            }
        }

        return result.ToString();
    }

    private IEnumerator StartTuningbarAnimation(float startTime, int maxCount, int minCount, int current, UILabel label)
    {
        yield return null;

        float endTime = startTime + animationTime;

        while (true)
        {
            yield return null;
            // t runs from 0 to 1 over animationTime; with maxCount 10, at 0.25 s t is 0.5 and 5
            // marks show. The break comes after drawing, so the final frame always shows all
            // maxCount marks.
            float t = Mathf.InverseLerp(startTime, endTime, Time.time);
            int shownCount = (int)Mathf.Lerp(0f, maxCount, t);

            label.text = CreateTuningBarString(shownCount, minCount, current);

            if (t >= 1f)
            {
                break;
            }
        }
    }

    public void SetRange(int min, int max, int current, int id)
    {
        engineTuningLabel.text = string.Empty;
        runningGearTuningLabel.text = string.Empty;
        bodyTuningLabel.text = string.Empty;

        float time = Time.time;

        // id 0 is engine, 1 is body and 2 is running gear; any other id leaves all three labels
        // empty. A coroutine from an earlier call is not stopped here and keeps writing its own
        // label until its half second ends.
        if (id == 0)
        {
            StartCoroutine(StartTuningbarAnimation(time, max, min, current, engineTuningLabel));
        }
        else
        {
            if (id == 2)
            {
                StartCoroutine(StartTuningbarAnimation(time, max, min, current, runningGearTuningLabel));
            }
            else
            {
                if (id == 1)
                {
                    StartCoroutine(StartTuningbarAnimation(time, max, min, current, bodyTuningLabel));
                }
            }
        }
    }
}
