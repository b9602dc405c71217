using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the local pose of every bone under it (the morphed skeleton), by bone name, and
/// reports ready once done, so ApplyBoneMorphs can copy the pose onto another skeleton.
/// </summary>
public class GetBoneMorphs : MonoBehaviour
{
    public static bool ready = false;
    public static BoneMorphTable morphs = new BoneMorphTable();

    void Start()
    {
        morphs = new BoneMorphTable();
        foreach (var t in GetComponentsInChildren<Transform>())
        {
            morphs.Set(t.name, t);
        }
        ready = true;
    }

    void OnDestroy()
    {
        ready = false;
    }
}

/// <summary>
/// One recorded bone pose.
/// </summary>
public class BoneMorph
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
}

/// <summary>
/// Bone poses by name; an unknown name gives null.
/// </summary>
public class BoneMorphTable
{
    private Dictionary<string, BoneMorph> byName = new Dictionary<string, BoneMorph>();

    public BoneMorph this[string name]
    {
        get
        {
            BoneMorph morph;
            return byName.TryGetValue(name, out morph) ? morph : null;
        }
    }

    public void Set(string name, Transform bone)
    {
        byName[name] = new BoneMorph { localPosition = bone.localPosition, localRotation = bone.localRotation, localScale = bone.localScale };
    }
}
