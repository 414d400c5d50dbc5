// Stands in for MetroFramework: plain WinForms controls carrying the Metro properties SolveVan sets.
// The radio button and toggle draw their text in the light theme's dark colour, whatever their host.
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Drawing;
using MetroFramework.Styles;

namespace MetroFramework.Controls
{
    public class MetroLabel : Label
    {
        private MetroLabelSize fontSize = MetroLabelSize.Medium;
        private MetroLabelWeight fontWeight = MetroLabelWeight.Light;

        public MetroLabel() { ApplyFont(); }

        public MetroLabelSize FontSize { get { return fontSize; } set { fontSize = value; ApplyFont(); } }
        public MetroLabelWeight FontWeight { get { return fontWeight; } set { fontWeight = value; ApplyFont(); } }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }

        private void ApplyFont() { Font = MetroFonts.Get((int)fontSize, (int)fontWeight); }
    }

    public class MetroPanel : Panel
    {
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        public bool HorizontalScrollbarBarColor { get; set; }
        public bool HorizontalScrollbarHighlightOnWheel { get; set; }
        public int HorizontalScrollbarSize { get; set; }
        public bool VerticalScrollbarBarColor { get; set; }
        public bool VerticalScrollbarHighlightOnWheel { get; set; }
        public int VerticalScrollbarSize { get; set; }
    }

    public class MetroComboBox : ComboBox
    {
        public bool UseSelectable { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
    }

    public class MetroTextBox : TextBox
    {
        private MetroTextBoxSize fontSize = MetroTextBoxSize.Small;

        public MetroTextBox() { ApplyFont(); }

        public MetroTextButton CustomButton { get; } = new MetroTextButton();
        public MetroTextBoxSize FontSize { get { return fontSize; } set { fontSize = value; ApplyFont(); } }
        public MetroColorStyle Style { get; set; }
        public bool UseSelectable { get; set; }
        public Color WaterMarkColor { get; set; }
        public Font WaterMarkFont { get; set; }

        private void ApplyFont() { Font = MetroFonts.Get((int)fontSize, 1); }

        public class MetroTextButton : Button
        {
            public MetroColorStyle Style { get; set; }
            public MetroThemeStyle Theme { get; set; }
            public bool UseSelectable { get; set; }
        }
    }

    public class MetroButton : Button
    {
        private MetroButtonSize fontSize = MetroButtonSize.Small;
        private MetroButtonWeight fontWeight = MetroButtonWeight.Regular;

        public MetroButton() { ApplyFont(); }

        public MetroButtonSize FontSize { get { return fontSize; } set { fontSize = value; ApplyFont(); } }
        public MetroButtonWeight FontWeight { get { return fontWeight; } set { fontWeight = value; ApplyFont(); } }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseSelectable { get; set; }
        public bool UseStyleColors { get; set; }
        public bool DisplayFocus { get; set; }

        private void ApplyFont() { Font = MetroFonts.Get((int)fontSize, (int)fontWeight); }
    }

    public class MetroRadioButton : RadioButton
    {
        private MetroCheckBoxSize fontSize = MetroCheckBoxSize.Small;

        public MetroRadioButton() { ApplyFont(); ForeColor = MetroColors.LightText; }

        public MetroCheckBoxSize FontSize { get { return fontSize; } set { fontSize = value; ApplyFont(); } }
        public bool UseSelectable { get; set; }

        private void ApplyFont() { Font = MetroFonts.Get((int)fontSize, 1); }
    }

    public class MetroToggle : CheckBox
    {
        public MetroToggle() { ForeColor = MetroColors.LightText; }

        public bool UseSelectable { get; set; }
    }

    public class MetroProgressBar : ProgressBar
    {
        public ProgressBarStyle ProgressBarStyle { get { return Style; } set { Style = value; } }
    }
}
