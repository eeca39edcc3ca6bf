using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is global: the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh level as the example builds it (main camera, pause menu, ground, player) and the input
/// a player gives.
/// </summary>
static class Play
{
    public static Camera cam;
    public static PauseMenu pause;
    public static PlayerController player;

    public static void Scene(int buildIndex = 0)
    {
        Level.New(buildIndex);
        cam = Level.MainCamera(new Vector3(0, 12, -14), Vector3.zero);
        pause = Level.Pause();
        Level.Ground();
        player = Level.Player(new Vector3(-6, 0, -4), cam);
    }

    public static T Block<T>(Vector3 at, int layer = Level.BlocksLayer) where T : MonoBehaviour
    {
        return Level.Placeholders(Level.Block(typeof(T).Name, at, layer).AddComponent<T>());
    }

    public static void Hover(Vector3 at)
    {
        EngineHost.MoveMouse(cam.WorldToScreenPoint(at));
    }

    // The mouse over the point and the button pressed for one frame.
    public static void Click(Vector3 at, int button = 0)
    {
        Hover(at);
        EngineHost.PressMouse(button);
        EngineHost.Frame();
        EngineHost.ReleaseMouse(button);
    }

    public static void Key(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.Frame();
        EngineHost.ReleaseKey(key);
    }

    // Puts the player's box into a 2 x 2 x 2 trigger; it enters on the next physics step.
    public static void Enter(Component trigger)
    {
        player.transform.position = trigger.transform.position + Vector3.down;
    }

    public static void Leave()
    {
        player.transform.position = new Vector3(-6, 0, -4);
        EngineHost.Run(0.1f);
    }

    // Plays frames until the scene changes; returns the watched objects' names in the order they
    // were shown, and hands each one that is hidden again to hidden.
    public static string Watch(GameObject[] watched, System.Action<GameObject> hidden = null)
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        bool[] shown = new bool[watched.Length];
        string order = "";
        for (int frame = 0; SceneManager.GetActiveScene().buildIndex == scene && frame < 60 * 120; frame++)
        {
            EngineHost.Frame();
            for (int i = 0; i < watched.Length; i++)
            {
                if (watched[i].activeSelf != shown[i])
                {
                    shown[i] = watched[i].activeSelf;
                    if (shown[i])
                    {
                        order += " " + watched[i].name;
                    }
                    else
                    {
                        hidden?.Invoke(watched[i]);
                    }
                }
            }
        }
        return order.Trim();
    }

    public static void Near(float expected, float actual)
    {
        Assert.Equal(expected, actual, 0.002f);
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.002f, "expected " + expected + ", was " + actual);
    }
}
