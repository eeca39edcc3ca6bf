/*
 * When the player touches this trigger, it raises the block through its animator and plays a clip.
 * It fades the music out over 15 s, and after 6 s turns off the music object and gives back input
 * and pausing. It then rebuilds the NavMesh so paths reflect the raised block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;

public class lastBlock : MonoBehaviour
{
    PlayerController playerController;

    PauseMenu pauseMenu;

    public Animator lastBlockAnimator;

    public NavMeshSurface surface;

    public AudioSource audioSource;
    public AudioClip audioClip;

    public GameObject music;

    public AudioMixerSnapshot noMusic;

    void Start()
    {
        playerController = FindObjectOfType<PlayerController>();

        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            pauseMenu.pauseTogglePossible = false;
            StartCoroutine(RaiseBlock());

        }
    }

    IEnumerator RaiseBlock()
    {
        playerController.InputEnabled = false;
        lastBlockAnimator.SetBool("raise", true);
        audioSource.PlayOneShot(audioClip);

        noMusic.TransitionTo(15);

        yield return new WaitForSeconds(6f);

        music.SetActive(false);

        playerController.InputEnabled = true;
        pauseMenu.pauseTogglePossible = true;

        surface.BuildNavMesh();

        // Removes only this component, not its GameObject, so the trigger cannot start the
        // sequence again.
        Destroy(this);
    }
}
