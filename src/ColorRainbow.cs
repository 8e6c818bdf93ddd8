/*
 * Cycles every listed Image through a fixed color sequence, one full pass every 7 seconds of
 * scaled time, restarting from the beginning on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ColorRainbow : MonoBehaviour
{
    public Image[] images;
    private Color[] colors;

    void Awake()
    {
        colors = new Color[10];

        colors[0] = myColor.GetColor(228, 0, 18, 255);
        colors[1] = myColor.GetColor(255, 127, 0, 255);
        colors[2] = myColor.GetColor(255, 194, 0, 255);
        colors[3] = myColor.GetColor(2, 165, 2, 255);
        colors[4] = myColor.GetColor(58, 232, 232, 255);
        colors[5] = myColor.GetColor(20, 98, 224, 255);
        colors[6] = myColor.GetColor(116, 0, 206, 255);
        colors[7] = myColor.GetColor(89, 89, 89, 255);
        colors[8] = myColor.GetColor(255, 255, 255, 255);
        // The last entry repeats the first, so the sequence closes on the color it opened with.
        colors[9] = myColor.GetColor(228, 0, 18, 255);
    }

    void OnEnable()
    {
        StartCoroutine(ColorChange());
    }

    IEnumerator ColorChange()
    {
        float totalTime = 0;
        float duration = 7f;

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= duration)
            {
                // Subtracting keeps the overshoot: 6.99 s plus a 0.02 s frame becomes 0.01 s, not
                // 0.
                totalTime -= duration;
            }

            float ratio = totalTime / duration;

            // ratio stays in the range [0, 1).
            Color color = myColor.LerpArray(ratio, colors);

            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = color;
            }

            yield return null;
        }
    }
}
