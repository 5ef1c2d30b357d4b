using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams
{
    /// <summary>
    /// Associations are directed flow diagram edges.  
    /// </summary>
    public class Flow : IConnector
    {
        /// <summary>
        /// Fixed width in pixels of the condition label text block.
        /// </summary>
        public const int ConditionWidth = 120;

        /// <summary>
        /// maximum distance the mouse can veer off the corresponding
        /// line and still count as pointing to the line
        /// </summary>
        private const float mouseDist = 3.0f;

        // We split this model into two parts: the flow enpoints and the
        // flow text.  This object manages only the endpoints.

        private IGraphicalItem source;
        /// <summary>
        /// When a Decision is passed in, this field holds one of its connection points rather than
        /// the Decision itself.
        /// </summary>
        private IGraphicalItem dest;
        private TextBlock text;
        /// <summary>
        /// ends[0] and the last entry are recomputed from source and dest. Only the inner entries
        /// are bend points that are kept.
        /// </summary>
        private List<PointF> ends;

        /// <summary>
        /// Creates a new directed line from <paramref name="src"/> to <paramref name="dst"/>.
        /// </summary>
        /// <param name="src">Source for new Association.</param>
        /// <param name="dst">Destination for new Association.</param>
        /// <param name="txt">The condition for following the path</param>
        public Flow(IGraphicalItem src, IGraphicalItem dst, string txt)
        {
            // Both ends are needed, because Location and BoundingBox are read from them on every
            // draw.
            if (src == null || dst == null)
            {
                throw new ArgumentException("Associations can only be made between non-null graphical items");
            }
            // A flow leaves a Decision from its bottom corner and enters one at its top corner,
            // not at the center.
            source = (src as Decision) == null ? src : ((Decision)src).BottomConnection;
            dest = (dst as Decision) == null ? dst : ((Decision)dst).TopConnection;

            // Set the text for the condition below this flow.

            if (!String.IsNullOrEmpty(txt))
            {
                // Add text brackets if needed
                text = new TextBlock(
                    (txt.StartsWith("[") ? "" : "[") + 
                    txt + 
                    (txt.EndsWith("]") ? "" : "]"), 
                    this);
                // The label is created only for non-empty text. Otherwise text stays null and the
                // text members fall back.
                text.FixedWidth = ConditionWidth;
            }
            else
            {
                text = null;
            }

            // Generate the points for this line
            ends = new List<PointF>();
            ends.Add(source.Location);
            // Starts as a straight two-point line. The endpoints are clipped to the shapes' boxes
            // later, by AdjustEndPoints.
            ends.Add(dest.Location);

            // End on a regular flow arrow, unless this is a sync bar.
            HasArrowHead = !(dst is Diagrams.ActivityDiagramming.ForkJoin) || (dst as Diagrams.ActivityDiagramming.ForkJoin).Fork;
        }

        /// <summary>
        /// Creates a new directed line from from src
        /// to dst without any brackets.
        /// </summary>
        /// <param name="src">Source for new Association.</param>
        /// <param name="dst">Destination for new Association.</param>
        public Flow(IGraphicalItem src, IGraphicalItem dst) : this(src, dst, String.Empty) { }

        /// <summary>
        /// If true, endpoint is the standard arrow head.
        /// </summary>
        public bool HasArrowHead { get; set; }

        public IGraphicalItem Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        public IGraphicalItem Destination
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
            }
        }

        public List<PointF> Ends
        {
            get
            {
                return ends;
            }
        }

        /// <summary>
        /// Gets the activity corresponding to the target of this
        /// flow.
        /// </summary>
        public object Tag
        {
            // Reports the destination's tag.
            get { return Destination.Tag; }
        }


        /// <summary>
        /// TextLocation is the offset from the center of 
        /// the text to ends[0].
        /// </summary>
        public PointF TextLocation
        {
            get
            {
                // Flows with no condition text have no label, and return an empty offset.
                if (text == null)
                {
                    return PointF.Empty;
                }

                return text.Location;
            }
            set
            {
                if (text == null)
                {
                    return;
                }

                text.Location = value;
            }
        }

        /// <summary>
        /// Allow the text to automatically position itself betewen the 
        /// entry and exit points of the flow.
        /// </summary>
        public void AutoSetTextLocation(Graphics g)
        {
            if (text == null)
            {
                return;
            }

            // Example: for ends (0,0) to (100,10), m starts at (52,5) and the slope is 0.1. For a
            // 60-wide label, m becomes (22,-2) before the height is taken off.
            SizeF s = text.BoundingBox(g).Size;
            RectangleF bbox = new RectangleF(
                ends[0].X, 
                ends[0].Y,
                ends[1].X - ends[0].X,
                ends[1].Y - ends[0].Y);
            PointF m = new PointF(
                bbox.X + bbox.Width / 2.0f + 2.0f, 
                bbox.Y + bbox.Height / 2.0f);
            // Near-flat lines center the label over the midpoint. Other lines keep it to the
            // right, or to the left for negative slopes.
            float slope = bbox.Height / bbox.Width;
            float slopeMag = Math.Abs(slope);
            if (slopeMag < 0.25f)
            {
                // Top of text above the center of the line; no need to move
                // the location horizontally
                m.X -= s.Width / 2;
                m.Y -= s.Width / 2 * slopeMag + 2;
            }
            else if (slope < 0.0f)
            {
                // Slope is negative
                m.X -= s.Width + 4;
            }
            // Lifts the label by its own height so it sits above the anchor point.
            m.Y -= s.Height;
            text.Location = m;
                
        }

        /// <summary>
        /// Gets the text block for this flow path.
        /// </summary>
        public TextBlock TextBlock
        {
            get { return text; }
        }

        #region IDrawable Members

        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer container = g.BeginContainer();

            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // Draw the lines
            Pen p = GetLinePen(g, mode);
            // Join bars take no arrow head, so the end is rounded instead.
            if (!HasArrowHead)
            {
                // No arrow head
                p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            }

            // Always adjust endpoints, at least for the first and last segments, before drawing.
            AdjustEndPoints(g);

            // The background-colored squares hide the overlapping pen ends at each bend.
            Brush bkBrush = Brushes.Red;
            if (mode == DrawMode.Normal)
            {
                // Background colour; otherwise the red highlight colour
                bkBrush = new SolidBrush(bkColor);
            }

            // Draw from the end so that joints look nice.
            for (int i = ends.Count - 2; i >= 0; i--)
            {
                if (i > 0)
                {
                    // Draw a background rectangle at each inner joint
                    // to nicen the corners.
                    g.FillRectangle(bkBrush,
                        new RectangleF(
                            ends[i].X - 4, ends[i].Y - 4,
                            8.0f, 8.0f));
                }

                g.DrawLine(p,
                    ends[i].X, ends[i].Y,
                    ends[i + 1].X, ends[i + 1].Y);
                // The cap is cleared after the first pass, so earlier segments end without an
                // arrow head.
                p.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
            }

            if (mode == DrawMode.ShowGrips)
            {
                RectangleF r = BoundingBox(g);
                g.DrawRectangle(Pens.Red, r.X, r.Y, r.Width, r.Height);
            }

            p.Dispose();
            if (mode == DrawMode.Normal)
                bkBrush.Dispose();
            g.EndContainer(container);
        }

        public void MoveBy(PointF vec, int gridSpacing)
        {
            // The first and last points are skipped. AdjustEndPoints derives them from the
            // attached shapes, so moving a flow moves only its bends.
            for (int i = 1; i < ends.Count - 1; i++)
            {
                ends[i] = RectTracker.GridRound(
                    new PointF(ends[i].X + vec.X, ends[i].Y + vec.Y),
                    gridSpacing);
            }

            Synchronize();
        }

        public RectangleF BoundingBox(Graphics g)
        {
            // Makes the box match what is drawn. As a side effect, this updates the stored ends.
            AdjustEndPoints(g);
            float left, right, top, bottom;
            left = right = ends[0].X;
            top = bottom = ends[0].Y;
            for (int i = 1; i < ends.Count; i++)
            {
                if (ends[i].X < left)
                {
                    left = ends[i].X;
                }

                if (ends[i].X > right)
                {
                    right = ends[i].X;
                }

                if (ends[i].Y < top)
                {
                    top = ends[i].Y;
                }

                if (ends[i].Y > bottom)
                {
                    bottom = ends[i].Y;
                }
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Given a mouse click, determines whether that mouse click
        /// was on any of the lines on this association.
        /// </summary>
        /// <param name="p">Point of Mouse Click</param>
        /// <returns>
        /// true if the mouse click was on any of the line 
        /// segments for this flow
        /// </returns>
        public bool HitTest(Graphics g, PointF p)
        {
            // A hit means the point is within mouseDist of any segment.
            return CloseLineIndex(p) >= 0;
        }

        public int CloseLineIndex(PointF p)
        {
            // Returns the first matching segment index, counted from the source end.
            for (int i = 0; i < ends.Count - 1; i++)
            {
                if (this.CloseToLine(p, ends[i], ends[i + 1]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Determines if a point pt is near a segment of ends[].
        /// The maximum distance is given by mouseDist.
        /// </summary>
        /// <param name="pt">Point of interest.</param>
        /// <param name="start">
        /// Starting point of the segement.
        /// </param>
        /// <param name="end">
        /// Ending point of the segment.
        /// </param>
        /// <returns>
        /// true if and only if pt corresponds to a point on the 
        /// specified segment.
        /// </returns>
        private bool CloseToLine(PointF pt, PointF start, PointF end)
        {
            /* Find the linear fit and see if it is close. This will adapt
             * to the mouse being inside a gap and give a huge error value
             * for points outside the segment's bounds
             */
            float dy = end.Y - start.Y;
            // The code divides along the larger axis so that steep and flat segments both get a
            // stable fit. The fit is the offset, along the other axis, from the line to the point.
            float dx = end.X - start.X;
            float fit;

            if (Math.Abs(dy) > Math.Abs(dx))
            {
                // Example: for a segment from (0,0) to (4,20), the point (3,10) has a fit of 2-3 =
                // -1, which counts as within 3.
                fit = start.X + ((pt.Y - start.Y) / dy) * dx;
                fit -= pt.X;
                // The range check runs in both directions because segments may point either way.
                if ( start.Y <= pt.Y && pt.Y <= end.Y &&
                    fit > -mouseDist && fit < mouseDist)
                {
                    return true;
                }
                else if (start.Y >= pt.Y && pt.Y >= end.Y &&
                    fit > -mouseDist && fit < mouseDist)
                {
                    return true;
                }
                return false;
            }
            else
            {
                fit = start.Y + ((pt.X - start.X) / dx) * dy;
                fit -= pt.Y;
                if (start.X <= pt.X && pt.X <= end.X &&
                     fit > -mouseDist && fit < mouseDist)
                {
                    return true;
                }
                else if (start.X >= pt.X && pt.X >= end.X &&
                    fit > -mouseDist && fit < mouseDist)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Requires 0 < n < ends.Count - 1, or -1 is returned. If the point p
        /// is within 4 pixels of the nth corner, n is returned. Otherwise, -1
        /// is returned.
        /// </summary>
        /// <param name="p">
        /// Point of Interest
        /// </param>
        /// <returns>
        /// n, if p is near the nth corner, or -1 if P is not near any corner
        /// </returns>
        public int SelectedCorner(PointF p)
        {
            // Only inner bend points can be selected as corners. The two endpoints are excluded.
            for (int i = 1; i < ends.Count - 1; i++)
            {
                // Uses a square of half-size 4, not a circle.
                if (Math.Abs(p.X - ends[i].X) <= 4)
                {
                    if (Math.Abs(p.Y - ends[i].Y) <= 4)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        #endregion

        #region ITextElement Members

        public string Text
        {
            get
            {
                if (text == null)
                {
                    return String.Empty;
                }

                return text.Text;
            }
        }

        #endregion

        #region ISynchronizable Members

        /// <summary>
        /// Synchronizes the pixel values with the logical values
        /// </summary>
        private void Synchronize()
        {

        }
        #endregion

        /// <summary>
        /// Constructs a typical line pen by default.  Adjust and
        /// style the pen as needed by IConnector objects.
        /// </summary>
        /// <param name="g">Graphics surface being drawn on.</param>
        /// <param name="mode">
        /// Mode determins whether we will draw it in red or not
        /// </param>
        protected virtual Pen GetLinePen(Graphics g, DrawMode mode)
        {
            // A 1px line with a small custom arrow-head end cap.
            Pen p = new Pen(
                (mode == DrawMode.Normal ? Color.Black : Color.Red),
                1.0f);
            p.DashStyle = DashStyle.Solid;
            p.SetLineCap(LineCap.NoAnchor, LineCap.Custom, DashCap.Flat);
            // The outline has its tip at (0,0) and back corners at (±2,-4), with a notch at
            // (0,-2). The units are scaled by the pen width.
            GraphicsPath arrowPath = new GraphicsPath();
            arrowPath.AddLine(new Point(0, 0), new Point(2, -4));
            arrowPath.AddLine(new Point(2, -4), new Point(0, -2));
            arrowPath.AddLine(new Point(0, -2), new Point(-2, -4));
            arrowPath.AddLine(new Point(-2, -4), new Point(0, 0));
            CustomLineCap endcap = new CustomLineCap(null, arrowPath);
            endcap.StrokeJoin = LineJoin.Miter;
            // The pen keeps its own copy of the cap, so the cap and its path are released here.
            p.CustomEndCap = endcap;
            endcap.Dispose();
            arrowPath.Dispose();

            p.LineJoin = LineJoin.Round;
            return p;
        }


        /// <summary>
        /// Determins the intesection of a screen rectangle with a line segment
        /// pin, pout, where pout is outside pin.
        /// </summary>
        /// <param name="r">
        /// Rectangle to potentially intersect with line segment pin, pout.
        /// It is assumed that pin is within this rectangle.
        /// </param>
        /// <param name="pin">
        /// Inner point of the line, which should lie within <paramref name="r"/>.
        /// </param>
        /// <param name="pout">
        /// Outer point of the line, which is assumed to be outside of the rectangle r.
        /// </param>
        /// <returns>
        /// The intersection with the rectangle and the line segment, or pin,
        /// if pout is within r
        /// </returns>
        private static PointF IntersectPoint(RectangleF r, PointF pin, PointF pout)
        {
            // The result is pin unchanged when the line does not cross the edge, or when pin lies
            // outside the box.
            if (r.Contains(pout) || !r.Contains(pin))
            {
                return pin;
            }

            float dx = pin.X - pout.X;
            float dy = pin.Y - pout.Y;
            // Example: for box (0,0,20,20), pin (10,10) and pout (40,10), the slope is 0 and the
            // right branch gives (20,10).
            float slope = dy / dx;

            // Determine the rough quadrant in which r lies relative to pin.
            // Then find the two points which might be intersected and see
            // which it is.
            if (pout.X < pin.X &&
                (pin.Y - r.Top) / (pin.X - r.Left) > slope &&
                (pin.Y - r.Bottom) / (pin.X - r.Left) < slope)
            {
                // Left quadrant
                return new PointF(r.Left, pout.Y + slope * (r.Left - pout.X));
            }
            else if (
                pout.X > pin.X &&
                (pin.Y - r.Top) / (pin.X - r.Right) < slope &&
                (pin.Y - r.Bottom) / (pin.X - r.Right) > slope)
            {
                // Right quadrant
                return new PointF(r.Right, pin.Y + slope * (r.Right - pin.X));
            }
            else if (pout.Y < pin.Y)
            {
                // Top (or Top-Left or Top-Right) quadrant
                return new PointF(pin.X - (pin.Y - r.Top) / slope, r.Top);
            }
            else
            {
                // Bottom quadrant - last possibility
                return new PointF(pin.X + (r.Bottom - pin.Y) / slope, r.Bottom);
            }
        }

        /// <summary>
        /// Adjust the end points for these flows, based on the endpoints
        /// and on the bounding boxes for the source and destination.  (I.E.,
        /// don't necessarily end at the source/a end of the stream - adjust the
        /// endpoints so that the arrow head sits just outside the destination box,
        /// and so that the line starts at the edge of the source box.)
        /// </summary>
        private void AdjustEndPoints(Graphics g)
        {
            // Straight flows rebuild from the current shape locations, so they follow moved
            // shapes. Flows with bends keep their inner points.
            if (ends.Count <= 2)
            {
                // Restart the ends to the basic endpoints
                ends.Clear();
                ends.Add(source.Location);
                ends.Add(dest.Location);
            }

            // Each end is clipped toward its neighbouring point, so with bends the line leaves the
            // box toward the first bend.
            PointF p1 = ends[1];
            PointF p2 = ends[ends.Count - 2];
            ends[0] = IntersectPoint(source.BoundingBox(g), source.Location, p1);
            ends[ends.Count - 1] = IntersectPoint(dest.BoundingBox(g), dest.Location, p2);
        }
    }
}
