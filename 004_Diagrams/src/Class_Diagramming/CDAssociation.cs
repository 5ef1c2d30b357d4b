using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataLayer;

namespace Diagrams.Class_Diagramming
{
    // Support for associations between Class boxes
    public class CDAssociation : IConnector
    {
        /// <summary>
        /// Width in pixels every label box is fixed to, so long label text wraps within this width.
        /// </summary>
        public const int LabelWidth = 80;
        const int textBorder = 4;
        const float mouseDist = 3.0F;

        //The text in either label can be changed via that object's TextBlock object.
        public TextBlock FwdLabel;
        public TextBlock RevLabel;
        public TextBlock SrcLabel;
        public TextBlock TgtLabel;

        /// <summary>
        /// Polyline points from source to destination. The first and last entries are snapped to
        /// the box edges by AdjustEndPoints; only the inner entries are corners the user can move.
        /// </summary>
        List<PointF> ends;
        Association association;
        //The constructor establishes the relationship with labels and multiplicities
        public CDAssociation(IGraphicalItem src, IGraphicalItem dst, Association a)
        {
            // Null ends would break every later use of Source and Destination, which read their
            // Location and BoundingBox.
            if (src == null || dst == null)
                throw new ArgumentException("Associations can only be made between non-null graphical items");
            association = a;
            Source = src;
            Destination = dst;

            // Only use text blocks if there is a reason to.
            if (!String.IsNullOrEmpty(a.Label))
            {
                FwdLabel = new TextBlock(a.Label, this);
                FwdLabel.FixedWidth = LabelWidth;
            }
            if (!String.IsNullOrEmpty(a.ReverseLabel))
            {
                RevLabel = new TextBlock(a.ReverseLabel, this);
                RevLabel.FixedWidth = LabelWidth;
            }
            // A multiplicity that renders as empty gets no label at all, so SrcLabel and TgtLabel
            // may stay null.
            string str = Association.Multiplicity(a.SourceMin, a.SourceMax, false);
            if (! String.IsNullOrEmpty(str))
            {
                SrcLabel = new TextBlock(str, this);
                SrcLabel.FixedWidth = LabelWidth;
            }
            str = Association.Multiplicity(a.TargetMin, a.TargetMax, false);
            if (! String.IsNullOrEmpty(str))
            {
                TgtLabel = new TextBlock(str, this);
                TgtLabel.FixedWidth = LabelWidth;
            }
            // The line starts as one straight segment between the two box centres, and
            // AdjustEndPoints trims it to the box edges later.
            ends = new List<PointF>();
            ends.Add(src.Location);
            ends.Add(dst.Location);
        }

        #region IConnector conformance
        public IGraphicalItem Source { get; set; }
        public IGraphicalItem Destination { get; set; }
        public System.Collections.Generic.List<PointF> Ends { get { return ends; } }
        #endregion

        #region "Synchronizer members"
        public PointF FwdLocation
        {
            get
            {
                // PointF.Empty is returned when there is no visible label, so callers cannot tell
                // a missing label from one at the origin.
                if (TextBlock.HasText(FwdLabel))
                    return FwdLabel.Location;
                else
                    return PointF.Empty;
            }
            set
            {
                // The setter only needs a label object, not visible text, so it may move a label
                // that the getter reports as empty.
                if (FwdLabel != null)
                    FwdLabel.Location = value;
            }
        }

        public PointF RevLocation
        {
            get
            {
                if (TextBlock.HasText(RevLabel))
                    return RevLabel.Location;
                else
                    return PointF.Empty;
            }
            set
            {
                if (RevLabel != null)
                    RevLabel.Location = value;
            }
        }

        public PointF SourceMultLocation
        {
            get
            {
                if (TextBlock.HasText(SrcLabel))
                    return SrcLabel.Location;
                else
                    return PointF.Empty;
            }
            set
            {
                if (SrcLabel != null)
                    SrcLabel.Location = value;
            }
        }

        public PointF TargetMultLocation
        {
            get
            {
                if (TextBlock.HasText(TgtLabel))
                    return TgtLabel.Location;
                else
                    return PointF.Empty;
            }
            set
            {
                if (TgtLabel != null)
                    TgtLabel.Location = value;
            }
        }


        #endregion

