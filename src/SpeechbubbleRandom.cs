/*
 * Shows one randomly chosen child of a speech bubble on a repeating timer, with a pop-in sound and
 * scale tweens. Start hides the bubble and schedules ShowRandomImage. Each call hides every entry
 * in ObjectsList and starts RandomImage. RandomImage waits out any pause, grows the bubble,
 * reveals one entry, holds it, then shrinks the bubble again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

public class SpeechbubbleRandom : MonoBehaviour
{

    /// <summary>
    /// Must hold at least one entry, because RandomImage indexes it with Random.Range, whose int
    /// upper bound is exclusive.
    /// </summary>
    public GameObject[] ObjectsList;
    public float durationOfEachImage = 5f;
    public float delay = 2f;
    PauseMenu pauseMenu;
    public GameObject speechbubbleHolder;
    RectTransform speechbubbleTransform;
    Vector3 newScale;
    AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip speechbubbleAudio;


    void Start()
    {
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;

        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
        // With the defaults, the first call comes after 2 s and repeats every 7 s. One cycle of
        // RandomImage takes 0.35 + 4.5 + 0.25 = 5.1 s, so it ends before the next call unless a
        // pause holds it back.
        InvokeRepeating("ShowRandomImage", delay, durationOfEachImage + 2);
        speechbubbleTransform = speechbubbleHolder.GetComponent<RectTransform>();
        // The bubble starts at zero scale so that it is hidden until the first tween grows it.
        speechbubbleHolder.transform.localScale = new Vector3(0, 0, 0);
    }

    void ShowRandomImage()
    {
        foreach (GameObject obj in ObjectsList)
        {
            obj.SetActive(false);
        }

        StartCoroutine(RandomImage());
    }

    /// <summary>
    /// This only cancels the repeating invoke. A RandomImage coroutine that is already running goes
    /// on to finish.
    /// </summary>
    public void StopCoroutines()
    {
        CancelInvoke();
    }

    public IEnumerator RandomImage()
    {
        while (pauseMenu.gameIsPaused == true)
        {
            yield return null;
        }
        if (pauseMenu.gameIsPaused == false)
        {
            PlayAudio();
            newScale = new Vector3(1f, 1f, 1f);
            Tween bubbleUp = speechbubbleHolder.transform.DOScale(newScale, 0.35f).SetEase(Ease.OutBack);
            yield return bubbleUp.WaitForCompletion();
            ObjectsList[Random.Range(0, ObjectsList.Length)].SetActive(true);
            // The chosen entry stays active after the bubble shrinks. The next ShowRandomImage
            // call deactivates it.
            yield return new WaitForSeconds(durationOfEachImage - 0.5f);
            Tween bubbleDown = speechbubbleHolder.transform.DOScale(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.InCubic);
            yield return bubbleDown.WaitForCompletion();
        }
        else yield return null;
    }

    void PlayAudio()
    {
        audioSource.PlayOneShot(speechbubbleAudio, 0.15f);
    }
}
