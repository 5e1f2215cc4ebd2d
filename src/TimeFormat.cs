public enum TimeFormat
{
    /// <summary>Minutes and seconds, "mm:ss".</summary>
    None_M_S
}
