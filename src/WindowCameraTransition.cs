/*
 * Runs the end-of-level sequence when the player enters the trigger. It stops the camera turners,
 * switches to the sky camera and plays the logo sound. It then fades the logo, starts the blinking
 * animations and fades the screen. Next it saves the following build index to PlayerPrefs, fades
 * audio to the silent snapshot and loads that scene. The full sequence takes about 0.5 + 7 + 9 + 5
 * = 21.5 s after entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class WindowCameraTransition : MonoBehaviour
{
    public GameObject cam1;
    public GameObject cam2;
    public GameObject camSky;
    public GameObject cam1Holder;
    public GameObject cam2Holder;
    public GameObject camSkyHolder;
    private CameraTurner camSkyTurner;
    private CameraTurner cam1Turner;
    private CameraTurner cam2Turner;
    public Animator fadeImageAnimator;
    public Animator logoImageFadeAnimator;
    public Animator schnuppe1, schnuppe2, schnuppe3, schnuppe4;
    public AudioClip logo;
    public AudioSource audioSourceLogo;
    public SceneController sceneController;
    public AudioMixerSnapshot silent;
    int currentScene;


    void Start()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        camSkyTurner = camSkyHolder.GetComponent<CameraTurner>();
        cam1Turner = cam1Holder.GetComponent<CameraTurner>();
        cam2Turner = cam2Holder.GetComponent<CameraTurner>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag != "Player")
        {
            return;
        }

        // The turners are disabled before their cameras are deactivated, so none of them keeps
        // acting on the view during the sequence.
        cam1Turner.enabled = false;
        cam2Turner.enabled = false;
        camSkyTurner.enabled = false;

        cam1.SetActive(false);
        cam2.SetActive(false);
        StartCoroutine(SkyTransition());
    }

    IEnumerator SkyTransition()
    {
        yield return new WaitForSeconds(0.5f);

        cam1.SetActive(false);
        cam2.SetActive(false);
        camSky.SetActive(true);

        audioSourceLogo.PlayOneShot(logo);

        yield return new WaitForSeconds(7);

        logoImageFadeAnimator.SetBool("Fade", true);

        schnuppe1.SetBool("Blink", true);
        schnuppe2.SetBool("Blink", true);
        schnuppe3.SetBool("Blink", true);
        schnuppe4.SetBool("Blink", true);

        yield return new WaitForSeconds(9f);

        fadeImageAnimator.SetBool("FadeSlow", true);
        logoImageFadeAnimator.SetBool("Fade", false);

        // The next level is taken as the next build index: from scene 2, the value 3 is saved and
        // then loaded.
        int sceneToLoad = currentScene + 1;

        PlayerPrefs.SetInt("Scene to load", sceneToLoad);
        // The saved flag and index are written before loading, so the save holds the new level
        // even if the load is interrupted.
        PlayerPrefs.SetInt("Game was saved", 1);

        // The wait below matches the 5 s snapshot transition, so the audio is silent before the
        // scene changes.
        silent.TransitionTo(5);
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene(currentScene+1);
    }
}
