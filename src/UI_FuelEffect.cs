/*
 * Moves an icon from where it was enabled to UIManager's target point along an easing curve. It
 * then calls AddFuel(4) on the player and FuelGaugeParticle, and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_FuelEffect : MonoBehaviour
{
    public float duration = 1.5f;
    public AnimationCurve animCurve;
    public float totalTime = 0;

    private RectTransform myRectTrans;

    private void Awake()
    {
        myRectTrans = transform as RectTransform;
    }

    private void OnEnable()
    {
        StartCoroutine(GoFuelGauge());
    }

    IEnumerator GoFuelGauge()
    {
        // The start point is read one frame after enabling, so a position set in the enabling
        // frame is the one used.
        yield return null;

        Vector3 fromPos = myRectTrans.anchoredPosition3D;
        Vector3 toPos =UIManager.Instance.target.anchoredPosition3D;


        while (true)
        {
            totalTime += Time.deltaTime;

            // Clamped so the last step lands exactly on the curve's value at 1; with a duration of
            // 1.5, a totalTime of 0.75 gives a ratio of 0.5.
            float ratio = Mathf.Clamp01(totalTime / duration);
            float realRatio = animCurve.Evaluate(ratio);
            myRectTrans.anchoredPosition3D = Vector3.Lerp(fromPos, toPos, realRatio);
            if (ratio >= 1)
                break;

            yield return null;
        }

        GameManager.Instance.player.AddFuel(4f);
        UIManager.Instance.FuelGaugeParticle();
        Destroy(gameObject);
    }

}
