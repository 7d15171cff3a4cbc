// Stand-in for the Unity engine's Shader, Material and Renderer: nothing is drawn. A shader exists
// once the host registers its name; a material keeps the float properties set on it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> registered = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            return registered.TryGetValue(name, out Shader shader) ? shader : null;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static string PropertyName(int id)
        {
            return ids.FirstOrDefault(pair => pair.Value == id).Key;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out float value) ? value : 0;
        }

        public override string ToString()
        {
            return name + string.Concat(floats.Select(pair => " " + Shader.PropertyName(pair.Key) + "=" + pair.Value));
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here. In Unity, reading Renderer.material makes a copy of the shared
        /// material for that renderer, so it is no longer shared with other renderers.
        /// </summary>
        public Material material;
    }
}
