/*
 * Stores a level's result in PlayerPrefs as stars plus one, keeping the best. A result of zero
 * stars also becomes "last".
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public void Save(string level, int stars)
    {
        var stars2 = 1+stars;
        if (PlayerPrefs.GetInt(level, 0) < stars2)
        {
            PlayerPrefs.SetInt(level, stars2);
        }
        if(stars2==1)PlayerPrefs.SetString("last", level);
        PlayerPrefs.Save();
    }
}
