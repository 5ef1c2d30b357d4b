using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams.ActivityDiagramming
{
    /// <summary>
    /// Fork/join bars are used in activity diagrams to split or merge
    /// parallel flows.
    /// </summary>
    public class ForkJoin : Decision
    {
        /// <summary>
        ///  The length in pixels from the center of the bar to the end.
        /// </summary>
        public const float HalfHeight = 12.0f;

        /// <summary>
        /// The length in pixels from the center of the bar to the 
        /// outer side, horizontally.
        /// </summary>
        public const float HalfWidth = 12.0f;

        /// <summary>
        /// The length in pixels from top to bottom for the coloured bar.
        /// </summary>
        public const float BarHeight = 4.0f;


        /// <summary>
        /// Represents true for fork but false for join.
        /// </summary>
        public bool Fork { get; set; }

        

        /// <summary>
        /// Creates a Forkjoin object.
        /// </summary>
        /// <param name="loc">
        /// Location of the center of the forkjoin icon.
        /// </param>
        /// <param name="t">
        /// Text of the forkjoin -- whether there's code on the path.
        /// </param>
        /// <param name="tgt">
        /// Path that is active during the forkjoin.
        /// </param>
        /// <param name="sinister">
        /// Determines whether control flows toward this item
        /// on the right or left.  True means flow toward this item
        /// on the left.
        /// </param>
        /// <param name="fork">
        /// Determines if this is a fork (true) or join (false)
        /// </param>
        public ForkJoin(PointF loc, string t, IGraphicalItem tgt, bool fork = false, bool sinister = false)
            : base(loc, t, tgt, sinister)
        {
            /* Fork/join steps are a bit different from normal icons; the connection
             * points have been slightly updated.
             */

            this.Fork = fork;

            // Generate connection points
            TopConnection = new ConnectionPoint(() => new PointF(Location.X, Location.Y - HalfHeight));
            // These replace the base diamond's connection points with the bar's 12px reach. They
            // are set after base() runs, so they override those values.
            BottomConnection = new ConnectionPoint(() => new PointF(Location.X, Location.Y + HalfHeight));
            // Like the base class, these lambdas read Location and Sinister at use time.
            SideConnection = new ConnectionPoint(() => new PointF(Location.X + HalfWidth * (Sinister ? -1 : 1), Location.Y));
        }

        /// <summary>
        /// The start is rounded, unlike Flow's pen, which starts with no anchor.
        /// </summary>
        protected virtual Pen GetLinePen(Graphics g, DrawMode mode)
        {
            Pen p = new Pen(
                (mode == DrawMode.Normal ? Color.Black : Color.Red),
                1.0f);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            p.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, 
                System.Drawing.Drawing2D.LineCap.Custom,
                System.Drawing.Drawing2D.DashCap.Flat);
            System.Drawing.Drawing2D.GraphicsPath arrowPath =
                new System.Drawing.Drawing2D.GraphicsPath();
            arrowPath.AddLine(new Point(0, 0), new Point(2, -4));
            arrowPath.AddLine(new Point(2, -4), new Point(0, -2));
            arrowPath.AddLine(new Point(0, -2), new Point(-2, -4));
            arrowPath.AddLine(new Point(-2, -4), new Point(0, 0));
            System.Drawing.Drawing2D.CustomLineCap endcap = 
                new System.Drawing.Drawing2D.CustomLineCap(null, arrowPath);
            endcap.StrokeJoin = System.Drawing.Drawing2D.LineJoin.Miter;
            // The pen keeps its own copy of the cap, so the cap and its path are released here.
            p.CustomEndCap = endcap;
            endcap.Dispose();
            arrowPath.Dispose();

            p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            return p;
        }

        #region IDrawable Members

        public override void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer container = g.BeginContainer();

            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen p = GetLinePen(g, mode);

            // The bar is filled solid, in black normally and red when highlighted.
            Brush barBrush = new SolidBrush((mode == DrawMode.Normal ? Color.Black : Color.Red));

            // The bar starts at the top edge and is 24 wide and 4 tall. At (100,100) it spans Y 88
            // to 92.
            PointF[] bar = new PointF[] {
                new PointF(Location.X - HalfWidth, Location.Y - HalfHeight),
                new PointF(Location.X + HalfWidth, Location.Y - HalfHeight),
                new PointF(Location.X + HalfWidth, Location.Y - HalfHeight + BarHeight),
                new PointF(Location.X - HalfWidth, Location.Y - HalfHeight + BarHeight) };

            for (int i = 0; i < bar.Length; i++)
            {
                if (!Fork)
                {
                    // Joins move the bar down by 2*12-4 = 20, into the bottom 4px. At (100,100)
                    // that is Y 108 to 112.
                    bar[i].Y += HalfHeight + HalfHeight - BarHeight;
                }
            }


            g.FillPolygon(barBrush, bar);

            // Forks draw two small lines from under the bar. One goes out to the side corner,
            // chosen by Sinister, and one goes down to the bottom center.
            if (Fork)
            {
                // Cleared so the arrow cap from GetLinePen is not drawn on these inner strokes.
                p.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                if (Sinister)
                {
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[0].X + 4, bar[3].Y), 
                        new PointF(bar[0].X + 4, Location.Y), 
                        new PointF(bar[0].X, Location.Y) });
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[1].X - 4, bar[3].Y), 
                        new PointF(bar[1].X - 4, Location.Y + 4),
                        new PointF(Location.X, Location.Y + HalfHeight) });
                }
                else
                {
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[1].X - 4, bar[3].Y), 
                        new PointF(bar[1].X - 4, Location.Y), 
                        new PointF(bar[1].X, Location.Y) });
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[0].X + 4, bar[3].Y), 
                        new PointF(bar[0].X + 4, Location.Y + 4),
                        new PointF(Location.X, Location.Y + HalfHeight) });
                }
            }
            else
            {
                // Joins mirror the fork lines: one comes in from the side corner and one from the
                // top center, both ending at the bar.
                if (Sinister)
                {
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[0].X, Location.Y), 
                        new PointF(bar[0].X + 4, Location.Y), 
                        new PointF(bar[0].X + 4, bar[0].Y) });
                    g.DrawLines(p, new PointF[] {
                        new PointF(Location.X, Location.Y - HalfHeight),
                        new PointF(bar[1].X - 4, Location.Y - 4), 
                        new PointF(bar[1].X - 4, bar[1].Y) });
                }
                else
                {
                    g.DrawLines(p, new PointF[] {
                        new PointF(bar[1].X, Location.Y), 
                        new PointF(bar[1].X - 4, Location.Y), 
                        new PointF(bar[1].X - 4, bar[1].Y) });
                    g.DrawLines(p, new PointF[] {
                        new PointF(Location.X, Location.Y - HalfHeight),
                        new PointF(bar[0].X + 4, Location.Y - 4), 
                        new PointF(bar[0].X + 4, bar[0].Y) });
                }
            }
            


            if (mode == DrawMode.ShowGrips)
            {
                RectangleF r = BoundingBox(g);
                g.DrawRectangle(Pens.Red, r.X, r.Y, r.Width, r.Height);
            }

            p.Dispose();
            barBrush.Dispose();
            g.EndContainer(container);
        }

        /// <summary>
        /// A 24 by 24 box that replaces the diamond's 16 by 12, so Flow clips its lines to the
        /// bar's extent.
        /// </summary>
        public override RectangleF BoundingBox(Graphics g)
        {
            return new RectangleF(
                Location.X - HalfWidth,
                Location.Y - HalfHeight,
                HalfWidth * 2.0f, HalfHeight * 2.0f);
        }
        #endregion
    }
}
