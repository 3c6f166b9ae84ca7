// Stand-in for Windows.UI's Color and Colors, and Windows.UI.Text's FontWeight (plain values).
namespace Windows.UI
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
    }
}

namespace Windows.UI.Text
{
    public struct FontWeight { }
}
