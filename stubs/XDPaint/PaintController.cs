// Stand-in for XDPaint's PaintController: holds the brush that the scene's paint managers share.
using UnityEngine;
using XDPaint.Core;

namespace XDPaint.Controllers
{
    public class PaintController : MonoBehaviour
    {
        readonly Brush m_Brush = new Brush();
        public Brush Brush { get { return m_Brush; } }
    }
}
