// Class implementing a connection point for a graphical item.

using System.Drawing;
using System;

namespace Diagrams
{
    /// <summary>A connection point is something to which another IDrawable may connect.</summary>
    public class ConnectionPoint : IGraphicalItem
    {
        private LocationCalculator calcLocation;

        /// <summary>Construct a new connection point</summary>
        /// <param name="lc">The calculator that locates the conneciton point.</param>
        public ConnectionPoint(LocationCalculator lc)
        {
            // The calculator's target must be an IGraphicalItem, which becomes the parent;
            // otherwise construction throws InvalidCastException.
            this.Parent = lc.Target as IGraphicalItem;
            if (this.Parent == null)
            {
                throw new InvalidCastException("Connection points must be attached to IGraphicalItems");
            }
            calcLocation = lc;
        }

        /// <summary>What IGraphicalItem controls this ConnectionPoint?</summary>
        public IGraphicalItem Parent { get; private set; }

        /// <summary>The location of the connection point.</summary>
        public PointF Location
        {
            // The location is recomputed from the calculator on every read, so it always follows
            // the parent.
            get { return this.calcLocation(); }
            // Writes are discarded, so MoveBy and any other assignment leave the point where the
            // calculator puts it.
            set { }    // ignore the setting
        }

        /// <summary>Is this connection point resizable? (Never.)</summary>
        public bool Resizable { get { return false; } }

        /// <summary>The aspect ratio of a connection point is always locked.</summary>
        public bool LockedAspectRatio { get { return true; } set { } }

        /// <summary>Leave this to the parent</summary>
        /// <param name="g">Graphics to use for drawing.</param>
        public void Draw(System.Drawing.Graphics g, Color bkColor, DrawMode mode)
        {
        }

        /// <summary>Move, but apply gridspacing restrictions (could override on angles).</summary>
        /// <param name="vec">Raw move vector.</param>
        /// <param name="gridSpacing">Diagram grid spacing.</param>
        public void MoveBy(PointF vec, int gridSpacing)
        {
            this.Location = RectTracker.GridRound(new PointF(this.Location.X + vec.X, this.Location.Y + vec.Y), gridSpacing);
        }

        /// <summary>Bounding box for this element (nothing).</summary>
        /// <param name="g">Graphics used to identify the box.</param>
        public RectangleF BoundingBox(Graphics g)
        {
            // The point has an empty box and never reports a hit, so clicks and drag-nets cannot
            // select it on its own.
            return new RectangleF(0, 0, 0, 0);
        }

        /// <summary>Hit test (no hit).</summary>
        /// <param name="g">Graphics used to enable the hit.</param>
        /// <param name="p">PointF to be found in range.</param>
        public bool HitTest(Graphics g, PointF p)
        {
            return false;
        }

        /// <summary>Text for this item.</summary>
        public string Text
        {
            // Text and Tag are taken from the parent, so this point is identified as its parent
            // item.
            get { return Parent.Text; }
        }
        public object Tag
        {
            get { return Parent.Tag; }
        }
    }
}
