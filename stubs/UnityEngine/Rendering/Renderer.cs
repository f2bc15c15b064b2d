// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer and TrailRenderer (engine stub; not Unity's code).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[1];
        // True once this renderer made its own copy; not copied by Instantiate, so a copy makes its own on access.
        [NonSerialized] bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal override bool _on => m_Enabled;
        /// <summary>
        /// isVisible here is only enabled and active in the hierarchy, whereas Unity's reports
        /// whether any camera currently renders it.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { var m = Copy(); if (m.Length == 0) m = new Material[1]; m[0] = value; m_Materials = m; m_Instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return Copy(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
        }

        // The renderer's own copy of its material(s), made on first access.
        public Material material
        {
            get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return Copy(); }
            set { sharedMaterials = value; m_Instanced = true; }
        }

        Material[] Copy() => m_Materials != null ? (Material[])m_Materials.Clone() : new Material[0];

        void Instance()
        {
            if (m_Instanced) return;
            var m = Copy();
            if (m.Length == 0) m = new Material[1];
            for (int i = 0; i < m.Length; i++)
            {
                var src = m[i];
                m[i] = src != null ? new Material(src) : new Material(Shader.Find("Standard"));
                m[i].name = (src != null ? src.name : "Default-Material") + " (Instance)";
            }
            m_Materials = m;
            m_Instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public float startWidth = 1f, endWidth = 1f;
        /// <summary>
        /// Clear does nothing in this stub, while Unity's TrailRenderer.Clear removes all points of
        /// the trail.
        /// </summary>
        public void Clear() { }
    }
}
