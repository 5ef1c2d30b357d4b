using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams
{
    /// <summary>
    /// Decisions are used in flow diagrams for conditional branching.
    /// </summary>
    public class Decision : IGraphicalItem
    {
        /// <summary>
        /// Distance from the center of the diamond to its top or bottom corner.
        /// </summary>
        public const float HalfDiamondHeight = 6.0f;
        /// <summary>
        /// Distance from the center of the diamond to its left or right corner.
        /// </summary>
        public const float HalfDiamondWidth = 8.0f;

        /// <summary>
        /// Read-only after construction; exposed through Text.
        /// </summary>
        private string text;
        /// <summary>
        /// Tag reads target.Tag, so target must be non-null by the time Tag is read.
        /// </summary>
        private IGraphicalItem target;
        /// <summary>
        /// Condition to determin whether control flows toward this item
        /// on the right or left.
        /// </summary>
        public bool Sinister {get; set;}

        /// <summary>
        /// Connection point on the side.
        /// </summary>
        public ConnectionPoint SideConnection { get; protected set; }

        /// <summary>
        /// Connection point on the top.
        /// </summary>
        public ConnectionPoint TopConnection { get; protected set; }

        /// <summary>
        /// Connection point on the bottom.
        /// </summary>
        public ConnectionPoint BottomConnection { get; protected set; }

        /// <summary>
        /// Creates a Decision object.
        /// </summary>
        /// <param name="loc">
        /// Location of the center of the diamond.
        /// </param>
        /// <param name="t">
        /// Text of the decision -- whether there's code on the path.
        /// </param>
        /// <param name="tgt">
        /// Path that is active during the decision.
        /// </param>
        /// <param name="sinister">
        /// Determines whether control flows toward this item
        /// on the right or left.
        /// </param>
        public Decision(PointF loc, string t, IGraphicalItem tgt, bool sinister = false)
        {
            // Location is set before the connection points are made, but their lambdas read it
            // only when evaluated.
            Location = loc;
            this.text = t;
            this.target = tgt;
            Sinister = sinister;

            // Generate connection points
            TopConnection = new ConnectionPoint(() => new PointF(Location.X, Location.Y - HalfDiamondHeight));
            BottomConnection = new ConnectionPoint(() => new PointF(Location.X, Location.Y + HalfDiamondHeight));
            // The lambdas read Location and Sinister on every call, so the points follow later
            // moves and side changes. Sinister puts the side point on the left corner, for example
            // at X - 8.
            SideConnection = new ConnectionPoint(() => new PointF(Location.X + HalfDiamondWidth * (Sinister ? -1 : 1), Location.Y));
        }

        /// <summary>
        /// Location corresponds to the center of the decision.
        /// </summary>
        public PointF Location { get; set; }

        #region IGraphicalItem Members

        /// <summary>
        /// Decision icons are not resizable.
        /// </summary>
        public bool Resizable
        {
            // Fixed at false, so the editor never offers resize grips.
            get { return false; }
        }

        /// <summary>
        /// true if the aspect ratio is locked (resizing changes size proportionally)
        /// </summary>
        public bool LockedAspectRatio
        {
            get
            {
                return true;
            }
            set
            {
                // Never used; aspect ratio is always locked
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the tag of the target.  The decision is assumed to be 
        /// defined in terms of some activities, so it returns the 
        /// corresponding tag.
        /// </summary>
        public object Tag
        {
            // The decision has no tag of its own and reports its target's tag instead.
            get { return target.Tag; }
        }

        #endregion

        #region IDrawable Members

        public virtual void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            // The container keeps the quality settings below from leaking into later drawing on
            // the same Graphics.
            GraphicsContainer container = g.BeginContainer();

            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen p = new Pen(
                (mode == DrawMode.Normal ? Color.Black : Color.Red),
                2.0f);

            // Corners run left, top, right, bottom. At center (50,50) they are (42,50), (50,44),
            // (58,50), (50,56).
            PointF[] diamond = new PointF[] {
                new PointF(Location.X - HalfDiamondWidth, Location.Y),
                new PointF(Location.X, Location.Y - HalfDiamondHeight),
                new PointF(Location.X + HalfDiamondWidth, Location.Y),
                new PointF(Location.X, Location.Y + HalfDiamondHeight) };
            // The fill goes first so the outline is drawn over it. Lines underneath are hidden
            // inside the diamond.
            g.FillPolygon(Brushes.White, diamond);
            g.DrawPolygon(p, diamond);

            if (mode == DrawMode.ShowGrips)
            {
                RectangleF r = BoundingBox(g);
                g.DrawRectangle(Pens.Red, r.X, r.Y, r.Width, r.Height);
            }

            p.Dispose();
            g.EndContainer(container);
        }

        public void MoveBy(PointF vec, int gridSpacing)
        {
            // The new center is snapped to the grid, so a small drag can round back to the same
            // spot.
            Location = RectTracker.GridRound(
                new PointF(Location.X + vec.X, Location.Y + vec.Y),
                gridSpacing);

            Synchronize();
        }

        public virtual RectangleF BoundingBox(Graphics g)
        {
            // A 16 by 12 box around the center. ForkJoin overrides this with its larger bar size.
            return new RectangleF(Location.X - HalfDiamondWidth, Location.Y - HalfDiamondHeight, HalfDiamondWidth * 2.0f, (HalfDiamondHeight * 2.0f));
        }

        public bool HitTest(Graphics g, PointF p)
        {
            // The test uses the rectangle, so clicks near the diamond's corners but outside its
            // edges still hit.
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
