// Stand-in for the Unity engine (not Unity's code): renderers, materials, particles, cloth, GUI text and render textures that draw nothing.
namespace UnityEngine
{
    /// <summary>A material: a name; colours set on it are not kept, as nothing draws.</summary>
    public class Material : Object
    {
        public Material() { name = ""; }

        public Material(Material source)
        {
            name = source != null ? source.name : "";
        }

        public void SetColor(string propertyName, Color value) { }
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

    /// <summary>A particle effect: nothing is emitted or drawn.</summary>
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }

        public void Stop(bool withChildren = true) { }

        public void Clear(bool withChildren = true) { }
    }

    /// <summary>Cloth simulation is not run; only enabled matters.</summary>
    public class InteractiveCloth : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        /// <summary>Copies src into dst on a real device; here nothing is drawn.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }
}
