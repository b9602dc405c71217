/*
 * Alert, sound and badge flags are distinct powers of two, so they can be combined.
 */
using UnityEngine;

public class IOSUIUserNotificationType  {
	public const int Alert 		= 4;
	public const int Sound 		= 2;
	public const int Badge 		= 1;
}
