// Stand-in for the Unity engine (UnityEngine): Material and Shader, data only (nothing is drawn); see README.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>A shader, known by name only; every name exists.</summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader;
            // Any name gives a shader in this stub, made on first request and kept for that name,
            // unlike Unity, whose Shader.Find returns null when no shader has that name.
            if (!shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }

    /// <summary>A shader and its properties (floats, colors, textures, offsets, matrices), kept by name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
        Shader materialShader;

        Material()
        {
        }

        /// <summary>A material from shader source: the shader is named by its Shader "NAME" line.</summary>
        public Material(string contents)
        {
            Match m = Regex.Match(contents ?? string.Empty, "^\\s*Shader\\s*\"([^\"]*)\"");
            shader = Shader.Find(m.Success ? m.Groups[1].Value : "Diffuse");
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Texture> p in source.textures) textures[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
            foreach (KeyValuePair<string, Matrix4x4> p in source.matrices) matrices[p.Key] = p.Value;
        }

        public Shader shader
        {
            get { return materialShader ?? (materialShader = Shader.Find("Diffuse")); }
            set { materialShader = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetMatrix(string propertyName, Matrix4x4 value) { matrices[propertyName] = value; }

        public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0.0f; }
        public Color GetColor(string propertyName) { Color v; return colors.TryGetValue(propertyName, out v) ? v : Color.black; }
        public Texture GetTexture(string propertyName) { Texture v; return textures.TryGetValue(propertyName, out v) ? v : null; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0.0f, 0.0f); }
        public Matrix4x4 GetMatrix(string propertyName) { Matrix4x4 v; return matrices.TryGetValue(propertyName, out v) ? v : Matrix4x4.identity; }

        /// <summary>Nothing is drawn; the pass is always there.</summary>
        public bool SetPass(int pass) { return true; }

        /// <summary>Sets the colors and floats that both materials have to their blend at t.</summary>
        public void Lerp(Material start, Material end, float t)
        {
            foreach (KeyValuePair<string, Color> p in start.colors)
            {
                Color other;
                if (end.colors.TryGetValue(p.Key, out other))
                {
                    colors[p.Key] = Color.Lerp(p.Value, other, t);
                }
            }
            foreach (KeyValuePair<string, float> p in start.floats)
            {
                float other;
                if (end.floats.TryGetValue(p.Key, out other))
                {
                    floats[p.Key] = Mathf.Lerp(p.Value, other, t);
                }
            }
        }
    }
}
