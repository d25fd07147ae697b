/// <summary>
/// Enumerates None, ScrollWheel, X and Y with default values 0 to 3.
/// </summary>
public enum MouseCodeEnum
{
    None,
    ScrollWheel,
    X,
    Y
}
