using UnityEngine;

namespace VIEW.RENRODEX.Common
{
public static class TransformX
{
    /// <summary>
    /// Depth-first search by name. A direct child is checked before any deeper level.
    /// </summary>
    public static Transform FindChildRecursively(this Transform transform, string name, bool activeOnly = false)
    {
        //check if a direct child is the one we're looking for
        Transform found = transform.Find(name);
        if ( found != null)
            return found;

        //if not, set found to the result of the method run on every child of this transform
        for( int i = 0; i < transform.childCount; ++i )
        {
            Transform child = transform.GetChild(i);
            
            // Inactive children are skipped only at this level. The recursive call passes the
            // default activeOnly of false, so deeper levels include inactive objects.
            if ( activeOnly && child.gameObject.activeInHierarchy == false )
                continue;
            
            found = FindChildRecursively(child, name);
            if (found!= null)
                return found;
        }
        return null;
    }
}
}
