using UnityEngine;

/// <summary>
/// Spins the object about Z at a steady speed.
/// </summary>
public class RotateZ : MonoBehaviour
{
    public float rotateSpeed = 180f; // 초당 회전 각도

    void Update()
    {
        transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
