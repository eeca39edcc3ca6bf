using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.Audio;

/// <summary>
/// A block raised with left click and lowered with right click within 0 to maxMoveSteps, rebuilding
/// the NavMesh after each move.
/// </summary>
public class LaserTarget : MonoBehaviour
{
    [Header("=== BLOCK SETUP")]
    [Tooltip("Counter shows the current position of the block within the range of 0-maxMoveSteps. Example: if a block starts with a counter of 5 and maxMoveSteps of 10, it can be moved down 5 five times and moved up 5 times.")]
    public int counter = 5;
    [Tooltip("Defines how many steps the block can me moved.")]
    public int maxMoveSteps = 10;
    [Tooltip("The distance that a block moves up and down.")]
    public float moveDistanceX;
    public float moveDistanceZ;
    public float moveDistanceY = 1f;
    [Tooltip("Defines if a block can be moved at the beginning of a scene. If not, bool must be activated from another script in order to move the block.")]
    public bool movementAllowed = true;
    public float moveDuration = 0.3f;

    [Header("=== DEBUG BOOLS")]
    public bool playerOnBlock;
    public bool blockIsMoving;

    [Header("=== REFERENCES")]
    public NavMeshSurface surface;
    private Transform block;
    private Vector3 newPosUp;
    private Vector3 newPunch;
    private CursorController cursor;
    private PlayerController player;
    public GameObject maxIndicator;
    public Color32 hoverColor = new Color32(255, 255, 255, 255);
    public float hoverColorSpeed = 0.35f;
    private Color32 originalColor;
    private Renderer myRenderer;
    public AudioClip noMoveAudioClip;
    private AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip[] audioClips;
    private AudioClip audioClip;
    private PauseMenu pauseMenu;

    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        // Captured once so OnMouseExit and the isHit fade can return to it; changing the material
        // colour elsewhere before Start changes what counts as original.
        originalColor = myRenderer.material.color;
        block = this.transform;
        // Added at runtime so each block has its own source routed to the mixer group.
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;
        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
    }

    private void OnMouseOver()
    {
        if (pauseMenu.gameIsPaused)
        {
            return;
        }

        // Check if the left mouse button is pressed, counter is smaller than maxMoveSteps, the player is not on the block, movement is allowed and the player is not moving
        if (Input.GetMouseButtonDown(0) && counter < maxMoveSteps && !playerOnBlock && movementAllowed && !player.playerIsMoving)
        {
            // Move up
            StartCoroutine(MoveTo(this.transform.position.x + moveDistanceX, this.transform.position.y + moveDistanceY, this.transform.position.z + moveDistanceZ));
            counter++;

            PlayAudio();
        }

        // Check if the right mouse button is pressed, counter is bigger than 0, the player is not on the block, movement is allowed and the player is not moving
        if (Input.GetMouseButtonDown(1) && counter > 0 && !playerOnBlock && movementAllowed && !player.playerIsMoving)
        {
            // Move down
            StartCoroutine(MoveTo(this.transform.position.x - moveDistanceX, this.transform.position.y - moveDistanceY, this.transform.position.z - moveDistanceZ));
            counter--;

            PlayAudio();

        }

        // Check if the left mouse button is pressed, counter is at maximum, the player is not on the block, movement is allowed and the player is not moving
        if (Input.GetMouseButtonDown(0) && counter == maxMoveSteps && !playerOnBlock && movementAllowed && !player.playerIsMoving)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());
        }

        // Check if the right mouse button is pressed, counter is at minimum, the player is not on the block, movement is allowed and the player is not moving
        if (Input.GetMouseButtonDown(1) && counter == 0 && !playerOnBlock && movementAllowed && !player.playerIsMoving)
        {
            Debug.Log("max. Step");
            StartCoroutine(BlockNotMoveable());

        }

        // Set interaction cursor
        if (!player.playerIsMoving && !blockIsMoving && !playerOnBlock)
        {
            cursor.setInteractionCursor();
        }
        else if (player.playerIsMoving && !blockIsMoving)
        {
            cursor.setDefaultCursor();
        }

        // With an Animator, isHit decides the colour and cursor, overriding what the hover branch
        // above set this frame.
        if (this.gameObject.GetComponent<Animator>() != null)
        {
            if (this.gameObject.GetComponent<Animator>().GetBool("isHit"))
            {
                cursor.setInteractionCursor();
                myRenderer.material.DOColor(hoverColor, hoverColorSpeed);
            }
            else if (!this.gameObject.GetComponent<Animator>().GetBool("isHit"))
            {
                cursor.setDefaultCursor();
                myRenderer.material.DOColor(originalColor, hoverColorSpeed);
            }
        }

    }

    private void OnMouseEnter()
    {
        if (pauseMenu.gameIsPaused)
        {
            return;
        }

        if (!playerOnBlock)
        {
            myRenderer.material.DOColor(hoverColor, hoverColorSpeed);
            cursor.setInteractionCursor();
        }

    }

    private void OnMouseExit()
    {
        myRenderer.material.DOColor(originalColor, hoverColorSpeed);
        cursor.setDefaultCursor();

    }

    /// <summary>
    /// The target is computed from the position at click time, so each step adds exactly one move
    /// distance to where the block was.
    /// </summary>
    IEnumerator MoveTo(float posX, float posY, float posZ)
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        // Marks the block as occupied so clicks are ignored while it tweens.
        StartCoroutine(ManageInputOnBlocks());

        // Move to new position
        newPosUp = new Vector3(posX, posY, posZ);
        Tween myTween = block.DOMove(newPosUp, moveDuration).SetEase(Ease.OutBack);
        yield return myTween.WaitForCompletion();

        // Rebuild NavMesh
        surface.BuildNavMesh();

        blockIsMoving = false;
        // Clears playerOnBlock even if the player is standing on the block; OnTriggerStay sets it
        // again on the next physics step.
        StartCoroutine(ManageInputOnBlocks());
    }

    // ************************ Player on Block

    private void OnTriggerStay(Collider other)
    {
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


    // ************************ Manager

    IEnumerator ManageInputOnBlocks()
    {

        if (blockIsMoving)
        {
            playerOnBlock = true;
        }

        else if (!blockIsMoving)
        {
            playerOnBlock = false;
        }

        yield return null;
    }

    // ************************ Audio

    void PlayAudio()
    {
        // Select random audio clip
        int audioClipsIndex = Random.Range(0, audioClips.Length);
        audioClip = audioClips[audioClipsIndex];

        // Play audio clip from sound pool
        audioSource.PlayOneShot(audioClip);
    }

    // No Move Coroutines

    IEnumerator BlockNotMoveable()
    {
        newPunch = new Vector3(0, 0.2f, 0);

        // Blocks further clicks until the punch finishes so shakes do not stack.
        playerOnBlock = true;

        audioSource.PlayOneShot(noMoveAudioClip, 0.4f);
        // A 0.2 unit upward punch over 0.5 s with 10 vibrations; the block returns to its start
        // position.
        Tween noMoveUp = block.DOPunchPosition(newPunch, 0.5f, 10, 1f);


        yield return noMoveUp.WaitForCompletion();

        playerOnBlock = false;


    }

}
