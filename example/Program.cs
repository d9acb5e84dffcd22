// The host's part: builds the two scenes the scripts expect, runs the frames, and reads typed commands
// in place of keyboard and mouse.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const float FrameTime = 1 / 60f;
    const string Commands = "commands: play, quit, menu, keys H V, mouse X Z, click, wait SECONDS";

    static readonly AudioClip intro = new AudioClip("intro", 4);
    static readonly AudioClip loop = new AudioClip("loop", 6);
    static readonly AudioClip end = new AudioClip("end", 3);

    /// <summary>
    /// The loop checks Application.quitRequested before each read, so once a script asks to quit no
    /// further line is read.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Commands + "\n" + Describe());
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null; )
            Console.WriteLine(Run(line));
    }

    /// <summary>
    /// Engine.Reset clears the scene list, so MainMenu and Level get build indices 0 and 1.
    /// LoadScene only queues the load: the first frame builds the menu at its end, and the second
    /// runs Start and then Update on its behaviours.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.AddScene("MainMenu", BuildMenu);
        SceneManager.AddScene("Level", BuildLevel);
        SceneManager.LoadScene(0);
        Wait(2 * FrameTime);
    }

    /// <summary>
    /// Numbers are parsed with the invariant culture, so the decimal sign is always a point; a
    /// missing or non-numeric argument makes Number throw out of Run. An empty line reaches default
    /// and runs no frames.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Two frames by default: a scene load queued during the first is built at that frame's
        // end, and its behaviours get Start in the second.
        float seconds = 2 * FrameTime;
        switch (words.FirstOrDefault())
        {
            case "play":
                // GameObject.Find matches only active objects, so the Menu command works only
                // after Game Over is activated, since the Menu label lies under it.
                if (GameObject.Find("Play"))
                    Object.FindObjectOfType<MainMenu>().OnPressButton();
                break;
            case "quit":
                if (GameObject.Find("Quit"))
                    Object.FindObjectOfType<MainMenu>().OnPressQuit();
                break;
            case "menu":
                if (GameObject.Find("Menu"))
                    Object.FindObjectOfType<GameManager>().QuitNow();
                break;
            case "keys":
                // Axes are never cleared between frames, so movement carries on through later
                // commands such as wait until the next keys command.
                Input.SetAxis("Horizontal", Number(1));
                Input.SetAxis("Vertical", Number(2));
                break;
            case "mouse":
                // The point lies on the ground plane y = 0; the menu scene builds no camera, so
                // there this command only runs frames.
                if (Camera.main)
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(1), 0, Number(2)));
                break;
            case "click":
                // Input.EndFrame clears the press at the end of the first frame below, so only
                // that frame's Update sees it.
                Input.PressMouseButton(0);
                break;
            case "wait":
                seconds = Number(1);
                break;
            default:
                return Commands;
        }
        Wait(seconds);
        return Describe();
    }

    static void Wait(float seconds)
    {
        // Runs seconds / FrameTime frames, rounded to the nearest; the half-frame margin absorbs
        // float drift. Example: for 2 * FrameTime the limit is 0.025, so t = 0 and t ≈ 0.0167 run
        // and t ≈ 0.0333 stops, giving two frames; wait 1 gives 60.
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Lists only active objects, since FindObjectsOfType goes through Engine.Live, and only
    /// enabled Images; each Npc's colour is materials[0] of the first Renderer under it.
    /// </summary>
    static string Describe()
    {
        StringBuilder s = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        s.AppendLine("texts: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text)));
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
            s.AppendLine("panel: " + image.color);
        Player player = Object.FindObjectOfType<Player>();
        if (player)
            s.AppendLine("player: " + player.transform.position + ", horde " + player.horde.Count);
        foreach (Npc npc in Object.FindObjectsOfType<Npc>())
            s.AppendLine(npc.name + ": " + npc.transform.position + (npc.inHordList ? ", horde, " : ", ") + npc.GetComponentInChildren<Renderer>().materials[0].color);
        // A destroyed AudioManager counts as null through Object's bool operator; one-shots are
        // listed even when the music itself has stopped.
        AudioSource music = AudioManager.instance ? AudioManager.instance.GetComponent<AudioSource>() : null;
        s.Append("music: " + (music && music.isPlaying ? music.clip.name : "none"));
        foreach (AudioClip clip in music ? music.playingOneShots : Enumerable.Empty<AudioClip>())
            s.Append(" + " + clip.name);
        return s.ToString();
    }

    /// <summary>
    /// Fields are set directly because the scene is built at a frame's end, before any of its Start
    /// methods run.
    /// </summary>
    static void BuildMenu()
    {
        GameObject music = Make("Music", null, Vector3.zero);
        music.AddComponent<AudioSource>();
        AudioManager audio = music.AddComponent<AudioManager>();
        audio.introClip = intro;
        audio.loopClip = loop;
        audio.endClip = end;
        GameObject canvas = Make("Canvas", null, Vector3.zero);
        canvas.AddComponent<MainMenu>().loadLevel = 1;
        Label("Play", canvas, "Play");
        Label("Quit", canvas, "Quit");
        Make("UI Player", null, Vector3.zero).AddComponent<UIPlayer>();
    }

    /// <summary>
    /// The ground's top is y = 0 and its edges are at ±150; walls centred at ±155 and 10 thick have
    /// inner faces at ±150, and at 320 long they cover the corners.
    /// </summary>
    static void BuildLevel()
    {
        Make("Ground", null, new Vector3(0, -1, 0)).AddComponent<Collider>().size = new Vector3(300, 2, 300);
        for (int side = -1; side <= 1; side += 2)
        {
            Make("Wall", null, new Vector3(155 * side, 5, 0)).AddComponent<Collider>().size = new Vector3(10, 10, 320);
            Make("Wall", null, new Vector3(0, 5, 155 * side)).AddComponent<Collider>().size = new Vector3(320, 10, 10);
        }

        GameObject player = Make("Player", null, new Vector3(0, 0.5f, -120));
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<HumanInput>();
        player.AddComponent<Player>();
        // Make sets world positions and the stub transforms do not follow their parents, so each
        // child is placed at its parent's position explicitly.
        GameObject model = Make("Model", player, player.transform.position);
        model.AddComponent<Animator>();
        model.AddComponent<ParticleSystem>();

        GameObject enemies = Make("Enemies", null, Vector3.zero);
        // Pairs of x and z for Person 1 to 6; for example i = 10 gives Person 6 at (0, -30).
        float[] spots = { -25, -20, 25, -20, 0, 25, -120, 120, 120, 120, 0, -30 };
        for (int i = 0; i < spots.Length; i += 2)
        {
            GameObject person = Make("Person " + (i / 2 + 1), enemies, new Vector3(spots[i], 1, spots[i + 1]));
            person.AddComponent<Rigidbody>().mass = 50;
            person.AddComponent<Collider>().size = new Vector3(1, 2, 1);
            person.AddComponent<Npc>();
            person.AddComponent<NpcFsm>();
            GameObject body = Make("Body", person, person.transform.position);
            body.AddComponent<Animator>();
            body.AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material() };
        }

        // Set looks only for non-public instance fields, so a public or renamed field makes
        // GetField return null and Set throw.
        Set(Make("Game Manager", null, Vector3.zero).AddComponent<GameManager>(), "timeUntilLost", 90f);

        // The camera starts at (0, 150, -160); Euler(90, 90, 0) turns forward (0, 0, 1) into (0,
        // -1, 0), so it faces straight down.
        GameObject camera = Make("Main Camera", null, player.transform.position + new Vector3(0, 150, -40));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 90, 0));
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.objectLookedAt = player;
        follow.lerpPoint = Make("Camera Point", null, camera.transform.position);
        follow.speed = 5;

        GameObject hud = Make("HUD", null, Vector3.zero);
        PeopleHuggedUI counter = hud.AddComponent<PeopleHuggedUI>();
        Set(counter, "peopleHuggedText", Label("People Hugged", hud, ""));
        Set(counter, "timerText", Label("Timer", hud, ""));

        GameObject panel = Make("Panel", null, Vector3.zero);
        panel.AddComponent<Image>().enabled = false;
        GameObject gameOver = Make("Game Over", panel, Vector3.zero);
        // While this object is inactive, its children are inactive in the hierarchy too, so Find,
        // FindObjectsOfType and Update skip them until it is activated.
        gameOver.SetActive(false);
        GameOver over = panel.AddComponent<GameOver>();
        Set(over, "UI", hud);
        Set(over, "gameoverUI", gameOver);
        Set(over, "peopleHuggedStats", Label("People Hugged Stats", gameOver, ""));
        Set(over, "timeStats", Label("Time Stats", gameOver, ""));
        Make("Moose", gameOver, Vector3.zero).AddComponent<MOOOVE>();
        Label("Menu", gameOver, "Menu");

        Make("Windmill", null, new Vector3(140, 0, 140)).AddComponent<spinWiggl>();
    }

    static GameObject Make(string name, GameObject parent, Vector3 position)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = position;
        return o;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent, Vector3.zero).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // Sets a serialized field, as Unity's scene loader does.
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
