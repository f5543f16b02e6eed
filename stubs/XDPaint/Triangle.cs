// Stand-in for XDPaint's raycast triangle (the mesh triangle hit by a ray): painted objects here are flat rects, so a triangle passed in is not needed.
namespace XDPaint.Tools.Raycast
{
    public class Triangle { }
}
