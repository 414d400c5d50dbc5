// Stands in for MetroFramework: a borderless, centred form with an optional text header.
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Drawing;

namespace MetroFramework.Forms
{
    public enum MetroFormShadowType { None, AeroShadow }

    public class MetroForm : Form
    {
        private bool displayHeader = true;
        private bool dragging;
        private Point dragStart;

        public MetroForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.White;
            Padding = new Padding(20, 60, 20, 20);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public MetroFormShadowType ShadowType { get; set; }
        public bool Resizable { get; set; } = true;
        public bool Movable { get; set; } = true;
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }

        public bool DisplayHeader
        {
            get { return displayHeader; }
            set { displayHeader = value; Invalidate(); }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!displayHeader || string.IsNullOrEmpty(Text)) return;
            using (Font f = MetroFonts.Get(24f, 0))
                TextRenderer.DrawText(e.Graphics, Text, f, new Point(20, 20), ForeColor, TextFormatFlags.NoPrefix);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Movable && e.Button == MouseButtons.Left && WindowState == FormWindowState.Normal)
            {
                dragging = true;
                dragStart = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
                Location = new Point(Left + e.X - dragStart.X, Top + e.Y - dragStart.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }
}
