/// <summary>
/// A prop that a figure fires when it lights.
/// </summary>
public interface FigureProp
{
    void ActivationProp();
}
