/*
 * Creates in code the objects, links and hidden parts that the game's scripts look for, then
 * drives them through the engine stubs. Build makes the cat, the figures with their prop
 * components and the managers, and stores each in a static field that Program reads. BuildPanel
 * makes the energy panel and the services. Nothing is awoken when it is made: Awake and Start run
 * only on the next PlayerLoop.Frame, so Run should follow a build before any state is read. Touch
 * delivers a contact at once through SendMessage, and Serialize fills Figure's private fields by
 * reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds one level and FixedManager's energy panel in code the way their
/// scene holds them, runs frames and reports the contacts that a player would make.
/// </summary>
public static class Level
{
    public static Cat cat;
    public static GameManager gameManager;
    /// <summary>
    /// Each Build call overwrites these with the new objects; the earlier ones stay in the world
    /// unless something destroys them.
    /// </summary>
    public static Figure first, linkA, linkB, moving, rotating, pulling, pushing, bomb, wu;
    /// <summary>
    /// The two Figures made under the bomb's child object; Program prints where they end up.
    /// </summary>
    public static Figure[] bombChildren;
    public static FigureDeath wall;
    public static GameData gameData;
    public static FixedManager fixedManager;

    public static void Build()
    {
        // The cat stands at the origin with no parent, and its Player tag is set before any frame,
        // so any Awake or Start already sees it.
        GameObject catObject = Make("cat", null);
        catObject.tag = "Player";
        // Cat.ResetCat reads a Rigidbody2D from this same object.
        catObject.AddComponent<Rigidbody2D>();
        cat = catObject.AddComponent<Cat>();

        first = MakeFigure("circle", 2, 0, ColorSelect.Red, null);
        // Writes Figure's private guideText on this figure only.
        Serialize(first, "guideText", "Touch every figure");
        linkA = MakeFigure("square", 4, 0, ColorSelect.Yellow, null);
        linkB = MakeFigure("triangle", 8, 0, ColorSelect.Blue, null);
        // Only the two linked figures get a LineRenderer. Its count is raised from the stub's
        // default two to four, so Program.Show can read linkA's GetPosition(0) to (3) without
        // going out of range.
        foreach (Figure figure in new[] { linkA, linkB })
            figure.gameObject.AddComponent<LineRenderer>().positionCount = 4;
        // The link is set both ways: the square points on to the triangle and the triangle back to
        // the square.
        linkA.nextFigure = linkB;
        linkB.lastFigure = linkA;
        // MakeFigure has already set spriteAll to an empty array, so this two-sprite array
        // replaces it for linkB alone.
        Serialize(linkB, "spriteAll", new[] { new Sprite { name = "triangle" }, new Sprite { name = "triangle_lit" } });

        moving = MakeFigure("move", 0, 4, ColorSelect.Green, null);
        // Turned 90 degrees about z before the first frame runs.
        moving.transform.localRotation = Quaternion.Euler(0, 0, 90);
        moving.gameObject.AddComponent<FigureMove>();
        rotating = MakeFigure("rotate", 4, 4, ColorSelect.Violet, null);
        rotating.gameObject.AddComponent<FigureRotate>();
        pulling = MakeFigure("pull", 0, 8, ColorSelect.Red, null);
        pulling.gameObject.AddComponent<FigureXiQu>();
        pushing = MakeFigure("push", 4, 8, ColorSelect.Yellow, null);
        pushing.gameObject.AddComponent<FigurePaiChi>();
        bomb = MakeFigure("bomb", 8, 8, ColorSelect.Blue, null);
        bomb.gameObject.AddComponent<FigureBomb>();
        // Make keeps the world origin when it parents, so this object's local position is (-8,
        // -8). The pieces placed under it then have local positions equal to their world ones, (7,
        // 8) and (9, 8).
        Transform child = Make("child", bomb.transform).transform;
        bombChildren = new[] { MakeFigure("piece1", 7, 8, ColorSelect.Green, child), MakeFigure("piece2", 9, 8, ColorSelect.Violet, child) };
        wu = MakeFigure("wu", 12, 0, ColorSelect.Red, null);
        wu.gameObject.AddComponent<FigureWu>();
        // The wall has only FigureDeath, with no Rigidbody2D or Collider2D, and is reached only
        // through Touch.
        wall = Make("wall", null).AddComponent<FigureDeath>();

        GameObject manager = Make("GameManager", null);
        gameManager = manager.AddComponent<GameManager>();
        gameManager.guideText = Make("guide", manager.transform).AddComponent<Text>();
        GameObject sound = Make("SoundPlayer", null);
        // SoundPlayer.PlaySound reads the AudioSource from its own object, so both components go
        // on the same one.
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundPlayer>();
        gameData = Make("GameData", null).AddComponent<GameData>();
    }

    /// <summary>
    /// Builds FixedManager's energy panel, which outlives the level, and the services beside it.
    /// </summary>
    public static void BuildPanel()
    {
        GameObject panel = Make("FixedManager", null);
        fixedManager = panel.AddComponent<FixedManager>();
        Transform power = Make("power", panel.transform).transform;
        fixedManager.powerAnimator = power.gameObject.AddComponent<Animator>();
        Transform number = Make("number", power).transform;
        // Makes children named "1" to "5" under number, each holding a hidden "light" object.
        for (int i = 1; i <= 5; i++)
            Make("light", Make(i.ToString(), number).transform).SetActive(false);
        fixedManager.countText = Make("countText", panel.transform).AddComponent<Text>();
        fixedManager.reward = Make("reward", panel.transform);
        fixedManager.free = Make("free", panel.transform);
        fixedManager.powerEffect = Make("powerEffect", panel.transform);
        fixedManager.endEffect = Make("endEffect", panel.transform);
        foreach (GameObject hidden in new[] { fixedManager.reward, fixedManager.free, fixedManager.powerEffect, fixedManager.endEffect })
            hidden.SetActive(false);
        // Both set their static instance in Awake, so the instance stays null until the next
        // frame.
        Make("ServicesManager", null).AddComponent<ServicesManager>();
        Make("NotificationManger", null).AddComponent<NotificationManger>();
        EventSystem eventSystem = Make("EventSystem", null).AddComponent<EventSystem>();
        // The power object takes the screen rectangle from (0, 0) to (300, 80). A pointer at (100,
        // 40) falls inside it, while one at (500, 500) does not.
        eventSystem.uiObjects.Add((power.gameObject, new Vector2(0, 0), new Vector2(300, 80)));
    }

    /// <summary>
    /// Runs frames of dt seconds until the given time has passed.
    /// </summary>
    public static void Run(float seconds, float dt = 0.02f)
    {
        // Rounding keeps float error from dropping a frame: 0.6 / 0.02 gives 30 frames, 1.02 /
        // 0.02 gives 51, and 200 / 1 gives 200.
        for (int i = 0; i < System.Math.Round(seconds / dt); i++)
            PlayerLoop.Frame(dt);
    }

    /// <summary>
    /// Reports a contact between two objects to the first one.
    /// </summary>
    public static void Touch(Component touched, GameObject other, string message = "OnCollisionEnter2D")
    {
        // The message reaches every MonoBehaviour on the touched object at once, without waiting
        // for a frame, and behaviours with no method of that name ignore it. The other object is
        // wrapped in a Collision2D, so this suits collision messages; Program sends trigger
        // messages with a Collider2D itself.
        touched.gameObject.SendMessage(message, new Collision2D(other));
    }

    /// <summary>
    /// Setting the parent keeps the new object's world position at the origin. A child of an object
    /// at (8, 8) therefore starts at local (-8, -8).
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static Figure MakeFigure(string name, float x, float y, ColorSelect color, Transform parent)
    {
        GameObject gameObject = Make(name, parent);
        gameObject.tag = "Figure";
        // The parent is already set, so x and y are world coordinates whatever the parent is.
        gameObject.transform.position = new Vector3(x, y);
        gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        gameObject.AddComponent<Rigidbody2D>();
        gameObject.AddComponent<Collider2D>();
        GameObject particles = Make("Particles", gameObject.transform);
        // Starts inactive, so FindObjectsOfType skips its two ParticleSystems until something
        // activates it. GetComponentsInChildren in the stub still finds them.
        particles.SetActive(false);
        Make("Light", particles.transform).AddComponent<ParticleSystem>();
        Make("Spark", particles.transform).AddComponent<ParticleSystem>();
        Make("glow", Make("light", gameObject.transform).transform).AddComponent<SpriteRenderer>();
        Transform decorate = Make("decorate", gameObject.transform).transform;
        // Three hidden children named "1" to "3" under decorate.
        for (int i = 1; i <= 3; i++)
            Make(i.ToString(), decorate).SetActive(false);
        Figure figure = gameObject.AddComponent<Figure>();
        figure.colorSelect = color;
        // Every figure gets a non-null, empty spriteAll; Build replaces it for linkB.
        Serialize(figure, "spriteAll", new Sprite[0]);
        return figure;
    }

    // Sets a serialized private field, as loading the scene would.
    static void Serialize(Figure figure, string field, object value)
    {
        // GetField on typeof(Figure) finds only private instance fields declared by Figure itself.
        // A misspelt name gives null and then a NullReferenceException, and a value of the wrong
        // type makes SetValue throw.
        typeof(Figure).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(figure, value);
    }
}
