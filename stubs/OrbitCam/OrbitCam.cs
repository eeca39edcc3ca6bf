// Replacement for the orbit-camera package (not the package itself), written from DemoGui's calls
// and notes: the camera circles a point, turned Rotation degrees about the vertical, tilted Tilt
// degrees and Distance away, and looks at it.
using UnityEngine;

public class OrbitCam : MonoBehaviour
{
    // The point the camera orbits; the scene sets it.
    public Transform Target;

    public float Distance = 32;
    public float Rotation = 0;
    public float Tilt = 45;
    public float MinTilt = -15;
    public float MaxTilt = 85;
    public float MinRotation = -180;
    public float MaxRotation = 180;
    public float MinDistance = 2;
    public float MaxDistance = 48;

    public bool Smoothing = true;
    public float RotationDampening = 5;
    public float TiltDampening = 5;
    public float ZoomDampening = 5;

    public bool CollisionDetection = true;
    public float CameraRadius = 0.25f;
    public int CollisionIgnoreLayerMask = (1 << 8) | (1 << 1);

    float currentRotation;
    float currentTilt;
    float currentDistance;
    bool placed;

    void LateUpdate()
    {
        Rotation = Mathf.Clamp(Rotation, MinRotation, MaxRotation);
        Tilt = Mathf.Clamp(Tilt, MinTilt, MaxTilt);
        Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);

        // With smoothing the camera closes on the wanted values at the dampening rates; without,
        // and on the first frame, it takes them at once.
        if (Smoothing && placed)
        {
            currentRotation = Mathf.Lerp(currentRotation, Rotation, RotationDampening * Time.deltaTime);
            currentTilt = Mathf.Lerp(currentTilt, Tilt, TiltDampening * Time.deltaTime);
            currentDistance = Mathf.Lerp(currentDistance, Distance, ZoomDampening * Time.deltaTime);
        }
        else
        {
            currentRotation = Rotation;
            currentTilt = Tilt;
            currentDistance = Distance;
            placed = true;
        }

        Quaternion turn = Quaternion.Euler(currentTilt, currentRotation, 0);
        Vector3 back = turn * Vector3.back;
        float distance = currentDistance;

        // A wall between the point and the camera pulls the camera in front of it.
        RaycastHit hit;
        if (CollisionDetection && Physics.Raycast(new Ray(Target.position, back), out hit, distance, ~CollisionIgnoreLayerMask))
        {
            distance = Mathf.Max(hit.distance - CameraRadius, 0);
        }

        transform.position = Target.position + back * distance;
        transform.rotation = turn;
    }
}
