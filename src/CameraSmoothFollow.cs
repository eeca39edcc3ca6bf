using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target; // Der Zielpunkt, zu dem die Kamera folgt
    public Vector3 offset; // Der Offset zwischen der Kameraposition und dem Zielpunkt

    public float smoothSpeed = 10f;

    void Start()
    {
        
    }

    void LateUpdate()
    {
        Vector3 desiredPosition = target.position + offset;
        // The factor smoothSpeed * deltaTime moves a fraction of the remaining distance each
        // frame, e.g. 10 * 0.016 = 0.16; at or above 1 it snaps to the target.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed * Time.deltaTime);
        transform.position = smoothedPosition;
    }
}
