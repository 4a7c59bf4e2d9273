/// <summary>
/// Lists six compass headings, leaving out due east and due west.
/// </summary>
public enum CardinalDirections
{
    N,
    NE,
    SE,
    S,
    SW,
    NW
}
