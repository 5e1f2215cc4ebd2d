using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the level's figures in Awake, before any FigureWu takes its own off in Start. The level
/// is won once no figure is left to light, and lost through TryToLose.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Text guideText;
    public int figures;
    public int score;
    public int maxScore;
    public bool isOver = false;

    void Awake()
    {
        figures = FindObjectsOfType<Figure>().Length;
    }

    void Update()
    {
        if (!isOver && figures <= 0)
        {
            isOver = true;
            Debug.Log("Level won");
        }
    }

    /// <summary>
    /// Shows a figure's guide text. An empty text leaves the guide as it is.
    /// </summary>
    public void SetGuideText(GuideEnum type, string text)
    {
        if (!string.IsNullOrEmpty(text))
            guideText.text = text;
    }

    public void TryToLose()
    {
        isOver = true;
        Debug.Log("Level lost");
    }
}
