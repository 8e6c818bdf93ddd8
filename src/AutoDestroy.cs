using UnityEngine;

// 몇초 후에 사라짐
public class AutoDestroy : MonoBehaviour
{
    public float duration = 0.6f;    // destroy delay

    void OnEnable()
    {
        // Invoke uses scaled time, so with the time scale at 0 the object is never destroyed.
        Invoke("Die", duration);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
