// The host's part, which Unity's scene and player would do: one scene built in code with each
// script of src/ in its place (art and sound as blank placeholders), loaded, then played by
// input typed on standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "Type one of: move X Y | press KEY (Space, P) | wait SECONDS";

    /// <summary>
    /// Loads the scene, then reads commands until input ends. A move runs no frame, so it acts on
    /// the next press or wait. A press runs one frame. A wait runs round(seconds × 60) frames, so
    /// "wait 0.5" runs 30, then prints the status. Blank lines split into no words and are ignored.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Numbers use the invariant culture, so "0.5" reads the same on any machine, while
            // "0,5" fails and reprints the usage.
            if (words.Length == 3 && words[0] == "move" && Number(words[1], out float x) && Number(words[2], out float y))
            {
                Move(x, y);
            }
            else if (words.Length == 2 && words[0] == "press" && Enum.TryParse(words[1], out KeyCode key))
            {
                // This overload of Enum.TryParse is case-sensitive, so "press space" reprints the
                // usage.
                Press(key);
            }
            else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out float seconds))
            {
                Engine.Run(seconds);
                Console.WriteLine(Status());
            }
            else if (words.Length > 0)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>Registers the scene and loads it at the end of one frame.</summary>
    public static void Load()
    {
        SceneManager.Register("Course", Build);
        SceneManager.LoadScene("Course");
        Engine.Frame();
    }

    /// <summary>A key down for one frame.</summary>
    public static void Press(KeyCode key)
    {
        // Input.Release at the end of that frame clears the key, so it is down for exactly one
        // frame and each press needs its own frame.
        Input.Press(key);
        Engine.Frame();
    }

    /// <summary>The Move action, delivered as the Input System's PlayerInput does.</summary>
    public static void Move(float x, float y) => GameObject.Find("Player").SendMessage("OnMove", new InputValue(new Vector2(x, y)));

    /// <summary>
    /// Needs the player, the camera and all four HUD objects active; newlines in the game-over text
    /// become spaces to keep the status on one line.
    /// </summary>
    static string Status() => string.Format(CultureInfo.InvariantCulture, "t={0:F2} player {1} camera {2} | {3} | {4} | {5} | {6}",
        Time.time, GameObject.Find("Player").transform.position, GameObject.Find("Camera").transform.position,
        Hud("Deaths"), Hud("Level"), Hud("Stopwatch"), Hud("Game Over").Replace('\n', ' '));

    public static string Hud(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// The course runs along +z: level 1 from z -2 to 30, level 2 from 30 to 42, ground tops at
    /// y 0.25, lane from x -2 to 2 with its edges to fall off.
    /// </summary>
    public static void Build()
    {
        // Centred at y 0.75 with height 1, its bottom sits at 0.25, the top of every ground box,
        // so it starts resting on Ground 1.
        var player = Box("Player", null, 0, 0.75f, 0, 1, 1, 1);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        var controller = player.AddComponent<playerController>();
        controller.groundSpeed = 5;
        controller.airSpeed = 0.5f;
        controller.height = 27;
        player.AddComponent<playerResetPosition>();

        var levels = new GameObject("Levels").transform;
        var level1 = new GameObject("Level 1").transform;
        level1.SetParent(levels);
        var level2 = new GameObject("Level 2").transform;
        level2.SetParent(levels);
        // Positions here are world positions and a parent only orders its children, so this moves
        // nothing under Level 2; the z values given below are already absolute.
        level2.position = new Vector3(0, 0, 30);

        // Ground boxes are centred on z: Ground 1 at 6 with length 16 spans -2 to 14, then Bridge
        // 14 to 18, Fading 18 to 22, Ground 2 22 to 30 and Ground 3 30 to 42, leaving no gaps
        // along the lane.
        Ground("Ground 1", level1, 6, 16);
        // At x 2.5 with width 1 the button covers x 2 to 3, just past the right edge of the lane.
        var button = Box("Button", level1, 2.5f, 0.75f, 4, 1, 1, 1);
        button.AddComponent<revealPlatforms>().levelOfButton = 1;
        // The wall and the bridge hang under the button's transform rather than under Level 1; the
        // wall spans the whole lane from y 0.25 to 2.25 at z 10.
        Box("Wall", button.transform, 0, 1.25f, 10, 4, 2, 1).AddComponent<fadeOnButtonPress>().keepCollision = false;
        Ground("Bridge", button.transform, 16, 4).AddComponent<fadeOnButtonPress>().keepShadow = true;
        Ground("Fading", level1, 20, 4).AddComponent<fadeOnPlayerContact>();
        Ground("Ground 2", level1, 26, 8);
        Box("Spikes", level1, -2.5f, 0.75f, 24, 1, 1, 1).AddComponent<resetPlayer>();
        Box("Sign", level1, 0, 5, 26, 2, 1, 0.2f).AddComponent<destroyOnLevelFinish>().levelToClear = 1;
        FinishLine("Finish 1", level1, 28);
        Ground("Ground 3", level2, 36, 12);
        FinishLine("Finish 2", level2, 40);

        Hud<deathDisplayer>("Deaths");
        Hud<levelDisplay>("Level");
        Hud<displayStopwatch>("Stopwatch");
        Hud<gameOverDisplay>("Game Over");

        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 5, -8);
        camera.AddComponent<cameraController>().player = player;
        // The ParticleSystem goes on first, since AddComponent sends Awake at once; this way it is
        // already on the object when emitParticles is added.
        var fireworks = new GameObject("Fireworks");
        fireworks.AddComponent<ParticleSystem>();
        fireworks.AddComponent<emitParticles>();
        var audio = new GameObject("Audio").AddComponent<audioManager>();
        audio.jump_audio_clip = new AudioClip { name = "jump" };
        audio.button_click_audio_clip = new AudioClip { name = "button" };
        audio.finish_line_audio_clip = new AudioClip { name = "finish" };
        audio.game_complete_audio_clip = new AudioClip { name = "complete" };
        audio.death_audio_clip = new AudioClip { name = "death" };
        new GameObject("Helper").AddComponent<ZALVATOHelper>();
    }

    static GameObject Box(string name, Transform parent, float x, float y, float z, float width, float height, float depth)
    {
        var box = new GameObject(name);
        box.transform.SetParent(parent);
        box.transform.position = new Vector3(x, y, z);
        box.transform.localScale = new Vector3(width, height, depth);
        box.AddComponent<BoxCollider>();
        box.AddComponent<MeshRenderer>();
        return box;
    }

    static GameObject Ground(string name, Transform parent, float z, float length)
    {
        var ground = Box(name, parent, 0, -0.25f, z, 4, 1, length);
        ground.tag = "Ground";
        return ground;
    }

    static void FinishLine(string name, Transform parent, float z)
    {
        var line = Box(name, parent, 0, 0.75f, z, 4, 1.5f, 0.5f);
        // A trigger reports OnTriggerEnter and does not push the player back, so the player runs
        // through the line.
        line.GetComponent<BoxCollider>().isTrigger = true;
        line.AddComponent<onLevelFinish>();
    }

    static void Hud<T>(string name) where T : Component
    {
        // Text is added before the script, so it is already present when the script's Awake runs.
        var hud = new GameObject(name);
        hud.AddComponent<Text>();
        hud.AddComponent<T>();
    }
}
