/*
 * Lists a direction value, or None, for diagram code.
 */
namespace Diagrams
{
    public enum ArrowDirection
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
