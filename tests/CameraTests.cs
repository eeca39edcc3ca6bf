/*
 * Checks the camera helpers: a follow component, a component that hides a mesh, a turner driven by
 * the Horizontal axis, and the orbit camera with its key, mouse and demo-window controls. The
 * orbit tests share Demo, which builds all of them on the main camera, and At, which computes
 * where the camera must stand for a tilt, rotation and distance about a target at the origin. Gui
 * operates one demo-window control by name and then runs frames before anything is checked.
 */
using UnityEngine;
using Xunit;

// The follow camera, the hidden mesh, the camera turner and the camera demo.
public class CameraTests
{
    [Fact]
    public void TheFollowCameraClosesOnTargetPlusOffsetEachFrame()
    {
        Play.Scene();
        CameraSmoothFollow follow = new GameObject("Follow").AddComponent<CameraSmoothFollow>();
        follow.target = Play.player.transform;
        follow.offset = new Vector3(0, 8, -6);
        EngineHost.Frame();
        // Target plus offset is (-6, 0, -4) + (0, 8, -6) = (-6, 8, -10). Starting from the origin,
        // the follower must cover smoothSpeed / 60 of that in one frame and be there after 2 s.
        Play.Near(new Vector3(-6, 8, -10) * follow.smoothSpeed / 60, follow.transform.position);
        EngineHost.Run(2);
        Play.Near(new Vector3(-6, 8, -10), follow.transform.position);
    }

