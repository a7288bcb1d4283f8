// Stands in for the Unity engine's particles, meshes and sprites: they hold their state and draw nothing.

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color startColor = Color.white;

        /// <summary>
        /// Starts false: unlike Unity, whose particle systems play on awake by default, this stub
        /// plays only after Play.
        /// </summary>
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public Color startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        public Vector3[] vertices
        {
            get => (Vector3[])points.Clone();
            set => points = (Vector3[])value.Clone();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Sprite : Object
    {
    }
}
