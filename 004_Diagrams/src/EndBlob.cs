/*
 * Draws the end marker of a flow diagram as a filled disc inside a ring, and links it back to the
 * data layer through Tag, which picks the last step of the path that ends here. Location is the
 * center, and BoundingBox derives a square of side 2 * HalfHeight around it that Draw, HitTest and
 * the grip outline all share. MoveBy snaps the moved center to the grid and then calls
 * Synchronize, which has nothing to update because every shape is computed from the location when
 * needed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataLayer;

namespace Diagrams
{
    /// <summary>
    /// Blobs are small circles with filled centers.  Blobs are used for 
    /// flow diagram starts and endings.
    /// </summary>
    public class EndBlob : IGraphicalItem
    {
        /// <summary>
        /// Size is the radius of the blob.
        /// </summary>
        public const float HalfHeight = 8.0f;

        /// <summary>
        /// Gap in pixels between the outer ring and the filled center, so with HalfHeight 8 the
        /// disc is 16 - 2 * 3 = 10 pixels across.
        /// </summary>
        private const float ringSeparation = 3.0f;

        private PointF location;
        private string text;
        private Path endedPath;

        /// <summary>
        /// Create a blob for the end of a flow diagram path
        /// </summary>
        /// <param name="loc">Location of the center of the blob.</param>
        /// <param name="t">Text of the blob.</param>
        /// <param name="ended">Path that ends at this blob.</param>
        public EndBlob(PointF loc, string t, Path ended)
        {
            location = loc;
            text = t;
            endedPath = ended;
        }

        public PointF Location
        {
            get { return location;  }
            set { location = value; }
        }

        #region IGraphicalItem Members

        public bool Resizable
        {
            get { return false;  }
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

        /// <summary>
        /// Returns null when no path was given, the path itself when it has no steps, and otherwise
        /// its last step.
        /// </summary>
        public object Tag
        {
            get 
            {
                if (endedPath == null)
                {
                    return null;
                }
                if (endedPath.Steps == null || endedPath.Steps.Count == 0)
                {
                    return endedPath;
                }
                // A predicate that matches every element makes FindLast return the final step.
                return endedPath.Steps.FindLast(s => true);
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
            // Normal mode draws in black and any other mode in red; stock brushes are shared and
            // must not be disposed.
            Brush centerBrush = (mode == DrawMode.Normal ? Brushes.Black : Brushes.Red);
            // The disc is inset by ringSeparation on each side, for example a center of (100, 50)
            // gives bounds (92, 42, 16, 16) and a disc at (95, 45, 10, 10).
            g.FillEllipse(centerBrush,
                bounds.X + ringSeparation, bounds.Y + ringSeparation,
                bounds.Width - 2.0f * ringSeparation,
                bounds.Height - 2.0f * ringSeparation);
            Pen p =  new Pen(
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
            // The offset is added first and the sum is then rounded to the grid.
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
            // The test uses the square box, so clicks in its corners outside the circle still
            // count as hits.
            return BoundingBox(g).Contains(p);
        }

        #endregion

        #region ITextElement Members

        public string Text
        {
            get { return text; }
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
