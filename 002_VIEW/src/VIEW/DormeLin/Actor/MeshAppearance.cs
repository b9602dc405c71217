using System.Collections.Generic;
using UnityEngine;
using VIEW.Common.Utils;

namespace VIEW.DormeLin.Actor
{
    /// <summary>
    /// Sits on each skinned mesh of an avatar and applies its look per material slot: colour,
    /// texture with tint, or hair (texture, colour and specular map and colour). It remembers, per
    /// slot, the colour and the appearance row it was given so Appearance.DumpCSV can write the
    /// avatar back out. Textures are loaded from Resources by name.
    /// </summary>
    public class MeshAppearance : MonoBehaviour
    {
        private Dictionary<int, string> colors = new Dictionary<int, string>();
        private Dictionary<int, string[]> appearances = new Dictionary<int, string[]>();
        private Dictionary<int, bool> doubleSided = new Dictionary<int, bool>();

        private Material GetMaterial(int material)
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend == null)
            {
                return null;
            }
            Material[] materials = rend.materials;
            if (material < 0 || material >= materials.Length)
            {
                Debug.LogWarning("MeshAppearance: " + name + " has no material " + material);
                return null;
            }
            return materials[material];
        }

        private static Texture LoadTexture(string image)
        {
            return string.IsNullOrEmpty(image) ? null : Resources.Load<Texture>(image);
        }

        /// <summary>
        /// color is "#RRGGBB" (or without the #); empty leaves the material's colour.
        /// </summary>
        public void SetColor(int material, string color, bool doubleSided)
        {
            colors[material] = color;
            this.doubleSided[material] = doubleSided;
            Material mat = GetMaterial(material);
            if (mat != null && !string.IsNullOrEmpty(color))
            {
                mat.color = ColorX.FromHex(color);
            }
        }

        public void SetTexture(int material, string image, Color tint, bool doubleSided, string[] rawArgs)
        {
            appearances[material] = rawArgs;
            this.doubleSided[material] = doubleSided;
            Material mat = GetMaterial(material);
            if (mat == null)
            {
                return;
            }
            Texture texture = LoadTexture(image);
            if (texture != null)
            {
                mat.mainTexture = texture;
            }
            mat.color = tint;
        }

        public void SetHair(int material, string image, Color color, string specImage, Color specColor, string[] rawArgs)
        {
            // Hair is a double-sided tinted texture, with its specular map and colour on top.
            SetTexture(material, image, color, true, rawArgs);
            Material mat = GetMaterial(material);
            if (mat == null)
            {
                return;
            }
            Texture spec = LoadTexture(specImage);
            if (spec != null)
            {
                mat.SetTexture("_SpecGlossMap", spec);
            }
            mat.SetColor("_SpecColor", specColor);
        }

        /// <summary>
        /// The appearance row last applied to the slot; null when it has none.
        /// </summary>
        public string[] GetAppearance(int material)
        {
            string[] appearance;
            return appearances.TryGetValue(material, out appearance) ? appearance : null;
        }

        /// <summary>
        /// The colour last set on the slot; empty when none.
        /// </summary>
        public string GetColor(int material)
        {
            string color;
            return colors.TryGetValue(material, out color) ? color : string.Empty;
        }
    }
}
