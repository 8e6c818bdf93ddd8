using UnityEngine;

/// <summary>
/// Colour helpers: channels given in 0-255, and a blend along a row of colours.
/// </summary>
public static class myColor
{
    public static Color GetColor(int r, int g, int b, int a = 255)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    // ratio 0 gives the first colour and 1 the last; between two neighbours it blends.
    public static Color LerpArray(float ratio, Color[] colors)
    {
        float pos = Mathf.Clamp01(ratio) * (colors.Length - 1);
        int index = Mathf.Min((int)pos, colors.Length - 2);
        return Color.Lerp(colors[index], colors[index + 1], pos - index);
    }
}
