/*
 * Drives an enemy's HP bar through an Image's fill amount; enabling resets the bar to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyCanvas : MonoBehaviour
{
    public Image hpTopImage;

    private void OnEnable()
    {
        hpTopImage.fillAmount = 1f;
    }

    public void SetHpBar(float ratio)
    {
        hpTopImage.fillAmount = ratio;
    }
}
