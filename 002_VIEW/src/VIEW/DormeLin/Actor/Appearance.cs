/*
 * Saves and loads an avatar's look as CSV text. DumpCSV writes a header row and a second row whose
 * mesh column holds the active child's name, then one row per material taken from MeshAppearance.
 * LoadCSV reads that layout back and drives AvatarCustomizer: it sets the gender and hides meshes,
 * enables and colors each listed mesh, and applies textures in a second pass.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace VIEW.DormeLin.Actor
{
	public class Appearance
	{
		public static void LoadCSV(GameObject obj, string id, string data)
		{
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			// Splitting on both \n and \r with empty entries removed accepts CRLF text and drops
			// blank lines, including the doubled newlines DumpCSV writes. At least two lines are
			// needed, because array[0] and array[1] are read.
			string[] array = data.Split(new char[2]
			{
				'\n',
				'\r'
			}, System.StringSplitOptions.RemoveEmptyEntries);
			string[] array2 = array[0].Split(',');
			string[] array3 = array[1].Split(',');
			string gender = string.Empty;
			// The gender is the second-row cell under the "mesh" header. It stays empty if there
			// is no such header.
			for (int i = 0; i < array2.Length; i++)
			{
				if (array2[i] == "mesh")
				{
					gender = array3[i];
				}
			}
			for (int j = 2; j < array.Length; j++)
			{
				string[] array4 = array[j].Split(',');
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				for (int k = 0; k < array4.Length; k++)
				{
					// Cells are keyed by header name. A row with more cells than the header
					// throws, and later lookups such as item["type"] throw for columns the header
					// lacks.
					dictionary.Add(array2[k], array4[k]);
				}
				list.Add(dictionary);
			}
			AvatarCustomizer.SetGender(obj, id, gender);
			AvatarCustomizer.DisableMeshes(obj, id);
			foreach (Dictionary<string, string> item in list)
			{
				int result;
				int.TryParse(item["index"], out result);
				AvatarCustomizer.SetMeshActive(obj, true, id, item["mesh"]);
				string key;
				switch (key = item["type"])
				{
				case "diffuse":
					AvatarCustomizer.SetMeshColor(obj, id, item["mesh"], result, item["default_color"], false);
					break;
				case "doublesided":
					AvatarCustomizer.SetMeshColor(obj, id, item["mesh"], result, item["default_color"], true);
					break;
				case "hair":
					AvatarCustomizer.SetMeshColor(obj, id, item["mesh"], result, item["default_color"], true);
					break;
				case "blend_shape":
					float result2;
					// In blend_shape rows the index column holds the weight. It is parsed with the
					// invariant culture, so "0.75" reads the same on every locale.
					float.TryParse(item["index"], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result2);
					AvatarCustomizer.SetBlendShape(obj, item["mesh"], result2);
					break;
				}
			}
			// Textures are applied only after every row's mesh has been enabled and colored. Rows
			// of other types are ignored in this pass.
			foreach (Dictionary<string, string> item2 in list)
			{
				int result3;
				int.TryParse(item2["index"], out result3);
				string key2;
				switch (key2 = item2["type"])
				{
				case "diffuse":
					AvatarCustomizer.SetMeshTexture(obj, id, item2["mesh"], result3, item2["texture"], item2["tint"], false, null);
					break;
				case "doublesided":
					AvatarCustomizer.SetMeshTexture(obj, id, item2["mesh"], result3, item2["texture"], item2["tint"], true, null);
					break;
				case "hair":
					AvatarCustomizer.SetHair(obj, id, item2["mesh"], result3, item2["texture"], item2["tint"], item2["spec_texture"], item2["spec_color"], null);
					break;
				}
			}
		}

		public static string DumpCSV(GameObject obj)
		{
			SkinnedMeshRenderer[] componentsInChildren = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
			StringBuilder stringBuilder = new StringBuilder();
			string arg = string.Empty;
			// The last active direct child wins, so its name is the one saved.
			foreach (Transform item in obj.transform)
			{
				if (item.gameObject.activeSelf)
				{
					arg = item.name;
				}
			}
			stringBuilder.Append("mesh,type,index,default_color,texture,tint,spec_texture,spec_color\n");
			stringBuilder.Append(arg + ",,int,color,,color,,color\n");
			SkinnedMeshRenderer[] array = componentsInChildren;
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in array)
			{
				string arg2 = skinnedMeshRenderer.gameObject.name;
				Material[] materials = skinnedMeshRenderer.materials;
				MeshAppearance component = skinnedMeshRenderer.gameObject.GetComponent<MeshAppearance>();
				for (int j = 0; j < materials.Length; j++)
				{
					// Writes one line per material index. An index with no recorded appearance
					// writes nothing.
					string pendingMeshLine = GetPendingMeshLine(arg2, j, component);
					if (!string.IsNullOrEmpty(pendingMeshLine))
					{
						stringBuilder.Append(pendingMeshLine);
						stringBuilder.Append("\n");
					}
				}
			}
			return stringBuilder.ToString();
		}

		private static string GetPendingMeshLine(string meshName, int material, MeshAppearance meshAppearance)
		{
			string[] appearance = meshAppearance.GetAppearance(material);
			if (appearance == null)
			{
				return null;
			}
			string arg = meshAppearance.GetColor(material);
			// set_hair fills texture, tint, spec_texture and spec_color from appearance[4] to [7].
			// set_mesh_texture reads appearance[6] as the double-sided flag, and a flag that fails
			// to parse gives diffuse. Any other entry is joined unchanged.
			if (appearance[0] == "set_hair")
			{
				return meshName + ",hair," + material + "," + arg + "," + appearance[4] + "," + appearance[5] + "," + appearance[6] + "," + appearance[7] + "\n";
			}
			if (appearance[0] == "set_mesh_texture")
			{
				bool result;
				bool.TryParse(appearance[6], out result);
				return meshName + "," + ((!result) ? "diffuse" : "doublesided") + "," + material + "," + arg + "," + appearance[4] + "," + appearance[5] + ",,\n";
			}
			if (appearance.Length > 0)
			{
				return string.Join(",", appearance);
			}
			return null;
		}
	}
}
