/*
 * Integer gravity codes for placing views at bottom, center, right, left or top.
 */
using UnityEngine;

public class IOSGravity {
	public const int BOTTOM     = 80;
	public const int CENTER     = 17;
	public const int RIGHT      = 5;
	public const int LEFT       = 3;
	public const int TOP        = 48;

}
