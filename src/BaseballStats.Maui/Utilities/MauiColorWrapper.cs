/*
 * Holds a color as four bytes; the Color constructor scales each 0 to 1 channel by 255 and
 * truncates, so 0.5 becomes 127, not 128.
 */
namespace BaseballStats.Maui.Utilities;

public struct MauiColorWrapper
{
    public byte R { get; }
    public byte G { get; }
    public byte B { get; }
    public byte A { get; }

    public MauiColorWrapper(Microsoft.Maui.Graphics.Color color)
    {
        R = (byte)(color.Red * 255f);
        G = (byte)(color.Green * 255f);
        B = (byte)(color.Blue * 255f);
        A = (byte)(color.Alpha * 255f);
    }

    public MauiColorWrapper(byte r, byte g, byte b, byte a)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }
}
