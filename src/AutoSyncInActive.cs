/*
 * Deactivates its object once the layer-0 Animator state finishes one full play; deactivating
 * stops the coroutine, and each later enable starts a fresh wait.
 */
using UnityEngine;

// Animation 재생이 끝난후에 InActive..
public class AutoSyncInActive : MonoBehaviour
{
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AutoCorou());
    }

    System.Collections.IEnumerator AutoCorou()
    {
        // wait 1 frame
        yield return null;

        while (true)
        {
            var info = anim.GetCurrentAnimatorStateInfo(0);
            // A looping state also passes 1 after its first cycle.
            if (info.normalizedTime >= 1f)
            {
                break;
            }
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
