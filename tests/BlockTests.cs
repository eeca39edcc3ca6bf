/*
 * Drives the block, linked-pair and ring components with simulated hover, clicks, keys and elapsed
 * time, then checks position, counter, cursor, colour, sound and surface rebuild count. Each test
 * starts from Play.Scene, places its component with Play.Block and sets any fields it needs before
 * the first frame runs. Timing is part of what is checked: an assertion between two EngineHost.Run
 * calls pins down when something must, or must not yet, have happened during a move. Button 0
 * moves a block up and button 1 moves it down. Where a test reads the counter before any move, it
 * expects 5.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Blocks, linked pairs and rings moved by left and right click.
public class BlockTests
{
    /// <summary>
    /// Set as hoverColor so a highlight shows as a green channel near zero. The material without
    /// highlight has green 1.
    /// </summary>
    static readonly Color32 red = new Color32(255, 0, 0, 255);

    [Fact]
    public void ABlockHighlightsMovesOneStepPerClickAndRebuildsTheNavMeshAfter()
    {
        Play.Scene();
        MoveBlocksSmooth block = Play.Block<MoveBlocksSmooth>(new Vector3(2, 0.5f, 0));
        // With a sideways distance of 0.5, one left click takes the block from (2, 0.5, 0) to
        // (2.5, 1.5, 0): half a unit along x and a whole unit up.
        block.moveDistanceX = 0.5f;
        block.hoverColor = red;
        CursorController cursor = Play.cam.GetComponent<CursorController>();
        Material material = block.GetComponent<Renderer>().material;
        Play.Hover(block.transform.position);
        // Two seconds of hover are run before the cursor and colour are checked.
        EngineHost.Run(2);
        Assert.Same(cursor.interactionCursor, Cursor.current);
        Assert.True(material.color.g < 0.05f);

        Play.Click(block.transform.position);
        EngineHost.Run(0.25f);
        // At 0.25 s into the move no rebuild may have happened yet. By 0.35 s exactly one must
        // have. The rebuild therefore comes once, after the move, and not on every frame.
        Assert.Equal(0, block.surface.builds);
        EngineHost.Run(0.1f);
        Assert.Equal(1, block.surface.builds);
        Assert.Equal(6, block.counter);
        Play.Near(new Vector3(2.5f, 1.5f, 0), block.transform.position);
        // A right click reverses the step, bringing the counter back to 5 and the block to its
        // start.
        Play.Click(block.transform.position, 1);
        EngineHost.Run(0.35f);
        Assert.Equal(5, block.counter);
        Play.Near(new Vector3(2, 0.5f, 0), block.transform.position);

        // Moving the mouse to open ground must restore the default cursor and the full green
        // channel within 1.1 s.
        Play.Hover(new Vector3(-2, 0, 4));
        EngineHost.Run(1.1f);
        Assert.Same(cursor.defaultCursor, Cursor.current);
        Assert.Equal(1, material.color.g);
    }

    [Fact]
    public void AtEitherEndAClickPunchesTheBlockAndDoesNotMoveIt()
    {
        Play.Scene();
        MoveBlocksSmooth block = Play.Block<MoveBlocksSmooth>(new Vector3(2, 0.5f, 0));
        // Counter 10 with a left click and counter 0 with a right click are the two limits. Each
        // click must briefly shift y away from 0.5, then return it there within another 0.5 s, and
        // leave the counter as it was.
        foreach ((int counter, int button) in new[] { (10, 0), (0, 1) })
        {
            block.counter = counter;
            Play.Click(block.transform.position, button);
            EngineHost.Run(0.05f);
            Assert.NotEqual(0.5f, block.transform.position.y);
            EngineHost.Run(0.5f);
            Assert.Equal(counter, block.counter);
            Play.Near(0.5f, block.transform.position.y);
        }
        // Each of the two refused clicks plays the no-move clip once, and neither causes a surface
        // rebuild.
        Assert.Equal(2, block.GetComponent<AudioSource>().played.Count(clip => clip == block.noMoveAudioClip));
        Assert.Equal(0, block.surface.builds);
    }

    [Fact]
    public void NoMoveWhileThePlayerIsOnItOrWalksOrItMovesOrIsLockedOrPaused()
    {
        Play.Scene();
        MoveBlocksSmooth block = Play.Block<MoveBlocksSmooth>(new Vector3(2, 0.5f, 0));
        // A child block carrying BlocksMoveBlocker at z 1.5 widens the area the player may not
        // stand on while the block moves.
        GameObject blocker = Level.Block("Blocker", new Vector3(2, 0.5f, 1.5f), 0);
        blocker.transform.parent = block.transform;
        blocker.AddComponent<BlocksMoveBlocker>().parentBlock = block;
        // Standing on the block itself and standing on its blocker are each checked, and the click
        // must be refused in both places.
        foreach (Vector3 standOn in new[] { new Vector3(2, 1, 0), new Vector3(2, 1, 1.5f) })
        {
            Play.player.transform.position = standOn;
            EngineHost.Run(0.1f);
            Play.Click(block.transform.position);
        }
        Play.Leave();
        // A click on open ground sets the player walking, so the block click in the next frame
        // falls while the player walks. Run(3) then lets the walk end.
        Play.Click(new Vector3(-6, 0, 4));
        Play.Click(block.transform.position);
        EngineHost.Run(3);
        // Locked with movementAllowed false, and then paused between two Escape presses: both
        // clicks are refused. Across all five refusals the counter stays 5.
        block.movementAllowed = false;
        Play.Click(block.transform.position);
        block.movementAllowed = true;
        Play.Key(KeyCode.Escape);
        Play.Click(block.transform.position);
        Play.Key(KeyCode.Escape);
        Assert.Equal(5, block.counter);

        // Two clicks in consecutive frames: the second lands while the first move runs and must be
        // refused. So the counter rises only to 6 and y ends at 1.5.
        Play.Click(block.transform.position);
        Play.Click(block.transform.position);
        EngineHost.Run(0.4f);
        Assert.Equal(6, block.counter);
        Play.Near(1.5f, block.transform.position.y);
    }

    [Fact]
    public void ALaserTargetMovesAndItsHoverFollowsIsHit()
    {
        Play.Scene();
        // A LaserTarget sits on the laser layer and, unlike a plain block, reacts to hover only
        // while its Animator's isHit flag is set.
        LaserTarget target = Play.Block<LaserTarget>(new Vector3(2, 0.5f, 0), Level.LaserBlocksLayer);
        target.hoverColor = red;
        Animator animator = target.gameObject.AddComponent<Animator>();
        CursorController cursor = Play.cam.GetComponent<CursorController>();
        Material material = target.GetComponent<Renderer>().material;
        // Without isHit, half a second of hover leaves the default cursor and no highlight.
        Play.Hover(target.transform.position);
        EngineHost.Run(0.5f);
        Assert.Same(cursor.defaultCursor, Cursor.current);
        Assert.Equal(1, material.color.g);
        // Once isHit is true, the same hover gives the interaction cursor and the highlight.
        animator.SetBool("isHit", true);
        EngineHost.Run(1);
        Assert.Same(cursor.interactionCursor, Cursor.current);
        Assert.True(material.color.g < 0.05f);

        Play.Click(target.transform.position);
        EngineHost.Run(0.35f);
        Assert.Equal(6, target.counter);
        Assert.Equal(1, target.surface.builds);
        Play.Near(1.5f, target.transform.position.y);
    }

    [Fact]
    public void ALinkedPairMovesFrameByFrameTheOtherWayAndMirrorsItsCounters()
    {
        Play.Scene();
        // Starting at y 0.5 and y 4.5 with moveDistance 2, one left click on a sends a up 2 and b
        // down 2, so both meet at y 2.5.
        MoveBlocksConnectedSmooth a = Play.Block<MoveBlocksConnectedSmooth>(new Vector3(2, 0.5f, 0));
        MoveBlocksConnectedSmooth b = Play.Block<MoveBlocksConnectedSmooth>(new Vector3(4, 4.5f, 0));
        a.connectedBlock = b.gameObject;
        b.connectedBlock = a.gameObject;
        a.moveDistance = b.moveDistance = 2;
        // The player on this block alone refuses the click too.
        Play.player.transform.position = new Vector3(2, 1, 0);
        EngineHost.Run(0.1f);
        Play.Click(a.transform.position);
        Assert.Equal(5, a.counter);
        Play.Leave();
        Play.Click(a.transform.position);
        // One frame after the click, a has risen and b has fallen by blockMoveSpeed / 60. This
        // assumes 60 frames per second and a fixed distance per frame.
        Play.Near(0.5f + a.blockMoveSpeed / 60, a.transform.position.y);
        Play.Near(4.5f - a.blockMoveSpeed / 60, b.transform.position.y);
        EngineHost.Run(0.6f);
        Play.Near(2.5f, a.transform.position.y);
        Play.Near(2.5f, b.transform.position.y);
        // b's counter goes the other way, from 5 to 4, and the pair's move counts one rebuild on
        // a.
        Assert.Equal((6, 4, 1), (a.counter, b.counter, a.surface.builds));

        // A right click on b moves b down and a up by 2 from 2.5, giving a 4.5 and b 0.5, with
        // counters 7 and 3.
        Play.Click(b.transform.position, 1);
        EngineHost.Run(0.6f);
        Play.Near(4.5f, a.transform.position.y);
        Play.Near(0.5f, b.transform.position.y);
        Assert.Equal((7, 3), (a.counter, b.counter));

        // At counter 10 a left click is refused and turns maxIndicator on. It must still be on at
        // 0.95 s and off by 1.05 s, with a not moved.
        a.counter = 10;
        Play.Click(a.transform.position);
        Assert.True(a.maxIndicator.activeSelf);
        EngineHost.Run(0.95f);
        Assert.True(a.maxIndicator.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(a.maxIndicator.activeSelf);
        Play.Near(4.5f, a.transform.position.y);
    }

    [Fact]
    public void ATweenedPairMovesTogetherIsBlockedFromEitherBlockAndPunchesAtALimit()
    {
        Play.Scene();
        // Both blocks start at y 0.5. A left click on a should take a up to 1.5 and b down to
        // -0.5, the counters to 6 and 4.
        MoveBlocksConnectedSmoothDOTween a = Play.Block<MoveBlocksConnectedSmoothDOTween>(new Vector3(2, 0.5f, 0));
        MoveBlocksConnectedSmoothDOTween b = Play.Block<MoveBlocksConnectedSmoothDOTween>(new Vector3(4, 0.5f, 0));
        a.connectedBlock = b.transform;
        b.connectedBlock = a.transform;
        Play.Click(a.transform.position);
        // The partner refuses a click while the pair moves.
        EngineHost.Run(0.1f);
        Play.Click(b.transform.position);
        EngineHost.Run(0.45f);
        Play.Near(1.5f, a.transform.position.y);
        Play.Near(-0.5f, b.transform.position.y);
        Assert.Equal((6, 4, 1), (a.counter, b.counter, a.surface.builds));

        // The player at (4, 0, 0) stands on b, and that alone must refuse a click on a, leaving
        // its counter at 6.
        Play.player.transform.position = new Vector3(4, 0, 0);
        EngineHost.Run(0.1f);
        Play.Click(a.transform.position);
        EngineHost.Run(0.45f);
        Assert.Equal(6, a.counter);

        Play.Leave();
        // At counter 10 the click punches a, shifting it away from 1.5 and back within 0.55 s, and
        // keeps the counter at 10.
        a.counter = 10;
        Play.Click(a.transform.position);
        EngineHost.Run(0.05f);
        Assert.NotEqual(1.5f, a.transform.position.y);
        EngineHost.Run(0.5f);
        Play.Near(1.5f, a.transform.position.y);
        Assert.Equal(10, a.counter);
    }

    [Fact]
    public void ARingTurnsAQuarterAboutItsOwnYAndNotWithThePlayerOnItsBlocker()
    {
        Play.Scene();
        MoveRingsSmooth ring = Play.Block<MoveRingsSmooth>(new Vector3(2, 0.5f, 0));
        // A 30 degree start about z shows the quarter turn is about the ring's own y axis: the
        // expected rotation is start * Euler(0, 90, 0), a turn applied in local space.
        Quaternion start = Quaternion.Euler(0, 0, 30);
        ring.transform.rotation = start;
        // A child at z 2 with RingMoveBlocker marks where the player may not stand while the ring
        // turns.
        GameObject blocker = Level.Block("Blocker", new Vector3(2, 0.5f, 2), 0);
        blocker.transform.parent = ring.transform;
        blocker.AddComponent<RingMoveBlocker>();
        Play.Click(ring.transform.position);
        EngineHost.Run(0.55f);
        Assert.True(Quaternion.Angle(start * Quaternion.Euler(0, 90, 0), ring.transform.rotation) < 0.01f);
        Assert.Equal(1, ring.surface.builds);
        // A right click turns the ring back by the same quarter, to its start rotation.
        Play.Click(ring.transform.position, 1);
        EngineHost.Run(0.55f);
        Assert.True(Quaternion.Angle(start, ring.transform.rotation) < 0.01f);

        // With the player on the blocker the turn is refused. The count of 2 rebuilds comes from
        // the two turns above, so the refusal adds none.
        Play.player.transform.position = blocker.transform.position + Vector3.up * 0.5f;
        EngineHost.Run(0.1f);
        Play.Click(ring.transform.position);
        EngineHost.Run(0.55f);
        Assert.True(Quaternion.Angle(start, ring.transform.rotation) < 0.01f);
        Assert.Equal(2, ring.surface.builds);
    }

    [Fact]
    public void ASimpleBlockMovesOneUnitAtMostFiveStepsEachWayFromItsStart()
    {
        Play.Scene();
        // No Run calls sit between these clicks, so each step is expected to be complete within
        // its single click frame.
        MoveBlocks block = Play.Block<MoveBlocks>(new Vector3(2, 5.5f, 0));
        // Starting at y 5.5, five clicks reach 10.5 and the sixth is refused at the limit of five
        // steps up.
        for (int i = 0; i < 6; i++)
        {
            Play.Click(block.transform.position);
        }
        Play.Near(10.5f, block.transform.position.y);
        // Eleven right clicks go 10 steps down to 0.5, five below the start, and the eleventh is
        // refused. Rebuilds: 5 + 10 = 15, none for refused clicks.
        for (int i = 0; i < 11; i++)
        {
            Play.Click(block.transform.position, 1);
        }
        Play.Near(0.5f, block.transform.position.y);
        Assert.Equal(15, block.surface.builds);

        // The player standing on the block refuses the click, so y stays 0.5.
        Play.player.transform.position = new Vector3(2, 1, 0);
        EngineHost.Run(0.1f);
        Play.Click(block.transform.position);
        Play.Near(0.5f, block.transform.position.y);
    }

    [Fact]
    public void HoldingAButtonMovesStepAfterStepAndAClickAtTheLimitShowsTheIndicator()
    {
        Play.Scene();
        TESTMoveBlocksSmoothTEST block = Play.Block<TESTMoveBlocksSmoothTEST>(new Vector3(2, 0.5f, 0));
        // With the counter starting at 5 and a limit of 7, only two steps are possible.
        block.maxMoveSteps = 7;
        EngineHost.PressMouse(0);
        // Holding the button for 90 frames, 1.5 s at 60 per second, must give exactly two steps
        // up, from 0.5 to 2.5, with one rebuild each. The hover is repeated every frame because
        // the block moves away under the mouse.
        for (int frame = 0; frame < 90; frame++)
        {
            Play.Hover(block.transform.position);
            EngineHost.Frame();
        }
        EngineHost.ReleaseMouse(0);
        Assert.Equal(7, block.counter);
        Assert.Equal(2, block.surface.builds);
        Play.Near(2.5f, block.transform.position.y);

        // A single click at the limit turns maxIndicator on, and it is off again after 1.05 s.
        Play.Click(block.transform.position);
        Assert.True(block.maxIndicator.activeSelf);
        EngineHost.Run(1.05f);
        Assert.False(block.maxIndicator.activeSelf);
    }
}
