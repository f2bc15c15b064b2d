/*
 * Caches one material per shader name so that repeated lookups reuse the same instance instead of
 * creating new ones. Get builds a material on the first request for a name and stores it. Dispose
 * destroys every cached material and empties the cache, and Get then starts building again. The
 * materials are marked DontSave, so Dispose is the only cleanup the shown code performs.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                // A failed lookup throws before anything is added, so a bad name is never cached.
                Shader shader = Shader.Find(shaderName);
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            // Clean up resources allocated internally
            foreach (var mat in m_Materials)
                GraphicsUtils.Destroy(mat.Value);

            m_Materials.Clear();
        }
    }
}
