/// <summary>
/// Passed to GameManager.SetGuideText, which shows the text whatever the kind.
/// </summary>
public enum GuideEnum
{
    _color
}
