/*
 * Defines the operations every diagram item offers: drawing in a mode over a background colour,
 * moving by a vector with a grid spacing, bounds and hit tests measured through a Graphics, plus
 * text and tag.
 */
using System.Drawing;

namespace Diagrams
{
    public interface IDrawable
    {
        void Draw(Graphics g, Color bkColor, DrawMode mode);
        void MoveBy(PointF vec, int gridSpacing);
        RectangleF BoundingBox(Graphics g);
        bool HitTest(Graphics g, PointF p);
        string Text { get; }
        object Tag { get; }
    }
}
