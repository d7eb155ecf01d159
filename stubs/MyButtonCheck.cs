// Stand-in for the maker's myButtonCheckTest.myButtonCheck: a toggle button. A click flips
// Checked before the Click handlers run; it shows its state in English or Chinese as the static
// CultureInfoEnglish says.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace myButtonCheckTest
{
    public class myButtonCheck : Button
    {
        public static bool CultureInfoEnglish = true;

        private bool isChecked;

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string state = CultureInfoEnglish ? (isChecked ? "ON" : "OFF") : (isChecked ? "开" : "关");
            e.Graphics.Clear(isChecked ? Color.LawnGreen : Color.Silver);
            TextRenderer.DrawText(e.Graphics, state, Font, ClientRectangle, Enabled ? Color.Black : Color.DimGray,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, isChecked ? Border3DStyle.Sunken : Border3DStyle.Raised);
        }
    }
}
