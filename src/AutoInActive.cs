using UnityEngine;

public class AutoInActive : MonoBehaviour
{
    public float duration = 0.6f; // inactive delay

    void OnEnable()
    {
        // Invoke uses scaled time; deactivating cancels nothing already pending, and re-enabling
        // schedules again.
        Invoke("Inactive", duration);
    }

    void Inactive()
    {
        gameObject.SetActive(false);
    }
}
