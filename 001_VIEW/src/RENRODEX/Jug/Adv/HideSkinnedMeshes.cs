using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides an avatar's skinned meshes while at least one owner (e.g. a HideOnCollide trigger the
/// avatar stands in) asks for it; each owner is counted once.
/// </summary>
public class HideSkinnedMeshes : MonoBehaviour
{
    private readonly HashSet<object> owners = new HashSet<object>();

    public void Hide(object owner)
    {
        owners.Add(owner);
        Apply();
    }

    public void Show(object owner)
    {
        owners.Remove(owner);
        Apply();
    }

    /// <summary>
    /// Forgets every owner and shows the meshes (used when an avatar is swapped in).
    /// </summary>
    public void Reset()
    {
        owners.Clear();
        Apply();
    }

    private void Apply()
    {
        bool visible = owners.Count == 0;
        foreach (SkinnedMeshRenderer r in GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            r.enabled = visible;
        }
    }
}
