// Stands in for MetroFramework: Segoe UI fonts at fixed pixel sizes.
using System.Drawing;

namespace MetroFramework.Drawing
{
    public static class MetroFonts
    {
        // size index: 0 = Small (12 px), 1 = Medium (14 px), 2 = Tall (18 px);
        // weight index: 0 = Light, 1 = Regular, 2 = Bold.
        // A missing family falls back to the system default font.
        public static Font Get(int size, int weight)
        {
            float px = size <= 0 ? 12f : size == 1 ? 14f : 18f;
            return Get(px, weight);
        }

        public static Font Get(float px, int weight)
        {
            if (weight <= 0) return new Font("Segoe UI Light", px, FontStyle.Regular, GraphicsUnit.Pixel);
            return new Font("Segoe UI", px, weight == 1 ? FontStyle.Regular : FontStyle.Bold, GraphicsUnit.Pixel);
        }
    }
}
