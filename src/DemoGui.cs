/*
 * Draws a draggable window that shows the control notes and, when expanded, sliders and toggles
 * that write straight into the main camera's OrbitCam settings. Start looks up the OrbitCam,
 * OrbitCamKeys and OrbitCamMouse components on the main camera. Update turns the keys and mouse
 * components off while the pointer is over the window, so dragging a slider does not also move the
 * camera. OnGUI sizes the window and hands drawing to GuiWindowHandler.
 */
using UnityEngine;

public class DemoGui : MonoBehaviour {
    private OrbitCam _scCamera;
    private OrbitCamKeys _scKeys;
    private OrbitCamMouse _scMouse;
    /// <summary>
    /// Window position and size in GUI coordinates. OnGUI overwrites the height every frame and
    /// stores back the rect that GUILayout.Window returns, so a dragged position persists.
    /// </summary>
    private Rect _windowRect = new Rect(16, 16, 280, 460);
    private bool _showOptions = false;
    private bool _ignoreTransparent = true;
    /// <summary>
    /// Slider step for the collision radius, from 1 to 8; the camera radius is this value times
    /// 0.25.
    /// </summary>
    private int _camRadius = 1;

    public void Start() {
        _scCamera = Camera.main.GetComponent<OrbitCam>();
        _scKeys = Camera.main.GetComponent<OrbitCamKeys>();
        _scMouse = Camera.main.GetComponent<OrbitCamMouse>();
    }

    // poll for input then disable camera working while in the demo options window
    public void Update() {
        CheckCameraEnable();
    }

    private void CheckCameraEnable () {
            // if mouse over window disable camera movement
            bool mouseOver = MouseIsInRect(Input.mousePosition, _windowRect);
            _scKeys.enabled = !mouseOver;
            _scMouse.enabled = !mouseOver;            
    }


