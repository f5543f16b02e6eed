// Stand-in for UILineRenderer of Unity UI Extensions: a line drawn in the UI through its points (local to its rect); here it keeps them.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points = new Vector2[0];
    }
}
