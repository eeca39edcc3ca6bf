/*
 * Reports to a MoveBlocksSmooth block whether the Player-tagged object is inside this trigger,
 * setting its playerOnBlock flag each physics step and clearing it on exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;

public class BlocksMoveBlocker : MonoBehaviour
{
    public MoveBlocksSmooth parentBlock;
    private CursorController cursor;

    private void Start()
    {
        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player On Block");
            parentBlock.playerOnBlock = true;

            // Runs every physics step while the player stays inside, so the default cursor keeps
            // overriding any other cursor.
            cursor.setDefaultCursor();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            parentBlock.playerOnBlock = false;
        }
    }
}