        //Figure out where to locate a text-box that is in the side of a a line
        void SetEndTextLocation(Graphics g, TextBlock tb, PointF endPoint, PointF penultPoint, bool side)
        {
            if (!TextBlock.HasText(tb))
                return;
            // The direction of the last segment, taken towards the box, picks the quadrant, so the
            // label sits in the corner away from the line.
            float dy = endPoint.Y - penultPoint.Y;
            float dx = endPoint.X - penultPoint.X;
            // side is true when the line meets the box on its left or right edge. Then the label
            // goes below or above the line depending on dy, and leftward or rightward depending on
            // dx.
            if (side)
            {
                if (dy >= 0 && dx >= 0)
                {
                    tb.Location = new PointF(endPoint.X - tb.BoundingBox(g).Width - CDAssociation.textBorder, endPoint.Y + CDAssociation.textBorder);
                }
                else if (dy < 0 && dx >= 0)
                {
                    tb.Location = new PointF(endPoint.X - tb.BoundingBox(g).Width - CDAssociation.textBorder, endPoint.Y - tb.BoundingBox(g).Height - CDAssociation.textBorder);
                }
                else if (dy < 0 && dx < 0)
                {
                    tb.Location = new PointF(endPoint.X + CDAssociation.textBorder, endPoint.Y - tb.BoundingBox(g).Height - CDAssociation.textBorder);
                }
                else
                {
                    tb.Location = new PointF(endPoint.X + CDAssociation.textBorder, endPoint.Y + CDAssociation.textBorder);
                }
            }
            else
            {
                if (dy >= 0 && dx >= 0)
                {
                    tb.Location = new PointF(endPoint.X + CDAssociation.textBorder, endPoint.Y - tb.BoundingBox(g).Height - CDAssociation.textBorder);
                }
                else if (dy < 0 && dx >= 0)
                {
                    tb.Location = new PointF(endPoint.X + CDAssociation.textBorder, endPoint.Y + CDAssociation.textBorder);
                }
                else if (dy < 0 && dx < 0)
                {
                    tb.Location = new PointF(endPoint.X - tb.BoundingBox(g).Width - CDAssociation.textBorder, endPoint.Y + CDAssociation.textBorder);
                }
                else
                {
                    tb.Location = new PointF(endPoint.X - tb.BoundingBox(g).Width - CDAssociation.textBorder, endPoint.Y - tb.BoundingBox(g).Height - CDAssociation.textBorder);
                }
            }
        }

        void SetMidTextLocation(Graphics g, TextBlock tb, PointF rear, PointF front)
        {
            if (!TextBlock.HasText(tb))
                return;
            float dy = front.Y - rear.Y;
            float dx = front.X - rear.X;
            // steep means the segment is steeper than 45 degrees, so the arrow points North or
            // South rather than East or West.
            bool steep = Math.Abs(dy) > Math.Abs(dx);
            // The arrow sits above when the segment is steep and points up, or shallow and points
            // down. For example, dy=10 and dx=2 give steep true and ArrowAbove false.
            tb.ArrowAbove = ! ((dy >= 0) == steep);
            if (dy >= 0 && dx >= 0)
            {
                tb.ArrowDirection = steep ? ArrowDirection.Down : ArrowDirection.Right;
            }
            else if (dy >= 0 && dx < 0)
            {
                tb.ArrowDirection = steep ? ArrowDirection.Down : ArrowDirection.Left;
                // A horizontal segment pointing west would otherwise get ArrowAbove true from the
                // rule above. This forces it below, matching the eastward case.
                if (dy == 0)
                    tb.ArrowAbove = false;
            }
            else if (dy < 0 && dx < 0)
            {
                tb.ArrowDirection = steep ? ArrowDirection.Up : ArrowDirection.Left;
            }
            else
            {
                tb.ArrowDirection = steep ? ArrowDirection.Up : ArrowDirection.Right;
            }
            RectangleF bb = tb.BoundingBox(g);
            tb.Location = ComputeTextBoxLocation(rear, front, new SizeF(bb.Width, bb.Height), textBorder, tb.ArrowAbove);
        }

