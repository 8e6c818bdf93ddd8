/*
 * Exposes inspector-set AnimationCurve fields through a static instance that Awake assigns, for
 * other scripts to read.
 */
using UnityEngine;

public class MyAnimationCurve : MonoBehaviour
{
    public static MyAnimationCurve Instance;

    public AnimationCurve outQuad;
    public AnimationCurve inQuad;
    public AnimationCurve outBack;
    public AnimationCurve inBack;
    public AnimationCurve test;

    void Awake()
    {
        Instance = this;
    }
}
