/*
 * Turns an avatar appearance JSON string into typed mesh, material and bone records, then applies
 * them to this GameObject's child hierarchy. InitializeAppearance deserializes the string into the
 * shared avatar field, builds a name-keyed bone map and caches a bones-only JSON copy, and only
 * then sets the initialized flag that UpdateAppearance and GetModel check. UpdateAppearance first
 * pushes per-material textures and colors through AvatarCustomizer and switches child renderers on
 * or off by mesh name, then offsets bone transforms. LoadBonesOnly later swaps in another bone
 * list and reapplies it. Separate helpers turn parsed property records into Unity materials and
 * shader values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using VIEW.DormeLin.Actor;

public class AppearanceJSONParser : MonoBehaviour
{
    private Dictionary<string, object> rawParsedData;
    /// <summary>
    /// Stays null until InitializeAppearance runs; GetModel and UpdateAppearance guard on the flag,
    /// but LoadBonesOnly dereferences it directly.
    /// </summary>
    private JSONAvatar avatar;

    /// <summary>
    /// Holds either the JSON serialized by ExtractBoneData or the exact string last accepted by
    /// LoadBonesOnly; empty when the appearance had no bones.
    /// </summary>
    public string onlyBoneJSON { get; private set; }

    /// <summary>
    /// Set only after both bone steps finish, so an exception while deserializing or building the
    /// bone map leaves it unchanged.
    /// </summary>
    private bool initialized;

    public void UpdateAppearance()
    {
        if (!initialized)
        {
            Debug.LogError("Must initialize appearance before call to update");
            return;
        }

        // Meshes are styled before bones move. SetBoneTransforms adds offsets to the current local
        // pose, so each UpdateAppearance call stacks them again: two calls move a bone by twice
        // its position offset.
        SetActiveMeshes();
        SetBoneTransforms();
    }

    public void InitializeAppearance(string appearance)
    {
        // Newtonsoft maps JSON keys onto JSONAvatar's public fields; keys with no matching field
        // are ignored and absent keys leave their fields null.
        avatar = JsonConvert.DeserializeObject<JSONAvatar>(appearance);
        ResolveBoneData();
        ExtractBoneData();
        initialized = true;
    }  

    public string GetModel()
    {
        if (!initialized)
        {
            Debug.LogError("Must initialize appearance before getting model");
            return string.Empty;
        }

        return avatar.model;
    }

    private void ResolveBoneData()
    {
        // The map is rebuilt from scratch, replacing any boneMap that arrived through the JSON.
        avatar.boneMap = new Dictionary<string, ParsedBone>();

        if (avatar.bones != null)
        {
            foreach (var bone in avatar.bones)
            {
                var parsedBone = new ParsedBone();
                parsedBone.name = bone.name;
                // JSONTransform fields are string lists, so the List<string> overload of
                // GetVector3 runs: a list without exactly three entries becomes Vector3.zero and
                // an unparsable entry becomes 0.
                parsedBone.position = GetVector3(bone.transform.position);
                parsedBone.rotation = GetVector3(bone.transform.rotation);
                parsedBone.scale = GetVector3(bone.transform.scale);

                // Add throws ArgumentException on a repeated bone name, which aborts
                // InitializeAppearance before initialized is set.
                avatar.boneMap.Add(parsedBone.name, parsedBone);
            }
        }
    }

    private void ExtractBoneData()
    {
        this.onlyBoneJSON = string.Empty;

        // Null and empty bone lists both leave onlyBoneJSON empty instead of serializing an empty
        // array.
        if (avatar.bones != null
            && avatar.bones.Count > 0)
        {
            JSONBonesOnly bonesOnly = new JSONBonesOnly();
            bonesOnly.bones = avatar.bones;
            // JSONBonesOnly carries only the bones field, giving an object shaped like
            // {"bones":[...]}, which LoadBonesOnly can read back into a JSONAvatar because the
            // field name matches.
            onlyBoneJSON = JsonConvert.SerializeObject(bonesOnly);
        }
    }

    /// <summary>
    /// Walks a loosely typed tree of dictionaries and lists into JSONMesh records; a missing "name"
    /// or "materials" key throws KeyNotFoundException, and a value of the wrong type becomes null
    /// through the as casts.
    /// </summary>
    private List<JSONMesh> GetMeshes(List<object> meshes)
    {
        var list = new List<JSONMesh>(meshes.Count);
        for (int i = 0; i < meshes.Count; i++)
        {
            var mesh = meshes[i] as Dictionary<string, object>;
            var modelMesh = new JSONMesh();
            modelMesh.name = mesh["name"] as string;
            modelMesh.materials = GetMaterials(mesh["materials"] as List<object>);
            list.Add(modelMesh);
        }

        return list;
    }

    private List<JSONMaterial> GetMaterials(List<object> materials)
    {
        var list = new List<JSONMaterial>(materials.Count);

        for (int i = 0; i < materials.Count; i++)
        {
            var material = materials[i] as Dictionary<string, object>;
            var modelMaterial = new JSONMaterial();
            modelMaterial.name = material["name"] as string;
            // A missing shader is only logged; the material is still added, with a null shader
            // name.
            if (material.ContainsKey("shader"))
            {
                modelMaterial.shader = material["shader"] as string;
            }
            else
            {
                Debug.LogError("Cannot find shader for material: " + modelMaterial.name);
            }
            modelMaterial.properties = GetProperties(material["properties"] as List<object>);
            list.Add(modelMaterial);
        }

        return list;
    }

    private List<JSONProperty> GetProperties(List<object> properties)
    {
        var list = new List<JSONProperty>(properties.Count);

        for (int i = 0; i < properties.Count; i++)
        {
            var property = properties[i] as Dictionary<string, object>;
            var modelProperty = new JSONProperty();

            modelProperty.type = property["type"] as string;
            modelProperty.name = property["name"] as string;
            modelProperty.values = GetValues(property["values"] as List<object>);

            list.Add(modelProperty);
        }

        return list;
    }

    private List<string> GetValues(List<object> values)
    {
        var list = new List<string>(values.Count);

        for (int i = 0; i < values.Count; i++)
        {
            // Entries that are not strings become null rather than being converted.
            list.Add(values[i] as string);
        }

        return list;
    }

    private void SetActiveMeshes()
    {
        // Every mesh named in the appearance starts as not found; the renderer pass below flips
        // the ones it matches and the rest are logged. Add throws on a duplicate mesh name.
        var meshFound = new Dictionary<string, bool>();
        var lookup = new Dictionary<string, JSONMesh>();
        foreach (var mesh in avatar.meshes)
        {
            meshFound.Add(mesh.name, false);
            lookup.Add(mesh.name, mesh);
        }

        var gender = "this";
        foreach ( var entry in avatar.meshes ) {
            var meshName = entry.name;
            for (int i = 0; i < entry.materials.Count; i++)
            {
                var material = entry.materials[i];

                // extract matching property values
                string diffuse = string.Empty;
                // Opaque white in AARRGGBB form is used when a material has no _Color or
                // _SpecularColor property; diffuse stays empty without _MainTex.
                string color = "FFFFFFFF";
                string specColor = "FFFFFFFF";
                // Properties are scanned in order, so a repeated property name keeps its last
                // value.
                foreach (var prop in material.properties)
                {
                    if (prop.name == "_MainTex")
                    {
                        diffuse = prop.values[0];
                    }

                    if (prop.name == "_Color")
                    {
                        color = ValuesToHexColor(prop.values);
                    }

                    if (prop.name == "_SpecularColor")
                    {
                        specColor = ValuesToHexColor(prop.values);
                    }
                }

                // Any shader name containing "Hair" goes to the hair setup with a specular color;
                // every other material goes to the texture setup, double-sided when the name
                // contains "DoubleSided". The index i is passed so each material slot on the mesh
                // is styled separately.
                if (material.shader.Contains("Hair"))
                {
                    AvatarCustomizer.SetHair(this.gameObject, gender, meshName, i, diffuse, color, null, specColor, null);
                }
                else
                {
                    bool doubleSided = material.shader.Contains("DoubleSided");
                    AvatarCustomizer.SetMeshTexture(this.gameObject, gender, meshName, i, diffuse, color, doubleSided, null);
                }
            }

        }

        // Inactive renderers are included so a mesh hidden by an earlier appearance can be
        // switched back on; each renderer whose GameObject name is not a listed mesh is switched
        // off.
        var renderers = GetComponentsInChildren<Renderer>(includeInactive: true);
        foreach (var rend in renderers)
        {
            var meshName = rend.gameObject.name;
            if (meshFound.ContainsKey(meshName))
            {
                meshFound[meshName] = true;
                rend.gameObject.SetActive(true);
            }
            else
            {
                rend.gameObject.SetActive(false);
            }
        }

        foreach (var pair in meshFound)
        {
            if (!pair.Value)
            {
                Debug.LogError("Appearance could not find mesh: " + pair.Key);
            }
        }
    }

    /// <summary>
    /// Packs four 0..1 channel strings, given in r, g, b, a order, into an AARRGGBB hex string.
    /// Values "1","0.5","0","1" give r 0xFF0000, g RoundToInt(127.5)=128 as 0x8000, b 0 and a
    /// 0xFF000000, so the result is "FFFF8000". Alpha fills the sign bit, but X8 prints the raw
    /// bits, so the result stays eight digits.
    /// </summary>
    private string ValuesToHexColor(List<string> values)
    {
        int r = Mathf.RoundToInt(float.Parse(values[0]) * 255) << 16;
        int g = Mathf.RoundToInt(float.Parse(values[1]) * 255) << 8;
        int b = Mathf.RoundToInt(float.Parse(values[2]) * 255) << 0;
        int a = Mathf.RoundToInt(float.Parse(values[3]) * 255) << 24;
        return (r | g | b | a).ToString("X8");
    }

    /// <summary>
    /// Builds one material per JSONMaterial and assigns them all at once. An empty list is logged,
    /// and a failed shader lookup returns before assignment; in both cases the renderer keeps its
    /// current materials.
    /// </summary>
    private void SetupMaterials(Renderer skinnedMeshRenderer, JSONMesh mesh)
    {
        var materials = new Material[mesh.materials.Count];
        if ( materials.Length < 1 ) {
            Debug.LogError( "No material assigned on mesh: " + mesh.name );
            return;
        }

        for (int i = 0; i < materials.Length; i++)
        {
            var mat = GetMaterial(mesh.materials[i]);
            if ( mat == null ) {
                return;
            }
            materials[i] = mat;
        }

        skinnedMeshRenderer.materials = materials;
    }

    /// <summary>
    /// Every shader name containing "Hair" resolves to the single VIEW/Hair shader; any other name
    /// must be one Shader.Find can locate, otherwise the lookup is logged and null is returned.
    /// </summary>
    private Material GetMaterial(JSONMaterial material)
    {
        Shader shader;

        if ( material.shader.Contains("Hair") ) {
            shader = Shader.Find("VIEW/Hair");
        }
        else {
            shader = Shader.Find(material.shader);
        }
        if ( shader == null ) {
            Debug.LogError("Cannot find shader: " + material.shader);
            return null;
        }

        Material newMaterial = new Material(shader);
        foreach (var property in material.properties)
        {
            SetMaterialProperty(newMaterial, property);
        }

        return newMaterial;
    }

    private void SetMaterialProperty(Material material, JSONProperty property)
    {
        // Each type expects a fixed value layout. A texture takes a library name plus offset x, y
        // and tiling x, y, so ["skin","0","0","1","1"] gives offset (0,0) and scale (1,1). A float
        // takes one value; a vector or color takes four.
        switch (property.type)
        {
            case "texture":
                material.SetTexture(property.name,
                    AvatarTextureLibrary.GetTexture(property.values[0]));
                material.SetTextureOffset(property.name,
                    new Vector2(float.Parse(property.values[1]), float.Parse(property.values[2])));
                material.SetTextureScale(property.name,
                    new Vector2(float.Parse(property.values[3]), float.Parse(property.values[4])));
                break;

            case "float":
                material.SetFloat(property.name,
                    float.Parse(property.values[0]));
                break;

            case "vector":
                material.SetVector(property.name,
                    new Vector4(float.Parse(property.values[0]), float.Parse(property.values[1]),
                                float.Parse(property.values[2]), float.Parse(property.values[3])));
                break;

            case "color":
                material.SetColor(property.name,
                    new Color(float.Parse(property.values[0]), float.Parse(property.values[1]),
                                float.Parse(property.values[2]), float.Parse(property.values[3])));
                break;

            default:
                Debug.LogError("Unsupported property type: " + property.type);
                break;
        }
    }

    /// <summary>
    /// Requires InitializeAppearance to have run, since the new bones are written into the existing
    /// avatar. The string is kept only if it deserializes, and the bones are reapplied on top of
    /// the current pose without touching meshes or boneMap.
    /// </summary>
    public void LoadBonesOnly(string boneJSON)
    {
        JSONAvatar bonesOnly = null;
        try
        {
            bonesOnly = JsonConvert.DeserializeObject<JSONAvatar>(boneJSON);
            this.onlyBoneJSON = boneJSON;
        }
        catch (Exception)
        {
            Debug.LogError("Could not load bone JSON");
            return;        
        }

        if (bonesOnly.bones != null)
        {
            avatar.bones = bonesOnly.bones;
            SetBoneTransforms();
        }
        else
        {
            Debug.LogError("Could not load bone JSON");
        }
    }

    /// <summary>
    /// Keys bones by name with Add, so a repeated name throws ArgumentException.
    /// </summary>
    private Dictionary<string, JSONBone> GetBones(List<object> bones)
    {
        var dict = new Dictionary<string, JSONBone>();

        for (int i = 0; i < bones.Count; i++)
        {
            var bone = bones[i] as Dictionary<string, object>;
            var modelBone = new JSONBone();
            modelBone.name = bone["name"] as string;
            GetTransform(bone["transform"] as Dictionary<string, object>, modelBone);
            dict.Add(modelBone.name, modelBone);
        }

        return dict;
    }

    private void GetTransform(Dictionary<string, object> bone, JSONBone jsonBone)
    {
    }

    /// <summary>
    /// Each entry is cast to string before TryParse, so an entry that is not a string or does not
    /// parse leaves that axis at 0; a count other than three is logged and returns Vector3.zero.
    /// </summary>
    private Vector3 GetVector3(List<object> values)
    {
        if (values.Count != 3)
        {
            Debug.LogError("Invalid json. Wrong amount of values for vector3, should be 3, but was: " + values.Count);
            return Vector3.zero;
        }

        float x;

        float.TryParse((values[0] as string), out x);
        float y;
        float.TryParse((values[1] as string), out y);
        float z;
        float.TryParse((values[2] as string), out z);

        return new Vector3(x, y, z);
    }

    private Vector3 GetVector3(List<string> values)
    {
        if (values.Count != 3)
        {
            Debug.LogError("Invalid json. Wrong amount of values for vector3, should be 3, but was: " + values.Count);
            return Vector3.zero;
        }

        float x;

        float.TryParse(values[0], out x);
        float y;
        float.TryParse(values[1], out y);
        float z;
        float.TryParse(values[2], out z);

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Uses the raw x, y, z, w components without normalizing; a count other than four is logged
    /// and returns identity.
    /// </summary>
    private Quaternion GetQuaternion(List<object> values)
    {
        if (values.Count != 4)
        {
            Debug.LogError("Invalid json. Wrong amount of values for Quaternion, should be 4, but was: " + values.Count);
            return Quaternion.identity;
        }

        float x;

        float.TryParse((values[0] as string), out x);
        float y;
        float.TryParse((values[1] as string), out y);
        float z;
        float.TryParse((values[2] as string), out z);
        float w;
        float.TryParse((values[3] as string), out w);

        return new Quaternion(x, y, z, w);
    }


    private void SetBoneTransforms()
    {
        if (avatar.bones == null)
        {
            return;
        }

        // Unlike boneMap, this lookup tolerates duplicates: the first bone with a given name wins.
        var dict = new Dictionary<string, JSONBone>();
        foreach (var bone in avatar.bones)
        {
            if (!dict.ContainsKey(bone.name))
            {
                dict.Add(bone.name, bone);
            }
        }

        // With no includeInactive argument, only active transforms are returned, including this
        // object's own.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        foreach (var t in transforms)
        {
            if (dict.ContainsKey(t.name))
            {
                var parsed = dict[t.name];
                // Position is added, rotation adds Euler degrees to the current angles, and scale
                // multiplies per axis: local scale (1,2,1) with JSON scale ("1.1","1","1") becomes
                // (1.1,2,1). A scale list that fails the three-entry check yields zero and
                // collapses that bone.
                t.localPosition = t.localPosition + GetVector3(parsed.transform.position);
                t.localRotation = Quaternion.Euler( t.localRotation.eulerAngles + GetVector3(parsed.transform.rotation) );
                var scale = GetVector3(parsed.transform.scale);
                t.localScale = new Vector3(t.localScale.x * scale.x, t.localScale.y * scale.y, t.localScale.z * scale.z);
            }
        }
    }

    /// <summary>
    /// type selects the parsing branch in SetMaterialProperty; values holds the numbers, or the
    /// texture name, as strings.
    /// </summary>
    public class JSONProperty
    {
        public string type;
        public string name;
        public List<string> values;
    }

    public class JSONMaterial
    {
        public string name;
        public string shader;
        public List<JSONProperty> properties;
    }

    public class JSONMesh
    {
        public string name;
        public List<JSONMaterial> materials;
    }

    /// <summary>
    /// Three string lists per bone: a position offset, a rotation in Euler degrees and a per-axis
    /// scale multiplier, each expected to hold three numbers.
    /// </summary>
    public class JSONTransform
    {
        public List<string> position;
        public List<string> rotation;
        public List<string> scale;
    }

    public class JSONBonesOnly
    {
        public List<JSONBone> bones;
    }

    public class JSONBone
    {
        public string name;
        public JSONTransform transform;
    }

    /// <summary>
    /// Numeric form of a JSONBone, filled by ResolveBoneData into boneMap.
    /// </summary>
    public class ParsedBone
    {
        public string name;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;
    }

    public class JSONAvatar
    {
        public string model;
        public List<JSONMesh> meshes;
        public List<JSONBone> bones;
        public Dictionary<string, ParsedBone> boneMap;
    }
}
