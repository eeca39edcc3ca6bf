/*
 * Runs the closing sequence when the player touches this trigger. It stops the loop music and both
 * camera turners, freezes input, and fires the launch animation with sound, particles and end
 * music. It then hides the player and moves to the sky camera. After 15 s it shows the thank-you,
 * mail, playtester and thanks-to objects in turn, with blinking animators during the first.
 * Finally it fades audio and image and loads build index 0, about 54 s after the trigger. Input
 * and pausing are never restored, since the sequence leaves the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class launch : MonoBehaviour
{
    PlayerController playerController;
    public GameObject player;

    PauseMenu pauseMenu;

    public Animator lastBlockAnimator;

    public AudioMixerSnapshot silent;
    public AudioMixerSnapshot normal;

    public Animator schnuppe1;
    public Animator schnuppe2;
    public Animator schnuppe3;
    public Animator schnuppe4;

    public Animator imageFadeAnimator;

    public AudioSource audioSource;
    public AudioClip launchAudio;
    public AudioClip endMusic;

    public GameObject loopMusic;

    public GameObject camPuzzle;
    public GameObject camPlayer;
    public GameObject camSky;
    public GameObject lastCam;

    public CameraTurner puzzleTurner;
    public CameraTurner playerTurner;

    public GameObject particles;

    public GameObject thankYou;
    public GameObject mail;
    public GameObject playtester;
    public GameObject thanksto;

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
            StartCoroutine(LaunchRocket());

        }
    }

    IEnumerator LaunchRocket()
    {
        loopMusic.SetActive(false);
        playerTurner.enabled = false;
        puzzleTurner.enabled = false;

        playerController.InputEnabled = false;
        // Clears the raise flag before firing the launch trigger on the same animator.
        lastBlockAnimator.SetBool("raise", false);

        lastBlockAnimator.SetTrigger("launch");

        audioSource.PlayOneShot(launchAudio);
        particles.SetActive(true);

        // The end music plays under the normal snapshot, which is reached over 2 seconds.
        normal.TransitionTo(2);

        audioSource.PlayOneShot(endMusic);

        yield return new WaitForSeconds(1);

        // The player disappears 1 s into the launch, and the view changes to the sky camera 1 s
        // after that.
        player.SetActive(false);

        yield return new WaitForSeconds(1);

        camPuzzle.SetActive(false);
        camPlayer.SetActive(false);
        camSky.SetActive(true);

        yield return new WaitForSeconds(15);


        thankYou.SetActive(true);
        yield return new WaitForSeconds(3);

        // The four blinks start 3 s into the thank-you card, which stays up 4 s more.
        schnuppe1.SetBool("Blink", true);
        schnuppe2.SetBool("Blink", true);
        schnuppe3.SetBool("Blink", true);
        schnuppe4.SetBool("Blink", true);


        yield return new WaitForSeconds(4);
        thankYou.SetActive(false);
        yield return new WaitForSeconds(1);

        // Each later card stays up 7 s, with a 1 s gap after it.
        mail.SetActive(true);
        yield return new WaitForSeconds(7);
        mail.SetActive(false);
        yield return new WaitForSeconds(1);

        playtester.SetActive(true);
        yield return new WaitForSeconds(7);
        playtester.SetActive(false);
        yield return new WaitForSeconds(1);

        thanksto.SetActive(true);

        yield return new WaitForSeconds(7);
        thanksto.SetActive(false);

        // The 6 s wait outlasts the 5 s audio transition, so the mix is silent before the load.
        silent.TransitionTo(5);
        imageFadeAnimator.SetBool("FadeSlow", true);
        yield return new WaitForSeconds(6f);

        SceneManager.LoadScene(0);
    }
}
