/*
 * Recognizer modes: limited vocabulary, constrained, or speech verification.
 */
namespace VIEW.RENRODEX.VoiceRecognition{
	public enum Recognizer_Type{
		LIMITED_VOCAB, 
		CONSTRAINED, 
		SPEECH_VERIFICATION
	}
}
