// Stand-in for Unity's UnityEngine.Material and Shader (engine stub; not Unity's code). Properties are kept by id; nothing renders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<int, object> m_Props = new Dictionary<int, object>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
            m_Props[Shader.PropertyToID("_Color")] = Color.white;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            m_Props = new Dictionary<int, object>(source.m_Props);
        }

        internal override Object InstantiateCopy()
        {
            var c = (Material)base.InstantiateCopy();
            c.m_Props = new Dictionary<int, object>(m_Props);
            return c;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(int id) => m_Props.TryGetValue(id, out var v) && v is T t ? t : default(T);

        /// <summary>
        /// This is true only for ids stored in this material: _Color from the constructor, plus any
        /// set since. In Unity, the answer comes from the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) => m_Props.ContainsKey(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => m_Props.ContainsKey(nameID);

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_Props.TryGetValue(nameID, out var v) && v is Vector4 w ? new Color(w.x, w.y, w.z, w.w) : Get<Color>(nameID);

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => m_Props.TryGetValue(nameID, out var v) && v is int i ? i : Get<float>(nameID);

        public void SetInt(string name, int value) => SetFloat(name, value);
        public int GetInt(string name) => (int)GetFloat(name);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_Props[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => m_Props.TryGetValue(nameID, out var v) && v is Color c ? new Vector4(c.r, c.g, c.b, c.a) : Get<Vector4>(nameID);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => Get<Texture>(nameID);
    }

    public class Shader : Object
    {
        // Unity built-in shader names the stand-in knows; Find returns null for any other name.
        static readonly HashSet<string> builtIn = new HashSet<string>
        {
            "Standard", "Standard (Specular setup)", "Unlit/Color", "Unlit/Texture", "Unlit/Transparent",
            "Unlit/Transparent Cutout", "Sprites/Default", "Sprites/Diffuse", "UI/Default", "UI/Unlit/Transparent",
            "Hidden/Internal-Colored", "Skybox/Procedural", "Particles/Standard Unlit", "Particles/Standard Surface",
            "Particles/Additive", "Particles/Alpha Blended", "Legacy Shaders/Particles/Additive",
            "Legacy Shaders/Particles/Alpha Blended", "Legacy Shaders/Particles/Alpha Blended Premultiply",
            "Legacy Shaders/Diffuse", "Legacy Shaders/Transparent/Diffuse", "Mobile/Diffuse", "Mobile/Unlit (Supports Lightmap)",
            "Mobile/Particles/Additive", "Mobile/Particles/Alpha Blended", "Diffuse", "Hidden/BlitCopy",
        };
        static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

        Shader(string n) { name = n; }

        public static Shader Find(string name)
        {
            if (name == null || !builtIn.Contains(name)) return null;
            if (!loaded.TryGetValue(name, out var s) || s == null) loaded[name] = s = new Shader(name);
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        public int maximumLOD = -1;
        /// <summary>
        /// This is always true here. In Unity, the value depends on whether the shader runs on the
        /// current graphics hardware.
        /// </summary>
        public bool isSupported => true;

        static T GetGlobal<T>(int id) => globals.TryGetValue(id, out var v) && v is T t ? t : default(T);

        public static void SetGlobalVector(string name, Vector4 value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(int nameID, Vector4 value) => globals[nameID] = value;
        public static Vector4 GetGlobalVector(string name) => GetGlobal<Vector4>(PropertyToID(name));
        public static void SetGlobalFloat(string name, float value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalFloat(int nameID, float value) => globals[nameID] = value;
        public static float GetGlobalFloat(string name) => GetGlobal<float>(PropertyToID(name));
        public static void SetGlobalColor(string name, Color value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalColor(int nameID, Color value) => globals[nameID] = value;
        public static Color GetGlobalColor(string name) => GetGlobal<Color>(PropertyToID(name));
        public static void SetGlobalTexture(string name, Texture value) => globals[PropertyToID(name)] = value;
        public static Texture GetGlobalTexture(string name) => GetGlobal<Texture>(PropertyToID(name));
    }
}
