/// <summary>
/// How a toast appears: NONE shows the tip at once, the others animate the panel first.
/// </summary>
public enum ToastStyle
{
    NONE,
    JUMP,
    FADE,
    DIGITAL,
    SCROLL,
}
