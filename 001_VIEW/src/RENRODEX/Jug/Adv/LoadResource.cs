/*
 * Kinds of load requests. LEVEL_FIRST is fixed at 0, and the rest follow as 1 through 5.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public enum LoadResource 
	{
		LEVEL_FIRST = 0, 
		LEVEL_ADD,
		SKYBOX,
		AVATAR,
		AVATAR_LOCAL,
		AUDIO
	}
}
