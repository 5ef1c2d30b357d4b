/*
 * Selects the style Draw uses: normal, highlighted, or with grips shown.
 */
namespace Diagrams
{
    public enum DrawMode
    {
        Normal,
        Highlight,
        ShowGrips
    }
}
