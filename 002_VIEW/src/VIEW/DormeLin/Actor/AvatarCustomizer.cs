/*
 * Static helpers that change an avatar's look through its GameObject hierarchy: each one finds a
 * child by name or by component and passes the work on to MeshAppearance, ShoeAlignment or
 * BlendShapeSimulator. Visibility changes mark ShoeAlignment dirty so it can realign after meshes
 * switch. The texture and hair calls build an eight-field argument array describing the call and
 * hand it to MeshAppearance with the parsed values.
 */
using UnityEngine;

using VIEW.Common.Utils;
using VIEW.RENRODEX.Common;

namespace VIEW.DormeLin.Actor
{
    public class AvatarCustomizer
    {
        public static void DisableMeshes(GameObject obj, string id)
        {
            // This overload returns only active renderers, so meshes that are already hidden are
            // left alone.
            var renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var rend in renderers)
            {
                rend.gameObject.SetActive(false);
            }
        }

        public static void SetGender(GameObject obj, string id, string gender)
        {
            // Only direct children are considered: the one named exactly as gender is activated
            // and every other child is deactivated.
            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetActive(child.name == gender);
            }

            // Looked up after the switch, so the alignment found sits under a child that is now
            // active.
            var shoeAlignment = obj.GetComponentInChildren<ShoeAlignment>();
            if (shoeAlignment)
            {
                shoeAlignment.Dirty = true;
            }
        }

        public static void SetHair(GameObject obj, string id, string mesh, int material, string image, string color, string specimage, string specColor, string[] rawArgs)
        {
            // The named mesh must exist under obj, because child is used without a null check.
            var child = TransformX.FindChildRecursively(obj.transform, mesh, false);
            var appearance = child.gameObject.GetComponent<MeshAppearance>();
            // The layout is mesh, "hair", material index, color, image, color again, specular
            // image and specular color; any array passed in is replaced.
            rawArgs = new string[] { mesh, "hair", material.ToString(), color, image, color, specimage, specColor };
            appearance.SetHair(material, image, ColorX.FromHex(color), specimage, ColorX.FromHex(specColor), rawArgs);
        }

        public static void SetMeshActive(GameObject obj, bool active, string id, string mesh)
        {
            var child = TransformX.FindChildRecursively(obj.transform, mesh, false);
            // A missing mesh is ignored without logging.
            if ( child == null ) {
                return;
            }

            child.gameObject.SetActive( active );

            var shoeAlignment = obj.GetComponentInChildren<ShoeAlignment>();
            if (shoeAlignment)
            {
                shoeAlignment.Dirty = true;
            }
        }

        public static void SetMeshColor(GameObject obj, string id, string mesh, int material, string color, bool doubleSided)
        {
            var child = TransformX.FindChildRecursively(obj.transform, mesh, false);
            if (child != null)
            {
                var appearance = child.gameObject.GetComponent<MeshAppearance>();
                appearance.SetColor(material, color, doubleSided);
            }
        }

        public static void SetMeshTexture(GameObject obj, string id, string mesh, int material, string image, string tint, bool doubleSided, string[] rawArgs)
        {
            var child = TransformX.FindChildRecursively(obj.transform, mesh, false);

            if ( child == null ) {
                Debug.LogError( "Could not find " + mesh );
                return;
            }

            // Same eight-slot layout as SetHair, with "doublesided" or "diffuse" as the kind and
            // empty specular slots.
            rawArgs = new string[] { mesh, doubleSided ? "doublesided" : "diffuse", material.ToString(), tint, image, tint, string.Empty, string.Empty };
            var appearance = child.gameObject.GetComponent<MeshAppearance>();
            appearance.SetTexture(material, image, ColorX.FromHex(tint), doubleSided, rawArgs);
        }

        public static void SetBlendShape( GameObject obj, string blendShape, float weight ) {
            // Uses the first BlendShapeSimulator found under obj.
            var simulator = obj.GetComponentInChildren<BlendShapeSimulator>();
            simulator.SetBlendShape( blendShape, weight );
        }
    }
}
