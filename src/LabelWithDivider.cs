/*
 * A label that draws a horizontal divider line from the end of its text to its right edge, used
 * as a section heading; with no text it is a divider across its whole width.
 */
using System.Drawing;

namespace System.Windows.Forms
{
    public class LabelWithDivider : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int start = 0;
            if (Text.Length > 0)
                start = (int)e.Graphics.MeasureString(Text, Font).Width + 4;

            int y = Font.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, start, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, start, y + 1, Width, y + 1);
        }
    }
}
