// Stand-in for Particle2DSystem of the UGUIParticle library: a burst of UI particles; here it keeps its play state.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
}
