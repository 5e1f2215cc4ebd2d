/// <summary>
/// Indexes GameFunc.figureColor and GameFunc.ColorString, so the order must stay in step with them.
/// </summary>
public enum ColorSelect
{
    Red,
    Yellow,
    Blue,
    Green,
    Violet
}
