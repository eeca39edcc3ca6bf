/*
 * Reveals a tutorial object the first time the player enters this trigger. It does this by playing
 * a sound and tweening the object up from zero scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Audio;

public class TutorialTrigger : MonoBehaviour
{

    public GameObject tutorialObject;
    Vector3 newScale;
    AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip tutorialAudio;

    void Start()
    {
        tutorialObject.transform.localScale = new Vector3(0, 0, 0);
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            ShowTutorialObject();
        }
    }

    void ShowTutorialObject()
    {
        newScale = new Vector3(1f, 1f, 1f);
        audioSource.PlayOneShot(tutorialAudio, 0.25f);
        Tween bubbleUp = tutorialObject.transform.DOScale(newScale, 0.35f).SetEase(Ease.OutBack);
        // This removes only this component, so the trigger fires once. The object stays at full
        // scale once the tween has run.
        Destroy(this);
    }

}
