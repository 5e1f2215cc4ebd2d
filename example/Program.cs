/*
 * Plays one session as top-level statements: it builds the panel and then the level, seeds the
 * saved energy, and gives contacts, pointer positions and calls on FixedManager. After each step
 * it prints, through the local Show, what the game's objects hold. Most steps run frames after
 * their messages, so Update and coroutines react before the print. The first frame after the
 * builds runs every Awake and Start, so the saved energy is set before it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds the level, runs it frame by frame, and prints what the game's own objects hold after
// each step.
Level.BuildPanel();
Level.Build();
// The Prefs setter caps energy at 5; 2 is stored as is.
Prefs.CurPower = 2;
// Stored in ticks, 700 real seconds before now.
Prefs.CurTimeCount = DateTime.Now.AddSeconds(-700).Ticks;
// One frame of 0.02 s awakes and starts every object made so far.
Level.Run(0.02f);
Show("Level started with 2 energy saved 700 s ago");

Level.Touch(Level.first, Level.cat.gameObject);
Level.Run(0.6f);
Show("The cat touches the red circle");

Level.Touch(Level.linkA, Level.cat.gameObject);
// The triangle is touched by the square, not by the cat.
Level.Touch(Level.linkB, Level.linkA.gameObject);
Level.Run(0.5f);
Show("The cat lights the square, which lights the linked triangle");
Level.cat.Freeze = true;
Level.Run(0.02f);
Show("The cat is frozen");
Level.cat.Freeze = false;
Level.Run(0.02f);
Show("The cat is released");

foreach (Figure figure in new[] { Level.moving, Level.rotating, Level.pulling, Level.pushing })
    Level.Touch(figure, Level.cat.gameObject);
// Trigger messages take the Collider2D itself, not a Collision2D.
Level.pulling.gameObject.SendMessage("OnTriggerStay2D", Level.linkB.GetComponent<Collider2D>());
Level.pushing.gameObject.SendMessage("OnTriggerStay2D", Level.linkA.GetComponent<Collider2D>());
Level.Run(0.5f);
Show("The cat lights the move, rotate, pull and push figures; the triangle and the square are in the pull and push props' reach");

Level.Touch(Level.bomb, Level.cat.gameObject);
// 51 frames; Show reports the bomb as destroyed once the stub removes it, since a removed object
// equals null.
Level.Run(1.02f);
Show("The cat lights the bomb");

// No frame runs between the message and the print.
Level.Touch(Level.wall, Level.cat.gameObject, "OnCollisionExit2D");
Show("The cat leaves the wall after the level is over");

Level.gameData.Save("lv1", 2);
Level.gameData.Save("lv2", 0);
// Reads the in-memory prefs straight back after GameData.Save.
Console.WriteLine("Saved lv1 = " + PlayerPrefs.GetInt("lv1") + ", lv2 = " + PlayerPrefs.GetInt("lv2") + ", last = " + PlayerPrefs.GetString("last"));
Input.mousePosition = new Vector3(100, 40);
// (100, 40) lies inside the rectangle from (0, 0) to (300, 80) that BuildPanel gave the power
// object; (500, 500) lies outside it.
Console.WriteLine("Pointer over the energy bar: " + GameFunc.IsPointerOverUIObject());
Input.mousePosition = new Vector3(500, 500);
Console.WriteLine("Pointer elsewhere: " + GameFunc.IsPointerOverUIObject());

FixedManager fixedManager = Level.fixedManager;
fixedManager.SetPowerShow(false);
fixedManager.SetPowerShow(false);
fixedManager.SetPowerShow(true);
// The stub Animator lists every trigger name in the order it was set, so the three calls above
// show as a sequence.
Console.WriteLine("Power bar triggers: " + string.Join(", ", fixedManager.powerAnimator.triggers));
// 200 frames of 1 s each advance Time.time by 200 s, but not DateTime.Now.
Level.Run(200f, 1f);
Show("200 s later");
Console.WriteLine("Start lv2: " + fixedManager.SubtractPower(5, "lv2"));
Show("Spent 5 energy");
Console.WriteLine("Start lv2: " + fixedManager.SubtractPower(1, "lv2"));
fixedManager.PowerAddShow();
Show("Too little energy: the video offer opens");
fixedManager.VideoPower();
Show("The video is watched");

// The static fields now point at the new objects, and one frame awakes and starts them.
Level.Build();
Level.Run(0.02f);
Level.Touch(Level.wall, Level.cat.gameObject, "OnCollisionExit2D");
Level.Touch(Level.wall, Level.cat.gameObject, "OnCollisionExit2D");
Show("In lv2 the cat leaves the wall twice");

void Show(string step)
{
    GameManager gameManager = Level.gameManager;
    Console.WriteLine("== " + step);
    // The stub's == treats a destroyed GameManager as null, so the level lines are skipped once it
    // is gone.
    if (gameManager != null)
    {
        LineRenderer line = Level.linkA.GetComponent<LineRenderer>();
        Console.WriteLine("  figures " + gameManager.figures + ", score " + gameManager.score + ", maxScore " + gameManager.maxScore
            + ", isOver " + gameManager.isOver + ", guide \"" + gameManager.guideText.text + "\"");
        Console.WriteLine("  link " + line.GetPosition(0) + " " + line.GetPosition(1) + " " + line.GetPosition(2) + " " + line.GetPosition(3));
        Console.WriteLine("  move figure " + Level.moving.transform.position + ", rotation " + Level.rotating.transform.localRotation.eulerAngles.z
            + ", triangle velocity " + Level.linkB.GetComponent<Rigidbody2D>().velocity + ", square velocity " + Level.linkA.GetComponent<Rigidbody2D>().velocity);
        Console.WriteLine("  bomb pieces at " + Level.bombChildren[0].transform.position + " and " + Level.bombChildren[1].transform.position
            + ", bomb " + (Level.bomb == null ? "destroyed" : "present"));
    }
    // The countdown text is printed only while its object is active.
    Console.WriteLine("  energy " + Prefs.CurPower + ", countdown " + (Level.fixedManager.countText.gameObject.activeSelf ? Level.fixedManager.countText.text : "hidden")
        + ", reward " + Level.fixedManager.reward.activeSelf + ", free " + Level.fixedManager.free.activeSelf + ", scene \"" + SceneManager.GetActiveScene().name + "\"");
}
