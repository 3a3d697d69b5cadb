/*
 * Materials are cached per shader name. The first request for a name finds the shader, throws
 * ArgumentException if it is missing, and builds an unsaved material, and later requests return
 * that same object. Dispose destroys every cached material and empties the cache.
 */
using System.Collections.Generic;
using System;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The name keeps only the text after the last slash, e.g. "Hidden/Post FX/Bloom"
                // gives "PostFX - Bloom". A name with no slash stays whole, because -1 + 1 is 0.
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
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            // After clearing, a later Get builds a fresh material again.
            m_Materials.Clear();
        }
    }
}
