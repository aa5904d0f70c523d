// Stand-in for the Unity engine's renderers: Renderer, SpriteRenderer, MeshRenderer, SkinnedMeshRenderer,
// LineRenderer (plain data components: nothing is drawn, the scripts set and read them back).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;
        bool _instanced;

        /// <summary>The renderer's own copy of its material, made on first use as in the engine.</summary>
        public Material material
        {
            get
            {
                if (!_instanced) { m_Material = m_Material == null ? new Material() : new Material(m_Material); _instanced = true; }
                return m_Material;
            }
            set { m_Material = value; _instanced = true; }
        }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; _instanced = false; } }
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }
}
