using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires each registered trigger once per its interval, advanced by Update each frame. A trigger
/// may register and unregister triggers while it runs.
/// </summary>
public class TimeManager
{
    private class Trigger
    {
        public float interval;
        public float elapsed;
        public System.Action call;
    }

    private static TimeManager manager;
    private readonly List<Trigger> triggers = new List<Trigger>();

    public static TimeManager GetManager()
    {
        if (manager == null)
            manager = new TimeManager();
        return manager;
    }

    public void Register(float interval, System.Action call)
    {
        triggers.Add(new Trigger { interval = interval, call = call });
    }

    public void UnRegister(System.Action call)
    {
        triggers.RemoveAll(t => t.call == call);
    }

    public void Update()
    {
        foreach (Trigger trigger in triggers.ToArray())
        {
            trigger.elapsed += Time.deltaTime;
            while (trigger.elapsed >= trigger.interval && triggers.Contains(trigger))
            {
                trigger.elapsed -= trigger.interval;
                trigger.call();
            }
        }
    }
}
