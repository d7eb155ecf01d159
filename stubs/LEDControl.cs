// Stand-in for LEDLib.LEDControl, the maker's LED control: a round LED drawn in its
// LEDSurroundColor.
using System.Drawing;
using System.Windows.Forms;

namespace LEDLib
{
    public class LEDControl : Control
    {
        private Color surroundColor = Color.Gray;

        public LEDControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color LEDSurroundColor
        {
            get { return surroundColor; }
            set { surroundColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int size = System.Math.Min(Width, Height) - 2;
            using (Brush brush = new SolidBrush(surroundColor))
                e.Graphics.FillEllipse(brush, 1, 1, size, size);
            e.Graphics.DrawEllipse(Pens.DimGray, 1, 1, size, size);
        }
    }
}
