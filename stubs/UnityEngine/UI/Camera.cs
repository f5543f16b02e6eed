// Stand-in for UnityEngine.Camera: Camera.main and the one-to-one screen/world mapping; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The enabled camera tagged MainCamera, else the first enabled camera; null when the scene has none.
        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }
        public RenderTexture targetTexture { get; set; }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        // Placeholder: no rendering is done, so targetTexture keeps whatever pixels it had.
        public void Render() { }
    }
}