    /// <summary>
    /// When windowed, switches to the desktop's current resolution in fullscreen; otherwise drops
    /// to a fixed 1024x768 window.
    /// </summary>
    private void ToggleFullScreen () {
        if (Screen.fullScreen == false) {
            Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);
        } else {
            Screen.SetResolution (1024, 768, false);
        }
    }

    // test if a point (pt) is in a rect (rect)
    private bool MouseIsInRect (Vector3 pt, Rect rect) {
        // Input.mousePosition counts y up from the bottom while GUI rects count down from the top,
        // so y is flipped first. On a 600-pixel-high screen, a mouse y of 580 becomes 20, inside
        // the default rect's span of 16 to 476.
        float y = Screen.height - pt.y;
        return (pt.x >= rect.x && pt.x <= rect.x + rect.width && y >= rect.y && y <= rect.y + rect.height);
    }

    // gui demo window and controls
    public void OnGUI() {
        if (_scCamera == null) {
            return;
        }
        _windowRect.height = (_showOptions ) ? 460 : 170;
        _windowRect = GUILayout.Window(0, _windowRect, GuiWindowHandler, "Camera Demo");
    }

    private void GuiWindowHandler (int windowId) {
        GUILayout.BeginHorizontal ();
        GUILayout.BeginVertical (GUILayout.Width (260));
        GuiNotes();
        GUILayout.BeginHorizontal ();
        GUILayout.BeginVertical ();

        // show options toggle
        GUILayout.BeginHorizontal();
        _showOptions = GUILayout.Toggle (_showOptions, "Show Options");
        GUILayout.FlexibleSpace ();

        // fullscreen toggle
        bool fs = Screen.fullScreen;
        // The toggle shows the live screen state. Only a click that changes it calls
        // ToggleFullScreen, which flips based on Screen.fullScreen.
        fs = GUILayout.Toggle (fs, "Fullscreen");
        if (fs != Screen.fullScreen) {
            ToggleFullScreen ();
        }
        GUILayout.EndHorizontal ();

        if (_showOptions ) {
            GUILayout.Space (10);
            GuiCameraOptions ();
        }
        
        GUILayout.EndVertical ();
        GUILayout.EndHorizontal ();

        // reset button
        GUILayout.Space (10);
        if (GUILayout.Button ("Reset Demo")) {
            ResetScene ();
        }

        GUILayout.EndVertical ();
        GUILayout.FlexibleSpace ();
        GUILayout.EndHorizontal ();
        GUILayout.FlexibleSpace ();
    }

    private void GuiNotes() {
        GUILayout.BeginVertical("box");
        // GetStyle hands back the skin's own Label style object, so setting its alignment here
        // also affects other labels drawn with that skin.
        GUIStyle colorStyle = GUI.skin.GetStyle("Label");
        colorStyle.alignment = TextAnchor.UpperLeft;
        GUILayout.Label("Keyboard: W/A/S/D | Zoom: R/F", colorStyle);
        GUILayout.Label("Mouse: Left Mouse | Zoom: Scroll Wheel", colorStyle);
        GUILayout.EndVertical();
        
    }

    private void GuiCameraOptions () {
        GUILayout.BeginVertical ("box");

        // Each tilt limit's slider is bounded by the other limit, which keeps MinTilt at or below
        // MaxTilt. The int cast truncates toward zero, so limits move in whole degrees.
        _scCamera.MinTilt = (int)Slider ("Min Tilt", _scCamera.MinTilt, -85, _scCamera.MaxTilt);
        _scCamera.MaxTilt = (int)Slider ("Max Tilt", _scCamera.MaxTilt, _scCamera.MinTilt, 85);
        _scCamera.MinRotation = (int)Slider ("Min Rotation", _scCamera.MinRotation, -180, 0);
        _scCamera.MaxRotation = (int)Slider ("Max Rotation", _scCamera.MaxRotation, 0, 180);
        _scCamera.MinDistance = (int)Slider ("Min Distance", _scCamera.MinDistance, 1, 8);
        _scCamera.MaxDistance = (int)Slider ("Max Distance", _scCamera.MaxDistance, _scCamera.MinDistance, 100);

        // dampening
        GUILayout.Space (8);
        _scCamera.Smoothing = GUILayout.Toggle (_scCamera.Smoothing, "Smoothing");
        _scCamera.RotationDampening = (int)Slider ("Rotation Dampening", _scCamera.RotationDampening, 2f, 20f);
        _scCamera.TiltDampening = (int)Slider ("Tilt Dampening", _scCamera.TiltDampening, 2f, 20f);
        _scCamera.ZoomDampening = (int)Slider ("Zoom Dampening", _scCamera.ZoomDampening, 2f, 20f);

        // collision detection
        GUILayout.Space (8);
        _scCamera.CollisionDetection = GUILayout.Toggle (_scCamera.CollisionDetection, "Collision Detection");
        if (_scCamera.CollisionDetection) {

            GUILayout.BeginHorizontal ();
            GUILayout.Label ("Camera Radius: (" + _scCamera.CameraRadius + ")");
            _camRadius = (int)GUILayout.HorizontalSlider (_camRadius, 1f, 8f, GUILayout.Width (100));
            // A slider value of 4 gives a radius of 4 * 0.25 = 1.0; the full range is 0.25 to 2.0.
            _scCamera.CameraRadius = _camRadius * ((float)1 / 4);
            GUILayout.EndHorizontal ();

            // The toggle is read back from bit 1 of the mask each frame, so it follows changes
            // made elsewhere, such as in ResetScene. Bit 8 stays set either way: the mask is 258
            // with the option on and 256 with it off.
            _ignoreTransparent = ((_scCamera.CollisionIgnoreLayerMask & (1 << 1)) != 0);
            _ignoreTransparent = GUILayout.Toggle (_ignoreTransparent, "Ignore Transparent");
            if (_ignoreTransparent) {
                _scCamera.CollisionIgnoreLayerMask = (1 << 8) | (1 << 1);
            } else {
                _scCamera.CollisionIgnoreLayerMask = (1 << 8);
            }
        }

        GUILayout.EndVertical ();
    }

    /// <summary>
    /// Restores preset orbit values and limits; CameraRadius and _camRadius keep whatever the
    /// slider last set.
    /// </summary>
    private void ResetScene () {
        _scCamera.Distance = 32;
        _scCamera.Rotation = 0;
        _scCamera.Tilt = 45;
        _scCamera.MinTilt = -15;
        _scCamera.MaxTilt = 85;
        _scCamera.MinRotation = -180;
        _scCamera.MaxRotation = 180;
        _scCamera.MinDistance = 2;
        _scCamera.MaxDistance = 48;
        _scCamera.Smoothing = true;
        _scCamera.RotationDampening = 5;
        _scCamera.TiltDampening = 5;
        _scCamera.ZoomDampening = 5;
        _scCamera.CollisionDetection = true;
        _ignoreTransparent = true;
        _scCamera.CollisionIgnoreLayerMask = (1 << 8) | (1 << 1);
    }

    /// <summary>
    /// Draws one labelled row showing the current value and returns the slider's new value, which
    /// callers cast and write back.
    /// </summary>
    private float Slider (string label, float value, float min, float max) {
        GUILayout.BeginHorizontal ();
        GUILayout.Label (label + ": (" + value + ")");
        float slider = GUILayout.HorizontalSlider (value, min, max, GUILayout.Width (100));
        GUILayout.EndHorizontal ();
        return slider;
    }

}
