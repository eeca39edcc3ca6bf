/*
 * Builds scene 0 through Level, clicks the block and then a ground point past the goal, and plays
 * frames until the active scene's build index changes. It prints the block's height and counter,
 * the player's position while moving, each change in the goal's talk objects and the saved
 * PlayerPrefs values. Click reads the static cam, so Main sets it first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays one level as a player would: left-click a block so it rises a step, then left-click the
/// ground beyond the goal so the player walks into it and the talk plays, saves and loads the next
/// scene.
/// </summary>
public static class Program
{
    static Camera cam;

    public static void Main()
    {
        Level.New(0);
        cam = Level.MainCamera(new Vector3(0, 12, -14), Vector3.zero);
        Level.Pause();
        Level.Ground();
        PlayerController player = Level.Player(new Vector3(-5, 0, 6), cam);
        // Placeholders runs after AddComponent so the block's empty public object fields, such as
        // surface, get blank objects.
        MoveBlocksSmooth block = Level.Placeholders(Level.Block("Block", new Vector3(4, 0.5f, 0), Level.BlocksLayer).AddComponent<MoveBlocksSmooth>());
        GetPaint goal = Level.Trigger<GetPaint>(new Vector3(0, 1.1f, 6));
        // Replaces the placeholder with the real camera; camPlayer keeps its placeholder, which
        // starts hidden and is shown here.
        goal.camPuzzle = cam.gameObject;
        goal.camPlayer.SetActive(true);
        GameObject[] talk = { goal.childImage1, goal.childImage2, goal.teacherImage1, goal.childImage3, goal.teacherImage2, goal.teacherImage3, goal.getObject };
        EngineHost.Run(0.5f);

        System.Console.WriteLine("Block at height " + block.transform.position.y + ", counter " + block.counter);
        Click(block.transform.position);
        EngineHost.Run(1);
        System.Console.WriteLine("Block clicked: height " + block.transform.position.y + ", counter " + block.counter + ", NavMesh built " + block.surface.builds + " time(s)");

        Click(new Vector3(5, 0, 6));
        bool[] shown = new bool[talk.Length];
        bool saved = false;
        // Stops at the scene change or after 60 * 120 = 7200 frames, so a missed goal cannot loop
        // forever.
        for (int frame = 0; SceneManager.GetActiveScene().buildIndex == 0 && frame < 60 * 120; frame++)
        {
            if (frame % 30 == 0 && player.playerIsMoving)
            {
                System.Console.WriteLine("Player at " + player.transform.position);
            }
            for (int i = 0; i < talk.Length; i++)
            {
                // shown starts all false, so an object already active prints "Shown" on the first
                // pass.
                if (talk[i].activeSelf != shown[i])
                {
                    shown[i] = talk[i].activeSelf;
                    System.Console.WriteLine((shown[i] ? "Shown: " : "Hidden: ") + talk[i].name);
                }
            }
            // The saved flag prints the save only once.
            if (!saved && PlayerPrefs.GetInt("Game was saved") == 1)
            {
                saved = true;
                System.Console.WriteLine("Saved: Scene to load = " + PlayerPrefs.GetInt("Scene to load") + ", Game was saved = " + PlayerPrefs.GetInt("Game was saved"));
            }
            EngineHost.Frame();
        }
        System.Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + " loaded from scene 0");
    }

    // The mouse over the point, the left button pressed for one frame.
    static void Click(Vector3 worldPoint)
    {
        EngineHost.MoveMouse(cam.WorldToScreenPoint(worldPoint));
        EngineHost.PressMouse(0);
        EngineHost.Frame();
        EngineHost.ReleaseMouse(0);
    }
}
