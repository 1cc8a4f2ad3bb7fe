// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: particles that keep
// their values and show nothing. With no particles alive, an autodestructing animator whose emitter has
// stopped emitting destroys its object at once.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct
        {
            set
            {
                ParticleEmitter e = GetComponent<ParticleEmitter>();
                if (value && (e == null || !e.emit)) Destroy(gameObject);
            }
        }
    }
}
