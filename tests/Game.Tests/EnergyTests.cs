/*
 * Tests for the energy panel, which refills power over time up to five and can spend it, offer a
 * video or grant a reward. Each test rebuilds the panel on a cleared world and cleared prefs.
 * Start seeds the stored power and the time of the last count, then runs one short frame so the
 * panel catches up on elapsed time. Assertions read Prefs.CurPower, the countdown text, the lit
 * slots and the free, reward and animator state of the FixedManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnergyTests
{
    private readonly FixedManager fixedManager;

    public EnergyTests()
    {
        // Clearing the loop and the prefs first keeps one test's objects and stored power from
        // leaking into the next.
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        Level.BuildPanel();
        fixedManager = Level.fixedManager;
    }

    private static void Start(int power, int secondsAgo)
    {
        Prefs.CurPower = power;
        // The last count time is set secondsAgo in the past, so the panel sees that much offline
        // time on its first frame.
        Prefs.CurTimeCount = System.DateTime.Now.AddSeconds(-secondsAgo).Ticks;
        Level.Run(0.02f);
    }

    /// <summary>
    /// Slot n is the n-th child under power/number, so with power 4 slots 0 to 3 are lit and slot 4
    /// is dark.
    /// </summary>
    private bool Lit(int slot) { return fixedManager.transform.Find("power/number").GetChild(slot).Find("light").gameObject.activeSelf; }

    [Fact]
    public void StartAddsWholeIntervalsUpToFive()
    {
        // The interval is 300 seconds, as the full 05:00 countdown shows. 700 seconds holds two
        // whole intervals, so power 2 becomes 4, and the remaining 100 seconds leave 200 on the
        // clock, shown as 03:20.
        Start(2, 700);
        Assert.Equal(4, Prefs.CurPower);
        Assert.True(fixedManager.countText.gameObject.activeSelf);
        Assert.Equal("03:20", fixedManager.countText.text);
        Assert.True(Lit(3) && !Lit(4));

        // Power 4 plus two intervals would be 6, but it stops at the cap of five and the countdown
        // is hidden.
        PlayerLoop.Reset();
        Level.BuildPanel();
        Start(4, 700);
        Assert.Equal(5, Prefs.CurPower);
        Assert.False(Level.fixedManager.countText.gameObject.activeSelf);
    }

    [Fact]
    public void CountdownEndAddsOneAndRestarts()
    {
        // Shortening the interval to two seconds lets each Run call below finish one countdown.
        fixedManager.timeCount = 2;
        Start(3, 0);
        Level.Run(2f, 1f);
        Assert.Equal(4, Prefs.CurPower);
        // After adding one, the countdown starts again from the two-second interval.
        Assert.Equal("00:02", fixedManager.countText.text);
        Level.Run(2f, 1f);
        Assert.Equal(5, Prefs.CurPower);
        Assert.False(fixedManager.countText.gameObject.activeSelf);
    }

    [Fact]
    public void SubtractPowerSpendsOrOffersVideo()
    {
        Start(5, 0);
        Assert.True(fixedManager.SubtractPower(2, "lv3"));
        Assert.Equal(3, Prefs.CurPower);
        // Spending from full power starts a fresh full countdown.
        Assert.Equal("05:00", fixedManager.countText.text);
        // A cost above the current power is refused, nothing is taken, and the free panel is shown
        // instead.
        Assert.False(fixedManager.SubtractPower(4, "lv3"));
        Assert.Equal(3, Prefs.CurPower);
        Assert.True(fixedManager.free.activeSelf);
    }

    [Fact]
    public void RewardOfferedUpToLevelTenAndFillsEnergy()
    {
        Start(0, 0);
        // The reward is offered only while the stored last level is lv10 or lower.
        PlayerPrefs.SetString("last", "lv11");
        fixedManager.PowerAddShow();
        Assert.False(fixedManager.reward.activeSelf);
        PlayerPrefs.SetString("last", "lv10");
        fixedManager.PowerAddShow();
        Assert.True(fixedManager.reward.activeSelf);

        fixedManager.RewardPower();
        Level.Run(1f, 1f);
        Assert.Equal(5, Prefs.CurPower);
        Assert.Equal("05:00", fixedManager.countText.text);
        Assert.False(fixedManager.reward.activeSelf || fixedManager.countText.gameObject.activeSelf);
    }

    [Fact]
    public void VideoPowerFillsAndLoadsTheKeptScene()
    {
        Start(0, 0);
        fixedManager.SubtractPower(1, "lv7");
        // Once the services object is gone, VideoPower grants nothing and power stays at 0.
        Object.Destroy(ServicesManager.instance.gameObject);
        Level.Run(0.02f);
        fixedManager.VideoPower();
        Assert.Equal(0, Prefs.CurPower);

        Level.BuildPanel();
        Level.Run(0.02f);
        // The level passed here is the one loaded after the video. Power ends one below the cap of
        // five, and the panel still exists after the scene change.
        Level.fixedManager.PowerVideoAddShow("lv7");
        Level.fixedManager.VideoPower();
        Assert.Equal(4, Prefs.CurPower);
        Assert.False(Level.fixedManager.free.activeSelf);
        Assert.Equal("lv7", SceneManager.GetActiveScene().name);
        Assert.True(Level.fixedManager != null);
        Level.fixedManager.PowerVideoAddShow("lv8");
        Level.fixedManager.CloseFree();
        Assert.False(Level.fixedManager.free.activeSelf);
    }

    [Fact]
    public void PowerShowTriggersOnlyOnChange()
    {
        Start(5, 0);
        // Only the two calls that change the state fire a trigger, and the repeated false call
        // adds nothing. Three triggers would have come if the panel had started in the other
        // state.
        foreach (bool shown in new[] { true, false, false, true })
            fixedManager.SetPowerShow(shown);
        Assert.Equal(new[] { "powerUp", "powerDown" }, fixedManager.powerAnimator.triggers);
    }
}
