/*
 * Each time it is enabled, places the two side walls just outside the screen: half a unit beyond
 * the world x of the right screen edge, mirrored on the left.
 */
using UnityEngine;

public class WallBoxPosition : MonoBehaviour
{
    public Transform rightWallTrans;
    public Transform leftWallTrans;

    private void OnEnable()
    {
        Vector3 temp = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight));
        rightWallTrans.localPosition = new Vector3(temp.x + 0.5f, 0);
        leftWallTrans.localPosition = new Vector3(-(temp.x + 0.5f), 0);
    }
}
