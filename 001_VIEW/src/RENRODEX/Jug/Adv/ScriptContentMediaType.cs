/*
 * Text, audio URL and face animation URL, each in an instructed form and a native-translation
 * form.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public enum ScriptContentMediaType 
	{
		TEXT_INSTRUCTED,
		TEXT_NATIVE_TRANSLATION,
		AUDIO_URL_INSTRUCTED,
		AUDIO_URL_NATIVE_TRANSLATION,
		FACE_ANIM_URL_INSTRUCTED,
		FACE_ANIM_URL_NATIVE_TRANSLATION
	}
}
