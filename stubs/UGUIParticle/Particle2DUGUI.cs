// Stand-in for Particle2DUGUI of the UGUIParticle library: a particle effect drawn in the UI; here it keeps its play state and colour.
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
    public Color color = Color.white;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Stop() { Stop(false); }
    public void Stop(bool removeParticles) { isPlaying = false; }
}
