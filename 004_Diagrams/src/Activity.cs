/*
 * Draws a diagram step as a white rounded box centred on a stored location and sized to fit its
 * wrapped caption, and supports hit testing and grid-snapped moves. BoundingBox measures the
 * caption on every call, so Draw and HitTest use the same size rule. A step with a non-empty
 * Include gets 16 extra units of height and a two-ring mark in its bottom-right corner. Draw wraps
 * its work in a graphics container so its quality settings do not carry over to later drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams
{
    public class Activity : IGraphicalItem, IDrawable
    {
        const float textBorder = 5;
        public const float HalfHeight = 50;
        public const float HalfWidth = 80;

        /// <summary>
        /// The centre of the box, not its top-left corner; BoundingBox subtracts half the measured
        /// size from it.
        /// </summary>
        PointF location;
        DataLayer.Step step;

        #region Properties

        public Activity(PointF loc, DataLayer.Step s)
        {
            location = loc;
            step = s;
        }

        public DataLayer.Step Step
        {
            get { return step; }
        }

        public PointF Location
        {
            get { return location; }
            set { location = value; }
        }

        #endregion

        #region IGraphicalItem Members

        public bool Resizable
        {
            get { return true; }
        }

        public bool LockedAspectRatio
        {
            get { return false; }
            set { }
        }

        static readonly Font activityFont = new Font("Arial Narrow", 8);
        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            var state = g.BeginContainer();
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Any mode other than Normal, including ShowGrips, draws the outline and caption in
            // red.
            var pen = new Pen((mode == DrawMode.Normal) ? Color.Black : Color.Red, 2);
            var brush = (mode == DrawMode.Normal) ? Brushes.Black : Brushes.Red;

            var rect = this.BoundingBox(g);

            DrawRoundedRect(g, pen, Brushes.White, rect, 4);

            if (!string.IsNullOrEmpty(Step.Include))
            {
                // Example: for a box with right edge 200 and bottom 100, the first 10×6 ring spans
                // x 164–174 and y 84–90. The second spans x 180–190, and the line at y 87 joins
                // them from 174 to 180.
                var rr = new RectangleF(rect.Right - 36, rect.Bottom - 16, 10, 6);
                g.DrawEllipse(pen, rr);
                rr.X += 16;
                g.DrawEllipse(pen, rr);
                g.DrawLine(pen, rr.X - 6, rr.Y + 3, rr.X, rr.Y + 3);
            }

            var sf = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            var textRect = new RectangleF(rect.X + textBorder, rect.Y + textBorder, rect.Width - 2 * textBorder, rect.Height - 2 * textBorder);
            // Takes the 16 units that BoundingBox added back off the text area, so centred text
            // stays above the rings.
            if (!string.IsNullOrEmpty(Step.Include))
                textRect.Height -= 16;
            g.DrawString(Caption, activityFont, brush, textRect, sf);

            if (mode == DrawMode.ShowGrips)
                g.DrawRectangle(Pens.Red, rect.X, rect.Y, rect.Width, rect.Height);

            pen.Dispose();
            sf.Dispose();
            g.EndContainer(state);
        }

        private void DrawRoundedRect(Graphics g, Pen p, Brush b, RectangleF r, float radius)
        {
            GraphicsPath gp = new GraphicsPath();
            // Each corner arc sits in a 2·radius square; start angles of 180, 270, 0 and 90 trace
            // the outline clockwise from the top-left corner.
            gp.AddArc(r.X, r.Y, 2 * radius, 2 * radius, 180, 90);       // top left corner
            gp.AddLine(r.X + radius, r.Y, r.Right - radius, r.Y);   // top horiz line
            gp.AddArc(r.Right - 2 * radius, r.Y, 2 * radius, 2 * radius, 270, 90); // top right corner
            gp.AddLine(r.Right, r.Y + radius, r.Right, r.Bottom - radius);  // right vert line
            gp.AddArc(r.Right - 2 * radius, r.Bottom - 2 * radius, 2 * radius, 2 * radius, 0, 90); // bottom right corner
            gp.AddLine(r.Right - radius, r.Bottom, r.X + radius, r.Bottom); // bottom horiz line
            gp.AddArc(r.X, r.Bottom - 2 * radius, 2 * radius, 2 * radius, 90, 90); // bottom left corner
            gp.AddLine(r.X, r.Bottom - radius, r.X, r.Y + radius); // left vert line

            // fill and border top-level figure so mitred corners will look good:
            g.FillPath(b, gp);
            g.DrawPath(p, gp);
            gp.Dispose();
        }

        public void MoveBy(PointF vec, int gridSpacing)
        {
            // The moved centre, not the corner, is passed through RectTracker.GridRound, so it is
            // the centre that lands on the grid.
            location = RectTracker.GridRound(new PointF(location.X + vec.X, location.Y + vec.Y), gridSpacing);
            Synchronize();
        }

        public RectangleF BoundingBox(Graphics g)
        {
            // The 150-unit width limit makes long captions wrap. For example, a 150×30 caption
            // with an Include becomes 150×46, giving a 160×56 box centred on location.
            var size = g.MeasureString(Caption, activityFont, 150);
            if (!string.IsNullOrEmpty(Step.Include))
                size.Height += 16;
            return new RectangleF(location.X - size.Width / 2 - textBorder, location.Y - size.Height / 2 - textBorder, size.Width + 2 * textBorder, size.Height + 2 * textBorder);
        }

        public bool HitTest(Graphics g, PointF p)
        {
            // The test uses the full rectangle, so points inside the rounded-off corners still
            // count as hits.
            return BoundingBox(g).Contains(p);
        }

        #endregion

        #region IDrawable Members

        public string Caption
        {
            get
            {
                // Example: Number 3, Include "Login", Description "Check" gives "3: «include»
                // Login. Check".
                if (!string.IsNullOrEmpty(step.Include))
                    return step.Number + ": «include» " + step.Include + ". " + step.Description;
                else
                    return step.Number + ": " + step.Description;
            }
        }

        public string Text
        {
            // A short label made of "S" plus the step ID, separate from the caption shown in the
            // box.
            get { return "S" + Step.ID; }
        }

        public object Tag
        {
            get { return Step; }
        }

        public void Synchronize()
        {
        }

        #endregion
    }
}
