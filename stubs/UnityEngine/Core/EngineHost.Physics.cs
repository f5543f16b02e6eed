// The host's part of the 2D physics stand-in: the project's layer names and layer collision matrix (Unity's project settings).
using System;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// Names a layer (0..31) as the project's Tags and Layers settings do; LayerMask.NameToLayer finds it. Kept across Setup.
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            LayerMask.s_Names[layer] = string.IsNullOrEmpty(name) ? null : name;
        }
        /// Sets whether colliders on two layers meet (Physics2D layer collision matrix; all pairs collide by default). Kept across Setup.
        public static void SetLayerCollision(int layerA, int layerB, bool collide) { Physics2D.SetLayerCollision(layerA, layerB, collide); }
    }
}
