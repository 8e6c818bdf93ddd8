using UnityEngine;

public class AutoInActive : MonoBehaviour
{
    public float duration = 0.6f; // inactive delay

    void OnEnable()
    {
        // Invoke uses scaled time; deactivating cancels nothing already pending, so re-enabling
        // cancels it before it schedules again.
        CancelInvoke("Inactive");
        Invoke("Inactive", duration);
    }

    void Inactive()
    {
        gameObject.SetActive(false);
    }
}
