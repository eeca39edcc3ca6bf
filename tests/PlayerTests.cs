/*
 * Tests drive a Unity scene through the Play, Level and EngineHost helpers, checking click-to-walk
 * movement and the Escape pause menu. Each test first builds a scene with Play.Scene, then sends
 * clicks or key presses and advances game time with EngineHost.Run or Frame before asserting.
 * Time.timeScale is engine-wide, so the pause test ends by resuming.
 */
using UnityEngine;
using Xunit;

// Walking by click, and the pause menu.
public class PlayerTests
{
    [Fact]
    public void AClickOnTheGroundWalksThePlayerThereAndLeavesAMarkerForTwoSeconds()
    {
        Play.Scene();
        Animator animator = Play.player.GetComponent<Animator>();
        Play.Click(new Vector3(2, 0, -4));
        Assert.True(Play.player.playerIsMoving && animator.GetBool("isRunning"));
        Play.Near(new Vector3(2, 0, -4), GameObject.Find("Click Marker(Clone)").transform.position);
        // The 1.95 s and 0.1 s steps bracket the marker's lifetime: it must still exist at 1.95 s
        // and be gone by 2.05 s.
        EngineHost.Run(1.95f);
        Assert.NotNull(GameObject.Find("Click Marker(Clone)"));
        EngineHost.Run(0.1f);
        Assert.Null(GameObject.Find("Click Marker(Clone)"));
        // An extra second lets the walk finish; facing then needs a dot product above 0.99 with
        // +x, about 8 degrees at most.
        EngineHost.Run(1);
        Assert.False(Play.player.playerIsMoving || animator.GetBool("isRunning"));
        Play.Near(new Vector3(2, 0, -4), Play.player.transform.position);
        Assert.True(Vector3.Dot(Play.player.transform.forward, Vector3.right) > 0.99f);
    }

    [Fact]
    public void ClicksOnBlocksLaserBlocksOrThePlayerDoNotWalk()
    {
        Play.Scene();
        Level.Block("Block", new Vector3(2, 0.5f, -4), Level.BlocksLayer);
        Level.Block("Laser", new Vector3(2, 0.5f, 2), Level.LaserBlocksLayer);
        // The third target lies one unit above the player's own position.
        foreach (Vector3 at in new[] { new Vector3(2, 0.5f, -4), new Vector3(2, 0.5f, 2), Play.player.transform.position + Vector3.up })
        {
            Play.Click(at);
            Assert.False(Play.player.playerIsMoving);
        }
    }

    [Fact]
    public void NoWalkWhileInputIsDisabledOrTheGameIsPaused()
    {
        Play.Scene();
        Play.player.DisableInput();
        Play.Click(new Vector3(2, 0, -4));
        Assert.False(Play.player.playerIsMoving);
        Play.player.EnableInput();
        Play.Key(KeyCode.Escape);
        Play.Click(new Vector3(2, 0, -4));
        Assert.False(Play.player.playerIsMoving);
        // The second Escape resumes, and the click after it shows walking works again.
        Play.Key(KeyCode.Escape);
        Play.Click(new Vector3(2, 0, -4));
        Assert.True(Play.player.playerIsMoving);
    }

    [Fact]
    public void EscapePausesBlocksAndRingsAndEscapeAgainResumes()
    {
        Play.Scene();
        MoveBlocksSmooth block = Play.Block<MoveBlocksSmooth>(new Vector3(2, 0.5f, 0));
        MoveRingsSmooth ring = Play.Block<MoveRingsSmooth>(new Vector3(-2, 0.5f, 0));
        EngineHost.Frame();
        Play.Key(KeyCode.Escape);
        Assert.True(Play.pause.gameIsPaused && Play.pause.pauseMenuUI.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play.Click(block.transform.position);
        Play.Click(ring.transform.position);
        // While paused, the block counter must still read 5 and the ring must stay still, so
        // neither click takes effect.
        Assert.Equal(5, block.counter);
        Assert.False(ring.blockIsMoving);
        Play.Key(KeyCode.Escape);
        Assert.False(Play.pause.gameIsPaused || Play.pause.pauseMenuUI.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeDoesNothingOncePauseIsSwitchedOff()
    {
        Play.Scene();
        // With pauseTogglePossible false, Escape must leave the game unpaused and the time scale
        // at 1.
        Play.pause.pauseTogglePossible = false;
        Play.Key(KeyCode.Escape);
        Assert.False(Play.pause.gameIsPaused);
        Assert.Equal(1, Time.timeScale);
    }
}
