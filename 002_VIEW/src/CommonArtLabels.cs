/*
 * Shared label strings for art contracts, both general and skybox ones. The fields are static but
 * not readonly, so any code can reassign them.
 */
using UnityEngine;

public class CommonArtLabels
{
	public static string Waypoint = "waypoint";
	public static string Effect = "effect";
	public static string DebugObject = "debug";

	public static string SkyboxCameraBounds = "skyboxCameraBounds";
	public static string SkyboxObject = "skyboxObject";
	public static string SkyboxSun = "skyboxSun";
	public static string WorldSkyboxBounds = "worldSkyboxBounds";
	public static string SkyboxCamera = "skyboxCamera";
}
