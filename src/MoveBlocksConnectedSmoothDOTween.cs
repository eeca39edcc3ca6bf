/*
 * Links two blocks so that a click moves this block one step up or down and its partner the same
 * distance the opposite way, both animated with DOTween and an overshooting ease. OnMouseOver
 * returns while the pause menu is open; otherwise it checks counters and flags, starts MoveTo,
 * mirrors the counter onto the partner and plays a sound. MoveTo locks both blocks through
 * ManageInputOnBlocks, waits for this block's tween, rebuilds the navmesh and unlocks them. At a
 * limit, BlockNotMoveable plays a short punch and a sound instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using DG.Tweening;

public class MoveBlocksConnectedSmoothDOTween : MonoBehaviour
{
    /// <summary>
    /// Cached transform of this block, set in Start and animated by the move and punch tweens.
    /// </summary>
    Transform block;
    public Transform connectedBlock;
    /// <summary>
    /// Partner's script, cached in Start, so connectedBlock must carry this component.
    /// </summary>
    MoveBlocksConnectedSmoothDOTween myConnectedBlockScript;

    Vector3 newPos;
    Vector3 newConnectedPos;
    Vector3 newPunch;
    /// <summary>
    /// Length in seconds of each step tween; both blocks use it, so they finish together.
    /// </summary>
    public float moveDuration = 0.4f;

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
    public AudioClip noMoveAudioClip;
    PauseMenu pauseMenu;

    [Header("=== BLOCK SETUP")]
    [Tooltip("Counter shows the current position of the block within the range of 0-maxMoveSteps. Example: if a block starts with a counter of 5 and maxMoveSteps of 10, it can be moved down 5 five times and moved up 5 times.")]
    public int counter = 5;

    [Tooltip("Defines how many steps the block can me moved.")]
    public int maxMoveSteps = 10;

    [Tooltip("The distance that a block moves up and down.")]
    public float moveDistance = 1;

    [Tooltip("Defines if a block can be moved at the beginning of a scene. If not, bool must be activated from another script in order to move the block.")]
    public bool movementAllowed = true;


    public Color32 hoverColor = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Length in seconds of each DOColor fade between hoverColor and the saved colour.
    /// </summary>
    public float hoverColorSpeed = 1;

    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        originalColor = myRenderer.material.color;
        block = transform;

        audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioSource.outputAudioMixerGroup = mixer;

        cursor = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CursorController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        myConnectedBlockScript = connectedBlock.GetComponent<MoveBlocksConnectedSmoothDOTween>();
        // The scene needs an object tagged PauseMenu that carries a PauseMenu component.
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
    }

    void OnMouseOver()
    {
        // While paused no click, limit or cursor handling happens; OnMouseExit has no such check,
        // so leaving still restores colour and cursor.
        if(pauseMenu.gameIsPaused == true)
        {
            return;
        }

        #region Up
        // No blockIsMoving check here; clicks during a move are refused only because
        // ManageInputOnBlocks sets playerOnBlock to true on both blocks.
        if (Input.GetMouseButtonDown(0) && counter < maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            // Targets come from current positions at click time. Example: this block at y 0,
            // partner at y 2, moveDistance 1 gives targets y 1 and y 1.
            StartCoroutine(MoveTo(this.transform.position.y + moveDistance, connectedBlock.position.y - moveDistance));
            counter++;
            myConnectedBlockScript.CountDown();
            PlayAudio();
        }
        #endregion

        #region Down
        if (Input.GetMouseButtonDown(1) && counter > 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveTo(this.transform.position.y - moveDistance, connectedBlock.position.y + moveDistance));
            counter--;
            myConnectedBlockScript.CountUp();
            PlayAudio();
        }
        #endregion

        #region Can´t move
        // A move started above has already run MoveTo to its first yield and set playerOnBlock, so
        // this branch fires only when the counter was already at the limit.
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
        #endregion

        #region Cursor
        if (player.playerIsMoving == false && blockIsMoving == false && playerOnBlock == false)
        {
            cursor.setInteractionCursor();
            // Each hovered frame starts a new DOColor tween toward hoverColor; while the pair is
            // occupied or busy no tint starts.
            myRenderer.material.DOColor(hoverColor, hoverColorSpeed);

        }
        else if (player.playerIsMoving == true && blockIsMoving == false)
        {
            cursor.setDefaultCursor();
            myRenderer.material.DOColor(originalColor, hoverColorSpeed);
        }
        #endregion
    }

    void OnMouseEnter()
    {
        if(pauseMenu.gameIsPaused == true)
        {
            return;
        }

        if (playerOnBlock == false)
        {
            myRenderer.material.DOColor(hoverColor, hoverColorSpeed);
            cursor.setInteractionCursor();
        }
    }

    void OnMouseExit()
    {
        myRenderer.material.DOColor(originalColor, hoverColorSpeed);
        cursor.setDefaultCursor();
    }

    /// <summary>
    /// posY and connectedPosY are absolute heights; Ease.OutBack carries each block slightly past
    /// its target before it settles.
    /// </summary>
    IEnumerator MoveTo(float posY, float connectedPosY)
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());

        newPos = new Vector3(transform.position.x, posY, transform.position.z);
        newConnectedPos = new Vector3(connectedBlock.position.x, connectedPosY, connectedBlock.position.z);
        Tween myTween = block.DOMove(newPos, moveDuration).SetEase(Ease.OutBack);
        Tween myTween2 = connectedBlock.DOMove(newConnectedPos, moveDuration).SetEase(Ease.OutBack);

        // Only this block's tween is awaited, since the partner's tween has the same duration and
        // starts in the same frame.
        yield return myTween.WaitForCompletion();

        surface.BuildNavMesh();
        blockIsMoving = false;
        StartCoroutine(ManageInputOnBlocks());

    }


    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = true;
            myConnectedBlockScript.playerOnBlock = true;
            // Keeps the default cursor shown while the player stands on the block.
            cursor.setDefaultCursor();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = false;
            myConnectedBlockScript.playerOnBlock = false;
        }
    }

    /// <summary>
    /// Locks or unlocks the pair by writing playerOnBlock on both scripts. Unlocking also clears
    /// the partner's flag, and OnTriggerStay sets it again while the player stays inside that
    /// trigger.
    /// </summary>
    IEnumerator ManageInputOnBlocks()
    {
        if (blockIsMoving == true)
        {
            playerOnBlock = true;
            myConnectedBlockScript.playerOnBlock = true;
        }
        else if (blockIsMoving == false)
        {
            playerOnBlock = false;
            myConnectedBlockScript.playerOnBlock = false;
        }
        yield return null;
    }
    void PlayAudio()
    {
        int randNum = Random.Range(0, audioClips.Length);
        audioClip = audioClips[randNum];
        audioSource.PlayOneShot(audioClip);
    }

    public void CountUp()
    {
        counter += 1;
    }

    public void CountDown()
    {
        counter -= 1;
    }

    IEnumerator BlockNotMoveable()
    {
        // Punches 0.2 upward for 0.5 s with 10 vibrations and elasticity 1, ending at the starting
        // position. playerOnBlock is held true meanwhile so clicks are refused, and the no-move
        // clip plays at 40% volume.
        newPunch = new Vector3(0, 0.2f, 0);
        playerOnBlock = true;
        audioSource.PlayOneShot(noMoveAudioClip, 0.4f);
        Tween noMoveUp = block.DOPunchPosition(newPunch, 0.5f, 10, 1f);
        yield return noMoveUp.WaitForCompletion();
        playerOnBlock = false;
    }
}
