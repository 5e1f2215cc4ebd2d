using UnityEngine;

/// <summary>
/// Saved energy state. CurPower starts at 5 and is capped at 5. CurTimeCount holds DateTime ticks
/// and starts at the moment it is first read.
/// </summary>
public static class Prefs
{
    public static int CurPower
    {
        get { return PlayerPrefs.GetInt("CurPower", 5); }
        set { PlayerPrefs.SetInt("CurPower", System.Math.Min(value, 5)); }
    }

    public static long CurTimeCount
    {
        get
        {
            if (PlayerPrefs.GetString("CurTimeCount") == "")
                CurTimeCount = System.DateTime.Now.Ticks;
            return long.Parse(PlayerPrefs.GetString("CurTimeCount"));
        }
        set { PlayerPrefs.SetString("CurTimeCount", value.ToString()); }
    }
}
