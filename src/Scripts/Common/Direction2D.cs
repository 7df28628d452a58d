/// <summary>
/// Each direction is one bit, so directions combine with |; eAll is all eight bits, 255.
/// </summary>
public enum Direction2D
{
    eNone = 0,
    eTopLeft = 1,
    eTop = 2,
    eTopRight = 4,
    eLeft = 8,
    eRight = 16,
    eBottomLeft = 32,
    eBottom = 64,
    eBottomRight = 128,
    eAll = 255,
}
