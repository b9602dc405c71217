/*
 * Static readonly tag names, so every lookup by tag uses one shared spelling. Each value must
 * match a tag defined in the project for tag lookups to find objects.
 */
using UnityEngine;

public class CommonTags  {

	public static readonly string Player = "Player";
	public static readonly string LoadingScreen = "LoadingScreen";
	public static readonly string AvatarData = "AvatarData";
	public static readonly string GameController = "GameController";
	public static readonly string MainCamera = "MainCamera";
	public static readonly string Fade = "Fade";
	public static readonly string LogWindow = "LogWindow";
	public static readonly string UIRoot = "UIRoot";
	public static readonly string UILabelToggle = "UILabelToggle";
	public static readonly string Console = "Console";
	public static readonly string CharacterCreationMenuRoot = "CharacterCreationMenuRoot";
}
