using UnityEngine.UI;

/// <summary>
/// Counts seconds down on a Text, in the given format, and calls back when it reaches 0.
/// </summary>
public class CountDownManager
{
    private int seconds;
    private int interval;
    private readonly Text text;
    private readonly System.Action callback;

    public CountDownManager(int seconds, Text text, TimeFormat format, System.Action callback)
    {
        // None_M_S, "mm:ss", is the only format.
        this.seconds = seconds;
        this.text = text;
        this.callback = callback;
    }

    /// <summary>
    /// Shows the time left and counts it down by interval every interval seconds.
    /// </summary>
    public void RegisterTriggerTime(int interval)
    {
        this.interval = interval;
        Show();
        TimeManager.GetManager().Register(interval, Tick);
    }

    public void UnRegisterTriggerTime()
    {
        TimeManager.GetManager().UnRegister(Tick);
    }

    private void Tick()
    {
        seconds -= interval;
        Show();
        if (seconds <= 0)
            callback();
    }

    private void Show()
    {
        text.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
