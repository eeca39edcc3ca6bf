// Replacement for the orbit-camera package (not the package itself): keyboard control of
// OrbitCam, "Keyboard: W/A/S/D | Zoom: R/F".
using UnityEngine;

public class OrbitCamKeys : MonoBehaviour
{
    // Degrees and units per second.
    public float RotationSpeed = 90;
    public float TiltSpeed = 45;
    public float ZoomSpeed = 10;

    OrbitCam orbitCam;

    void Start()
    {
        orbitCam = GetComponent<OrbitCam>();
    }

    void Update()
    {
        orbitCam.Rotation += Axis(KeyCode.D, KeyCode.A) * RotationSpeed * Time.deltaTime;
        orbitCam.Tilt += Axis(KeyCode.W, KeyCode.S) * TiltSpeed * Time.deltaTime;
        orbitCam.Distance += Axis(KeyCode.F, KeyCode.R) * ZoomSpeed * Time.deltaTime;
    }

    static float Axis(KeyCode positive, KeyCode negative)
    {
        return (Input.GetKey(positive) ? 1 : 0) - (Input.GetKey(negative) ? 1 : 0);
    }
}
