/*
 * Lists two quality tiers as a plain enum: Mobile, then Standard.
 */
using UnityEngine;

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
