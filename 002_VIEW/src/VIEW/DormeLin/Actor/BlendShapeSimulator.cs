/*
 * Fakes facial blend shapes by moving bones: each named shape maps to per-bone offsets, and stored
 * weights scale those offsets onto each bone's recorded rest pose. Awake records the rest pose of
 * every mapped bone and SetBlendShape stores a weight. FixedUpdate rebuilds each affected bone
 * from its rest pose on every physics step, so a weight sets an absolute offset, not a cumulative
 * one. ResetBlendShapes restores the rest poses and drops the weights, and DumpCSV writes the
 * non-zero weights as CSV lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VIEW.DormeLin.Actor
{
    public class BlendShapeSimulator : MonoBehaviour
    {
        /// <summary>
        /// Serves both as a per-shape delta in mapping and as a stored or accumulated pose;
        /// rotation is in Euler degrees in both roles.
        /// </summary>
        private struct BoneBlendWeight
        {
            public string name;

            public Vector3 position;
            public Vector3 rotation;
            public Vector3 scale;

        }

        /// <summary>
        /// Rest pose per bone path, recorded once in Awake; entries are keyed by path, and the
        /// struct's own name is left unset.
        /// </summary>
        private Dictionary<string, BoneBlendWeight> originals = new Dictionary<string, BoneBlendWeight>();

        /// <summary>
        /// Current weight per shape name; only names present in mapping are stored.
        /// </summary>
        private Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Bone names are paths that transform.Find resolves relative to this object.
        /// </summary>
        private Dictionary<string, List<BoneBlendWeight>> mapping = new Dictionary<string, List<BoneBlendWeight>>()
        {
            {
                "nose_increase", 
                new List<BoneBlendWeight>()
                {
                    new BoneBlendWeight()
                    {
                        name = "female/Hips/Spine/Spine1/Spine2/Neck/Head/Face/Eyes/NoseBridge",
                        position = new Vector3(0, 0.01f, 0.008f),
                        rotation = Vector3.zero,
                        scale = Vector3.zero
                    }
                }
            },
            {
                "nose_decrease",
                new List<BoneBlendWeight>()
                {
                    new BoneBlendWeight()
                    {
                        name = "female/Hips/Spine/Spine1/Spine2/Neck/Head/Face/Eyes/NoseBridge",
                        position = new Vector3(0, -0.005f, -0.004f),
                        rotation = new Vector3(-20, 0, 0),
                        scale = Vector3.zero
                    }
                }
            }
        };

        private void Awake()
        {
            foreach (var blendShape in mapping)
            {
                var boneWeights = blendShape.Value;
                foreach (var bone in boneWeights)
                {
                    var boneName = bone.name;
                    // Bones missing from the hierarchy are skipped and get no rest pose.
                    var boneTransform = transform.Find(boneName);

                    if (boneTransform == null)
                    {
                        continue;
                    }

                    var boneWeight = new BoneBlendWeight();
                    boneWeight.position = boneTransform.transform.localPosition;
                    boneWeight.rotation = boneTransform.transform.localRotation.eulerAngles;
                    boneWeight.scale = boneTransform.transform.localScale;

                    // A bone shared by several shapes is recorded once; every sighting reads the
                    // same untouched pose in Awake.
                    if (!originals.ContainsKey(boneName))
                    {
                        originals.Add(boneName, boneWeight);
                    }
                }
            }
        }

        public void SetBlendShape(string shape, float weight)
        {
            // Unknown shape names are ignored; a repeat call overwrites the earlier weight.
            if (mapping.ContainsKey(shape))
            {
                if (values.ContainsKey(shape))
                {
                    values[shape] = weight;
                }
                else
                {
                    values.Add(shape, weight);
                }
            }
        }

        public void ResetBlendShapes()
        {
            foreach (var kv in originals)
            {
                var boneName = kv.Key;
                var boneTransform = transform.Find(boneName);
                boneTransform.transform.localPosition = kv.Value.position;
                boneTransform.transform.localRotation = Quaternion.Euler(kv.Value.rotation);
                boneTransform.transform.localScale = kv.Value.scale;
            }

            // The weights must be cleared, or the next FixedUpdate would move the bones straight
            // back.
            values.Clear();
        }

        private void FixedUpdate()
        {
            // Every step starts again from the rest poses, so offsets never build up across
            // frames.
            var boneWeights = new Dictionary<string, BoneBlendWeight>();
            foreach (var value in values)
            {
                var weight = value.Value;
                var blendShapes = mapping[value.Key];
                foreach (var blendShape in blendShapes)
                {
                    if (!boneWeights.ContainsKey(blendShape.name))
                    {
                        // Shapes that share a bone add onto one pose: nose_increase at 0.5 moves
                        // NoseBridge by (0, 0.005, 0.004), and nose_increase and nose_decrease
                        // both at 1 give rest position plus (0, 0.005, 0.004) and rotation plus
                        // (-20, 0, 0).
                        boneWeights.Add(blendShape.name, originals[blendShape.name]);
                    }

                    var boneWeight = boneWeights[blendShape.name];
                    boneWeight.position += blendShape.position * weight;
                    boneWeight.rotation += blendShape.rotation * weight;
                    // Scale is added, like position and rotation: a zero delta keeps the original.
                    boneWeight.scale += blendShape.scale * weight;
                    // BoneBlendWeight is a struct, so the edited copy must be written back or the
                    // changes are lost.
                    boneWeights[blendShape.name] = boneWeight;
                }
            }

            // Only bones touched by a weighted shape are written; with no weights stored, the
            // bones keep whatever pose they already have.
            foreach (var kv in boneWeights)
            {
                var boneName = kv.Key;
                var boneTransform = transform.Find(boneName);
                boneTransform.transform.localPosition = kv.Value.position;
                boneTransform.transform.localRotation = Quaternion.Euler(kv.Value.rotation);
                boneTransform.transform.localScale = kv.Value.scale;
            }
        }

        /// <summary>
        /// Shapes with weight 0 are skipped. The weight is written with a dot decimal, as
        /// Appearance.LoadCSV reads it.
        /// </summary>
        public string DumpCSV()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var value in values)
            {
                var weight = value.Value;
                if (weight == 0)
                    continue;

                // Each line has eight fields, with the weight third and five empty fields after
                // it: nose_increase at 0.5 gives "nose_increase,blend_shape,0.5,,,,,".
                stringBuilder.Append(value.Key + ",blend_shape," + weight.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",,,,,\n");
            }

            return stringBuilder.ToString();
        }
    }
}
