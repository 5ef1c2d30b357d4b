/*
 * Draws a dependency between two graphical items as a dashed arrow. The label given is wrapped in
 * guillemets and passed to the base association. The pen is replaced with a dashed one that ends
 * in an arrowhead cap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams
{
    public class Dependency : UCAssociation
    {
        public Dependency(IGraphicalItem src, IGraphicalItem dst, string st) : base(src, dst, "«" + st + "»") { }

        protected override Pen GetLinePen(Graphics g, DrawMode mode)
        {
            // Black in DrawMode.Normal, red in any other mode, such as Highlight.
            Pen p = new Pen(mode == DrawMode.Normal ? Color.Black : Color.Red, 1F);
            p.DashStyle = DashStyle.Dash;
            p.SetLineCap(LineCap.NoAnchor, LineCap.Custom, DashCap.Flat);
            var gp = new GraphicsPath();
            // The cap outline runs from the tip at the origin out to both barbs and back through
            // (0,1), scaled by the pen width.
            gp.AddLine(new Point(0, 0), new Point(1, -2));
            gp.AddLine(new Point(1, -2), new Point(0, 1));
            gp.AddLine(new Point(0, 1), new Point(-1, -2));
            gp.AddLine(new Point(-1, -2), new Point(0, 0));
            CustomLineCap lc = new CustomLineCap(null, gp) { StrokeJoin = LineJoin.Miter };
            // The pen keeps its own copy of the cap, so the cap and its path are released here.
            p.CustomEndCap = lc;
            lc.Dispose();
            gp.Dispose();
            p.LineJoin = LineJoin.Round;
            return p;
        }
    }
}
