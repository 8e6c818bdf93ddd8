/*
 * Destroys its object once the layer-0 Animator state finishes one full play, polling each frame
 * from one frame after enable.
 */
using UnityEngine;

// Animation 재생이 끝난후에 Destroy 객체.
public class AutoSyncDestroy : MonoBehaviour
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
            // Looping states also end here, since normalizedTime passes 1 after the first cycle.
            if (info.normalizedTime >= 1f)
            {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }
}
