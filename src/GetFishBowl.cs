using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

// Functional description: This is the trigger detector for when the player object reaches the goal;
// it plays the conversation, shows the collected object and moves on to the next scene

public class GetFishBowl : MonoBehaviour
{
    // Animators
    public Animator fadeImageAnimator;


    // Scene controller object
    public SceneController sceneController;

    // Audio snapshots
    // Fade out of all of the music
    public AudioMixerSnapshot silent;

    // So it knows what scene it is in to load the next one
    private int currentScene;

    // The music controller script object (container for all music)
    public MusicController musicController;

    // Player Controller of the player object
    private PlayerController playerController;

    // Camera transition GameObjects
    public GameObject camPuzzle;
	/// <summary>
	/// Only one of these three cameras should be active at a time. The conversation leaves only the
	/// goal camera on.
	/// </summary>
	public GameObject camPlayer;
	public GameObject camGoal;

    // GameObject reference to the get object cirle
    public GameObject getObjectCircle;

    // GameObject reference to the collected object
    public GameObject getObject;
    public GameObject getParticles;

    // New scale value for the growing of the speech bubble
    Vector3 newScaleUp;
    /// <summary>
    /// The bubble scale targets. Up is 1.5 on every axis and down is zero, set when the
    /// conversation starts.
    /// </summary>
    Vector3 newScaleDown;

    // Setting up Pause Menu
    PauseMenu pauseMenu;

    // Speech bubble GameObject
    public GameObject speechbubbleHolderChild;

    // Speech bubble rect transform
    RectTransform speechbubbleTransformChild;

    // Speech bubble GameObject
    public GameObject speechbubbleHolderTeacher;

    // Speech bubble rect transform
    RectTransform speechbubbleTransformTeacher;

    // Audio
    private AudioSource audioSource;
    /// <summary>
    /// The mixer group the added AudioSource plays through, so these clips follow the same mixer
    /// snapshots as the music.
    /// </summary>
    public AudioMixerGroup mixer;
    public AudioClip speechbubbleAudio;
    public AudioClip getAudioClip;

    // Child speech bubble images and float to determine how long they will be shown on screen for
    public GameObject childImage1;
	public GameObject childImage2;
	public GameObject childImage3;
    public GameObject childImage4;
    /// <summary>
    /// Each line is visible for this value minus 0.5 seconds, then usually a 0.5 second gap
    /// follows. With 5.0 and the bubble's 0.35 second grow and shrink, each line costs about 5.7
    /// seconds.
    /// </summary>
    public float durationOfEachImage = 5.0f;

    // Teacher speech bubble images and float to determine how long they will be shown on screen for
    public GameObject teacherImage1;
    public GameObject teacherImage2;
    public GameObject teacherImage3;
    public GameObject teacherImage4;
    public GameObject teacherImage5;
    public GameObject teacherImage6;
    public GameObject teacherImage7;

    /// <summary>
    /// Scales bubbles, circle and item to zero and hides the item objects, so nothing shows until
    /// the conversation tweens it in.
    /// </summary>
    void Start()
    {
        // Get the current scene
        currentScene = SceneManager.GetActiveScene().buildIndex;

        // Get the music controller
        musicController = FindObjectOfType<MusicController>();

        // Get Player Controller
        playerController = FindObjectOfType<PlayerController>();

        // Create Audio Source
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Assign the group before any clip plays, or the one-shots bypass the mixer.
        audioSource.outputAudioMixerGroup = mixer;

        // Get Pause Menu script
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();

        // Line that gets the speech bubble image and the transform
        speechbubbleTransformChild = speechbubbleHolderChild.GetComponent<RectTransform>();
        // A zero scale hides the bubble while keeping it active, so DOScale can grow it from
        // nothing.
        speechbubbleHolderChild.transform.localScale = new Vector3(0, 0, 0);

        // Line that gets the speech bubble image and the transform
        speechbubbleTransformTeacher = speechbubbleHolderTeacher.GetComponent<RectTransform>();
        speechbubbleHolderTeacher.transform.localScale = new Vector3(0, 0, 0);

        // Reset scale and deactivate GameObjects
        getObject.transform.localScale = new Vector3(0, 0, 0);
        getObject.SetActive(false);
        getObjectCircle.transform.localScale = new Vector3(0, 0, 0);
        getObjectCircle.SetActive(false);
        getParticles.SetActive(false);
    }

