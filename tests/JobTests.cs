// One test for each job of the game, played through the example's scene as a user would,
// then the rules those jobs rest on, beside their job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

// The engine stand-in and EventBus are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Debug.Log and the sound and particle stubs write to the console, so the log gathers every
    /// line for Logged. xUnit builds a new instance for each test, so each test reloads the scene
    /// with an empty log.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Console.SetOut(log);
        Program.Load();
        // Three frames; the first sends Start to each script that Build added.
        Engine.Run(0.05f); // the player is on the ground
    }

    /// <summary>
    /// Looked up each time, since reloading the scene replaces the player object.
    /// </summary>
    static Transform Player => GameObject.Find("Player").transform;

    /// <summary>
    /// From z 26 the player's front edge, at z + 0.5, passes the finish line's near face at 27.75
    /// after 1.25 units. That is about 0.25 s at the ground speed of 5 that the move test checks,
    /// so one second is ample.
    /// </summary>
    static void Walk(float fromZ, float seconds)
    {
        Player.position = new Vector3(0, 0.75f, fromZ);
        Program.Move(0, 1);
        Engine.Run(seconds);
    }

    /// <summary>
    /// A box tagged Ground, 4 deep around z 0, with a collider and no renderer, for contacts away
    /// from the course.
    /// </summary>
    static void Ground(float x, float y, float width, float height)
    {
        var box = new GameObject("Test ground") { tag = "Ground" };
        box.transform.position = new Vector3(x, y, 0);
        box.transform.localScale = new Vector3(width, height, 4);
        box.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Counts log lines that begin with the prefix, so "Sound jump" counts every jump sound
    /// wherever it played.
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.StartsWith(line));

    [Fact]
    public void EventBusDeliversByTypeUntilUnsubscribedAndDropsDestroyedSubscribers()
    {
        int jumps = 0;
        var subscription = EventBus.Subscribe<JumpEvent>(e => jumps++);
        EventBus.Publish(new JumpEvent(Vector3.zero));
        EventBus.Publish(new DeathEvent(Vector3.zero));
        EventBus.Unsubscribe(subscription);
        EventBus.Publish(new JumpEvent(Vector3.zero));
        Assert.Equal(1, jumps);

        // One second passes first, so a stopwatch that was still called would have a nonzero time
        // to write. The next Frame carries out the destruction.
        Engine.Run(1);
        UnityEngine.Object.Destroy(GameObject.Find("Stopwatch")); // its displayStopwatch never unsubscribes
        Engine.Frame();
        var restart = new RestartGameEvent(Vector3.zero);
        EventBus.Publish(restart);
        Assert.Equal(0, restart.stopwatchTime);
    }

    [Fact]
    public void MoveSetsTheVelocityOnTheGroundAndSteersByForceInTheAir()
    {
        var body = GameObject.Find("Player").GetComponent<Rigidbody>();
        Program.Move(0, 1);
        Engine.Run(0.5f);
        // Exact, because each ground contact pushes the player out along y and zeroes its vertical
        // speed.
        Assert.Equal(new Vector3(0, 0, 5), body.velocity);

        Program.Move(0, 0);
        Program.Press(KeyCode.Space);
        // After the jump frame, the sideways speed must stay between 0.4 and 0.6, far below the
        // ground speed of 5.
        Program.Move(1, 0);
        Engine.Run(0.2f);
        Assert.InRange(body.velocity.x, 0.4f, 0.6f);
    }

    [Fact]
    public void SpaceJumpsAboutOneAndAHalfUpAndTheGroundLandsThePlayerAgain()
    {
        Program.Press(KeyCode.Space);
        float top = 0;
        // Ninety frames make 1.5 s, and the frame runs after each sample. From rest at 0.75, a
        // peak of 2.1 to 2.4 is 1.35 to 1.65 higher. Landing restores exactly 0.75: the ground top
        // at 0.25 plus half the player's height.
        for (int i = 0; i < 90; i++, Engine.Frame()) top = Math.Max(top, Player.position.y);
        Assert.InRange(top, 2.1f, 2.4f);
        Assert.Equal("(0.00, 0.75, 0.00)", Player.position.ToString());
        Program.Press(KeyCode.Space);
        Engine.Run(0.1f);
        Assert.Equal(2, Logged("Sound jump at (0.00, 0.75, 0.00)"));
        Assert.True(Player.position.y > 1);
    }

    [Fact]
    public void SideAndUndersideContactsWithGroundDoNotGround()
    {
        // A column spanning x -1.5 to -0.5 and y -2 to 18. The player at x 0 moves left against
        // its side, and every press then runs a frame while touching it.
        Ground(-1, 8, 1, 20);
        Player.position = new Vector3(0, 8, 0);
        Program.Move(-1, 0);
        Engine.Run(0.1f);
        for (int i = 0; i < 20; i++) Program.Press(KeyCode.Space);

        // A slab spanning y 9 to 10 above the player. The player's top, at 8.5, rises at 5 into
        // the slab's underside.
        Ground(10, 9.5f, 4, 1);
        Player.position = new Vector3(10, 8, 0);
        GameObject.Find("Player").GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
        Program.Move(0, 0);
        for (int i = 0; i < 20; i++) Program.Press(KeyCode.Space);
        Assert.Equal(0, Logged("Sound jump"));
    }

    [Fact]
    public void FallingBelowTheMapRespawnsAtTheSpawnWithADeath()
    {
        // x 10 is off the lane, so the player falls; 2.5 s is 150 frames.
        Player.position = new Vector3(10, 0.75f, 0);
        Engine.Run(2.5f);
        Assert.Equal("(0.00, 0.75, 0.00)", Player.position.ToString());
        Assert.Equal(1, Logged("Sound death at (0.00, 0.75, 0.00)"));
    }

    [Fact]
    public void TouchingADeadlyObjectRespawnsWithADeath()
    {
        // The player spans x -1.7 to -0.7. At speed 5 it covers 0.5 in 0.1 s and so reaches the
        // spikes' edge at -2.
        Player.position = new Vector3(-1.2f, 0.75f, 24);
        Program.Move(-1, 0);
        Engine.Run(0.1f);
        Assert.Equal(1, Logged("Sound death at (0.00, 0.75, 0.00)"));
        Assert.True(Player.position.z < 1);
    }

    [Fact]
    public void DeathCounterShowsEachDeath()
    {
        Assert.Equal("Deaths: 0", Program.Hud("Deaths"));
        for (int i = 0; i < 2; i++)
        {
            Player.position = new Vector3(10, 0.75f, 0);
            Engine.Run(2.5f);
        }
        Assert.Equal("Deaths: 2", Program.Hud("Deaths"));
    }

    [Fact]
    public void FinishLineClearsTheLevelOnceThenIsGone()
    {
        Walk(26, 1);
        Assert.Equal(1, Logged("Sound finish at (0.00, 0.75, 28.00)"));
        Assert.Null(GameObject.Find("Finish 1"));
    }

    [Fact]
    public void LevelHudShowsTheLevelEntered()
    {
        Assert.Equal("Level: 1", Program.Hud("Level"));
        Walk(26, 1);
        Assert.Equal("Level: 2", Program.Hud("Level"));
    }

    [Fact]
    public void SpawnMovesToTheNextLevelThenBackToTheStartAfterTheLast()
    {
        Walk(26, 1);
        Assert.Equal("(0.00, 0.75, 30.00)", playerResetPosition.playerResetPos.ToString());
        Assert.Equal(0, Logged("Sound complete"));
        Walk(38, 1);
        Assert.Equal("(0.00, 0.75, 0.00)", playerResetPosition.playerResetPos.ToString());
        Assert.Equal(1, Logged("Sound complete"));
    }

    [Fact]
    public void ClearingALevelRemovesOnlyThatLevelsObjects()
    {
        // The extra frame sends Start to the new script before the walks.
        new GameObject("Level 2 sign").AddComponent<destroyOnLevelFinish>().levelToClear = 2;
        Engine.Frame();
        Walk(26, 1);
        Assert.Null(GameObject.Find("Sign"));
        Assert.NotNull(GameObject.Find("Level 2 sign"));
        Walk(38, 1);
        Assert.Null(GameObject.Find("Level 2 sign"));
    }

    [Fact]
    public void FireworksPlayAtTheFinishLineForTwoSeconds()
    {
        var fireworks = GameObject.Find("Fireworks");
        Walk(26, 1);
        Assert.Equal("(0.00, 0.75, 28.00)", fireworks.transform.position.ToString());
        Assert.True(fireworks.GetComponent<ParticleSystem>().isPlaying);
        Program.Move(0, 0);
        Engine.Run(2);
        Assert.False(fireworks.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ButtonMakesItsLevelsPlatformsFlashDeadlyThenVanish()
    {
        var wall = GameObject.Find("Wall").GetComponent<Renderer>();
        var bridge = GameObject.Find("Bridge").GetComponent<Renderer>();
        // A second child of the button with default settings, placed away from the course, shows
        // what a platform keeps when neither flag is set.
        var hidden = new GameObject("Hidden");
        hidden.transform.SetParent(GameObject.Find("Button").transform);
        hidden.transform.position = new Vector3(10, 0, 0);
        hidden.AddComponent<BoxCollider>();
        hidden.AddComponent<MeshRenderer>();
        hidden.AddComponent<fadeOnButtonPress>();
        Engine.Frame();

        // A press for level 2 must leave level 1's wall white.
        EventBus.Publish(new ButtonPressEvent(2, Vector3.zero, Vector3.zero));
        Engine.Run(0.5f);
        Assert.Equal(new Color(1, 1, 1, 1), wall.material.color);

        // The player's right edge, at 1.7, reaches the button's face at x 2 within 0.1 s.
        Player.position = new Vector3(1.2f, 0.75f, 4);
        Program.Move(1, 0);
        Engine.Run(0.1f);
        Assert.Equal(1, Logged("Sound button at (2.50, 0.75, 4.00)"));
        var colors = new HashSet<Color>();
        for (int i = 0; i < 50; i++, Engine.Frame()) colors.Add(wall.material.color);
        Assert.True(colors.SetEquals(new[] { Color.red, Color.yellow }));
        // From 8.8 the front edge, at 9.3, meets the wall's face at 9.5 almost at once.
        Walk(8.8f, 0.1f);
        Assert.Equal(1, Logged("Sound death at (0.00, 0.75, 0.00)"));

        Program.Move(0, 0);
        Engine.Run(4);
        Assert.Null(GameObject.Find("Wall"));
        Assert.False(hidden.GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(hidden.GetComponent<BoxCollider>());
        Assert.Equal(ShadowCastingMode.ShadowsOnly, bridge.shadowCastingMode);
        Player.position = new Vector3(0, 0.75f, 16);
        // Still at y 0.75 after half a second, so the shadow-only bridge still holds the player
        // up.
        Engine.Run(0.5f);
        Assert.Equal("(0.00, 0.75, 16.00)", Player.position.ToString());
    }

    [Fact]
    public void PlatformFadesOnContactDropsThePlayerThenComesBackSolid()
    {
        var platform = GameObject.Find("Fading");
        var look = platform.GetComponent<MeshRenderer>();
        Player.position = new Vector3(0, 0.75f, 20);
        // After 2.9 s on the platform it is nearly transparent yet still holds the player at 0.75.
        Engine.Run(2.9f);
        Assert.InRange(look.material.color.a, 0.001f, 0.1f);
        Assert.Equal(0.75f, Player.position.y, 3);
        Engine.Run(0.3f);
        Assert.Null(platform.GetComponent<BoxCollider>());
        Assert.False(look.enabled);
        Assert.True(Player.position.y < 0.7f);

        Engine.Run(2);
        Assert.NotNull(platform.GetComponent<BoxCollider>());
        Assert.True(look.enabled && look.material.color.a >= 1);
        Player.position = new Vector3(0, 0.75f, 20);
        // A new contact starts the fade again, so one second leaves the alpha between 0.5 and 0.8.
        Engine.Run(1);
        Assert.InRange(look.material.color.a, 0.5f, 0.8f);
    }

    [Fact]
    public void StopwatchShowsTheSecondsSinceTheSceneStartedAndFreezesAtGameOver()
    {
        Engine.Run(1);
        // The scene was built 63 frames ago, 3 in the constructor and 60 here, and 63 / 60 is
        // 1.05.
        Assert.Equal("1.05", Program.Hud("Stopwatch"));
        Walk(26, 1);
        Walk(38, 1);
        string final = Program.Hud("Stopwatch");
        Engine.Run(1);
        Assert.Equal(final, Program.Hud("Stopwatch"));
    }

    [Fact]
    public void GameOverShowsTheFinalTimeStopsThePlayerAndPReplays()
    {
        Walk(26, 1);
        Walk(38, 1);
        Assert.Equal("Final Time: " + Program.Hud("Stopwatch") + "\nPress P to play again and try to beat your time", Program.Hud("Game Over"));
        string at = Player.position.ToString();
        Program.Move(1, 0);
        Engine.Run(0.5f);
        Assert.Equal(at, Player.position.ToString());

        Program.Press(KeyCode.P);
        // The scene rebuilt by P has now run one frame, 1/60 s, which shows as 0.02 at two
        // decimals.
        Engine.Frame();
        Assert.Equal(new[] { "Deaths: 0", "Level: 1", "0.02", "" }, new[] { "Deaths", "Level", "Stopwatch", "Game Over" }.Select(Program.Hud));
        Assert.NotNull(GameObject.Find("Finish 1"));
        Program.Move(0, 1);
        Engine.Run(0.5f);
        Assert.True(Player.position.z > 2);
    }

    [Fact]
    public void EachEventPlaysItsClipAtItsPositionAndAnUnassignedClipIsSkipped()
    {
        Program.Press(KeyCode.Space);
        // Press runs its frame at once, so the sound is already logged.
        Assert.Equal(1, Logged("Sound jump at (0.00, 0.75, 0.00)"));
        Engine.Run(1.5f);
        GameObject.Find("Audio").GetComponent<audioManager>().jump_audio_clip = null;
        Program.Press(KeyCode.Space);
        Assert.Equal(1, Logged("Sound jump"));
    }

    [Fact]
    public void CameraFollowsThePlayerAtItsStartingOffset()
    {
        var camera = GameObject.Find("Camera").transform;
        Program.Move(1, 1);
        Engine.Run(0.5f);
        Assert.True(Player.position.x > 2 && Player.position.z > 2);
        // The camera began at (0, 5, -8) and the player at (0, 0.75, 0), so the offset must stay
        // (0, 4.25, -8).
        Assert.Equal("(0.00, 4.25, -8.00)", (camera.position - Player.position).ToString());
    }

    [Fact]
    public void StartAsksForSixtyFramesWithoutVsync()
    {
        Application.targetFrameRate = 0;
        QualitySettings.vSyncCount = 1;
        // A second build in this test, so the setup line is expected twice, once for each build.
        Program.Load();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(2, Logged("Setting desired framerate to 60fps. Disabling vsync."));
    }
}