        //Used to generate the "auto-layout" of the Class Diagram
        //Note that the "auto-layout" is automatically invoked once when the line is created
        public void AutoSetTextLocations(Graphics g)
        {
            AdjustEndPoints(g);
            // These must be computed after AdjustEndPoints, because the side test uses the
            // endpoints already clipped to the boxes.
            bool srcTargetSide = IntersectsAtSide(g, ends[0], Source);
            bool destTargetSide = IntersectsAtSide(g, ends[ends.Count - 1], Destination);
            SetEndTextLocation(g, SrcLabel, ends[0], ends[1], srcTargetSide);
            SetEndTextLocation(g, TgtLabel, ends[ends.Count - 1], ends[ends.Count - 2], destTargetSide);
            // The middle segment is used. With 2 points this is ends[0] to ends[1]; with 4 points
            // it is ends[1] to ends[2]. The reverse label uses the same segment in the opposite
            // direction, so its arrow and offset are flipped.
            SetMidTextLocation(g, FwdLabel, ends[(ends.Count / 2) - 1], ends[ends.Count / 2]);
            SetMidTextLocation(g, RevLabel, ends[ends.Count / 2], ends[(ends.Count / 2) - 1]);
        }

        bool IntersectsAtSide(Graphics g, PointF lineEnd, IGraphicalItem classBox)
        {
            RectangleF bounds = classBox.BoundingBox(g);

            // The test is strict, so an endpoint exactly on a corner's Y counts as top or bottom,
            // not side.
            return (lineEnd.Y < bounds.Bottom) && (lineEnd.Y > bounds.Top);
        }

        private void AdjustEndPoints(Graphics g)
        {
            // With no corners the line is rebuilt from the box centres, so the clipping always
            // starts from fresh centres rather than from clipped points left by the last call.
            if (ends.Count <= 2)
            {
                ends.Clear();
                ends.Add(Source.Location);
                ends.Add(Destination.Location);
            }
            // Each end is clipped towards its neighbouring point. For a straight line that
            // neighbour is the other box's centre, read before either end is overwritten.
            PointF front = ends[1];
            PointF rear = ends[ends.Count - 2];
            ends[0] = IntersectPoint(Source.BoundingBox(g), Source.Location, front);
            ends[ends.Count - 1] = IntersectPoint(Destination.BoundingBox(g), Destination.Location, rear);
        }

        static PointF IntersectPoint(RectangleF r, PointF pin, PointF pout)
        {
            // If the outer point lies inside the box, or the centre lies outside it, no clipping
            // is done and the centre is returned unchanged.
            if (r.Contains(pout) || !r.Contains(pin))
                return pin;
            float dx = pin.X - pout.X;
            float dy = pin.Y - pout.Y;
            // For a vertical segment dx is 0 and m is infinite. The left and right tests then
            // fail, and the top and bottom branches divide by infinity, which gives pin.X.
            float m = dy / dx;

            // Determine the intersection point by looking at values of m related to r's locations
            if ((pout.X < pin.X) && (((pin.Y - r.Top) / (pin.X - r.Left)) > m) && (((pin.Y - r.Bottom) / (pin.X - r.Left)) < m))
                return new PointF(r.Left, pout.Y + m * (r.Left - pout.X));
            if ((pout.X > pin.X) && (((pin.Y - r.Top) / (pin.X - r.Right)) < m) && (((pin.Y - r.Bottom) / (pin.X - r.Right)) > m))
                return new PointF(r.Right, pin.Y + m * (r.Right - pin.X));
            // Otherwise the line crosses the top edge when the outer point is above the centre,
            // and the bottom edge when it is not.
            if (pout.Y < pin.Y)
                return new PointF(pin.X - ((pin.Y - r.Top) / m), r.Top);
            return new PointF(pin.X + ((r.Bottom - pin.Y) / m), r.Bottom);
        }

        #region methods to determine the point on the line where a text-box should be anchored
        //Determine the pen to use when we are drawing the line.
        //The mode mentioned here is typically set by whether the association is selected.
        //Some ray-diagrams diagrams have different color lines for different purposes
        protected virtual Pen GetLinePen(Graphics g, DrawMode mode)
        {
            Pen p = new Pen((mode == DrawMode.Normal) ? Color.Black : Color.Red, 1.0F);
            p.DashStyle = DashStyle.Solid;
            p.SetLineCap(LineCap.NoAnchor, LineCap.NoAnchor, DashCap.Flat);
            p.LineJoin = LineJoin.Round;

            return p;
        }

