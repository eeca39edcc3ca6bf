/*
 * Moves the character to the clicked point with a NavMeshAgent, ignoring hits on the Blocks,
 * LaserBlocks and Player layers. A valid click sets playerIsMoving, starts the running animation,
 * plays a random clip and spawns a marker that is destroyed after two seconds. Later frames clear
 * the flag and the animation once the agent arrives, and turn the body toward its velocity.
 * Nothing runs while the PauseMenu reports the game paused.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;

public class PlayerController : MonoBehaviour
{

    public Camera cam;
    private Animator animator;
    public NavMeshAgent agent;
    public bool InputEnabled = true;
    /// <summary>
    /// Read by the movable block script, which refuses to move blocks while this is true.
    /// </summary>
    public bool playerIsMoving;
    public GameObject hitPrefab;
    private AudioSource audioSource;
    public AudioMixerGroup mixer;
    public AudioClip[] audioClips;
    AudioClip audioClip;
    public AudioClip[] footstepsAudioClips;
    AudioClip footstepAudioClip;
    Quaternion rotationTarget;
    public float rotationSpeed;
    private PauseMenu pauseMenu;

    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.outputAudioMixerGroup = mixer;
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenu>();
    }

    void Update()
    {
        if (pauseMenu.gameIsPaused == true)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0) && InputEnabled == true)
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit) && gameObject.GetComponent<NavMeshAgent>().enabled == true && hit.collider.gameObject.layer != LayerMask.NameToLayer("Blocks") && hit.collider.gameObject.layer != LayerMask.NameToLayer("LaserBlocks") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Player"))
            {
                agent.SetDestination(hit.point);
                playerIsMoving = true;
                PlayAudio();
                animator.SetBool("isRunning", true);
                GameObject clone = Instantiate(hitPrefab, hit.point, Quaternion.AngleAxis(90, Vector3.right)) as GameObject;
                Debug.Log("Hit Object created");
                Destroy(clone, 2);
            }
        }else if(Input.GetMouseButtonDown(0) && InputEnabled == false)
        {
            // A click while input is disabled ends the frame early, skipping the arrival check and
            // rotation for that frame.
            return;
        }

        if (!agent.pathPending && agent.GetComponent<NavMeshAgent>().enabled == true)
        {
            if(agent.remainingDistance <= agent.stoppingDistance)
            {
                // Arrival needs no pending path, a remaining distance within stoppingDistance, and
                // either no path or a squared speed of at most 0.5 (about 0.71 units per second).
                if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f)
                {
                    playerIsMoving = false;
                    animator.SetBool("isRunning", false);
                }
            }
        }

        if(agent.velocity.sqrMagnitude > Mathf.Epsilon)
        {
            // Lerps by rotationSpeed * deltaTime each frame. With a rotationSpeed of 10 at 60
            // frames per second, t is about 0.17, so the turn slows as the gap shrinks.
            float rotSpeed = rotationSpeed * Time.deltaTime;
            rotationTarget = Quaternion.LookRotation(agent.velocity.normalized);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, rotSpeed);
        }

    }

    public void DisableInput()
    {
        InputEnabled = false;
    }

    public void EnableInput()
    {
        InputEnabled = true;
    }

    private void PlayAudio()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
        int index = UnityEngine.Random.Range(0, audioClips.Length);

        audioClip = audioClips[index];

        audioSource.PlayOneShot(audioClip);
    }

    private void PlayFootstep()
    {
        int index = UnityEngine.Random.Range(0, footstepsAudioClips.Length);

        footstepAudioClip = footstepsAudioClips[index];

        audioSource.PlayOneShot(footstepAudioClip, 0.75f);
    }
}
