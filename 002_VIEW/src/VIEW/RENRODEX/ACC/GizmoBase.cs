/*
 * Base for gizmo components tied to an art contract. It picks a colour from the contract's label,
 * with red for no contract and magenta for an empty label. It also offers helpers that draw an
 * error cube or an arrow.
 */
using System;
using UnityEngine;

namespace VIEW.RENRODEX.ACC
{
  public class GizmoBase : MonoBehaviour
  {
    protected ArtCodeContract artCodeContract;

    protected Color GetColor()
    {
      if (artCodeContract == null)
      {
        return Color.red;
      }
      if (string.IsNullOrEmpty(artCodeContract.label))
      {
        return Color.magenta;
      }
      return ColorFromInt(artCodeContract.label.GetHashCode());
    }
    
    protected Color ColorFromLabel(string label)
    {
    	return ColorFromInt(label.GetHashCode());
    }
    
    protected Color ColorFromInt(int color32)
    {
	  	// Uses the low three bytes as red, green and blue. For example, 0x00123456 gives r 86, g
	  	// 52 and b 18, each divided by 255, with full alpha.
	  	int r = (color32 & 255);
	  	int g = (color32 >> 8) & 255;
	  	int b = (color32 >> 16) & 255;
	  	return new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);

    }

    protected void DrawError(Vector3 position, float size)
    {
      Gizmos.color = Color.red;
      Gizmos.DrawCube(position, new Vector3(size, size, size));
    }

    protected void DrawGizmoArrow(Vector3 tip, Vector3 end, Vector3 right, float tipSize)
    {
      // diff is a step of tipSize from the tip toward the end. left and right2 sit tipSize to
      // either side of that point, so the four lines form a shaft and a closed triangular head.
      Vector3 diff = end - tip;
      diff.Normalize();
      diff *= tipSize;
      Vector3 bigRight = right.normalized * tipSize;
      Vector3 dist = tip + diff;
      Vector3 left = dist - bigRight;
      Vector3 right2 = dist + bigRight;
      Gizmos.DrawLine(end, dist);
      Gizmos.DrawLine(tip, left);
      Gizmos.DrawLine(tip, right2);
      Gizmos.DrawLine(left, right2);
    }
  }
}
