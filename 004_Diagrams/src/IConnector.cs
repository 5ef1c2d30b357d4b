/*
 * Describes a drawable link between a source and destination item, with end points.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Diagrams
{
    public interface IConnector : IDrawable
    {
        IGraphicalItem Source { get; set; }
        IGraphicalItem Destination{ get; set; }
        List<PointF> Ends{ get; }
    }
}
