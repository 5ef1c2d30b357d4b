/*
 * Adds a settable position and resize and aspect-ratio capabilities to drawable items.
 */
using System.Drawing;

namespace Diagrams
{
    public interface IGraphicalItem : IDrawable
    {
        PointF Location { get; set; }
        bool Resizable { get; }
        bool LockedAspectRatio { get; }
    }
}
