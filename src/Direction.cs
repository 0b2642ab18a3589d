/// <summary>
/// A swipe or a way through the maze. Start comes first, so a new field means no swipe.
/// </summary>
public enum Direction
{
    Start,
    Front,
    Back,
    Left,
    Right
}
