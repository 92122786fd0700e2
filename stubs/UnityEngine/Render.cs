// Stand-in for the Unity engine (not Unity's code): renderers, materials, particles, cloth, GUI text and render textures that draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A material: a name and named colours ("_Color" is the main one, white at first).</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { name = ""; }

        public Material(Material source)
        {
            name = source != null ? source.name : "";
            if (source != null)
                foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        bool ownsMaterial;

        /// <summary>This renderer's own material: the first read copies the shared one (or makes a blank one).</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial || sharedMaterial == null)
                {
                    Material copy = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    if (sharedMaterial != null) copy.name = sharedMaterial.name + " (Instance)";
                    sharedMaterial = copy;
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A particle effect's state only (children are not driven): nothing is emitted or drawn.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;

        bool playing, paused;
        float elapsed;

        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return playing && paused; } }
        public bool isStopped { get { return !playing; } }
        public float time { get { return elapsed; } }

        public void Play(bool withChildren = true)
        {
            if (!playing) elapsed = 0f;
            playing = true;
            paused = false;
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            paused = false;
            elapsed = 0f;
        }

        public void Pause(bool withChildren = true)
        {
            if (playing) paused = true;
        }

        public void Clear(bool withChildren = true) { }

        void OnEnable()
        {
            if (playOnAwake && !playing) Play(false);
        }

        void Update()
        {
            if (!playing || paused) return;
            elapsed += Time.deltaTime;
            if (!loop && elapsed >= duration) Stop(false);
        }
    }

    /// <summary>Cloth simulation is not run; only enabled matters.</summary>
    public class InteractiveCloth : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class RenderTexture : Object
    {
        public int width, height, depth;

        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public static class Graphics
    {
        /// <summary>Copies src into dst on a real device; here nothing is drawn.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest) { }
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }
}
