/*
 * Holds one AudioClip so a recording can be stored as a Globals value.
 */
using UnityEngine;

public class AudioClipContainer
{
	public AudioClip clip;
}
