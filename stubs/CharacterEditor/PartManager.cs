// Stand-in for the character-editor kit's per-type part choice, shared by its texture and mesh managers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CharacterEditor
{
    /// <summary>The choices for one part type and the current one (-1: cleared).</summary>
    [Serializable]
    public class PartOptions<TType, TItem>
    {
        public TType type;
        public TItem[] items;
        public int current;
    }

    public abstract class PartManager<TType, TItem> : MonoBehaviour where TItem : class
    {
        public List<PartOptions<TType, TItem>> Parts = new List<PartOptions<TType, TItem>>();
        public List<ShaderMaterial> Materials = new List<ShaderMaterial>();
        /// <summary>The character's renderers that wear the chosen shader's material.</summary>
        public Renderer[] Renderers = new Renderer[0];

        public bool IsReady { get; private set; }
        public TextureShaderType Shader { get; private set; }

        protected virtual void Start()
        {
            if (Materials.Count > 0)
                SetShader(Materials[0].shader);
            IsReady = true;
        }

        public void SetShader(TextureShaderType shader)
        {
            Shader = shader;
            ShaderMaterial m = Materials.Find(x => x.shader == shader);
            if (m == null)
                return;
            foreach (Renderer r in Renderers)
                r.sharedMaterial = m.material;
        }

        public TItem Current(TType type)
        {
            PartOptions<TType, TItem> p = Find(type);
            return p == null || p.current < 0 ? null : p.items[p.current];
        }

        protected void Step(TType[] types, int dir, TType[] clearTypes)
        {
            foreach (TType t in types)
            {
                PartOptions<TType, TItem> p = Find(t);
                if (p == null)
                    continue;
                int n = p.items.Length;
                p.current = p.current < 0 ? (dir > 0 ? 0 : n - 1) : (p.current + dir + n) % n;
            }
            Set(clearTypes, -1);
        }

        protected void Set(TType[] types, int index)
        {
            foreach (TType t in types)
            {
                PartOptions<TType, TItem> p = Find(t);
                if (p != null)
                    p.current = index;
            }
        }

        /// <summary>The current choice of every type, by type name, as a save keeps it.</summary>
        public Dictionary<string, int> GetSelection()
        {
            var selection = new Dictionary<string, int>();
            foreach (var p in Parts)
                selection[p.type.ToString()] = p.current;
            return selection;
        }

        public void SetSelection(Dictionary<string, int> selection)
        {
            foreach (var p in Parts)
                if (selection.TryGetValue(p.type.ToString(), out int i))
                    p.current = i;
        }

        private PartOptions<TType, TItem> Find(TType type)
        {
            return Parts.Find(p => p.type.Equals(type));
        }
    }
}
