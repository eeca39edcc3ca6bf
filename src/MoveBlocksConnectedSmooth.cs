/*
 * Lets the player click one of two linked blocks to move it a step up or down while its partner
 * moves the same distance the opposite way, animating both with coroutines that step a little each
 * frame. OnMouseOver checks the counter range, occupancy and movement flags, then starts
 * MoveConnectedBlock and MoveTo, updates both counters and plays a sound. MoveTo flags the block
 * as moving, rebuilds the NavMeshSurface on arrival and clears the flag. ManageInputOnBlocks turns
 * that moving state into playerOnBlock so further clicks are refused. Trigger callbacks keep
 * playerOnBlock equal on both blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;

/// <summary>
/// Drives one block of a linked pair by frame-stepping; each move shifts this block by moveDistance
/// and the connected block by moveDistance the other way, and mirrors the step counter onto it.
/// </summary>
public class MoveBlocksConnectedSmooth : MonoBehaviour
{
    /// <summary>
    /// Must carry this same component, because its counter, playerOnBlock and blockIsMoving are
    /// read and written directly through GetComponent.
    /// </summary>
    public GameObject connectedBlock;
    Color32 originalColor;
    Renderer myRenderer;

    [Header("=== DEBUG BOOLS")]
    public bool playerOnBlock;
    public bool blockIsMoving;

    [Header("=== REFERENCES")]
    public NavMeshSurface surface;
    CursorController cursor;
    PlayerController player;
    public GameObject maxIndicator;
    AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip[] audioClips;
    AudioClip audioClip;

    /// <summary>
    /// On every step the partner's counter moves the opposite way, so two blocks that start at 5
    /// and 5 with maxMoveSteps 10 keep a sum of 10.
    /// </summary>
    [Header("=== BLOCK SETUP")]
    [Tooltip("Counter shows the current position of the block within the range of 0-maxMoveSteps. Example: if a block starts with a counter of 5 and maxMoveSteps of 10, it can be moved down 5 five times and moved up 5 times.")]
    public int counter = 5;

    [Tooltip("Defines how many steps the block can me moved.")]
    public int maxMoveSteps = 10;

    [Tooltip("The distance that a block moves up and down.")]
    public float moveDistance = 1;

    [Tooltip("Defines if a block can be moved at the beginning of a scene. If not, bool must be activated from another script in order to move the block.")]
    public bool movementAllowed = true;

    /// <summary>
    /// World units per second handed to MoveTowards; with moveDistance 1 and speed 5 one step takes
    /// about 0.2 s.
    /// </summary>
    public float blockMoveSpeed = 5;

    public Color32 hoverColor = new Color32(255, 255, 255, 255);

    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        // Reading Renderer.material gives this renderer its own material instance, so tinting this
        // block leaves others untouched; the colour saved here is what hover tints revert to.
        originalColor = myRenderer.material.color;

        // Adds a new AudioSource at runtime and routes it through the mixer group, so the click
        // sounds follow that group's volume.
        audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioSource.outputAudioMixerGroup = mixer;

        // The scene needs objects tagged MainCamera and Player carrying these components, or these
        // lookups throw.
        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void OnMouseOver()
    {
        // Copies the partner's occupancy flag every frame the pointer is over this block, so a
        // player standing on either block of the pair stops clicks on both.
        if (connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().playerOnBlock == true)
        {
            playerOnBlock = true;
        }
        else if (connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().playerOnBlock == false)
        {
            playerOnBlock = false;
        }

        // Example: counter 5, moveDistance 1, this block at y 2 and the partner at y 3; a left
        // click sends this block to y 3 and the partner to y 2, this counter becomes 6 and the
        // partner's drops by 1.
        if (Input.GetMouseButtonDown(0) && counter < maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false && blockIsMoving == false)
        {
            // The partner moves by moveDistance too, so the pair stays mirrored.
            StartCoroutine(MoveConnectedBlock(connectedBlock.transform.position.y - moveDistance, blockMoveSpeed));
            // StartCoroutine runs MoveTo synchronously up to its first yield, so blockIsMoving
            // and, through ManageInputOnBlocks, playerOnBlock are already true before the checks
            // below; the same click therefore cannot also trigger the limit feedback.
            StartCoroutine(MoveTo(this.transform.position.y + moveDistance, blockMoveSpeed));
            counter++;
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().CountDown();
            PlayAudio();
        }

        // Mirror of the left-click branch: lowers this block and raises the partner, and needs a
        // counter above 0.
        if (Input.GetMouseButtonDown(1) && counter > 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false && blockIsMoving == false)
        {
            StartCoroutine(MoveConnectedBlock(connectedBlock.transform.position.y + moveDistance, blockMoveSpeed));
            StartCoroutine(MoveTo(this.transform.position.y - moveDistance, blockMoveSpeed));
            counter--;
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().CountUp();
            PlayAudio();
        }

        // Limit feedback for a click up at the top or down at the bottom; it does not check
        // blockIsMoving and only shows maxIndicator for one second.
        if (Input.GetMouseButtonDown(0) && counter == maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());

        }

        if (Input.GetMouseButtonDown(1) && counter == 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());

        }


        // While a block is moving neither branch runs, so the default cursor set by MoveTo stays
        // in place.
        if (player.playerIsMoving == false && blockIsMoving == false && playerOnBlock == false)
        {
            cursor.setInteractionCursor();

        }
        else if (player.playerIsMoving == true && blockIsMoving == false)
        {
            cursor.setDefaultCursor();
            myRenderer.material.color = originalColor;
        }
    }

    /// <summary>
    /// The tint appears only when the pair is free of the player, while OnMouseExit restores colour
    /// and cursor in every case.
    /// </summary>
    void OnMouseEnter()
    {
        if (playerOnBlock == false)
        {
            cursor.setInteractionCursor();
            myRenderer.material.color = hoverColor;
        }
    }

    void OnMouseExit()
    {
        myRenderer.material.color = originalColor;
        cursor.setDefaultCursor();
    }

    /// <summary>
    /// MoveTowards returns the target exactly once it is within one frame's step, so the exact
    /// float comparison in the loop does end.
    /// </summary>
    IEnumerator MoveTo(float posY, float speed)
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());

        while (transform.position.y != posY)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, posY, transform.position.z), speed * Time.deltaTime);
            yield return null;
        }

        // The navmesh is rebuilt only after arrival so paths match the new height; blockIsMoving
        // stays true for another 0.1 s before input is unlocked.
        surface.BuildNavMesh();
        yield return new WaitForSeconds(0.1f);
        blockIsMoving = false;
        StartCoroutine(ManageInputOnBlocks());
    }

    /// <summary>
    /// The partner's blockIsMoving is true across each frame wait and is set false after the last
    /// step, so the partner refuses its own clicks while it is being moved.
    /// </summary>
    IEnumerator MoveConnectedBlock(float posY, float speed)
    {


        while (connectedBlock.transform.position.y != posY)
        {
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().blockIsMoving = true;
            connectedBlock.transform.position = Vector3.MoveTowards(connectedBlock.transform.position, new Vector3(connectedBlock.transform.position.x, posY, connectedBlock.transform.position.z), speed * Time.deltaTime);
            yield return null;
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().blockIsMoving = false;
        }


    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = true;
            // Marks the partner too, so the copy in OnMouseOver keeps this block occupied.
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().playerOnBlock = true;
        }
    }

    /// <summary>
    /// Leaving this block's trigger clears occupancy on both blocks of the pair.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = false;
            connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().playerOnBlock = false;
        }
    }

    /// <summary>
    /// Runs once, not in a loop. This block counts as occupied while either block is moving, and
    /// the else branch is reached only when both are idle.
    /// </summary>
    IEnumerator ManageInputOnBlocks()
    {
        if (blockIsMoving == true || connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().blockIsMoving == true)
        {
            playerOnBlock = true;
        }
        else if (blockIsMoving == false || connectedBlock.GetComponent<MoveBlocksConnectedSmooth>().blockIsMoving == false)
        {
            playerOnBlock = false;
        }
        yield return null;
    }
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
    /// Length-1; an empty array has no valid index, so at least one clip is needed.
    /// </summary>
    void PlayAudio()
    {
        int randNum = Random.Range(0, audioClips.Length);
        audioClip = audioClips[randNum];
        audioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// CountUp and CountDown are called by the partner to keep both counters mirrored; they do no
    /// range check of their own.
    /// </summary>
    public void CountUp()
    {
        counter += 1;
    }

    public void CountDown()
    {
        counter -= 1;
    }

    /// <summary>
    /// The indicator stays on for one second, however many clicks start this coroutine.
    /// </summary>
    IEnumerator BlockNotMoveable()
    {
        maxIndicator.SetActive(true);
        yield return new WaitForSeconds(1);
        maxIndicator.SetActive(false);
    }
}
