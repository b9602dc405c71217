/*
 * Caches textures loaded from Resources under Generated/avatars by name, in a static dictionary
 * shared by all callers; Clear unloads every cached texture and then empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarTextureLibrary
{
    private static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    public static Texture GetTexture(string name)
    {
        if (textures.ContainsKey(name))
        {
            return textures[name];
        }

        Texture texture = Resources.Load<Texture>("Generated/avatars/" + name);
        // Failed loads are not cached, so each request for a missing name goes to Resources again.
        if (texture != null)
        {
            textures.Add(name, texture);
        }

        return texture;
    }

    public static void Clear()
    {
        foreach (var keyVal in textures)
        {
            Resources.UnloadAsset(keyVal.Value);
        }

        textures.Clear();
    }
}
