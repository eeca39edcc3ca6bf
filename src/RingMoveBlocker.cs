/*
 * Lets a trigger on a ring's child object mark that ring as occupied while the player is inside,
 * so extra regions can block turning. GetComponentInParent checks this object first, then its
 * parents.
 */
using UnityEngine;

public class RingMoveBlocker : MonoBehaviour
{
    MoveRingsSmooth ring;
    CursorController cursor;

    void Start()
    {
        ring = GetComponentInParent<MoveRingsSmooth>();
        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
    }

     void OnTriggerStay(Collider other)
    {
        Debug.Log("Player On Ring");
        if (other.gameObject.CompareTag("Player"))
        {
            ring.playerOnBlock = true;
            cursor.setDefaultCursor();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            ring.playerOnBlock = false;
        }
    }
}