        //When we are constructing a textblock we need to compute where it should be located so
        //that it doesn't obscure the drawn line or the association bars.
        public PointF ComputeTextBoxLocation(PointF p1, PointF p2, SizeF tbSize, float border, bool above)
        {
            // The offset is half the text box plus the border, so the box clears the line by
            // border pixels. For an 80x20 box with border 4 this is (44, 14).
            SizeF offSet = new SizeF(border + tbSize.Width / 2.0F, border + tbSize.Height / 2.0F);
            float dh, dv;
            // The factor 1024 treats nearly vertical or nearly horizontal segments as exact ones.
            // This avoids huge or near-zero slopes in the interpolation.
            if (Math.Abs(p2.Y - p1.Y) > 1024.0F * Math.Abs(p2.X - p1.X) || p2.X == p1.X)
            {
                dh = 0.0F;
                dv = offSet.Width;
            }
            else if (1024.0F * Math.Abs(p2.Y - p1.Y) < Math.Abs(p2.X - p1.X))
            {
                dh = offSet.Height;
                dv = 0.0F;
            }
            else    // Interpolate along the tangent to the circle, centered at the origin, with a radius of 1
            {
                // of the bounding rectangle. We do this in the first quadrant, where the slope is non-negative
                float dydx = Math.Abs((p2.Y - p1.Y) / (p2.X - p1.X)); // slope of the segment
                // This blends the two offsets by slope. A slope of 0 gives dh=offSet.Height, and a
                // slope of 1 gives dh=(W+H)/2 with dv the same.
                dh = (dydx * offSet.Width + offSet.Height) / (1.0F + dydx * dydx);
                dv = dydx * dh;
            }
            // Fine tune the placement
            if ((!above) && (p2.Y == p1.Y))
                dh = -dh;
            else if (above && p2.X == p1.X)
                dv = -dv;
            else if (above && ((p2.Y < p1.Y) == (p2.X < p1.X)))
                dv = -dv;
            else if (!above)
            {
                dh = -dh;
                if ((p2.Y < p1.Y) != (p2.X < p1.X))
                    dv = -dv;
            }

            // The box is centred on the segment midpoint plus the offset. The constant 6 pixels
            // shifts every label downward.
            return new PointF((p2.X + p1.X) * 0.5F + dv - tbSize.Width * 0.5F, (p2.Y + p1.Y) * 0.5F + dh - tbSize.Height * 0.5F + 6.0F);
        }
        #endregion


        #region Drawing support
        // Draw the line and perhaps its endpoint markers
        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer gc = g.BeginContainer();
            g.CompositingQuality = CompositingQuality.HighQuality;
	        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            Pen p = GetLinePen(g, mode);

            //Although all of the point locations are adjusted when the user moves things around,
            // graphical change don't take into account dynamic changes in the bounding box locations.
            AdjustEndPoints(g);
 
            Brush cornerBrush = Brushes.Red;
            // In non-normal modes the corner squares are red. In normal mode they are filled with
            // the background colour, so they show only as gaps in crossing lines.
            if (mode == DrawMode.Normal)
                cornerBrush = new SolidBrush(bkColor);
            // The loop walks backwards, but the order only matters for overlap, since every
            // segment and inner corner is drawn once.
            for (int i = ends.Count - 2; i >= 0; i--)
            {   // Note that we never draw the endpoints. They'll be managed by the classes at either end
                // of the line segment.
                if (i > 0)
                {
                    // The 8x8 square centred on a corner matches the plus or minus 4 tolerance
                    // used by SelectedCorner.
                    g.FillRectangle(cornerBrush, new RectangleF(ends[i].X - 4, ends[i].Y - 4, 8, 8));
                }
                g.DrawLine(p, ends[i].X, ends[i].Y, ends[i + 1].X, ends[i + 1].Y);
            }
            if (mode == DrawMode.ShowGrips)
            {   // Draw the bounding box
                RectangleF bb = BoundingBox(g);
                g.DrawRectangle(Pens.Red, bb.X, bb.Y, bb.Width, bb.Height);
            }
            p.Dispose();
            if (mode == DrawMode.Normal)
                cornerBrush.Dispose();
            g.EndContainer(gc);
        }
        #endregion

