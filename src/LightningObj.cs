/*
 * Each time it is enabled, fades a LineRenderer from opaque white to fully transparent over 0.4 s,
 * after a 0.2 s delay.
 */
using DG.Tweening;
using UnityEngine;

public class LightningObj : MonoBehaviour
{
    LineRenderer liner;

    private void Awake()
    {
        liner = GetComponent<LineRenderer>();
    }

    private void OnEnable()
    {
        Color2 endColor = new Color2(Color.white, Color.white);
        Color2 startColor = new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0));
        liner.DOColor(endColor, startColor, 0.4f).SetDelay(0.2f);
    }
}
