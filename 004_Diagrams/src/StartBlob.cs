/*
 * Draws the start marker of a flow diagram as a solid disc of radius HalfHeight centered on
 * Location, and links it to the data layer through Tag, which picks the first step of the path
 * that starts here. BoundingBox derives a square of side 2 * HalfHeight around the center, and
 * Draw, HitTest and the grip outline all reuse it. MoveBy adds the offset, snaps the result to the
 * grid and calls Synchronize, which does nothing since the shape is derived from the location on
 * each call. The text is always "Start", whatever path is attached.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataLayer;

namespace Diagrams
{
    /// <summary>
    /// Blobs are small filled circles.  Blobs are used for 
    /// flow diagram starts and endings.
    /// </summary>
    public class StartBlob : IGraphicalItem
    {
        /// <summary>
        /// Size is the radius of the blob.
        /// </summary>
        public const float HalfHeight = 5.0f;

        private PointF location;
        private Path primaryPath;

        /// <summary>
        /// Create a blob for the beginning of a flow diagram.
        /// </summary>
        /// <param name="loc">Location of the center of the blob.</param>
        /// <param name="primary">Path that starts at this blob.</param>
        public StartBlob(PointF loc, Path primary)
        {
            location = loc;
            primaryPath = primary;
        }

        public PointF Location
        {
            get { return location; }
            set { location = value; }
        }

        #region IGraphicalItem Members

        public bool Resizable
        {
            get { return false; }
        }

        public bool LockedAspectRatio
        {
            get
            {
                return true;
            }
            // Only the getter has meaning; assigning a value throws.
            set
            {
                // Never used; aspect ratio is always locked
                throw new NotImplementedException();
            }
        }

        #endregion

        #region IDrawable Members

        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer container = g.BeginContainer();

            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            RectangleF bounds = BoundingBox(g);
            Brush centerBrush = (mode == DrawMode.Normal ? Brushes.Black : Brushes.Red);
            // Fill and outline use the same bounds; the 2-pixel pen straddles the edge, so the
            // drawn disc reaches slightly past the box.
            g.FillEllipse(centerBrush, bounds);
            Pen p = new Pen(
                (mode == DrawMode.Normal ? Color.Black : Color.Red),
                2.0f);
            g.DrawEllipse(p, bounds);
            p.Dispose();


            if (mode == DrawMode.ShowGrips)
            {
                g.DrawRectangle(Pens.Red,
                    bounds.X, bounds.Y,
                    bounds.Width, bounds.Height);
            }

            g.EndContainer(container);
        }

        public void MoveBy(PointF vec, int gridSpacing)
        {
            // The offset is added first and the sum is then rounded to the grid, for example with
            // HalfHeight 5 the box stays 10 by 10 around the new center.
            location = RectTracker.GridRound(
                new PointF(location.X + vec.X, location.Y + vec.Y),
                gridSpacing);

            Synchronize();
        }

        public RectangleF BoundingBox(Graphics g)
        {
            return new RectangleF(
                location.X - HalfHeight,
                location.Y - HalfHeight,
                HalfHeight * 2.0f, HalfHeight * 2.0f);
        }

        public bool HitTest(Graphics g, PointF p)
        {
            // The test uses the square box, so its corners outside the circle also count as hits.
            return BoundingBox(g).Contains(p);
        }

        #endregion

        #region ITextElement Members

        public string Text
        {
            get { return "Start"; }
        }

        #endregion

        #region IGraph Members

        public object Tag
        {
            get
            {
                // Returns null with no path, the path itself when it has no steps, and otherwise
                // its first step, whereas the end blob returns the last.
                if (primaryPath == null)
                {
                    return null;
                }
                if (primaryPath.Steps == null || primaryPath.Steps.Count == 0)
                {
                    return primaryPath;
                }
                return primaryPath.Steps[0];
            }
        }

        #endregion

        #region ISynchronizable Members

        public void Synchronize()
        {
            // Nothing to do here.
        }
        #endregion

    }
}
