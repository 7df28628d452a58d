/// <summary>
/// Each direction is one bit; eAll, 16383, is all fourteen bits set (2^14 - 1).
/// </summary>
public enum Direction3D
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
    eBackwardTop = 256,
    eBackward = 512,
    eBackwardBottom = 1024,
    eForwardTop = 2048,
    eForward = 4096,
    eForwardBottom = 8192,
    eAll = 16383,
}
