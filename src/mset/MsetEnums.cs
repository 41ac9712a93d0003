/*
 * Enums for color encoding, dynamic range label, screen corner, quality preset and texture size.
 */
namespace mset
{
    public enum ColorMode
    {
        RGB8,
        RGBM8,
        RGBE8
    }

    public enum ColorModeLabel
    {
        LDR,
        HDR
    }

    public enum Corner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum Quality
    {
        ultra,
        high,
        medium,
        low,
        custom
    }

    /// <summary>
    /// Each value is the power of two of its size, from 2^4 = 16 up to 2^10 = 1024.
    /// </summary>
    public enum TexSize
    {
        _16 = 4,
        _32 = 5,
        _64 = 6,
        _128 = 7,
        _256 = 8,
        _512 = 9,
        _1024 = 10
    }
}
