/*
 * Shared static helpers. The five entries of figureColor are indexed by Figure.colorSelect, and
 * there is a UI hit test for the pointer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class GameFunc
{
    public static Color[] figureColor =   { new Color(247 / 255f, 36 / 255f, 107 / 255f) ,
                                            new Color(1, 209 / 255f, 46 / 255f) ,
                                            new Color(79 / 255f, 191 / 255f, 1) ,  
                                            new Color(31 / 255f, 229 / 255f, 202 / 255f) , 
                                            new Color(166 / 255f, 66 / 255f, 1 ) ,
    };
    public static string[] ColorString = new string[] { "Red",
                                                         "Yellow",
                                                         "blue",
                                                         "Green" ,
                                                         "Violet" };

    /// <summary>
    /// Raycasts every EventSystem raycaster at the mouse position and returns true if anything is
    /// hit. It returns false when no EventSystem exists.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        if (EventSystem.current == null) return false;
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
