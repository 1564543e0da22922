// The example host: does the engine's part. Builds the game's two scenes in code (only the objects and links that the
// scripts look up) and feeds the player's taps and clicks typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the prefabs once in Start and keeps them in the static fields below, so that each scene
/// builder can hand the same prefab objects to the scripts every time Engine loads that scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// The three level prefabs built by LevelPrefab. They are taken out of the scene, so only the
    /// copies that scripts make of them get Awake, Start and Update.
    /// </summary>
    static List<GameObject> levels;
    static GameObject levelButton, hintParticle, errorMark, wonAnimation;

    public static void Main(string[] args)
    {
        // Width and height are read only when there are at least two arguments. With exactly one
        // argument, the default 1920 x 1080 is used; "1280 720" gives a 1280 x 720 screen.
        Start(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start(int width, int height)
    {
        // Range(1, 3) gives level numbers 1, 2 and 3.
        levels = Enumerable.Range(1, 3).Select(LevelPrefab).ToList();
        levelButton = new GameObject("Level button", typeof(Image), typeof(Button));
        Child(levelButton, new GameObject("Number", typeof(Text)));
        Child(levelButton, new GameObject("Tick", typeof(TextMesh), typeof(Image)));
        // Prefab walks the tree as it is at the moment of the call, so the Number and Tick
        // children must be attached before this line, or they would stay in the scene as loose
        // objects.
        Engine.Prefab(levelButton);
        hintParticle = Engine.Prefab(new GameObject("Hint", typeof(ParticleSystem)));
        // Engine.Copy copies public fields, so every copy of the hint gets playOnAwake and starts
        // its particles in its own Awake.
        hintParticle.GetComponent<ParticleSystem>().playOnAwake = true;
        errorMark = Engine.Prefab(new GameObject("Error mark", typeof(SpriteRenderer)));
        wonAnimation = Engine.Prefab(new GameObject("Won", typeof(Animation), typeof(AudioSource)));
        // Builder i builds scene i: 0 is home and 1 is the game. Engine.Start loads scene 0 at
        // once.
        Engine.Start(width, height, BuildHome, BuildGame);
    }

    /// <summary>Runs one command, then at least one frame.</summary>
    public static void Command(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. An empty line gives no words, so
        // FirstOrDefault is null and falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                // The coordinates are screen pixels. The press is seen only by the frame run at
                // the end of this method, and Engine clears it after that frame.
                case "tap": Engine.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
                // N is counted from 1, so "level 2" clicks levelsList[1]. If no Home is active,
                // FindObjectOfType gives null and the resulting exception is printed below.
                case "level": Engine.Click(Object.FindObjectOfType<Home>().levelsList[int.Parse(words[1]) - 1]); break;
                // The argument is split at '.', so "AdsManager.ShowVideoAd" gives the type name
                // and the method name.
                case "press": Press(words[1].Split('.')); break;
                case "wait":
                    // Frames are counted from one step up, and the frame at the end of the method
                    // adds one more. For "wait 0.25" with a step of 1/16, t takes 0.0625, 0.125
                    // and 0.1875, giving 3 frames plus 1, or 0.25 s. A value of 0 or below still
                    // runs that one last frame.
                    for (double t = Engine.step; t < double.Parse(words[1]); t += Engine.step)
                        Engine.Frame();
                    break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: tap X Y | level N | press Type.Method | wait S | show"); break;
            }
        }
        catch (Exception e)
        {
            // Press calls the method by reflection, which wraps the method's own exception in a
            // TargetInvocationException. The inner exception is printed so the real message shows.
            // Missing words and unparsable numbers land here too.
            Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
        }
        // This frame runs after failed commands as well, so every input line advances time by at
        // least one step.
        Engine.Frame();
    }

    /// <summary>A click on a UI button wired to that public method of the active component of that type.</summary>
    static void Press(string[] typeAndMethod)
    {
        // The type is matched by its simple name only, and the first active match in scene order
        // wins. If there is none, First throws and Command prints the error.
        Object target = Object.FindObjectsOfType(typeof(MonoBehaviour)).First(c => c.GetType().Name == typeAndMethod[0]);
        // The button is taken out of the scene at once, so Show does not list it and scripts
        // cannot find it.
        GameObject button = Engine.Prefab(new GameObject(typeAndMethod[0] + "." + typeAndMethod[1] + " button", typeof(Button)));
        // GetMethod with only a name finds public methods, and the method is invoked with no
        // arguments. An unknown name gives null, which throws when the button is clicked.
        button.GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(typeAndMethod[1]).Invoke(target, null));
        Engine.Click(button);
    }

    /// <summary>
    /// Lists each active object in scene order with its position and x scale. Any camera size,
    /// sprite, image or text on the object is added to the same line.
    /// </summary>
    static void Show()
    {
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
        {
            string line = t.gameObject.name + " at " + t.position + " scale " + t.localScale.x;
            if (t.GetComponent<Camera>() is Camera camera)
                line += " size " + camera.orthographicSize;
            if (t.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                line += " sprite " + sprite.sprite?.name + " enabled " + sprite.enabled + " alpha " + sprite.color.a;
            if (t.GetComponent<Image>() is Image image)
                line += " image " + image.sprite?.name + " enabled " + image.enabled;
            if (t.GetComponent<Text>() is Text text)
                line += " text " + text.text + " enabled " + text.enabled;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Only the parent link is set. In the stub, world positions are not relative to the parent, so
    /// the child keeps its own position.
    /// </summary>
    static GameObject Child(GameObject parent, GameObject child)
    {
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// The sparkle child is placed at the same point as its parent, because moving the parent does
    /// not move it. Stars 1 to 5 end up at x = -1 to 3 and hearts 1 to 3 at x = 6 to 8, all at y =
    /// 4.5.
    /// </summary>
    static GameObject WithParticles(string name, float x)
    {
        GameObject go = At(new GameObject(name, typeof(SpriteRenderer)), x, 4.5f, 0);
        At(Child(go, new GameObject(name + " sparkle", typeof(ParticleSystem))), x, 4.5f, 0);
        return go;
    }

    /// <summary>Two named placeholder pictures and five circles left of x = 0, with their copies.</summary>
    static GameObject LevelPrefab(int number)
    {
        var root = new GameObject("Level " + number, typeof(Level));
        Level level = root.GetComponent<Level>();
        level.image01 = new Sprite { name = "level" + number + "_left" };
        level.image02 = new Sprite { name = "level" + number + "_right" };
        level.circles = new List<GameObject>();
        level.circlesCopy = new List<GameObject>();
        level.hasBeenAchieved = new List<bool>();
        level.circlesPositions = new List<Vector2>();
        for (int i = 0; i < 5; i++)
        {
            // Circle i (counted from 0) goes to (-7.5 + 1.5i, 2 - i): circle 1 at (-7.5, 2) and
            // circle 5 at (-1.5, -2). Their z of -1 is below the pictures' 0, so Raycast picks the
            // circle over the picture.
            level.circles.Add(At(Child(root, Circle("Circle " + (i + 1))), -7.5f + 1.5f * i, 2 - i, -1));
            level.circlesCopy.Add(Child(root, Circle("Circle " + (i + 1) + " copy")));
            // Adds one zero placeholder per circle, so the list has five entries that line up with
            // circles by index.
            level.circlesPositions.Add(Vector2.zero);
        }
        return Engine.Prefab(root);
    }

    static GameObject Circle(string name) =>
        Tagged(new GameObject(name, typeof(Collider2D), typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource)), "Circle");

    static GameObject Picture(string name, float x)
    {
        GameObject picture = At(Tagged(new GameObject(name, typeof(Collider2D), typeof(SpriteRenderer)), "Canvas"), x, 0, 0);
        // Centred at x = ±4.35, the left picture spans -8.65 to -0.05 and the right one 0.05 to
        // 8.65. The two centres are 8.7 apart.
        picture.GetComponent<Collider2D>().size = new Vector2(8.6f, 6.4f);
        return picture;
    }

    /// <summary>
    /// A camera at z = -10 with the default orthographic size of 5 maps a 1080-pixel-high screen to
    /// 10 units, which is 108 pixels a unit.
    /// </summary>
    static void MainCamera() => At(new GameObject("Main Camera", typeof(Camera), typeof(CameraSize)), 0, 0, -10);

    /// <summary>
    /// Runs each time scene 0 loads, after Engine has destroyed every object not kept. Globals,
    /// AdsManager and LocalizationManager share one object.
    /// </summary>
    static void BuildHome()
    {
        MainCamera();
        Globals globals = new GameObject("Globals", typeof(Globals), typeof(AdsManager), typeof(LocalizationManager)).GetComponent<Globals>();
        globals.levelsPrefab = levels;
        globals.images01 = new List<Sprite>();
        Home home = new GameObject("Home", typeof(Home)).GetComponent<Home>();
        home.imageOfCurrentLevel = new GameObject("Level picture", typeof(Image));
        home.content = new GameObject("Level buttons");
        home.levelPrefab = levelButton;
        home.panel = new GameObject("Panel", typeof(Animation));
        home.musicOn = new Sprite { name = "music_on" };
        home.musicOff = new Sprite { name = "music_off" };
        home.musicButton = new GameObject("Music button", typeof(Image));
        // The music button starts out showing the music_on sprite.
        home.musicButton.GetComponent<Image>().sprite = home.musicOn;
        home.gamePanel = new GameObject("Other games panel");
        home.ratePanel = new GameObject("Rate panel", typeof(AudioSource));
        home.panelDebug = new GameObject("Debug panel");
    }

    static void BuildGame()
    {
        MainCamera();
        InGame inGame = new GameObject("InGame", typeof(InGame)).GetComponent<InGame>();
        inGame.image01 = Picture("Picture left", -4.35f);
        inGame.image02 = Picture("Picture right", 4.35f);
        inGame.panel = new GameObject("Panel", typeof(Animation));
        inGame.lostGO = new GameObject("Lost screen");
        inGame.ratePanel = new GameObject("Rate panel", typeof(Animation));
        // The rate pages are children of the rate panel, so hiding the panel also makes them
        // inactive through activeInHierarchy.
        inGame.fase1Rate = Child(inGame.ratePanel, new GameObject("Rate page 1"));
        inGame.fase2Rate = Child(inGame.ratePanel, new GameObject("Rate page 2"));
        inGame.fase3Rate = Child(inGame.ratePanel, new GameObject("Rate page 3"));
        inGame.panelTransition = new GameObject("Rate transition", typeof(Animation));
        // InGame gets the hint prefab itself, which is outside the scene, not a copy of it.
        inGame.hintParticle = hintParticle;
        CheckPressed checkPressed = new GameObject("CheckPressed", typeof(CheckPressed), typeof(AudioSource)).GetComponent<CheckPressed>();
        checkPressed.errorGO = errorMark;
        checkPressed.wonAnim = wonAnimation;
        checkPressed.stars = Enumerable.Range(1, 5).Select(i => WithParticles("Star " + i, -2 + i)).ToList();
        checkPressed.hearts = Enumerable.Range(1, 3).Select(i => WithParticles("Heart " + i, 5 + i)).ToList();
    }
}
