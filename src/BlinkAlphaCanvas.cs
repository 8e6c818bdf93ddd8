/*
 * Fades a CanvasGroup's alpha back and forth between targetAlpha and originalAlpha, one
 * blinkIntervalTime per leg, pausing blinkStopTime at each end. A coroutine started on every
 * enable drives the fade, while the elapsed time and direction live in fields, so they carry over
 * a disable.
 */
using UnityEngine;
using System.Collections;

public class BlinkAlphaCanvas : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    public float blinkIntervalTime = 0.7f;         // Interval Time of each Blink
    public float blinkStopTime = 0.2f;             // Blink Delay between Interval

    public bool isUnScaledTime = true;

    private float blinkTotalTime;                   // Interval Calc Value
    [Range(0f, 1f)]
    public float targetAlpha;

    [Range(0f, 1f)]
    public float originalAlpha = 1f;        // 처음 시작할때의 수치.

    bool visibleOn;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = GetComponentInChildren<CanvasGroup>();
        }
    }

    void OnEnable()
    {
        StartCoroutine("BlinkCoroutine");
    }

    IEnumerator BlinkCoroutine()
    {
        float newAlpha = canvasGroup.alpha;
        // Built once, with blinkStopTime read when the coroutine starts, and reused for every
        // pause, so a change to blinkStopTime applies only from the next enable.
        object wait = null;

        if (isUnScaledTime)
            wait = new WaitForSecondsRealtime(blinkStopTime);
        else
            wait = new WaitForSeconds(blinkStopTime);
        
        while (true)
        {
            if (isUnScaledTime)
                blinkTotalTime += Time.unscaledDeltaTime;
            else
                blinkTotalTime += Time.deltaTime;
            // 심박 수치르 구간계산하여 색상 블랜딩 하기.
            float ratio = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);

            float toAlpha, fromAlpha;

            // The first leg (visibleOn false) runs from targetAlpha to originalAlpha; with target
            // 0, original 1, interval 0.7 and 0.35 s elapsed, ratio is 0.5 and alpha 0.5.
            if (visibleOn == false)
            {
                toAlpha = originalAlpha;
                fromAlpha = targetAlpha;
            }
            else
            {
                toAlpha = targetAlpha;
                fromAlpha = originalAlpha;
            }
            
            newAlpha = Mathf.Lerp(fromAlpha, toAlpha, ratio);

            if (canvasGroup != null)
            {
                canvasGroup.alpha = newAlpha;
            }

            if (blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0f;
                visibleOn = !visibleOn;
                // After the pause, the yield below adds one more frame before time accrues again.
                yield return wait;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Restores the starting alpha only; the timer and direction stay as they are, so a running
    /// blink overwrites this alpha on its next frame.
    /// </summary>
    public void Reset()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = originalAlpha;
        }
    }
}
