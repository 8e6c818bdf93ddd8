/*
 * Sets world rotation to identity after each frame's updates, cancelling any inherited or animated
 * rotation.
 */
using UnityEngine;

public class BillboardZ : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
