// Stand-in for the Unity engine's renderers: Renderer, SpriteRenderer, MeshRenderer, SkinnedMeshRenderer,
// LineRenderer (plain data components: nothing is drawn, the scripts set and read them back).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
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
        public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
        public Material[] sharedMaterials { get => new[] { m_Material }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }

        /// <summary>World box: the object's position and scale (a sprite's size when it has one).</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 size = Vector3.Scale(new Vector3(sprite.rect.width, sprite.rect.height, 0f) / sprite.pixelsPerUnit, Abs(transform.lossyScale));
                return new Bounds(transform.position, size);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set { var p = m_Positions; Array.Resize(ref p, Math.Max(0, value)); m_Positions = p; }
        }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
    }
}
