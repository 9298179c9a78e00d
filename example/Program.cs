// The engine's part: builds the home (0) and play (1) scenes from the scripts, as the scene files
// would, and turns typed commands into toggles, clicks, keys and frames, printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // World units per canvas unit; positions print in canvas units.
    public const float Scale = 0.02f;

    /// <summary>
    /// Runs the home scene's first frame, then one command per input line until standard input
    /// ends.
    /// </summary>
    public static void Main()
    {
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Load()
    {
        // Array order is the build index: LoadScene(0) builds Home and LoadScene(1) builds Play.
        Engine.scenes = new Action[] { Home, Play };
        // This only records the index; the scene is built at the start of the next Engine.Frame.
        SceneManager.LoadScene(0);
        // A zero wait still runs one frame, which builds the home scene, awakes and starts its
        // scripts and prints the screen.
        Run("wait 0");
    }

    public static void Run(string command)
    {
        // Looked up on every call, so a command meant for the scene that is not loaded finds null
        // and falls through to the usage text.
        GoHome menu = Engine.All<GoHome>().FirstOrDefault();
        text ui = Engine.All<text>().FirstOrDefault();
        // Stays 0 for every command except wait, so each of them is followed by exactly one frame.
        float seconds = 0;
        if (menu != null && (command == "blue" || command == "yellow"))
        {
            Toggle(command == "blue", menu.BlueSelect, menu.YellowSelect);
        }
        else if (menu != null && (command == "free" || command == "wall"))
        {
            Toggle(command == "free", menu.ziyouSelect, menu.bianjieSelect);
        }
        else if (menu != null && command == "play")
        {
            Engine.All<GoPlay>()[0].OnClick();
        }
        else if (ui != null && command == "pause")
        {
            ui.Paues();
        }
        else if (ui != null && command == "home")
        {
            ui.OnClick();
        }
        else if (command.Length == 1 && "wasd".Contains(command))
        {
            // Letters map by upper case to KeyCode W, A, S or D; Input's sets are cleared at the
            // end of each frame, so a press or release counts only for the one frame run below.
            Input.down.Add((KeyCode)Enum.Parse(typeof(KeyCode), command.ToUpper()));
        }
        else if (command == "space down" || command == "space up")
        {
            (command == "space down" ? Input.down : Input.up).Add(KeyCode.Space);
        }
        else if (!command.StartsWith("wait ") || !float.TryParse(command.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // Also reached by a wait whose number does not parse; no frame runs then.
            Console.WriteLine("commands: blue, yellow, free, wall, play, pause, home, w, a, s, d, space down, space up, wait SECONDS");
            return;
        }
        // Frames are 0.02 s each: wait 0.2 runs 10 of them, while wait 0 or a negative wait still
        // runs 1.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / 0.02f)); frame++)
        {
            Engine.Frame(0.02f);
        }
        // Objects print in the order they joined the scene; prefabs and DieBoom were taken out, so
        // only their copies appear.
        foreach (GameObject o in Engine.objects)
        {
            Text label = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            // Dividing by Scale turns world units back into canvas units: the snake at canvas (0,
            // 30) is world (0, 0.6) and prints as (0, 30).
            Vector3 p = o.transform.position * (1 / Scale);
            if (label != null)
            {
                Console.WriteLine(label.text);
            }
            // A label prints its text alone; an image prints only while enabled, with its name,
            // sprite, colour, canvas position and z angle.
            if (image != null && image.enabled)
            {
                Console.WriteLine("{0}: {1} {2} ({3:0.##}, {4:0.##}) {5}°", o.name, image.sprite.name, image.color, p.x, p.y, o.transform.rotation.eulerAngles.z);
            }
        }
    }

    // As a toggle group does: the chosen toggle goes on, then the other goes off.
    static void Toggle(bool first, Action<bool> one, Action<bool> other)
    {
        (first ? one : other)(true);
        (first ? other : one)(false);
    }

    static void Home()
    {
        GoHome menu = new GameObject("home").AddComponent<GoHome>();
        menu.lastScore = Label("lastScore", "");
        menu.bestScore = Label("bestScore", "");
        new GameObject("play").AddComponent<GoPlay>();
    }

    static void Play()
    {
        Transform canvas = new GameObject("Canvas").transform;
        // Children's local positions are then canvas units, each worth 0.02 world units.
        canvas.scale = Scale;
        text ui = canvas.gameObject.AddComponent<text>();
        // Width 0, so BG gets no collider; the four edges below are its children.
        ui.BG = Picture("BG", canvas, 0, 0, "bg", 0, 0);
        // Edge boxes are world sizes: 16 by 0.4 is 800 by 20 canvas units, centred at y 270 and
        // -270; the side boxes, 20 by 520, sit at x -240 and 540.
        Picture("up", ui.BG.transform, 150, 270, "edge", 16, 0.4f);
        Picture("down", ui.BG.transform, 150, -270, "edge", 16, 0.4f);
        Picture("left", ui.BG.transform, -240, 0, "edge", 0.4f, 10.4f);
        Picture("right", ui.BG.transform, 540, 0, "edge", 0.4f, 10.4f);
        // Labels have no parent; their text is all that gets printed for them.
        ui.levelText = Label("level", "阶段1");
        ui.lengthText = Label("length", "    长  度：\n0");
        ui.scoreText = Label("score", "    得  分：\n0");
        ui.sprites = new Sprite[] { Sprite("pause"), Sprite("go on") };
        ui.zanting = Picture("zanting", canvas, 600, 250, "pause", 0, 0);

        // The head's box is 0.5 world units, 25 canvas units, on each side, centred at the canvas
        // origin.
        Snake snake = Picture("snake", canvas, 0, 0, "head", 0.5f, 0.5f).gameObject.AddComponent<Snake>();
        snake.snakeImages = new Sprite[] { Sprite("blue head"), Sprite("yellow head") };
        snake.bodys = new GameObject[] { Prefab("blue 1", "body"), Prefab("blue 2", "body"), Prefab("yellow 1", "body"), Prefab("yellow 2", "body") };
        snake.eatAudioClip = new AudioClip { name = "eat" };
        snake.dieAudioClip = new AudioClip { name = "die" };
        // Built without a parent, then taken out of the scene, so only copies made by Instantiate
        // take part and print.
        snake.DieBoom = Picture("DieBoom", null, 0, 0, "boom", 0, 0).gameObject;
        Engine.objects.Remove(snake.DieBoom);

        CreatFood food = new GameObject("creatFood").AddComponent<CreatFood>();
        food.icecreams = new GameObject[] { Prefab("icecream 1", "food"), Prefab("icecream 2", "food") };
        food.jiafen = Prefab("jiafen", "jiangli");
    }

    static Sprite Sprite(string name) { return new Sprite { name = name }; }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // An image, with a collider box of the given world size unless that is 0.
    static Image Picture(string name, Transform parent, float x, float y, string sprite, float width, float height)
    {
        Image image = new GameObject(name).AddComponent<Image>();
        // With worldPositionStays false, x and y stay local values in the parent's units; with no
        // parent they are world units.
        image.transform.SetParent(parent, false);
        image.transform.localPosition = new Vector3(x, y, 0);
        image.sprite = Sprite(sprite);
        if (width > 0)
        {
            // Sizes are world units whatever the parent: a 0.5 box is 25 canvas units wide.
            image.gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        return image;
    }

    // A prefab: kept out of the scene, copied by Instantiate.
    static GameObject Prefab(string name, string tag)
    {
        // Out of the scene it gets no frame messages, collisions or printing, yet Instantiate can
        // still copy its Image and Collider2D.
        GameObject o = Picture(name, null, 0, 0, name, 0.5f, 0.5f).gameObject;
        o.tag = tag;
        Engine.objects.Remove(o);
        return o;
    }
}
