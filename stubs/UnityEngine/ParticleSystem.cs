// Stand-in for the Unity engine's ParticleSystem and ParticleSystemStopBehavior (UnityEngine): play state, particle limit and colour only, nothing is emitted; not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// withChildren also plays the particle systems of the children.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                p.isPlaying = true;
            }
        }

        /// <summary>
        /// Either stop behaviour ends isPlaying at once (no particles are simulated to fade out).
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                p.isPlaying = false;
            }
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }
}