    [Fact]
    public void TheHiddenMeshIsOffAfterStartWhileItsObjectAndColliderStay()
    {
        Play.Scene();
        GameObject wall = Level.Block("Wall", new Vector3(2, 0.5f, 0), 0);
        wall.AddComponent<DisableMeshRendererOnStart>();
        // One frame lets the component run its start, which must disable only the MeshRenderer.
        EngineHost.Frame();
        Assert.False(wall.GetComponent<MeshRenderer>().enabled);
        Assert.True(wall.activeSelf && wall.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TheCameraTurnerTurnsItsHolderAboutTheVerticalWhileEnabled()
    {
        Play.Scene();
        CameraTurner turner = new GameObject("Holder").AddComponent<CameraTurner>();
        Quaternion tilt = Quaternion.Euler(30, 0, 0);
        turner.transform.rotation = tilt;
        // Horizontal held at 1 for one second must turn the holder by turnSpeed degrees about
        // world up. The turn is multiplied on the left, so the 30 degree pitch is kept.
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Run(1);
        Quaternion turned = Quaternion.AngleAxis(turner.turnSpeed, Vector3.up) * tilt;
        Assert.True(Quaternion.Angle(turned, turner.transform.rotation) < 0.1f);
        // Disabled, the turner must not rotate any further.
        turner.enabled = false;
        EngineHost.Run(1);
        Assert.True(Quaternion.Angle(turned, turner.transform.rotation) < 0.1f);
    }

    // The main camera with the orbit camera, its key and mouse control and the demo window, the
    // mouse away from the window.
    static OrbitCam Demo()
    {
        Play.Scene();
        OrbitCam orbit = Play.cam.gameObject.AddComponent<OrbitCam>();
        orbit.Target = new GameObject("Point").transform;
        Play.cam.gameObject.AddComponent<OrbitCamKeys>();
        Play.cam.gameObject.AddComponent<OrbitCamMouse>();
        Play.cam.gameObject.AddComponent<DemoGui>();
        EngineHost.MoveMouse(new Vector3(900, 100, 0));
        EngineHost.Frame();
        return orbit;
    }

    // The camera stands where OrbitCam places it for these values.
    static void At(OrbitCam orbit, float tilt, float rotation, float distance)
    {
        // The offset is Vector3.back scaled by distance and rotated by tilt about x and rotation
        // about y. For example At(orbit, 45, 0, 32) expects about (0, 22.63, -22.63).
        Play.Near(Quaternion.Euler(tilt, rotation, 0) * Vector3.back * distance, orbit.transform.position);
    }

    static void Gui(string control, float value = 0)
    {
        // Two frames are run after operating a control so the checks that follow see its effect.
        EngineHost.OperateGui(control, value);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    [Fact]
    public void TheDemoWindowsOptionsKeysAndMouseMoveTheOrbitCamera()
    {
        OrbitCam orbit = Demo();
        // Defaults are tilt 45, rotation 0 and distance 32. The options, Smoothing among them,
        // stay hidden until Show Options is pressed.
        At(orbit, 45, 0, 32);
        Assert.DoesNotContain("Smoothing", EngineHost.GuiShown);
        Gui("Show Options");
        Assert.Contains("Min Tilt: (-15)", EngineHost.GuiShown);
        Assert.Contains("Collision Detection", EngineHost.GuiShown);
        // Smoothing is switched off here, so the next changes apply at once. Min Tilt 60 lifts the
        // tilt from 45, and Max Distance 20 pulls the distance in from 32.
        Gui("Smoothing");
        Gui("Min Tilt", 60);
        Gui("Max Distance", 20);
        At(orbit, 60, 0, 20);

        // Holding D and F together for half a second must leave rotation at 45, with tilt and
        // distance unchanged.
        EngineHost.PressKey(KeyCode.D);
        EngineHost.PressKey(KeyCode.F);
        EngineHost.Run(0.5f);
        EngineHost.ReleaseKey(KeyCode.D);
        EngineHost.ReleaseKey(KeyCode.F);
        EngineHost.Frame();
        At(orbit, 60, 45, 20);
        // Dragging with button 0 at Mouse X -3 and scrolling 0.5 for 0.05 s must bring rotation
        // back to 0 and distance down to 5.
        EngineHost.PressMouse(0);
        EngineHost.SetAxis("Mouse X", -3);
        EngineHost.SetAxis("Mouse ScrollWheel", 0.5f);
        EngineHost.Run(0.05f);
        EngineHost.SetAxis("Mouse X", 0);
        EngineHost.SetAxis("Mouse ScrollWheel", 0);
        EngineHost.ReleaseMouse(0);
        EngineHost.Frame();
        At(orbit, 60, 0, 5);

        // Fullscreen toggles between 1920 x 1080 fullscreen and 1024 x 768 windowed.
        Gui("Fullscreen");
        Assert.True(Screen.fullScreen && Screen.width == 1920 && Screen.height == 1080);
        Gui("Fullscreen");
        Assert.False(Screen.fullScreen || Screen.width != 1024 || Screen.height != 768);
        // Reset Demo turns smoothing back on, and after 4 s the camera is back at 45, 0, 32.
        Gui("Reset Demo");
        Assert.True(orbit.Smoothing);
        EngineHost.Run(4);
        At(orbit, 45, 0, 32);
    }

    [Fact]
    public void AWallPullsTheCameraInWhileCollisionDetectionIsOn()
    {
        OrbitCam orbit = Demo();
        orbit.Smoothing = false;
        GameObject wall = new GameObject("Wall", typeof(BoxCollider));
        // A 4 unit box centred 10 units out on the camera's 45 degree line. The line meets its
        // near face 2 * sqrt(2) earlier, and the camera must stop CameraRadius short of that
        // point.
        wall.transform.position = Quaternion.Euler(45, 0, 0) * Vector3.back * 10;
        wall.transform.localScale = Vector3.one * 4;
        EngineHost.Frame();
        At(orbit, 45, 0, 10 - 2 * Mathf.Sqrt(2) - orbit.CameraRadius);
        Gui("Show Options");
        // With collision detection off, the camera returns to its full distance of 32.
        Gui("Collision Detection");
        At(orbit, 45, 0, 32);
    }

    [Fact]
    public void CameraKeysAndMouseAreOffWhileTheMouseIsOverTheWindow()
    {
        OrbitCam orbit = Demo();
        // Screen y grows upward, so this point lies near the top-left, over the demo window. W and
        // the scroll wheel held there for a second must change nothing.
        EngineHost.MoveMouse(new Vector3(100, Screen.height - 100, 0));
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.W);
        EngineHost.SetAxis("Mouse ScrollWheel", 1);
        EngineHost.Run(1);
        Assert.Equal((45f, 32f), (orbit.Tilt, orbit.Distance));
    }
}
