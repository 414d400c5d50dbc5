// Stands in for MetroFramework: one small public type in each namespace SolveVan imports
// but takes no type from (a namespace without types does not exist in a compiled assembly).
using System.Drawing;

namespace MetroFramework.Components
{
    public interface IMetroComponent
    {
        MetroColorStyle Style { get; set; }
        MetroThemeStyle Theme { get; set; }
    }
}

namespace MetroFramework.Styles
{
    public static class MetroColors
    {
        // Text of the light theme's controls.
        public static readonly Color LightText = Color.FromArgb(17, 17, 17);

        public static Color Of(MetroColorStyle style)
        {
            switch (style)
            {
                case MetroColorStyle.Blue: return Color.FromArgb(0, 120, 215);
                case MetroColorStyle.Red: return Color.FromArgb(210, 50, 45);
                case MetroColorStyle.White: return Color.White;
                default: return Color.FromArgb(0, 120, 215);
            }
        }
    }
}

namespace MetroFramework.Animation
{
    public enum TransitionType { Linear, EaseIn, EaseOut }
}
