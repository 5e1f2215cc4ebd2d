using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine stand-in is one shared world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    /// <summary>
    /// Console output is sent here, so tests can check for sound and result messages such as played
    /// figure or Level won.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public LevelTests()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        System.Console.SetOut(log);
        Level.BuildPanel();
        Level.Build();
        Level.Run(0.02f);
    }

    /// <summary>
    /// Velocity is the signal that a prop has pushed, pulled or moved a figure.
    /// </summary>
    private static Vector2 Velocity(Component figure) { return figure.GetComponent<Rigidbody2D>().velocity; }

    [Fact]
    public void PlayerTouchLightsFigure()
    {
        Level.Touch(Level.first, Level.cat.gameObject);
        Level.Run(0.3f);
        SpriteRenderer glow = Level.first.transform.Find("light/glow").GetComponent<SpriteRenderer>();
        // Halfway through the fade the glow is partly visible, and by 0.6 seconds it is fully
        // opaque.
        Assert.InRange(glow.color.a, 0.1f, 0.9f);
        Level.Run(0.3f);

        // One figure lit takes the count from ten to nine.
        Assert.Equal((15, 0, 9), (Level.gameManager.score, Level.gameManager.maxScore, Level.gameManager.figures));
        Assert.Equal("Touch every figure", Level.gameManager.guideText.text);
        Assert.Equal(1f, glow.color.a);
        Assert.Equal("circle_1", Level.first.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("played figure", log.ToString());
        // Touching a second figure leaves the guide text unchanged.
        Level.Touch(Level.linkA, Level.cat.gameObject);
        Assert.Equal("Touch every figure", Level.gameManager.guideText.text);
    }

    [Fact]
    public void OnlyPlayerOrLitFigureLights()
    {
        // An unlit figure cannot light another, and neither can an object tagged Star.
        Level.Touch(Level.linkB, Level.linkA.gameObject);
        Level.Touch(Level.first, new GameObject("star") { tag = "Star" });
        Assert.False(Level.linkB.isActiveted || Level.first.isActiveted);

        // Once lit by the player, linkA can pass the light on to linkB.
        Level.Touch(Level.linkA, Level.cat.gameObject);
        Level.Touch(Level.linkB, Level.linkA.gameObject);
        Level.Run(0.3f);
        Assert.Equal((35, 5), (Level.gameManager.score, Level.gameManager.maxScore));
        Assert.Equal("triangle_lit", Level.linkB.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LinkGrowsFollowsAndCollapses()
    {
        LineRenderer line = Level.linkA.GetComponent<LineRenderer>();
        Level.Touch(Level.linkA, Level.cat.gameObject);
        Level.Run(0.4f);
        // Lighting linkA alone draws no link, so its end point stays at zero.
        Assert.Equal(Vector3.zero, line.GetPosition(3));

        Level.Touch(Level.linkB, Level.linkA.gameObject);
        Level.Run(0.4f);
        // With both ends lit, the line runs from linkA at x 4 to linkB at x 8.
        Assert.Equal(new[] { 4f, 5f, 6f, 8f }, new[] { 0, 1, 2, 3 }.Select(i => line.GetPosition(i).x));
        // Moving linkB carries the line's end point with it on the next frame.
        Level.linkB.transform.position = new Vector3(8, 4);
        Level.Run(0.02f);
        Assert.Equal(new Vector3(8, 4), line.GetPosition(3));

        // While the player is frozen, the line gathers toward the linkB end, and on release it
        // gathers back to linkA at (4, 0).
        Level.cat.Freeze = true;
        Level.Run(0.02f);
        Assert.Equal(new Vector3(8, 4), line.GetPosition(1));
        Level.cat.Freeze = false;
        Level.Run(0.02f);
        Assert.Equal(new Vector3(4, 0), line.GetPosition(3));
    }

    [Fact]
    public void BombFreesPushesAndLightsItsChildren()
    {
        Figure[] pieces = Level.bombChildren;
        // Moving the player off the origin shows that the bomb sends it back to zero.
        Level.cat.transform.position = new Vector3(3, 3);
        Level.Touch(Level.bomb, Level.cat.gameObject);
        // At 0.46 seconds the pieces are still held: kinematic and with colliders off.
        Level.Run(0.46f);
        Assert.Equal(RigidbodyType2D.Kinematic, pieces[0].GetComponent<Rigidbody2D>().bodyType);
        Assert.False(pieces[0].GetComponent<Collider2D>().enabled);

        Level.Run(0.06f);
        // The two pieces fly apart in opposite x directions, lit and detached from the bomb.
        Assert.True(Velocity(pieces[0]).x < 0 && Velocity(pieces[1]).x > 0);
        Assert.True(pieces[1].isActiveted && pieces[1].GetComponent<Collider2D>().enabled && pieces[1].transform.parent == null);
        Assert.Equal((55, 10), (Level.gameManager.score, Level.gameManager.maxScore));
        Assert.Equal(Vector3.zero, Level.cat.transform.position);
        Assert.False(Level.bomb.gameObject.activeSelf);
        // The bomb is only hidden at first. Half a second later it is destroyed, and then the
        // equality check reports it as null.
        Assert.True(Level.bomb != null);
        Level.Run(0.5f);
        Assert.True(Level.bomb == null);
    }

    private static void ReachPullAndPush()
    {
        // Trigger stays are sent by hand to put linkB in the pulling range and linkA in the
        // pushing range.
        Level.pulling.gameObject.SendMessage("OnTriggerStay2D", Level.linkB.GetComponent<Collider2D>());
        Level.pushing.gameObject.SendMessage("OnTriggerStay2D", Level.linkA.GetComponent<Collider2D>());
        Level.Run(0.1f);
    }

    [Fact]
    public void PropsActOnlyOnceLit()
    {
        ReachPullAndPush();
        // Unlit props leave every body still and the rotation at zero.
        Assert.Equal(Vector2.zero, Velocity(Level.moving) + Velocity(Level.linkA) + Velocity(Level.linkB));
        Assert.Equal(0f, Level.rotating.transform.localRotation.eulerAngles.z);

        foreach (Figure figure in new[] { Level.moving, Level.rotating, Level.pulling, Level.pushing })
            Level.Touch(figure, Level.cat.gameObject);
        ReachPullAndPush();
        Assert.Equal(0f, Velocity(Level.moving).x, 3);
        Assert.Equal(10f, Velocity(Level.moving).y, 3);
        // After 0.1 seconds the lit rotating figure has turned 5 degrees, and moving goes straight
        // up at speed 10.
        Assert.Equal(5f, Level.rotating.transform.localRotation.eulerAngles.z, 3);
        Assert.True(Velocity(Level.linkB).x < 0 && Velocity(Level.linkB).y > 0);
        Assert.True(Velocity(Level.linkA).y < 0);
    }

    [Fact]
    public void PullAndPushSkipWhatTheyMust()
    {
        GameObject star = new GameObject("star") { tag = "Star" };
        GameObject lightPart = new GameObject("light");
        foreach (GameObject other in new[] { star, lightPart, Level.cat.gameObject })
            other.AddComponent<Collider2D>();
        Level.Touch(Level.pulling, Level.cat.gameObject);
        Level.Touch(Level.pushing, Level.cat.gameObject);
        // Pulling ignores a Star, an object named light, the player itself and the unlit first
        // figure, and pushing ignores the player.
        foreach (GameObject other in new[] { star, lightPart, Level.cat.gameObject, Level.first.gameObject })
            Level.pulling.gameObject.SendMessage("OnTriggerStay2D", other.GetComponent<Collider2D>());
        Level.pushing.gameObject.SendMessage("OnTriggerStay2D", Level.cat.GetComponent<Collider2D>());
        Assert.Equal(Vector2.zero, Velocity(Level.cat) + Velocity(Level.first));
    }

    [Fact]
    public void LevelIsWonWithoutLightingTheWuFigure()
    {
        // Ten figures in all, and wu is not touched below.
        Assert.Equal(10, Level.gameManager.figures);
        foreach (Figure figure in new[] { Level.first, Level.linkA, Level.linkB, Level.moving, Level.rotating, Level.pulling, Level.pushing, Level.bomb })
            Level.Touch(figure, Level.cat.gameObject);
        // The win is recorded between 0.5 and 0.6 seconds after the last lighting, even though wu
        // is still unlit.
        Level.Run(0.5f);
        Assert.False(Level.gameManager.isOver);
        Level.Run(0.1f);
        Assert.True(Level.gameManager.isOver && !Level.wu.isActiveted);
        Assert.Contains("Level won", log.ToString());
    }

    [Fact]
    public void LeavingTheWallLosesOnce()
    {
        // A second exit must not end the game again, so the death sound is logged exactly once.
        Level.Touch(Level.wall, Level.cat.gameObject, "OnCollisionExit2D");
        Level.Touch(Level.wall, Level.cat.gameObject, "OnCollisionExit2D");
        Assert.True(Level.gameManager.isOver);
        Assert.Single(Regex.Matches(log.ToString(), "played death"));
    }

    [Fact]
    public void SaveKeepsBestStarsAndLastUnplayed()
    {
        // The stored values differ from the arguments passed. lv3 ends at 3 after both saves, lv4
        // stores 1, and last stays lv4 even though lv5 is saved later.
        Level.gameData.Save("lv3", 2);
        Level.gameData.Save("lv3", 1);
        Level.gameData.Save("lv4", 0);
        Level.gameData.Save("lv5", 1);
        Assert.Equal((3, 1, "lv4"), (PlayerPrefs.GetInt("lv3"), PlayerPrefs.GetInt("lv4"), PlayerPrefs.GetString("last")));
    }

    [Fact]
    public void PointerOverUIObject()
    {
        // A pointer low on the screen hits the UI and a higher one does not. After the world is
        // reset, there is no UI left to hit.
        Input.mousePosition = new Vector3(100, 40);
        Assert.True(GameFunc.IsPointerOverUIObject());
        Input.mousePosition = new Vector3(100, 400);
        Assert.False(GameFunc.IsPointerOverUIObject());
        Input.mousePosition = new Vector3(100, 40);
        PlayerLoop.Reset();
        Assert.False(GameFunc.IsPointerOverUIObject());
    }
}
