/// <summary>
/// Direction of a swipe found by InputController; None when the last release was no swipe.
/// </summary>
public enum SwipeType
{
    None,
    Right,
    Left,
    Up,
    Down
}