        #region Moving and location checking
        // When we move the line, we need to move the segment end points and then "re-gridify" them
        public void MoveBy(PointF vec, int gridSpacing)
        {
            // Only inner corners move. The endpoints follow the boxes through AdjustEndPoints.
            for (int i = 1; i < ends.Count - 1; i++)
            {
                ends[i] = RectTracker.GridRound(new PointF(ends[i].X + vec.X, ends[i].Y + vec.Y), gridSpacing);
            }
            this.Synchronize();
        }

        // Compute a boundary box that contains all points
        public RectangleF BoundingBox(Graphics g)
        {
            // Calling AdjustEndPoints here changes ends as a side effect, so computing the bounds
            // also snaps the endpoints.
            AdjustEndPoints(g);
            float minX, maxX, minY, maxY;
            minX = maxX = ends[0].X;
            minY = maxY = ends[0].Y;
            for (int i = 1; i < ends.Count; i++)
            {
                if (ends[i].X < minX)
                    minX = ends[i].X;
                if (ends[i].X > maxX)
                    maxX = ends[i].X;
                if (ends[i].Y < minY)
                    minY = ends[i].Y;
                if (ends[i].Y > maxY)
                    maxY = ends[i].Y;
            }
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        // Determine whether this association is close to a given point
        public bool HitTest(Graphics g, PointF p)
        {
            // This ignores g and uses the endpoints from the last clip, so it can lag after a box
            // moves until the next draw or bounds query.
            return CloseLineIndex(p) >= 0;
        }
        #endregion

        public object Tag { get { return association; } } // Used to get back the underlying data object.


        #region Line segments support
        // Determine whether p is close to a line segment in this association
        public int CloseLineIndex(PointF p)
        {
            for (int i = 0; i < ends.Count - 1; i++)
            {
                if (CloseToLine(p, ends[i], ends[i + 1]))
                    return i;
            }
            return -1;
        }

        // Determine whether a point is close to a closed line segment.
        bool CloseToLine(PointF pt, PointF start, PointF end)
        {
            //Since it would be silly to assume no lines are writted at a non-zero slope, there
            //are two cases: When the segment is more "vertical" than horizontal, we solve for
            //the x-value on the line with the y-value of the point. Otherwise, we reverse this
            //process.
            float deltaY = end.Y - start.Y;
            float deltaX = end.X - start.X;
            float dist;
            if (Math.Abs(deltaY) > Math.Abs(deltaX))
            {
                // dist is the horizontal gap between the point and the line at the point's Y, not
                // the perpendicular distance. It is accepted when strictly within mouseDist.
                dist = start.X + (pt.Y - start.Y) / deltaY * deltaX;
                dist -= pt.X;
                // The range check accepts either direction of the segment. For a zero-length
                // segment both deltas are 0, and the division produces NaN, so the point never
                // hits.
                if (start.Y <= pt.Y && pt.Y <= end.Y && dist > -mouseDist && dist < mouseDist)
                    return true;
                else if (start.Y >= pt.Y && pt.Y >= end.Y && dist > -mouseDist && dist < mouseDist)
                    return true;
                else
                    return false;
            }
            dist = start.Y + (pt.X - start.X) / deltaX * deltaY;
            dist -= pt.Y;
            if (start.X <= pt.X && pt.X <= end.X && dist > -mouseDist && dist < mouseDist)
                return true;
            else if (start.X >= pt.X && pt.X >= end.X && dist > -mouseDist && dist < mouseDist)
                return true;
            return false;
        }

        // Determine whether a point is close to any of the corners of a line
        public int SelectedCorner(PointF p)
        {
            // Endpoints are never returned as corners, so only inner bends can be grabbed.
            for (int i = 1; i < ends.Count - 1; i++)
            {
                if ((Math.Abs(p.X - ends[i].X) <= 4) && (Math.Abs(p.Y - ends[i].Y) <= 4))
                {
                    return i;
                }
            }
            return -1;
        }


        #endregion
        public string Text { get { return (FwdLabel == null) ? String.Empty : FwdLabel.Text; } }

        void Synchronize()
        {
        }

        #region Textblock support
        public void AddTextBlocks(List<IDrawable> drawList)
        {
            if (FwdLabel != null)
                drawList.Add(FwdLabel);
            if (RevLabel != null)
                drawList.Add(RevLabel);
            if (SrcLabel != null)
                drawList.Add(SrcLabel);
            if (TgtLabel != null)
                drawList.Add(TgtLabel);
        }
        #endregion
    }
}
