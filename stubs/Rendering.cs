// Stand-in for the Unity engine, written for this project: renderers, assets, audio and particles, state only.
using System.Text;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material, copied on first use (also after Instantiate).</summary>
        public Material material
        {
            get
            {
                if (m_Material == null || !ReferenceEquals(m_Material.owner, this))
                {
                    Material m = m_Material == null ? new Material() : (Material)m_Material.CloneShallow();
                    m.owner = this;
                    m_Material = m;
                }
                return m_Material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        // Two points to start, as a new line renderer has; replaced, never changed in place.
        Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] p = new Vector3[System.Math.Max(0, value)];
                System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            Vector3[] p = (Vector3[])m_Positions.Clone();
            p[index] = position;
            m_Positions = p;
        }

        /// <summary>Sets the first positionCount positions from the array.</summary>
        public void SetPositions(Vector3[] positions)
        {
            Vector3[] p = (Vector3[])m_Positions.Clone();
            System.Array.Copy(positions, p, System.Math.Min(p.Length, positions.Length));
            m_Positions = p;
        }

        /// <summary>Host-facing.</summary>
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class Font : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it needs a clip and turns false when
        /// the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public bool isEmitting { get { return m_Playing; } }
        public bool enableEmission { get; set; } = true;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = true;
        }
        public void Stop()
        {
            foreach (ParticleSystem p in Systems(true)) p.m_Playing = false;
        }

        /// <summary>False when not playing (with children: when none of them plays).</summary>
        public bool IsAlive(bool withChildren)
        {
            // Stop clears this at once, unlike Unity, where IsAlive stays true while particles
            // remain.
            foreach (ParticleSystem p in Systems(withChildren)) if (p.m_Playing) return true;
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
