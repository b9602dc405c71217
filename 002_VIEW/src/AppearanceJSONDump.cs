/*
 * Serializes this object's active Renderers, including those on children, into JSON text built by
 * string concatenation. ToString passes each renderer to GetMesh, and GetMesh passes each material
 * to GetMaterial. GetMaterial asks AvatarShaderManifest which properties the shader has, and
 * GetProperty and PropertyValue read each one from the material by its listed type. Numbers are
 * written as quoted strings with default float formatting. The model field and the members of
 * boneJSON are merged into the top-level object.
 */
using UnityEngine;

public class AppearanceJSONDump : MonoBehaviour
{
	[HideInInspector]
	public string model = "female";

	[HideInInspector]
	public string boneJSON = string.Empty;

	public override string ToString()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>(false);
		string text = "{";
		text = text + "\"model\":\"" + model + "\",";
		text += "\"meshes\":[";
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			text += GetMesh(componentsInChildren[i]);
			if (i != componentsInChildren.Length - 1)
			{
				text += ",";
			}
		}
		text += "]";
		// The length check skips "{}" and anything shorter. For example, {"bones":[]} becomes
		// "bones":[], so the result ends ...],"bones":[]}.
		if (!string.IsNullOrEmpty(boneJSON) && boneJSON.Length > 2)
		{
			string arg = boneJSON.Substring(1, boneJSON.Length - 2);
			text = text + "," + arg;
		}
		return text + "}";
	}

	private string GetMesh(Renderer skinnedMeshRenderer)
	{
		Material[] materials = skinnedMeshRenderer.materials;
		string text = "{";
		text = text + "\"name\":\"" + skinnedMeshRenderer.name + "\",";
		text += "\"materials\":[";
		for (int i = 0; i < materials.Length; i++)
		{
			string material = GetMaterial(materials[i]);
			if (material.Length == 0)
			{
				continue;
			}
			// A comma is added only when the text no longer ends with the opening bracket, meaning
			// a material is already in the array. Empty materials that were skipped therefore
			// leave no stray comma.
			if (text[text.Length - 1] != '[')
			{
				text += ",";
			}
			text += material;
		}
		return text + "]}";
	}

	private string GetMaterial(Material material)
	{
		Shader shader = material.shader;
		AvatarShaderManifest.ShaderInfo shaderInfo = AvatarShaderManifest.GetShaderInfo(shader.name);
		// An unknown shader yields an empty string, which GetMesh leaves out of the materials
		// array.
		if (shaderInfo == null)
		{
			Debug.LogError((object)("Could not find shader in the shader manifest: " + shader.name));
			return string.Empty;
		}
		// Only the properties listed in the manifest are written, in manifest order.
		int num = shaderInfo.properties.Count;
		string text = "{";
		text = text + "\"name\":\"" + material.name + "\",";
		text = text + "\"shader\":\"" + material.shader.name + "\",";
		text += "\"properties\":[";
		for (int i = 0; i < num; i++)
		{
			AvatarShaderManifest.ShaderProperty shaderProperty = shaderInfo.properties[i];
			text += GetProperty(material, shaderProperty.name, shaderProperty.type);
			if (i != num - 1)
			{
				text += ",";
			}
		}
		return text + "]}";
	}

	private string GetProperty(Material material, string property, string type)
	{
		string text = "{";
		text = text + "\"name\":\"" + property + "\",";
		text = text + "\"type\":\"" + type + "\",";
		text = text + "\"values\":" + PropertyValue(material, property, type);
		return text + "}";
	}

	private string PropertyValue(Material material, string property, string type)
	{
		// The type strings come from the manifest. Each case calls the matching Material getter
		// and formats the result as an array of quoted strings. An unknown type logs an error and
		// returns null.
		switch (type)
		{
		case "color":
		{
			Color color = material.GetColor(property);
			return ColorValueString(color);
		}
		case "vector":
		{
			Vector4 vector = material.GetVector(property);
			return VectorValueString(vector);
		}
		case "float":
		{
			float num = material.GetFloat(property);
			return FloatValueString(num);
		}
		case "texture":
		{
			Texture texture = material.GetTexture(property);
			Vector2 textureOffset = material.GetTextureOffset(property);
			Vector2 textureScale = material.GetTextureScale(property);
			return TextureValueString(texture, textureOffset, textureScale);
		}
		default:
			Debug.LogError((object)("Unknown ShaderUtil.ShaderPropertyType: " + type));
			break;
		}
		return null;
	}

	private string ColorValueString(Color color)
	{
		return "[\"" + color.r + "\",\"" + color.g + "\",\"" + color.b + "\",\"" + color.a + "\"]";
	}

	private string VectorValueString(Vector4 vector)
	{
		return "[\"" + vector.x + "\",\"" + vector.y + "\",\"" + vector.z + "\",\"" + vector.w + "\"]";
	}

	private string FloatValueString(float num)
	{
		return "[\"" + num + "\"]";
	}

	private string TextureValueString(Texture texture, Vector2 offset, Vector2 scale)
	{
		// A missing texture is written as "white" with offset 0,0. Scale is still read from the
		// material, giving ["white","0","0","1","1"] at default scale.
		string text = "white";
		string text2 = "0";
		string text3 = "0";
		if (texture != null)
		{
			text = texture.name;
			text2 = string.Empty + offset.x;
			text3 = string.Empty + offset.y;
		}
		return "[\"" + text + "\",\"" + text2 + "\",\"" + text3 + "\",\"" + scale.x + "\",\"" + scale.y + "\"]";
	}

	private string BoneToString(Transform bone)
	{
		string text = "{";
		text = text + "\"name\":\"" + bone.name + "\",";
		text = text + "\"transform\":" + TransformValueString(bone);
		return text + "}";
	}

	private string TransformValueString(Transform trans)
	{
		string text = "{";
		string text2 = text;
		text = text2 + "\"position\":[\"" + trans.localPosition.x + "\",\"" + trans.localPosition.y + "\",\"" + trans.localPosition.z + "\"],";
		text2 = text;
		// Rotation is written as Euler angles in degrees. Position, rotation and scale are all
		// local, relative to the parent.
		text = text2 + "\"rotation\":[\"" + trans.localRotation.eulerAngles.x + "\",\"" + trans.localRotation.eulerAngles.y + "\",\"" + trans.localRotation.eulerAngles.z + "\"],";
		text2 = text;
		return text2 + "\"scale\":[\"" + trans.localScale.x + "\",\"" + trans.localScale.y + "\",\"" + trans.localScale.z + "\"]}";
	}
}
