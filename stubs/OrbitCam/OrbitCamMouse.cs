// Replacement for the orbit-camera package (not the package itself): mouse control of OrbitCam,
// "Mouse: Left Mouse | Zoom: Scroll Wheel".
using UnityEngine;

public class OrbitCamMouse : MonoBehaviour
{
    // Degrees per unit of mouse axis and units per unit of wheel.
    public float RotationSpeed = 5;
    public float TiltSpeed = 5;
    public float ZoomSpeed = 10;

    OrbitCam orbitCam;

    void Start()
    {
        orbitCam = GetComponent<OrbitCam>();
    }

    void Update()
    {
        // Dragging with the left button turns and tilts; the wheel zooms at any time.
        if (Input.GetMouseButton(0))
        {
            orbitCam.Rotation += Input.GetAxis("Mouse X") * RotationSpeed;
            orbitCam.Tilt -= Input.GetAxis("Mouse Y") * TiltSpeed;
        }
        orbitCam.Distance -= Input.GetAxis("Mouse ScrollWheel") * ZoomSpeed;
    }
}
