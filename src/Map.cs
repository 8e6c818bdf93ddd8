/*
 * Marks an object with its map type; its collision callback is empty.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public EMAPTYPE mapType;
    void OnCollisionEnter2D(Collision2D col)
    {
    }
}
