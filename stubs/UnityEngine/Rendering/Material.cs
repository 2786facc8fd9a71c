// Stand-in for UnityEngine.Material: keeps the shader's property values, keywords, tags and render queue.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Material : Object {
    private readonly Dictionary<int, object> _properties = new Dictionary<int, object>();
    private readonly HashSet<string> _keywords = new HashSet<string>();
    private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

    public Material() { }

    public Material(Shader shader) => this.shader = shader;

    public Material(Material source) {
      shader = source.shader;
      name = source.name;
      renderQueue = source.renderQueue;
      foreach (KeyValuePair<int, object> p in source._properties) _properties[p.Key] = p.Value;
      _keywords.UnionWith(source._keywords);
      foreach (KeyValuePair<string, string> t in source._tags) _tags[t.Key] = t.Value;
    }

    public Shader shader { get; set; }
    public int renderQueue { get; set; } = -1;
    public string[] shaderKeywords => _keywords.ToArray();

    public void EnableKeyword(string keyword) => _keywords.Add(keyword);
    public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
    public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);

    public void SetOverrideTag(string tag, string value) => _tags[tag] = value;

    private T Get<T>(int id, T fallback) => _properties.TryGetValue(id, out object value) && value is T t ? t : fallback;

    /// <summary>
    /// This is true only once a value has been set on this material, whereas Unity's HasProperty
    /// asks whether the material's shader declares the property.
    /// </summary>
    public bool HasProperty(int nameID) => _properties.ContainsKey(nameID);
    public float GetFloat(int nameID) => Get(nameID, 0f);
    public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    public void SetFloat(int nameID, float value) => _properties[nameID] = value;
    public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
    public int GetInt(int nameID) => (int)GetFloat(nameID);
    public int GetInt(string name) => GetInt(Shader.PropertyToID(name));
    public void SetInt(int nameID, int value) => SetFloat(nameID, value);
    public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
    public Color GetColor(int nameID) => Get(nameID, Color.white);
    public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
    public void SetColor(int nameID, Color value) => _properties[nameID] = value;
    public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
    public Color color {
      get => GetColor(Shader.PropertyToID("_Color"));
      set => SetColor("_Color", value);
    }
    public Vector4 GetVector(int nameID) => Get(nameID, default(Vector4));
    public void SetVector(int nameID, Vector4 value) => _properties[nameID] = value;
    public Vector4[] GetVectorArray(int nameID) => (Vector4[])Get(nameID, new Vector4[0]).Clone();
    public void SetVectorArray(int nameID, Vector4[] values) => _properties[nameID] = values.Clone();
    public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);
    public void SetTexture(int nameID, Texture value) => _properties[nameID] = value;
    public Texture mainTexture {
      get => GetTexture(Shader.PropertyToID("_MainTex"));
      set => SetTexture(Shader.PropertyToID("_MainTex"), value);
    }
    public Vector2 mainTextureOffset {
      get => (Vector2)Get(Shader.PropertyToID("_MainTex_Offset"), Vector2.zero);
      set => _properties[Shader.PropertyToID("_MainTex_Offset")] = value;
    }
    public Vector2 mainTextureScale {
      get => (Vector2)Get(Shader.PropertyToID("_MainTex_Scale"), Vector2.one);
      set => _properties[Shader.PropertyToID("_MainTex_Scale")] = value;
    }

    // The float and colour properties of both materials mixed by t (0: start, 1: end), as Unity does.
    public void Lerp(Material start, Material end, float t) {
      foreach (int id in start._properties.Keys.Intersect(end._properties.Keys).ToList()) {
        if (start._properties[id] is float a && end._properties[id] is float b) _properties[id] = a + (b - a) * t;
        else if (start._properties[id] is Color ca && end._properties[id] is Color cb) _properties[id] = Color.Lerp(ca, cb, t);
      }
    }
  }
}
