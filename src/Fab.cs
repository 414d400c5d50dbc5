using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SolveVan
{
    class Fab : Button
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddEllipse(0, 0, 40, 40);
            this.Region = new Region(gp);
            base.OnPaint(pevent);
        }
    }
}
