/*
 * Turns a ring by a fixed local rotation for each click, a right turn on a left click and a left
 * turn on a right click, animated with DOTween and with no limit on the number of turns. Each turn
 * marks the ring busy, and ManageInputOnBlocks copies that into playerOnBlock so clicks are
 * refused until the tween ends and the navmesh is rebuilt. Occupancy is also set by this object's
 * trigger and by RingMoveBlocker triggers on child objects. Input and hover are ignored while the
 * pause menu is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using DG.Tweening;

public class MoveRingsSmooth : MonoBehaviour
{
    Transform block;
    
    /// <summary>
    /// Euler angles added on each turn; with RotateMode.LocalAxisAdd, 90 on y turns the ring a
    /// quarter turn about its own up axis from wherever it stands.
    /// </summary>
    public Vector3 rotRight = new Vector3(0f, 90f, 0f);
    public Vector3 rotLeft = new Vector3(0f, -90f, 0f);

    /// <summary>
    /// The inspector limits the turn time to between 0.1 and 2 seconds.
    /// </summary>
    [Range(0.1f, 2)]
    public float turnDuration = 0.5f;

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
    PauseMenu pauseMenu;

    [Header("=== BLOCK SETUP")]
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
        // There is no counter here, so any number of turns is allowed in either direction.
        if (Input.GetMouseButtonDown(0) && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveToRight());
            PlayAudio();
        }
        #endregion

        #region Down
        if (Input.GetMouseButtonDown(1) && playerOnBlock == false && movementAllowed == true && player.playerIsMoving == false)
        {
            StartCoroutine(MoveToLeft());
            PlayAudio();
        }
        #endregion



        #region Cursor
        // During a turn neither branch runs, so the default cursor set by the turn coroutine
        // stays.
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
    /// MoveToRight and MoveToLeft differ only in the rotation they add.
    /// </summary>
    IEnumerator MoveToRight()
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());

        Tween myTween = block.DOLocalRotate(rotRight, turnDuration, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
        yield return myTween.WaitForCompletion();

        // The navmesh is rebuilt after the turn so walkable paths follow the ring's new
        // orientation.
        surface.BuildNavMesh();

        blockIsMoving = false;
        StartCoroutine(ManageInputOnBlocks());
    }

    IEnumerator MoveToLeft()
    {
        cursor.setDefaultCursor();
        blockIsMoving = true;
        StartCoroutine(ManageInputOnBlocks());

        Tween myTween = block.DOLocalRotate(rotLeft, turnDuration, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
        yield return myTween.WaitForCompletion();

        surface.BuildNavMesh();

        blockIsMoving = false;
        StartCoroutine(ManageInputOnBlocks());
    }

    void OnTriggerStay(Collider other)
    {
        // This logs on every physics step for each collider inside the trigger, whether or not it
        // is the player.
        Debug.Log("Player On Ring");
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
    /// Runs once: the ring counts as occupied while it is turning and is freed when the turn ends.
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
}
