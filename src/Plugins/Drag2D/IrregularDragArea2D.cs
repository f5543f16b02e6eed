/*
 * Subclass of DragArea2D that adds no members, so it behaves as its base.
 */
namespace MainApp.Script.Drag2D
{
    public class IrregularDragArea2D:DragArea2D
    {
    }
}
