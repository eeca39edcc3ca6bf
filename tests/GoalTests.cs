/*
 * Runs the goal triggers and story sequences from start to end. A trigger component is placed with
 * Level.Trigger and the player is moved into it with Play.Enter. Frames are then run while the
 * test checks cameras, input, animator flags, played audio, saved PlayerPrefs and the active
 * scene. Talk serves the three goal types that differ only in the order of their speech images and
 * the scale of the final item. Play.Watch records the order in which watched objects become active
 * and runs until the scene changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

// Goal talks, the last block, the ending, the window transition, random bubbles and the
// tutorial.
public class GoalTests
{
    /// <summary>
    /// Play.Enter places the player one unit below this, at (2, 0.1, 4).
    /// </summary>
    static readonly Vector3 goalAt = new Vector3(2, 1.1f, 4);

    // The player reaches the goal in scene 2; the talk plays in order, then the item
    // shows, the game saves, goes silent and loads scene 3.
    static void Talk<T>(string order, float itemScale) where T : MonoBehaviour
    {
        Play.Scene(2);
        // dynamic lets one body read the same-named fields on whichever goal type T is.
        dynamic goal = Level.Trigger<T>(goalAt);
        // Both cameras are switched on first so the test can see the goal turn them off.
        goal.camPuzzle.SetActive(true);
        goal.camPlayer.SetActive(true);
        EngineHost.Frame();
        Play.Enter(goal);
        EngineHost.Frame();
        // On entry, input and pause toggling are off, the puzzle and player cameras are off, and
        // only the goal camera is on.
        Assert.False(Play.player.InputEnabled || Play.pause.pauseTogglePossible || goal.camPuzzle.activeSelf || goal.camPlayer.activeSelf);
        Assert.True(goal.camGoal.activeSelf);

        // Every public GameObject field of T whose name contains Image or starts with getObject is
        // watched, for example childImage1, teacherImage3, getObjectCircle and getObject.
        GameObject[] watched = typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject) && (f.Name.Contains("Image") || f.Name.StartsWith("getObject"))).Select(f => (GameObject)f.GetValue(goal)).ToArray();
        // Whenever an image is hidden again, its speech bubble holder must already be at scale
        // zero. That is the child holder for names starting with child and the teacher holder
        // otherwise.
        string shown = Play.Watch(watched, image =>
        {
            GameObject bubble = image.name.StartsWith("child") ? goal.speechbubbleHolderChild : goal.speechbubbleHolderTeacher;
            Play.Near(Vector3.zero, bubble.transform.localScale);
        });
        // The item circle and the item are expected to show last, after the whole talk.
        Assert.Equal(order + " getObjectCircle getObject", shown);
        Play.Near(Vector3.zero, goal.speechbubbleHolderChild.transform.localScale);
        Play.Near(Vector3.zero, goal.speechbubbleHolderTeacher.transform.localScale);
        // Circle scale 3 is shared by all three goals, while the item's final scale comes from
        // itemScale.
        Play.Near(Vector3.one * 3, goal.getObjectCircle.transform.localScale);
        Play.Near(Vector3.one * itemScale, goal.getObject.transform.localScale);
        Assert.True(goal.fadeImageAnimator.GetBool("Fade"));
        // The goal saves scene 3 as the one to load and sets the saved flag. Watch stopped because
        // scene 3 became active.
        Assert.Equal((3, 1), (PlayerPrefs.GetInt("Scene to load"), PlayerPrefs.GetInt("Game was saved")));
        Assert.Same(goal.silent, AudioMixerSnapshot.current);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ThePaintGoalTalksSavesAndLoadsTheNextScene()
    {
        Talk<GetPaint>("childImage1 childImage2 teacherImage1 childImage3 teacherImage2 teacherImage3", 2);
    }

    [Fact]
    public void TheBurnerGoalTalksSavesAndLoadsTheNextScene()
    {
        Talk<GetBurner>("childImage1 teacherImage1 childImage2 childImage3 teacherImage2 teacherImage3 teacherImage4", 3.5f);
    }

    [Fact]
    public void TheFishBowlGoalTalksSavesAndLoadsTheNextScene()
    {
        Talk<GetFishBowl>("teacherImage1 childImage1 teacherImage2 childImage2 childImage3 teacherImage4 teacherImage5 teacherImage6", 3.5f);
    }

    [Fact]
    public void TheLastBlockRisesOnceAndGivesInputBackAfterSixSeconds()
    {
        Play.Scene();
        lastBlock last = Level.Trigger<lastBlock>(goalAt);
        // The music is switched on first so the test can see it kept until 5.9 s and gone by 6.1
        // s.
        last.music.SetActive(true);
        EngineHost.Frame();
        Play.Enter(last);
        EngineHost.Frame();
        // On entry the last block's raise flag is set, the mixer goes to noMusic, and input and
        // pausing are off.
        Assert.True(last.lastBlockAnimator.GetBool("raise"));
        Assert.Same(last.noMusic, AudioMixerSnapshot.current);
        Assert.False(Play.player.InputEnabled || Play.pause.pauseTogglePossible);
        EngineHost.Run(5.9f);
        Assert.True(last.music.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(last.music.activeSelf);
        // Input returns after six seconds, along with one surface rebuild.
        Assert.True(Play.player.InputEnabled);
        Assert.Equal(1, last.surface.builds);

        // A second entry must do nothing: still one clip played, one rebuild, and input on.
        Play.Leave();
        Play.Enter(last);
        EngineHost.Run(7);
        Assert.Equal(new[] { last.audioClip }, last.audioSource.played);
        Assert.Equal(1, last.surface.builds);
        Assert.True(Play.player.InputEnabled);
    }

    [Fact]
    public void TheEndingLaunchesRollsTheCreditsAndLoadsTheMenu()
    {
        Play.Scene(4);
        launch end = Level.Trigger<launch>(goalAt);
        // The trigger is told which object is the player, the one it must hide about a second
        // after launch.
        end.player = Play.player.gameObject;
        end.loopMusic.SetActive(true);
        end.camPuzzle.SetActive(true);
        end.camPlayer.SetActive(true);
        EngineHost.Frame();
        Play.Enter(end);
        EngineHost.Frame();
        // Within one frame the music, both turners and input stop, and the launch flag and
        // particles start. The launch sound and end music are played in that order.
        Assert.False(end.loopMusic.activeSelf || end.puzzleTurner.enabled || end.playerTurner.enabled || Play.player.InputEnabled || Play.pause.pauseTogglePossible);
        Assert.True(end.lastBlockAnimator.GetBool("launch") && !end.lastBlockAnimator.GetBool("raise") && end.particles.activeSelf);
        Assert.Equal(new[] { end.launchAudio, end.endMusic }, end.audioSource.played);
        EngineHost.Run(1.05f);
        Assert.False(Play.player.gameObject.activeSelf);
        EngineHost.Run(1);
        // About two seconds in, the sky camera replaces the puzzle and player cameras.
        Assert.True(end.camSky.activeSelf && !end.camPuzzle.activeSelf && !end.camPlayer.activeSelf);

        // The credits show in this order, and Watch runs until the scene changes.
        Assert.Equal("thankYou mail playtester thanksto", Play.Watch(new[] { end.thankYou, end.mail, end.playtester, end.thanksto }));
        Assert.True(end.schnuppe1.GetBool("Blink") && end.schnuppe4.GetBool("Blink") && end.imageFadeAnimator.GetBool("FadeSlow"));
        Assert.Same(end.silent, AudioMixerSnapshot.current);
        // The sequence ends by loading scene 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheWindowTransitionShowsTheSkySavesAndLoadsTheNextScene()
    {
        Play.Scene(1);
        WindowCameraTransition window = Level.Trigger<WindowCameraTransition>(goalAt);
        // Each holder gets a CameraTurner so the test can see that all three are disabled on
        // entry.
        window.cam1Holder = new GameObject("cam1Holder", typeof(CameraTurner));
        window.cam2Holder = new GameObject("cam2Holder", typeof(CameraTurner));
        window.camSkyHolder = new GameObject("camSkyHolder", typeof(CameraTurner));
        window.cam1.SetActive(true);
        window.cam2.SetActive(true);
        // Anything else entering leaves the cameras as they are.
        GameObject prop = new GameObject("Prop", typeof(BoxCollider));
        prop.transform.position = goalAt;
        EngineHost.Run(0.1f);
        // The prop entering left both cameras and the first turner as they were.
        Assert.True(window.cam1.activeSelf && window.cam2.activeSelf && window.cam1Holder.GetComponent<CameraTurner>().enabled);
        Play.Enter(window);
        EngineHost.Frame();
        foreach (GameObject holder in new[] { window.cam1Holder, window.cam2Holder, window.camSkyHolder })
        {
            Assert.False(holder.GetComponent<CameraTurner>().enabled);
        }
        Assert.False(window.cam1.activeSelf || window.cam2.activeSelf);
        // The sky camera and the logo sound follow within 0.55 s.
        EngineHost.Run(0.55f);
        Assert.True(window.camSky.activeSelf);
        Assert.Equal(new[] { window.logo }, window.audioSourceLogo.played);
        // By about 7.5 s the logo fades and two Blink flags are set. By about 16.5 s the slow fade
        // runs, the logo's Fade flag is cleared, and scene 2 is saved.
        EngineHost.Run(7);
        Assert.True(window.logoImageFadeAnimator.GetBool("Fade") && window.schnuppe1.GetBool("Blink") && window.schnuppe4.GetBool("Blink"));
        EngineHost.Run(9);
        Assert.True(window.fadeImageAnimator.GetBool("FadeSlow") && !window.logoImageFadeAnimator.GetBool("Fade"));
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("Scene to load"), PlayerPrefs.GetInt("Game was saved")));
        Assert.Same(window.silent, AudioMixerSnapshot.current);
        // The scene 2 load happens within a further 5 s.
        EngineHost.Run(5);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RandomBubblesComeAfterTheDelayThenEachPeriodWaitWhilePausedAndStop()
    {
        Play.Scene();
        // Placeholders fills the component's object fields before its first frame.
        SpeechbubbleRandom bubbles = Level.Placeholders(new GameObject("Bubbles").AddComponent<SpeechbubbleRandom>());
        Transform holder = bubbles.speechbubbleHolder.transform;
        // No bubble appears in the first two seconds.
        EngineHost.Run(2);
        Assert.Equal(0, holder.localScale.x);
        // The first bubble is due in the frame that pauses the game: it waits.
        Play.Key(KeyCode.Escape);
        // While paused for a second, the holder stays at zero and no image is active.
        EngineHost.Run(1);
        Assert.Equal(0, holder.localScale.x);
        Assert.DoesNotContain(bubbles.ObjectsList, image => image.activeSelf);
        // Within 0.4 s of unpausing, the delayed bubble shows with exactly one image active.
        Play.Key(KeyCode.Escape);
        EngineHost.Run(0.4f);
        Assert.Equal(1, holder.localScale.x);
        Assert.Single(bubbles.ObjectsList, image => image.activeSelf);
        // The bubble is hidden 4.8 s later, and the next one shows after another 2.2 s, each with
        // its own sound.
        EngineHost.Run(4.8f);
        Assert.Equal(0, holder.localScale.x);
        EngineHost.Run(2.2f);
        Assert.Equal(1, holder.localScale.x);
        AudioSource audio = bubbles.GetComponent<AudioSource>();
        Assert.Equal(2, audio.played.Count);

        // After StopCoroutines, eight seconds pass with no further sound.
        bubbles.StopCoroutines();
        EngineHost.Run(8);
        Assert.Equal(2, audio.played.Count);
    }

    [Fact]
    public void TheTutorialPanelGrowsOnceWhenThePlayerEnters()
    {
        Play.Scene();
        TutorialTrigger tutorial = Level.Trigger<TutorialTrigger>(goalAt);
        Transform panel = tutorial.tutorialObject.transform;
        // The panel is at scale zero after the first frame, before anyone enters.
        EngineHost.Frame();
        Assert.Equal(Vector3.zero, panel.localScale);
        AudioSource audio = tutorial.GetComponent<AudioSource>();
        // Entering grows the panel to scale one within 0.4 s.
        Play.Enter(tutorial);
        EngineHost.Run(0.4f);
        Assert.Equal(Vector3.one, panel.localScale);
        // Leaving and entering again must not replay the sound, so only one clip is recorded.
        Play.Leave();
        Play.Enter(tutorial);
        EngineHost.Run(0.4f);
        Assert.Single(audio.played);
    }
}
