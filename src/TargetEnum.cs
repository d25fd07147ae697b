/// <summary>
/// Enumerates Height, Distance, PanX, PanY and Pivot as values 0 to 4.
/// </summary>
public enum TargetEnum
{
    Height,
    Distance,
    PanX,
    PanY,
    Pivot
}
