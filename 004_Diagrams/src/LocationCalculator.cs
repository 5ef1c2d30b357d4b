/*
 * Delegate type for a parameterless callback that computes and returns a point.
 */
using System.Drawing;

namespace Diagrams
{
    public delegate PointF LocationCalculator();
}
