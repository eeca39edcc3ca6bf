/*
 * Lets the player raise or lower this block by moveDistance per step by holding the left or right
 * mouse button over it, with counter tracking its step between 0 and maxMoveSteps. Each step
 * tweens the block with DOTween, then rebuilds the NavMesh so agent paths match the new height.
 * Moves are refused while the player is on the block, while a move runs, while the player walks or
 * when movementAllowed is off. Clicking at a limit flashes maxIndicator for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.Audio;


public class TESTMoveBlocksSmoothTEST : MonoBehaviour
{
    private Transform block;
    private Vector3 newPosUp;

    [Header("=== DEBUG BOOLS")]
    public bool playerOnBlock = false;
    public bool blockIsMoving = false;

    [Header("=== REFERENCES")]
    public NavMeshSurface surface;
    private CursorController cursor;
    private PlayerController player;
    public GameObject maxIndicator;
    private AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip[] audioClips;
    AudioClip audioClip;
    public float moveDuration = 0.5f;

    [Header("=== BLOCK SETUP")]
    [Tooltip("Counter shows the current position of the block within the range of 0-maxMoveSteps. Example: if a block starts with a counter of 5 and maxMoveSteps of 10, it can be moved down 5 five times and moved up 5 times.")]
    public int counter = 5;
    [Tooltip("Defines how many steps the block can me moved.")]
    public int maxMoveSteps = 10;
    [Tooltip("The distance that a block moves up and down.")]
    public float moveDistance = 1;
    [Tooltip("Defines if a block can be moved at the beginning of a scene. If not, bool must be activated from another script in order to move the block.")]
    public bool movementAllowed = true;

    void Start()
    {
        block = transform;
        audioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;
        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    private void OnMouseOver()
    {
        // GetMouseButton fires on every frame the button is held, yet only one move starts at a
        // time. MoveTo runs synchronously up to its first yield, and ManageInputOnBlocks sets
        // playerOnBlock true before this call returns. For example, starting at counter 5 with
        // maxMoveSteps 10, five upward moves reach 10.
        if (Input.GetMouseButton(0) && counter < maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveTo(transform.position.y + moveDistance));
            counter += 1;
            PlayAudio();
        }

        if (Input.GetMouseButton(1) && counter > 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveTo(transform.position.y - moveDistance));
            counter -= 1;
            PlayAudio();
        }

        // GetMouseButtonDown limits the indicator to one flash per click at a limit, rather than
        // one per held frame.
        if(Input.GetMouseButtonDown(0) && counter == maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());
        }

        if(Input.GetMouseButtonDown(1) && counter == 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());
        }
        // While the block is moving, neither branch runs, so the default cursor set by MoveTo
        // stays.
        if(player.playerIsMoving == false && blockIsMoving == false && playerOnBlock == false)
        {
            cursor.setInteractionCursor();
        }else if(player.playerIsMoving == true && blockIsMoving == false)
        {
            cursor.setDefaultCursor();
        }
    }

    private void OnMouseEnter()
    {
        if(playerOnBlock == false)
        {
            cursor.setInteractionCursor();
        }
    }

    private void OnMouseExit()
    {
        cursor.setDefaultCursor();
    }

    IEnumerator MoveTo(float posY)
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());
        // The target keeps x and z and takes posY, which callers derive from the position at the
        // moment the move starts.
        newPosUp = new Vector3(transform.position.x, posY, transform.position.z);
        //move the cube to newPosUp
        Tween myTween = block.DOMove(newPosUp, moveDuration, false).SetEase(Ease.OutBack);
        // Ease.OutBack overshoots slightly before settling. The NavMesh rebuild waits for the
        // tween to complete, so it bakes the final position.
        yield return myTween.WaitForCompletion();
        surface.BuildNavMesh();
        blockIsMoving = false;
        // This clears playerOnBlock even if the player is inside the trigger; OnTriggerStay sets
        // it again on the next physics step while the player stays there.
        StartCoroutine(ManageInputOnBlocks());
    }
    private void OnTriggerStay(Collider other)
    {
        // Runs on each physics step while a collider stays in the trigger; only the Player tag
        // sets the flag that blocks moves.
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = true;
            cursor.setDefaultCursor();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = false;
        }
    }

    /// <summary>
    /// Copies blockIsMoving into playerOnBlock, reusing that flag to lock out clicks while a tween
    /// runs. Its work happens before the first yield, so StartCoroutine applies it at once.
    /// </summary>
    IEnumerator ManageInputOnBlocks()
    {
        if(blockIsMoving == true)
        {
            playerOnBlock = true;
        }else if(blockIsMoving == false)
        {
            playerOnBlock = false;
        }

        yield return null;
    }

    private void PlayAudio()
    {
        int index = UnityEngine.Random.Range(0, audioClips.Length);

        audioClip = audioClips[index];

        audioSource.PlayOneShot(audioClip);
    }

    IEnumerator BlockNotMoveable()
    {
        maxIndicator.SetActive(true);
        yield return new WaitForSeconds(1f);
        maxIndicator.SetActive(false);
    }
}
