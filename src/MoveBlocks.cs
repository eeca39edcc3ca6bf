/*
 * Steps a block one unit up on left click or down on right click while nothing tagged Player is
 * inside its trigger, rebuilding the NavMesh after each step. The two counters change in opposite
 * directions, so from 0 and 0 the block can rise five steps to counterUp 5, counterDown -5, then
 * fall ten to the opposite limit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;

public class MoveBlocks : MonoBehaviour
{
    public int counterUp;
    public int counterDown;
    public bool playerOnBlock;
    public NavMeshSurface surface;
    public GameObject[] navMeshAgents;


    void Start()
    {
        navMeshAgents = GameObject.FindGameObjectsWithTag("Player");
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0) && counterUp < 5 && !playerOnBlock)
        {
            // Translate uses local space, so a rotated block moves along its own up axis.
            this.transform.Translate(Vector3.up);
                surface.BuildNavMesh();
            
            counterUp++;
            counterDown--;
            Debug.Log(counterUp);
        }

        if (Input.GetMouseButtonDown(1) && counterDown < 5 && !playerOnBlock)
        {
            
                this.transform.Translate(Vector3.down);
                surface.BuildNavMesh();
            
            counterDown++;
            counterUp--;
            Debug.Log(counterDown);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = false;
        }
    }

    private void OnMouseEnter()
    {
        
    }

    private void OnMouseExit()
    {
        
    }
}
