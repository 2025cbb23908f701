/*
 * Creates and caches one material per shader name for post-processing. Dispose destroys all cached
 * materials and empties the cache.
 */
using System;
using System.Collections.Generic;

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

            // Materials are reused by exact shader name. A miss finds the shader and throws
            // ArgumentException if it is not found.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name uses the text after the last '/'; for example, "Hidden/Post FX/Bloom"
                // gives "PostFX - Bloom". DontSave keeps the material out of saved scenes.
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
            using (var enumerator = m_Materials.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var mat = enumerator.Current.Value;
                    GraphicsUtils.Destroy(mat);
                }
            }

            // After clearing, Get creates new materials again, so the factory can be reused after
            // Dispose.
            m_Materials.Clear();
        }
    }
}
