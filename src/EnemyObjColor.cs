/*
 * Applies the spawn manager's current colour to every child sprite each time the object is
 * enabled, the same tint Enemy applies in OnEnable. The renderer list is gathered once in Awake,
 * and no tint is applied when there is no manager.
 */
using UnityEngine;

public class EnemyObjColor : MonoBehaviour
{
    public SpriteRenderer[] spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    private void OnEnable()
    {
        foreach(var renderer in spriteRenderer)
        {
            if (EnemySpawnManager.Instance != null && renderer)
            {
                renderer.color = EnemySpawnManager.Instance.currColor;
            }
        }
    }
}
