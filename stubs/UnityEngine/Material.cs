// Stand-in for the Unity engine's Material (UnityEngine): a shader with named property values; renders nothing; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties;
        internal Renderer owner;

        public Shader shader;

        /// <summary>
        /// -1 means the shader's own queue.
        /// </summary>
        public int renderQueue = -1;

        /// <summary>
        /// renderQueue stays -1 here until set; Unity reads back the shader's queue instead.
        /// </summary>
        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            properties = new Dictionary<string, object>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        private T Get<T>(string key, T unset)
        {
            object value;
            return properties.TryGetValue(key, out value) ? (T)value : unset;
        }

        public void SetFloat(string name, float value)
        {
            properties["float " + name] = value;
        }

        public float GetFloat(string name)
        {
            return Get("float " + name, 0f);
        }

        public void SetColor(string name, Color value)
        {
            properties["color " + name] = value;
        }

        public Color GetColor(string name)
        {
            return Get("color " + name, default(Color));
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            properties["offset " + name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return Get("offset " + name, Vector2.zero);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            properties["scale " + name] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            return Get("scale " + name, Vector2.one);
        }
    }
}
