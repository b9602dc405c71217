/*
 * Declares one call that triangulates an array of 2D vertices into an int array.
 */
using UnityEngine;

public interface IRageTriangulator
{
    int[] Triangulate(Vector2[] verts);
}
