/*
 * Loads a shader manifest from a Resources text asset into a static, name-keyed table of
 * ShaderInfo records. Any code can then look up a shader's declared properties through the static
 * GetShaderInfo, once some instance has run Awake. Awake replaces the table and fills it from JSON
 * deserialized into ShaderManefestJSON. ShaderInfo and ShaderProperty compare by value, which the
 * duplicate check uses when entries are built from loosely typed lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AvatarShaderManifest : MonoBehaviour
{
    private const string shaderManifestFileName = "Data/ShaderManifest";

    public class ShaderProperty {
        public string type;
        public string name;

        /// <summary>
        /// Two properties are equal when both type and name match exactly; an argument that is not
        /// a ShaderProperty is unequal.
        /// </summary>
        public override bool Equals(object obj) {
            var prop = obj as ShaderProperty;
            if ( prop == null ) {
                return false;
            }
            return this.type == prop.type && this.name == prop.name;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public class ShaderInfo {
        public string name;
        public List<ShaderProperty> properties;

        /// <summary>
        /// Properties are compared by position, so the same properties in another order are
        /// unequal: [(float,_A),(color,_B)] against [(color,_B),(float,_A)] fails at index 0.
        /// </summary>
        public override bool Equals(object obj) {
            var info = obj as ShaderInfo;
            if ( info == null ) {
                return false;
            }

            if ( this.name != info.name ) {
                return false;
            }

            if ( this.properties.Count != info.properties.Count ) {
                return false;
            }

            for (int i = 0; i < this.properties.Count; i++) {
                if ( !this.properties[i].Equals( info.properties[i] ) ) {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public class ShaderManefestJSON {
        public List<ShaderInfo> shaders;
    }

    public Shader[] shaders;
    public Material[] materials;
    public TextAsset builtinShaders;

    /// <summary>
    /// Static and shared by all instances; it stays null until the first Awake, and until then
    /// GetShaderInfo returns null for every name.
    /// </summary>
    private static Dictionary<string, ShaderInfo> shaderManifest;

    void Awake()
    {
        // Each Awake starts a fresh table, so a second instance reloads the manifest rather than
        // merging into it.
        shaderManifest = new Dictionary<string, ShaderInfo>();
        LoadManifest();
    }

    public static ShaderInfo GetShaderInfo(string name)
    {
        if (shaderManifest == null || !shaderManifest.ContainsKey(name))
        {
            return null;
        }

        return shaderManifest[name];
    }

    private void LoadManifest()
    {
        // Resources.Load takes a path relative to a Resources folder, without extension; a missing
        // asset is logged and leaves the table empty.
        var textAsset = Resources.Load(shaderManifestFileName, typeof (TextAsset)) as TextAsset;
        if ( textAsset == null ) {
            Debug.LogError( "Could not load shader manifest file." );
            return;
        }
        this.AddShaderInfo( textAsset.text );
    }

    private void AddShaderInfo(string json)
    {
        var manifest = JsonConvert.DeserializeObject<ShaderManefestJSON>( json );
        GetShaderInfo( manifest );
    }

    /// <summary>
    /// Add throws ArgumentException on a repeated shader name, stopping the load with only the
    /// earlier entries added.
    /// </summary>
    private void GetShaderInfo(ShaderManefestJSON manfest) {
        foreach (ShaderInfo info in manfest.shaders) {
            shaderManifest.Add( info.name, info );
        }
    }

    private void GetShaderInfo(List<object> shaders)
    {
        for (int i = 0; i < shaders.Count; i++)
        {
            var shader = shaders[i] as Dictionary<string, object>;
            var shaderInfo = new ShaderInfo();

            shaderInfo.name = shader["name"] as string;
            shaderInfo.properties = GetProperties(shader["properties"] as List<object>);

            // In this path a repeated name is tolerated: the first entry is kept and a mismatch is
            // only logged.
            if (shaderManifest.ContainsKey(shaderInfo.name))
            {
                if ( !shaderManifest[ shaderInfo.name ].Equals( shaderInfo ) ) {
                    Debug.LogError( "Two shaders have the same name, but different properties: " + shaderInfo.name );
                }
            }
            else
            {
                shaderManifest.Add(shaderInfo.name, shaderInfo);
            }
        }
    }

    private List<ShaderProperty> GetProperties(List<object> properties)
    {
        var list = new List<ShaderProperty>(properties.Count);

        for (int i = 0; i < properties.Count; i++)
        {
            var property = properties[i] as Dictionary<string, object>;
            var modelProperty = new ShaderProperty();

            modelProperty.type = property["type"] as string;
            modelProperty.name = property["name"] as string;

            list.Add(modelProperty);
        }

        return list;
    }
}