    /// <summary>
    /// Only the "Player" tag locks pause and starts the conversation.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // If the player object enters the trigger zone start the conversation
        if (col.gameObject.tag == "Player")
        {
            // Pausing stays off from here on, and nothing in this class turns it back on before
            // the scene changes.
            pauseMenu.pauseTogglePossible = false;
            StartCoroutine(GetBookConvo());
        }
    }

    /// <summary>
    /// Runs the goal sequence: lock input, switch camera, play the conversation starting with the
    /// teacher, show the item, fade, save, silence the music and load the next build index.
    /// </summary>
    private IEnumerator GetBookConvo()
    {
        // Input is turned off before the camera switch so the player cannot move during the
        // sequence.
        playerController.InputEnabled = false;
		camPuzzle.SetActive(false);
		camPlayer.SetActive(false);
		camGoal.SetActive(true);
        // Two seconds for the camera switch to settle before the first bubble.
        yield return new WaitForSeconds(2f);

        newScaleUp = new Vector3(1.5f, 1.5f, 1.5f);
        newScaleDown = new Vector3(0f, 0f, 0f);

        // TEACHER ONE //
        PlayAudio();
        // OutBack overshoots past 1.5 briefly, which gives the pop-in effect.
        Tween bubbleTeacherUp1 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        // The image switches on once the bubble has grown.
        yield return bubbleTeacherUp1.WaitForCompletion();
        teacherImage1.SetActive(true);
        // 5 - 0.5 = 4.5 seconds on screen for the default duration.
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleTeacherDown1 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown1.WaitForCompletion();
        teacherImage1.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // CHILD ONE //
        PlayAudio();
        Tween bubbleChildUp1 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp1.WaitForCompletion();
        childImage1.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleChildDown1 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown1.WaitForCompletion();
        childImage1.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // TEACHER TWO //
        PlayAudio();
        Tween bubbleTeacherUp2 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp2.WaitForCompletion();
        teacherImage2.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleTeacherDown2 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown2.WaitForCompletion();
        teacherImage2.SetActive(false);

        // CHILD TWO //
        PlayAudio();
        Tween bubbleChildUp2 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp2.WaitForCompletion();
        childImage2.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleChildDown2 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown2.WaitForCompletion();
        childImage2.SetActive(false);
        // A longer 2 second pause here, compared with 0.5 elsewhere, before the next child line.
        yield return new WaitForSeconds(2f);

        // CHILD THREE //
        PlayAudio();
        Tween bubbleChildUp3 = speechbubbleHolderChild.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleChildUp3.WaitForCompletion();
        childImage3.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleChildDown3 = speechbubbleHolderChild.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleChildDown3.WaitForCompletion();
        childImage3.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        // TEACHER FOUR //
        PlayAudio();
        Tween bubbleTeacherUp4 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp4.WaitForCompletion();
        teacherImage4.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleTeacherDown4 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown4.WaitForCompletion();
        teacherImage4.SetActive(false);

        // TEACHER FIVE //
        PlayAudio();
        Tween bubbleTeacherUp5 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp5.WaitForCompletion();
        teacherImage5.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleTeacherDown5 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown5.WaitForCompletion();
        teacherImage5.SetActive(false);
        // The sixth teacher line follows the fifth straight away, reusing the same bubble with no
        // gap.
        PlayAudio();
        Tween bubbleTeacherUp6 = speechbubbleHolderTeacher.transform.DOScale(newScaleUp, 0.35f).SetEase(Ease.OutBack);
        yield return bubbleTeacherUp6.WaitForCompletion();
        teacherImage6.SetActive(true);
        yield return new WaitForSeconds(durationOfEachImage - 0.5f);
        Tween bubbleTeacherDown6 = speechbubbleHolderTeacher.transform.DOScale(newScaleDown, 0.35f).SetEase(Ease.InCubic);
        yield return bubbleTeacherDown6.WaitForCompletion();
        teacherImage6.SetActive(false);

        // The circle is activated before its tween so the growth from zero to 3 is visible.
        getObjectCircle.SetActive(true);
        Tween getObjectCircleTweenUp = getObjectCircle.transform.DOScale(new Vector3(3, 3, 3), 0.35f).SetEase(Ease.OutBack);
        getParticles.SetActive(true);
        // The item appears a quarter second after the circle and particles.
        yield return new WaitForSeconds(0.25f);
        getObject.SetActive(true);
        Tween getObjectTweenUp = getObject.transform.DOScale(new Vector3(3.5f, 3.5f, 3.5f), 0.35f).SetEase(Ease.OutBack);
        PlayGetAudio();
        yield return new WaitForSeconds(2f);


        fadeImageAnimator.SetBool("Fade", true);
        // The two seconds give the fade time to play before the save runs.
        yield return new WaitForSeconds(2f);

        // The saved index is the next build index. A scene must exist at that index in the build
        // settings, or the load below fails.
        int sceneToLoad = currentScene + 1;
        // The keys "Scene to load" and "Game was saved" are the exact strings readers of this save
        // must use.
        PlayerPrefs.SetInt("Scene to load", sceneToLoad);
        PlayerPrefs.SetInt("Game was saved", 1);

        yield return new WaitForSeconds(3f);
        // The music fades over 3 seconds, and the wait after it lets the fade finish before
        // loading. From the fade trigger to the load is 8 seconds.
        silent.TransitionTo(3f);
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(currentScene + 1);
    }

    private void PlayAudio()
    {
        // The bubble sound plays at 0.15 volume, quieter than the item clip at 0.5.
        audioSource.PlayOneShot(speechbubbleAudio, 0.15f);
    }
    private void PlayGetAudio()
    {
        audioSource.PlayOneShot(getAudioClip, 0.5f);
    }
}
