using UnityEngine;

/// <summary>
/// On a camera holder: the "Horizontal" input axis turns it about the world's vertical axis.
/// Cinematics switch it off so they cannot move the cameras.
/// </summary>
public class CameraTurner : MonoBehaviour
{
    public float turnSpeed = 50f;

    void Update()
    {
        float turn = Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime;
        transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * transform.rotation;
    }
}
