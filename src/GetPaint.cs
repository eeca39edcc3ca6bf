/*
 * Plays a scripted reward sequence when the player walks into this trigger, then saves progress
 * and moves on to the next scene. Start hides both speech-bubble holders and the reward objects by
 * zeroing their scale, so the later DOTween scale-ups grow them from nothing. The coroutine
 * freezes input, switches to the goal camera, and alternates child and teacher bubbles. Each
 * bubble opens, shows one image, closes, and pauses before the next. It then pops in the circle,
 * particles and object, fades the screen, writes the next build index to PlayerPrefs, silences the
 * mixer and loads that scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GetPaint : MonoBehaviour
{
    public Animator fadeImageAnimator;
    public SceneController sceneController;
    public AudioMixerSnapshot silent;
    /// <summary>
    /// Read once in Start and reused at the end: a build index of 3 saves and loads scene 4.
    /// </summary>
    int currentScene;
    public MusicController musicController;
    PlayerController playerController;

    public GameObject camPuzzle;
    public GameObject camPlayer;
    public GameObject camGoal;

    public GameObject getObjectCircle;
    public GameObject getObject;
    public GameObject getParticles;

    /// <summary>
    /// Assigned at the start of each conversation: 1.5 on every axis for an open bubble, zero for a
    /// closed one.
    /// </summary>
    Vector3 newScaleUp;
    Vector3 newScaleDown;

    /// <summary>
    /// Seconds per image slot. The image itself stays up for this minus 0.5, so values at or below
    /// 0.5 leave no hold time.
    /// </summary>
    public float durationOfEachImage = 5;

    PauseMenu pauseMenu;

    public GameObject speechbubbleHolderChild;
    RectTransform speechbubbleTransformChild;
    public GameObject speechbubbleHolderTeacher;
    RectTransform speechbubbleTransformTeacher;

    AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip speechbubbleAudio;
    public AudioClip getAudioClip;

    public GameObject childImage1;
    public GameObject childImage2;
    public GameObject childImage3;
    public GameObject teacherImage1;
    public GameObject teacherImage2;
    public GameObject teacherImage3;
    public GameObject teacherImage4;

    void Start()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        musicController = FindObjectOfType<MusicController>();
        playerController = FindObjectOfType<PlayerController>();

        // Adds its own AudioSource routed into the given mixer group, so the one-shot clips follow
        // whatever snapshot the mixer is in.
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;

        // Needs an object tagged PauseMenu that carries a PauseMenu component, or this line throws
        // when the scene starts.
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();

        speechbubbleTransformChild = speechbubbleHolderChild.GetComponent<RectTransform>();
        // Zero scale keeps the bubble invisible until the first DOScale opens it.
        speechbubbleHolderChild.transform.localScale = new Vector3(0, 0, 0);

        speechbubbleTransformTeacher = speechbubbleHolderTeacher.GetComponent<RectTransform>();
        speechbubbleHolderTeacher.transform.localScale = new Vector3(0, 0, 0);

        getObject.transform.localScale = new Vector3(0, 0, 0);
        // The reward object stays inactive and at zero scale until the end of the conversation.
        getObject.SetActive(false);

        getObjectCircle.transform.localScale = new Vector3(0, 0, 0);
        getObjectCircle.SetActive(false);

        getParticles.SetActive(false);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Pausing stays blocked for the whole sequence. Nothing here turns it back on, because
            // the sequence ends by loading another scene.
            pauseMenu.pauseTogglePossible = false;
            StartCoroutine(GetBookConvo());
        }
    }

    /// <summary>
    /// Each bubble grows for 0.35 s, holds its image for durationOfEachImage minus 0.5 s, shrinks
    /// for 0.35 s, then waits a 0.5 s gap, so each slot lasts durationOfEachImage plus 0.7 s. With
    /// the default of 5 that gives six slots of 5.7 s, plus a 2 s intro on the goal camera.
    /// </summary>
    IEnumerator GetBookConvo()
    {
        // Input stays off from here on, because the coroutine never re-enables it before the scene
        // changes.
        playerController.InputEnabled = false;

        camPuzzle.SetActive(false);
        camPlayer.SetActive(false);
        camGoal.SetActive(true);

        yield return new WaitForSeconds(2f);

        newScaleUp = new Vector3(1.5f, 1.5f, 1.5f);
        newScaleDown = new Vector3(0, 0, 0);

        PlayAudio();
        // OutBack overshoots slightly before settling at 1.5. Waiting for completion means the
        // image only appears once the bubble is full size.
        Tween bubbleChildUp1 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp1.WaitForCompletion();
        childImage1.SetActive(true);

        // The 0.5 s taken off here is given back as the gap after the bubble closes.
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleChildDown1 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown1.WaitForCompletion();
        // The image is switched off only after the bubble has shrunk to zero, so it shrinks along
        // with the bubble.
        childImage1.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        PlayAudio();

        Tween bubbleChildUp2 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp2.WaitForCompletion();
        childImage2.SetActive(true);

        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleChildDown2 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown2.WaitForCompletion();
        childImage2.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        PlayAudio();

        // The speakers run child, child, teacher, child, teacher, teacher, using the two bubble
        // holders in turn.
        Tween bubbleTeacherUp1 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp1.WaitForCompletion();
        teacherImage1.SetActive(true);

        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleTeacherDown1 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown1.WaitForCompletion();
        teacherImage1.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        PlayAudio();

        Tween bubbleChildUp3 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp3.WaitForCompletion();
        childImage3.SetActive(true);

        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleChildDown3 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown3.WaitForCompletion();
        childImage3.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        PlayAudio();

        Tween bubbleTeacherUp2 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp2.WaitForCompletion();
        teacherImage2.SetActive(true);

        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleTeacherDown2 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown2.WaitForCompletion();
        teacherImage2.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        PlayAudio();

        Tween bubbleTeacherUp3 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp3.WaitForCompletion();
        teacherImage3.SetActive(true);

        yield return new WaitForSeconds(durationOfEachImage - 0.5f);

        Tween bubbleTeacherDown3 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown3.WaitForCompletion();
        teacherImage3.SetActive(false);

        // A 1 s pause here, instead of the usual 0.5 s, separates the last bubble from the reward.
        yield return new WaitForSeconds(1);

        getObjectCircle.SetActive(true);
        // Neither reward tween is awaited. The circle grows to 3 while the object starts 0.25 s
        // later and grows to 2.
        Tween getObjectCircleTweenUp = getObjectCircle.transform.DOScale(new Vector3(3, 3, 3), 0.35f).SetEase(Ease.OutBack);
        getParticles.SetActive(true);

        yield return new WaitForSeconds(0.25f);

        getObject.SetActive(true);
        Tween getObjectTweenUp = getObject.transform.DOScale(new Vector3(2, 2, 2), 0.35f).SetEase(Ease.OutBack);
        PlayGetAudio();

        yield return new WaitForSeconds(2);

        // From the object's appearance to the load there are 2 + 1 + 1 + 3 = 7 seconds of waits.
        fadeImageAnimator.SetBool("Fade", true);
        yield return new WaitForSeconds(1);

        int sceneToLoad = currentScene + 1;
        // Written before the load, together with the saved flag set to 1, so the stored progress
        // already points at the next scene.
        PlayerPrefs.SetInt("Scene to load", sceneToLoad);
        PlayerPrefs.SetInt("Game was saved", 1);

        yield return new WaitForSeconds(1);

        // The 3 s wait matches the 3 s snapshot transition, so the load only happens once the mix
        // has reached silence.
        silent.TransitionTo(3);
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(currentScene + 1);
    }

    void PlayAudio()
    {
        // Quiet one-shot at 0.15 volume. One-shots can overlap each other on this single source.
        audioSource.PlayOneShot(speechbubbleAudio, 0.15f);
    }

    void PlayGetAudio()
    {
        // Louder than the bubble sound, at 0.5 volume.
        audioSource.PlayOneShot(getAudioClip, 0.5f);
    }

}
