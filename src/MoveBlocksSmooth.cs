/*
 * Moves a single block by a fixed offset on all three axes for each click, forward on a left click
 * and back on a right click, animated with a DOTween move. A counter between 0 and maxMoveSteps
 * limits how many steps go each way, and at a limit BlockNotMoveable plays a punch and a sound.
 * MoveTo marks the block busy, and ManageInputOnBlocks turns that into playerOnBlock so clicks are
 * refused until the tween ends and the navmesh is rebuilt. Input is ignored while the pause menu
 * is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using DG.Tweening;

public class MoveBlocksSmooth : MonoBehaviour
{
    Transform block;

    Vector3 newPosUp;
    Vector3 newPunch;
    public float moveDuration = 0.3f;

    [Tooltip("The distance that a block moves up and down.")]
    public float moveDistanceX;
    /// <summary>
    /// Together with moveDistanceX and moveDistanceY this forms the step offset, which a left click
    /// adds and a right click subtracts.
    /// </summary>
    public float moveDistanceZ;

    Color32 originalColor;
    Renderer myRenderer;

    [Header("=== DEBUG BOOLS")]
    public bool playerOnBlock;
    public bool blockIsMoving;

    [Header("=== REFERENCES")]
    public NavMeshSurface surface;
    CursorController cursor;
    PlayerController player;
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

    /// <summary>
    /// Example: offsets X 0, Y 1 and Z 0.5 take a block at (2, 3, 4) to (2, 4, 4.5) on a left click
    /// and back again on a right click.
    /// </summary>
    public float moveDistanceY = 1;

    [Tooltip("Defines if a block can be moved at the beginning of a scene. If not, bool must be activated from another script in order to move the block.")]
    public bool movementAllowed = true;

    public Color32 hoverColor = new Color32(255, 255, 255, 255);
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
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
    }

    void OnMouseOver()
    {
        if(pauseMenu.gameIsPaused == true)
        {
            return;
        }

        #region Up
        // With counter 10 and maxMoveSteps 10 this branch is skipped and the click goes to the
        // limit feedback below.
        if (Input.GetMouseButtonDown(0) && counter < maxMoveSteps && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveTo(this.transform.position.x + moveDistanceX, this.transform.position.y + moveDistanceY, this.transform.position.z + moveDistanceZ));
            counter++;
            PlayAudio();
        }
        #endregion

        #region Down
        if (Input.GetMouseButtonDown(1) && counter > 0 && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveTo(this.transform.position.x - moveDistanceX, this.transform.position.y - moveDistanceY, this.transform.position.z - moveDistanceZ));
            counter--;
            PlayAudio();
        }
        #endregion

        #region Can´t move
        // A move started above has already set playerOnBlock through MoveTo's synchronous start,
        // so this fires only when the counter was already at the limit.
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
        // Cursor and tint refresh only when nothing is busy; during a move neither branch runs.
        if (player.playerIsMoving == false && blockIsMoving == false && playerOnBlock == false)
        {
            cursor.setInteractionCursor();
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
        if (pauseMenu.gameIsPaused == true)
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
    /// Takes absolute coordinates computed at click time. A second click cannot start during the
    /// tween because playerOnBlock stays true until the tween ends.
    /// </summary>
    IEnumerator MoveTo(float posX, float posY, float posZ)
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());

        newPosUp = new Vector3(posX, posY, posZ);
        Tween myTween = block.DOMove(newPosUp, moveDuration).SetEase(Ease.OutBack);
        yield return myTween.WaitForCompletion();

        // The navmesh is rebuilt at the final position before the block is unlocked.
        surface.BuildNavMesh();
        blockIsMoving = false;
        StartCoroutine(ManageInputOnBlocks());
    }

    /// <summary>
    /// A player inside the trigger blocks clicks and keeps the default cursor shown.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = true;
            cursor.setDefaultCursor();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerOnBlock = false;
        }
    }

    /// <summary>
    /// Runs once and copies blockIsMoving into playerOnBlock, so ending a move clears occupancy
    /// until OnTriggerStay fires again for a player still inside.
    /// </summary>
    IEnumerator ManageInputOnBlocks()
    {
        if (blockIsMoving == true)
        {
            playerOnBlock = true;
        }
        else if (blockIsMoving == false)
        {
            playerOnBlock = false;
        }
        yield return null;
    }

    /// <summary>
    /// Picks a clip from 0 to Length-1, so at least one clip must be assigned.
    /// </summary>
    void PlayAudio()
    {
        int randNum = Random.Range(0, audioClips.Length);
        audioClip = audioClips[randNum];
        audioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Holds playerOnBlock true during the 0.5 s punch so the block takes no clicks, and plays the
    /// no-move clip at 40% volume.
    /// </summary>
    IEnumerator BlockNotMoveable()
    {
        newPunch = new Vector3(0, 0.2f, 0);
        playerOnBlock = true;
        audioSource.PlayOneShot(noMoveAudioClip, 0.4f);
        Tween noMoveUp = block.DOPunchPosition(newPunch, 0.5f, 10, 1f);
        yield return noMoveUp.WaitForCompletion();
        playerOnBlock = false;
    }

}
