using UnityEngine;

/// <summary>
/// Blinks its sprites between white and blinkColor while the component is enabled.
/// </summary>
public class BlinkColorSprite : MonoBehaviour
{
    public Color blinkColor = new Color(1f, 1f, 1f, 0.3f);
    public float blinkIntervalTime = 0.3f; // 한 번 깜빡이는 시간

    SpriteRenderer[] spriteRenderers;
    float totalTime;

    void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    void Update()
    {
        totalTime += Time.deltaTime;
        float ratio = (1f - Mathf.Cos(totalTime / blinkIntervalTime * Mathf.PI)) * 0.5f;
        foreach (var sr in spriteRenderers)
        {
            sr.color = Color.Lerp(Color.white, blinkColor, ratio);
        }
    }
}
